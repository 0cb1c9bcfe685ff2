/*
 * Static helpers that set a ball's size-driven stats, resolve its collisions and hold the
 * play-area edges. Boundary and block checks only set direction flags on the ball's physics, while
 * boss and player-bar hits change its direction at once. FlagBounceCollision then turns pending
 * flags into sign flips and clears them, so flag-setting checks must run before it each step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallFuntionTools {
	public static class BallResizeData
	{
		/// <summary>
		/// Compares (ballDmgLevel + 1) against a stage point of 5 × (curStage + curloofStageCount ×
		/// FinalStage), testing the largest margin first. E.g. stage 2 in loop 0 gives 10, and
		/// damage level 20 gives 21, which fails &gt;40 and &gt;25 but passes &gt;20, returning
		/// 2.425. Anything not above point − 5 gets 0.385.
		/// </summary>
		public static float ResizeNextStageScale()
		{
			float curstageValue = 0.0f;

			float[] nextstageSCaleSet = new float[11] {3.0f,2.712f, 2.425f, 1.85f, 1.275f, 0.988f , 0.816f, 0.701f, 0.586f,0.5f,
				0.385f};
			float ballDmgLevelPoint = (gameData.userData.curStage + (gameData.userData.curloofStageCount * gameConfig.stage.FinalStage)) * 5 ;

			if ((gameData.playerLeveldt.ballDmgLevel + 1) > (ballDmgLevelPoint + 30) )
			{
				curstageValue = nextstageSCaleSet[0];
			}
			else if((gameData.playerLeveldt.ballDmgLevel + 1) > (ballDmgLevelPoint + 15) )
			{
				curstageValue = nextstageSCaleSet[1];
			}
			else if((gameData.playerLeveldt.ballDmgLevel + 1) > (ballDmgLevelPoint + 10) )
			{
				curstageValue = nextstageSCaleSet[2];
			}
			else if((gameData.playerLeveldt.ballDmgLevel + 1) > (ballDmgLevelPoint + 7) )
			{
				curstageValue = nextstageSCaleSet[3];
			}
			else if((gameData.playerLeveldt.ballDmgLevel + 1) > (ballDmgLevelPoint + 5) )
			{
				curstageValue = nextstageSCaleSet[4];
			}
			else if((gameData.playerLeveldt.ballDmgLevel + 1) > (ballDmgLevelPoint + 3) )
			{
				curstageValue = nextstageSCaleSet[5];
			}
			else if((gameData.playerLeveldt.ballDmgLevel + 1) > (ballDmgLevelPoint + 1) )
			{
				curstageValue = nextstageSCaleSet[6];
			}
			else if((gameData.playerLeveldt.ballDmgLevel + 1) > (ballDmgLevelPoint - 1))
			{
				curstageValue = nextstageSCaleSet[7];
			}
			else if((gameData.playerLeveldt.ballDmgLevel + 1) > (ballDmgLevelPoint - 3) )
			{
				curstageValue = nextstageSCaleSet[8];
			}
			else if((gameData.playerLeveldt.ballDmgLevel + 1) > (ballDmgLevelPoint - 5) )
			{
				curstageValue = nextstageSCaleSet[9];
			}
			else
			{
				curstageValue = nextstageSCaleSet[10];
			}

			return curstageValue;
		}
		/// <summary>
		/// Maps Stage_ballScale linearly from 0.725 (last entry) to 3.0 (first entry), so bigger
		/// balls animate slower, spin and move faster and accelerate less. Nothing is clamped, so
		/// scales outside that range extrapolate; the midpoint 1.8625 gives a move speed of 8.5.
		/// </summary>
		public static void ResizeNextStageEtc(GameObject _object, float Stage_ballScale)
		{
			int spriteAnimationFrame = 0;
			float angularSpeed = 0.0f;
			float movingSpeed = 0.0f;
			float accellMovingSpeed = 0.0f;
			float accellAngularSpeed = 0.0f;
			float[] Stage_ballScaleSet = new float[11] {3.0f, 2.75f, 2.5f, 2.0f, 1.5f, 1.25f , 1.1f, 1.0f , 0.9f,0.825f, 0.725f};

			// 스프라이트 연출 [26프레임 / 초 <---> 15프레임 / 초]
			spriteAnimationFrame = (int)(((-11) *(Stage_ballScale - Stage_ballScaleSet[10]) / (Stage_ballScaleSet[0] - Stage_ballScaleSet[10])) + 26);
			// The int cast truncates the frame rate: 3.0 gives 15, 0.725 gives 26. An object
			// without the animation component skips this step.
			Mibenia2DSpriteAnimation spriteAn = _object.GetComponentInChildren<Mibenia2DSpriteAnimation>();
			if(spriteAn != null)
			{
				spriteAn.framesPerSecond = spriteAnimationFrame;
			}

			// 각속도 [370 <---> 600]
			angularSpeed = ((230 * (Stage_ballScale -  Stage_ballScaleSet[10])) / (Stage_ballScaleSet[0] - Stage_ballScaleSet[10])) + 370f;
			_object.GetComponent<Ball>().GSBallPhy.SetAngularSpeed(angularSpeed);

			// 이동 속도 [7<--->10]
			movingSpeed = ((3f * (Stage_ballScale -  Stage_ballScaleSet[10])) / (Stage_ballScaleSet[0] - Stage_ballScaleSet[10])) + 7f;
			_object.GetComponent<Ball>().GSBallPhy.SetMoveSpeed(movingSpeed);
			_object.GetComponent<Ball>().GSBallPhy.m_fDebug_OriMoveSpeed = movingSpeed;

			// 가속도 [[2 <---> 0]
			accellMovingSpeed = ((-2f * (Stage_ballScale -  Stage_ballScaleSet[10])) / (Stage_ballScaleSet[0] - Stage_ballScaleSet[10])) + 2f;
			_object.GetComponent<Ball>().GSBallPhy.SetAccell(accellMovingSpeed);
			_object.GetComponent<Ball>().GSBallPhy.m_fDebug_OriAccelSpeed = accellMovingSpeed;

			// 가속 각속도 [280 <---> 200]
			accellAngularSpeed = ((-80f * (Stage_ballScale -  Stage_ballScaleSet[10])) / (Stage_ballScaleSet[0] - Stage_ballScaleSet[10])) + 280f;
			_object.GetComponent<Ball>().GSBallPhy.GPhyInfo.m_fAcAngularRate = accellAngularSpeed;
		}

		/// <summary>
		/// Adds one increment for each level i from 1 to ballDmgLevel − 1 onto basicMainDMG:
		/// dmgPerLevel, plus dmgPerTerm per whole dmgTerm in (i + 1), plus 7 while i ≤ 15. Level 1
		/// or less returns the base alone. Sub balls get the same sum halved; other types get 0.
		/// </summary>
		public static float ResizeDamage(Ball.BallType _type)
		{
			float curballDamage = 0.0f;

			switch(_type)
			{
			case Ball.BallType.Main:
				curballDamage = gameConfig.ball.basicMainDMG;
				for(int i =1; i<gameData.playerLeveldt.ballDmgLevel ; i++)
				{
					float arSubDmg = ((i)>15)? 0.0f : (7f);
					curballDamage += gameConfig.ball.dmgPerLevel + Mathf.Floor((i+1)/gameConfig.ball.dmgTerm)*gameConfig.ball.dmgPerTerm + arSubDmg;
				}
				break;
			case Ball.BallType.Sub:
				curballDamage = gameConfig.ball.basicMainDMG;
				for(int i =1; i<gameData.playerLeveldt.ballDmgLevel ; i++)
				{
					float arSubDmg = ((i)>15)? 0.0f : (7f);
					curballDamage += gameConfig.ball.dmgPerLevel + Mathf.Floor((i+1)/gameConfig.ball.dmgTerm)*gameConfig.ball.dmgPerTerm + arSubDmg;
				}
				curballDamage *= 0.5f;
				break;
			default:
				break;
			}
			return curballDamage;
		}
	}

	public static class BallCollisionFuntion
	{
		/// <summary>
		/// Left forces dir.x positive, Right negative, Down forces dir.y positive, Up negative. A
		/// component is flipped only when its sign is wrong, so a repeated hit cannot turn the ball
		/// back into the wall. Left beats Right and Down beats Up, and Mathf.Sign counts zero as
		/// positive.
		/// </summary>
		public static void FlagBounceCollision(GameObject _object)
		{
			Ball_physics ball_phy = _object.GetComponent<Ball>().GSBallPhy;
		if((ball_phy.GSColliFlag & Ball_physics.ColliFlag.Left) != 0)
		{
			if(Mathf.Sign(ball_phy.GPhyInfo.m_vDir.x) != 1.0f)
			{
				ball_phy.SetDir(new Vector2(-1f * ball_phy.GPhyInfo.m_vDir.x,ball_phy.GPhyInfo.m_vDir.y));
			}
		}
		else if((ball_phy.GSColliFlag & Ball_physics.ColliFlag.Right) != 0)
		{
			if(Mathf.Sign(ball_phy.GPhyInfo.m_vDir.x) != -1.0f)
			{
				ball_phy.SetDir(new Vector2(-1f * ball_phy.GPhyInfo.m_vDir.x,ball_phy.GPhyInfo.m_vDir.y));
			}
		}
		if((ball_phy.GSColliFlag & Ball_physics.ColliFlag.Down) != 0)
		{
			if(Mathf.Sign(ball_phy.GPhyInfo.m_vDir.y) != 1.0f)
			{
				ball_phy.SetDir(new Vector2(ball_phy.GPhyInfo.m_vDir.x,-1f * ball_phy.GPhyInfo.m_vDir.y));
			}
		}
		else if((ball_phy.GSColliFlag & Ball_physics.ColliFlag.Up) != 0)
		{
			if(Mathf.Sign(ball_phy.GPhyInfo.m_vDir.y) != -1.0f)
			{
				ball_phy.SetDir(new Vector2(ball_phy.GPhyInfo.m_vDir.x,-1f * ball_phy.GPhyInfo.m_vDir.y));
			}
		}

		ball_phy.GSColliFlag = Ball_physics.ColliFlag.None;
		}

		/// <summary>
		/// Only the right, left and top edges are tested. With the limit on and a near-horizontal
		/// direction (|dir.y| ≤ fLimitDegree), dir.y gets a random magnitude from the configured
		/// range, keeping its sign; zero counts as positive.
		/// </summary>
		public static void BoundaryBoxColliCheck(GameObject _object)
		{
			Ball target = _object.GetComponent<Ball>();
			float ballCollRadius = target.GSBallPhy.GPhyInfo.m_fCollRadius;
			Vector2 ballVdir = target.GSBallPhy.GPhyInfo.m_vDir;

			if (_object.transform.position.x + ballCollRadius >= BoundaryBox.m_fBoundary_Right)
			{
				target.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Right;
					if(gameGlobal.ballManager.isBoundaryColliDegreeLimit && Mathf.Abs(ballVdir.y) <= gameGlobal.ballManager.fLimitDegree)
					{
						target.GSBallPhy.SetDir (new Vector2(ballVdir.x , Mathf.Sign (ballVdir.y) * (Random.Range (gameGlobal.ballManager.fConvertRanMinDegree, gameGlobal.ballManager.fConvertRanMaxDegree))));
					}

				}
			else if (_object.transform.position.x - ballCollRadius <= BoundaryBox.m_fBoundary_Left)
			{
				target.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Left;
					if(gameGlobal.ballManager.isBoundaryColliDegreeLimit && Mathf.Abs(ballVdir.y) <= gameGlobal.ballManager.fLimitDegree)
					{
						target.GSBallPhy.SetDir (new Vector2(ballVdir.x , Mathf.Sign (ballVdir.y) * (Random.Range (gameGlobal.ballManager.fConvertRanMinDegree, gameGlobal.ballManager.fConvertRanMaxDegree))));
					}

			}
			if (_object.transform.position.y  + ballCollRadius >= BoundaryBox.m_fBoundary_Top)
			{
				target.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Up;
			}
		}
		/// <summary>
		/// Empties the queue, routing each collider by tag; an unknown tag is logged and dropped.
		/// </summary>
		public static void ColliHandling(GameObject _object, Queue<Collider2D> _collisions)
		{
			while(_collisions.Count != 0)
			{
				Collider2D collision = _collisions.Dequeue();
				switch(collision.tag)
				{
				case "Block":
					BlockColliCheck(_object,collision);
					break;
				case "Player":
					PlayerBarBounceCollision(_object,collision);
					break;
				case "Boss":
					BossColliCheck(_object,collision);
					break;
				default:
					Debug.LogError(collision.tag + " is no handle funtion");
					break;
				}
			}
		}

		public static void BossColliCheck(GameObject _object, Collider2D collision)
		{
			Ball target = _object.GetComponent<Ball>();
			Boss_Block boss = collision.gameObject.GetComponent<Boss_Block>();

			Vector2 ballPosition = target.transform.position;

			int minimumDistancePoint = 0;
			float minmumdistance = float.MaxValue;
			// Nearest m_fCollPoint by squared distance; the loop bound is m_CollLines.Length, so
			// the point array must be at least that long.
			for(int i = 0 ;i < boss.m_CollLines.Length;i++)
			{
				float distance = Mathf.Pow((boss.m_fCollPoint[i].x) - ballPosition.x,2f) + Mathf.Pow((boss.m_fCollPoint[i].y) - ballPosition.y,2f);
				if(distance < minmumdistance)
				{
					minmumdistance = distance;
					minimumDistancePoint = i;
				}
			}
			int vecLineIndex = 0;
			Vector3 collFromVec1 = target.transform.position - boss.transform.position;
			collFromVec1.z = 0;
			Vector3 collFromVec2 = new Vector3(boss.m_fCollPoint[minimumDistancePoint].x,boss.m_fCollPoint[minimumDistancePoint].y,
			                                   target.transform.position.z)-boss.transform.position;
			collFromVec2.z = 0;
			Vector3 collCrossVal = Vector3.Cross(collFromVec1.normalized,collFromVec2.normalized);
			
			
			// A positive cross z means the nearest point lies counterclockwise of the ball, as
			// seen from the boss centre, so line index − 1 is used, wrapping to the last line at
			// 0. Otherwise line index is used.
			if(collCrossVal.z > 0)
			{
				vecLineIndex = minimumDistancePoint - 1;
				if(vecLineIndex < 0)
				{
					vecLineIndex = boss.m_CollLines.Length - 1;
				}
			}
			else
			{
				vecLineIndex = minimumDistancePoint;
			}




			// Reflection r = d − 2(d·n)n; d = (1, −1) on n = (0, 1) gives r = (1, 1).
			float dot = Vector2.Dot(target.GSBallPhy.GPhyInfo.m_vDir,boss.m_CollLines[vecLineIndex].m_vNorLine);
			Vector2 collVec = target.GSBallPhy.GPhyInfo.m_vDir - (2 * dot *boss.m_CollLines[vecLineIndex].m_vNorLine);

			target.GSBallPhy.SetDir(collVec);
		}

		public static void BlockColliCheck(GameObject _object, Collider2D collision)
		{
			Ball target = _object.GetComponent<Ball>();
			B2_Block block = collision.gameObject.GetComponent<B2_Block>();

			// Damage at least the block's life sets no flags, so the ball keeps its course.
			if (target.GSBallInfo.m_fDMG >= block.m_BlockInfo.m_fLife)
			{
				return;
			}

			float halfCollWidth = block.m_BlockInfo.m_fCollWidth * 0.5f;
			float halfCollHeight = block.m_BlockInfo.m_fCollHeight * 0.5f;

			// Get Center Distance
			float xDist = Mathf.Abs(target.transform.position.x - block.transform.position.x);
			float yDist = Mathf.Abs(target.transform.position.y - block.transform.position.y);

			// A 2 × 1 block at the origin and a ball at (0.5, 0.8): yDist 0.8 ≥ 0.5 sets Down, so
			// dir.y later turns positive, and xDist 0.5 < 1 sets nothing.
			if(yDist >= halfCollHeight)
				if (target.transform.position.y > block.transform.position.y)
					target.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Down;
				else
					target.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Up;

			if(xDist >= halfCollWidth)
				if (target.transform.position.x > block.transform.position.x)
					target.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Left;
				else
					target.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Right;

			// ETC, in case
			if (target.GSBallPhy.GSColliFlag == 0)
			{
				// Runs only when no flag at all is set, including flags from earlier checks. A
				// centre inside the box then gets one flag per axis by quadrant, pushing both
				// components away from the block.
				if (target.transform.position.y > block.transform.position.y)
				{
					target.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Down;

					if (target.transform.position.x > block.transform.position.x)
						target.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Left;
					else 
						target.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Right;
				}
				else
				{
					target.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Up;

					if (target.transform.position.x > block.transform.position.x)
						target.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Left;
					else 
						target.GSBallPhy.GSColliFlag |= Ball_physics.ColliFlag.Right;
				}
			}
		}
		
		
		/// <summary>
		/// x = dx / width × playerColliAnglePower, where dx is the offset from the bar centre; dx
		/// 0.5, width 2 and power 2 give 0.5. y is +1 at or above the bar's top edge, otherwise −1.
		/// </summary>
		public static void PlayerBarBounceCollision(GameObject _object, Collider2D collision)
		{
			Ball target = _object.GetComponent<Ball>();
			Player_Bar pr  = collision.gameObject.GetComponent<Player_Bar>();
			
			float dx;
			dx = _object.transform.position.x - collision.transform.position.x;
			
			float bounceY;
			bounceY = _object.transform.position.y - (collision.transform.position.y + pr.m_PlayerInfo.m_fCollHeight*0.5f);
			
			
			// Same x direction as an accelerating bar: the offset sets only the size of x, the
			// ball keeps its x direction, gets an impulse and is queued on the bar. Otherwise a
			// hit right of centre goes right.
			if(Mathf.Sign(target.GSBallPhy.GPhyInfo.m_vDir.x) == Mathf.Sign(pr.m_PlayerInfo.m_vDir.x) && pr.m_isAcell)
			{
				if(Mathf.Sign(target.GSBallPhy.GPhyInfo.m_vDir.x) == 1.0f)
				{
					if(dx >= 0)
					{
                        target.GSBallPhy.SetDir(new Vector2(((dx / pr.m_PlayerInfo.m_fCollWidth) * gameConfig.ball.playerColliAnglePower), Mathf.Sign(bounceY)));
					}
					else
					{
                        target.GSBallPhy.SetDir(new Vector2(-1f * ((dx / pr.m_PlayerInfo.m_fCollWidth) * gameConfig.ball.playerColliAnglePower), Mathf.Sign(bounceY)));
					}
				}
				else
				{
					if(dx >= 0)
					{
                        target.GSBallPhy.SetDir(new Vector2(-1f * ((dx / pr.m_PlayerInfo.m_fCollWidth) * gameConfig.ball.playerColliAnglePower), Mathf.Sign(bounceY)));
					}
					else
					{
                        target.GSBallPhy.SetDir(new Vector2(((dx / pr.m_PlayerInfo.m_fCollWidth) * gameConfig.ball.playerColliAnglePower), Mathf.Sign(bounceY)));
					}
				}
				target.GSBallPhy.ImpulseAccell();
				
				if(_object.GetComponent<Collider2D>() != null)
				{
					pr.GQueueAccelCollider.Enqueue(_object.GetComponent<Collider2D>());
				}
				else
				{
					Debug.LogError("No Component Collider2D(_Ball)");
				}
			}
			else
			{
				target.GSBallPhy.SetDir(new Vector2((dx/(collision.GetComponent<Player_Bar>().m_PlayerInfo.m_fCollWidth))* gameConfig.ball.playerColliAnglePower,Mathf.Sign(bounceY)));
			}
			
			
			// Flips the spin to match the global player's x direction.
			if(Mathf.Sign(gameGlobal.player.m_PlayerInfo.m_vDir.x) != Mathf.Sign(target.GSBallPhy.GPhyInfo.m_fAngularSpeed))
			{
				target.GSBallPhy.SetAngularSpeed(-1f * target.GSBallPhy.GPhyInfo.m_fAngularSpeed);
			}
		}
	}

	public static class BoundaryBox
	{
		/// <summary>
		/// Read from gameConfig.stage once, on the class's first use; later config changes do not
		/// reach these fields.
		/// </summary>
		public static float m_fBoundary_Right = gameConfig.stage.maxStagePosx;
		public static float m_fBoundary_Left = gameConfig.stage.minStagePosx;
		public static float m_fBoundary_Top = gameConfig.stage.maxStagePosy;
		public static float m_fBoundary_Bottom = gameConfig.stage.minStagePosy;
	}
}

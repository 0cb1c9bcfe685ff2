/*
 * Owns all live balls in two lists indexed by Ball.BallType and runs their per-frame checks. Awake
 * publishes the instance to gameGlobal.ballManager and deactivates the object, and Start hooks
 * gameFlow so sub balls are spawned on stage play and on certain stages, with the count reset on
 * entering the shop. Each frame, every live ball gets a debug speed update, a boundary check,
 * queued collision handling, a fall-death test and bounce handling. m_iSubBallCount follows sub
 * balls added and lost so spawning stays under subBallCountMax.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BallsManager : MonoBehaviour
{
    private List<List<Ball>> m_Balls; //0 主 1 分身
    public int m_iSubBallCount;

    [Header("BoundaryColliDegree")]
    public bool isBoundaryColliDegreeLimit;
    [Range(0, 1)]
    public float fLimitDegree;
    [Range(0, 1)] // 反射角度的低度數
    public float fConvertRanMinDegree;
    [Range(0, 1)] // 反射角度的高度數
    public float fConvertRanMaxDegree;

    public List<List<Ball>> GBalls { get => m_Balls; }

    // ====================================================================
    private void Awake()
    {
        gameGlobal.ballManager = this;

        // Index 0 and index 1 are used directly as (int)Ball.BallType in PushBall and PopBall, so
        // the enum values must map onto these two lists.
        m_Balls = new List<List<Ball>>(2); 

        for (int i = 0; i < 2; i++)
        {
            m_Balls.Add(new List<Ball>());
        }

        // The object starts inactive, so Update does not run until something activates it.
        gameObject.SetActive(false);
    }
    private void Start()
    {
        gameFlow.stagePlay += CreateBallByLevel;
        gameFlow.nextStage += () =>
        {
            // With StageBossUnit 5, curStage values 6 and 11 spawn balls, and only while the game
            // mode is still playing.
            if ((gameData.userData.curStage - 1) % gameConfig.stage.StageBossUnit == 0 && ((B2_30Mod_Main)gameGlobal.gameMod).m_isPlaying)
                CreateBallByLevel();
        };
        gameFlow.goToShop += () =>
        {
            // Entering the shop resets the count, so the next spawn can reach the full cap again.
            m_iSubBallCount = 0;
        };
    }
    // ====================================================================
    public void PushBall(Ball.BallType _Type, Ball _Ball)
    {
        if (_Ball != null)
            m_Balls[(int)_Type].Add(_Ball);
    }
    public void PopBall(Ball.BallType _Type, Ball _Ball)
    {
        if (_Ball != null)
            m_Balls[(int)_Type].Remove(_Ball);
    }
    // ====================================================================
    //建立要用出來的球
    public void CreateBallByLevel()
    {
        // The count is clamped to the free slots. With a cap of 10, 8 existing and a level of 4,
        // only 2 are created and the count becomes 10; at the cap, nothing is created.
        int _iCreateCountTemp = gameData.playerLeveldt.ballCountLevel;

        if (m_iSubBallCount < gameConfig.ball.subBallCountMax)
        {
            if (m_iSubBallCount + _iCreateCountTemp > gameConfig.ball.subBallCountMax)
            {
                _iCreateCountTemp = gameConfig.ball.subBallCountMax - m_iSubBallCount;
                m_iSubBallCount = gameConfig.ball.subBallCountMax;
            }
            else
            {
                m_iSubBallCount += _iCreateCountTemp;
            }

            CreateSubBall(_iCreateCountTemp);

        }
    }
    private void CreateSubBall(int _iCount)
    {
        // Launch x runs from -1 upward in steps of 2 / count, so 4 balls get directions (-1,1),
        // (-0.5,1), (0,1) and (0.5,1). A count of 0 never enters the loop.
        float _fAngle = -1;
        for (int i = 0; i < _iCount; i++)
        {
            GameObject _SubBall = gameGlobal.objectPool.getObject(gameGlobal.gameRes.PL_SBall, Vector3.one, true);
            _SubBall.GetComponent<SubBall>().StartShootBall(new Vector3(_fAngle, 1));
            _fAngle += 2f / _iCount;
        }
    }
    // ====================================================================
    private void Update()
    {
        for (int vectorList_Index = 0; vectorList_Index < m_Balls.Count; vectorList_Index++)
        {
            for (int ball_Index = 0; ball_Index < m_Balls[vectorList_Index].Count; ball_Index++)
            {
                if (m_Balls[vectorList_Index][ball_Index].GSBallInfo.m_isLive)
                {
                    // 如果玩家第一次觸碰，而且不再更換主球的路橙中，更新數值
                    if (gameGlobal.player.m_isFirstTouch && !((B2_30Mod_Main)gameGlobal.gameMod).m_isDeadAndMainballReShoot)
                        m_Balls[vectorList_Index][ball_Index].GSBallPhy.Debug_SetSpeed(gameConfig.ugui_Debug.ballMoveSpeed, gameConfig.ugui_Debug.ballAccelSpeed);
                    // ===========
                    //邊界的碰撞
                    BallFuntionTools.BallCollisionFuntion.BoundaryBoxColliCheck(m_Balls[vectorList_Index][ball_Index].gameObject);
                    // ===========
                    //碰撞的行為
                    if (m_Balls[vectorList_Index][ball_Index].GSBallPhy.GQueueCollider.Count != 0)
                        m_Balls[vectorList_Index][ball_Index].Ac_Colli();
                    // ========================
                    //掉下去的死亡
                    if (m_Balls[vectorList_Index][ball_Index].transform.position.y + m_Balls[vectorList_Index][ball_Index].GSBallPhy.GPhyInfo.m_fCollRadius < BallFuntionTools.BoundaryBox.m_fBoundary_Bottom)
                    {
                        m_Balls[vectorList_Index][ball_Index].Dead();
                        // Losing a main ball plays the drop sound, switches the music to low-pass
                        // and, while playing, schedules deadAndMainballShoot after zeroDotOneTime.
                        // Losing a sub ball frees a slot in the count.
                        if(vectorList_Index == 0)
                        {
                            GameSound.inst.BlockDrop();
                            GameSound.inst.changeMusicToLowPass(true);
                            if (((B2_30Mod_Main)gameGlobal.gameMod).m_isPlaying)
                                AppTools.waitThenCallback(this, gameConfig.timeDur.zeroDotOneTime, (() => gameFlow.deadAndMainballShoot()));
                        }
                        if (vectorList_Index == 1)
                            m_iSubBallCount--;
                    }
                    // ========================
                    //反彈的行為
                    if (m_Balls[vectorList_Index][ball_Index].GSBallPhy.GPhyInfo.m_isBounce)
                        BallFuntionTools.BallCollisionFuntion.FlagBounceCollision(m_Balls[vectorList_Index][ball_Index].gameObject);
                }
            }
        }

    }
    // ====================================================================
    #region gameTools

    public static IEnumerator Create_FxAcell(Ball _ball)
    {
        GameObject _go = null;
        float _fMutablePos = 0;
        float _fMutableScale = 1;

        // The trail is spawned only while the ball's acceleration coroutine is running. Otherwise
        // the coroutine just clears the handle.
        if (_ball.GSBallPhy.GCRTAccell != null)
        {
            _go = gameGlobal.objectPool.getObject(gameGlobal.gameRes.Fx_Particle[7], Vector3.zero, true);
            switch (_ball.tag)
            {
                // Tags other than these two keep the prefab colour with offset 0 and scale 1, so
                // the trail sits on the ball's centre.
                case "Main_Ball":
                    _go.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, _go.GetComponent<SpriteRenderer>().color.a);
                    _fMutablePos = 0.8f;
                    _fMutableScale = 1;
                    break;
                case "Sub_Ball":
                    _go.GetComponent<SpriteRenderer>().color = new Color(0, 0.43137254902f + 0.3607843137255f, 1, _go.GetComponent<SpriteRenderer>().color.a);
                    _fMutablePos = 1.6f;
                    _fMutableScale = 0.7f;
                    break;
            }
            while (true)
            {
                if (_ball.GSBallPhy.GCRTAccell != null && _ball.gameObject.activeSelf)
                {
                    // The trail sits behind the ball, opposite its direction, at radius times 0.8
                    // for main balls or 1.6 for sub balls.
                    Vector2 _vPos = new Vector2(_ball.transform.position.x, _ball.transform.position.y) - _ball.GSBallPhy.GPhyInfo.m_vDir * _ball.GSBallPhy.GPhyInfo.m_fCollRadius * _fMutablePos;
                    _go.transform.position = new Vector3(_vPos.x, _vPos.y, 0);
                    _go.transform.localScale = _ball.transform.localScale * _fMutableScale;
                    // Rotating by the signed angle between the trail's up and the ball's direction
                    // turns its up axis to face the direction of travel.
                    float _fAngles = Vector2.SignedAngle(_go.transform.up, _ball.GSBallPhy.GPhyInfo.m_vDir);
                    _go.transform.Rotate(new Vector3(0, 0, _fAngles));
                }
                else
                {
                    // When acceleration ends or the ball is deactivated, the trail goes back to
                    // the pool and the loop ends.
                    gameGlobal.objectPool.deactiveObject(_go);
                    _go = null;
                    break;
                }
                yield return null;
            }
        }
        // The handle is cleared on every exit path, whether or not a trail was spawned.
        _ball.GSCRTAccellFX = null;
    }
    #endregion
}

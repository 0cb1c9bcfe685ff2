/*
 * Checks two pieces of game logic by calling them directly: OrderlyDelegate builds one delegate
 * chain through a ref target, and a ball's bar hit is driven by queueing a collider and calling
 * Ac_Colli, with no physics step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The game's own classes that were missing (GAPS.md): the order of ordered handlers and the ball's collision with the bar.
public class OwnClassesTests
{
	[Fact]
	public void OrderlyDelegate_RunsAscendingAndRemovesByOrder()
	{
		List<int> ran = new List<int>();
		Action target = null;
		Action h3 = () => ran.Add(3), h0 = () => ran.Add(0), h2 = () => ran.Add(2), h1 = () => ran.Add(1);
		// Handlers go in as 3, 0, 2, 1, yet the chain runs them by their order numbers, not by
		// insertion.
		OrderlyDelegate.AddOrderDelegate(ref target, h3, 3);
		OrderlyDelegate.AddOrderDelegate(ref target, h0, 0);
		OrderlyDelegate.AddOrderDelegate(ref target, h2, 2);
		OrderlyDelegate.AddOrderDelegate(ref target, h1, 1);
		target();
		Assert.Equal(new[] { 0, 1, 2, 3 }, ran);

		ran.Clear();
		// Removal must match both the handler and the order number it was added with; h2 was added
		// at 2.
		OrderlyDelegate.RemoveOrderDelegate(ref target, h2, 1);   // wrong order: stays
		OrderlyDelegate.RemoveOrderDelegate(ref target, h1, 1);
		target();
		Assert.Equal(new[] { 0, 2, 3 }, ran);
	}

	class ProbeBall : Ball
	{
		/// <summary>
		/// Init is overridden empty, so Ball's own Init does not run on these probe balls.
		/// </summary>
		public override void Init() { }
	}

	static ProbeBall NewBall(Vector2 pos, Vector2 dir)
	{
		GameObject go = new GameObject("ball");
		go.AddComponent<CircleCollider2D>().radius = 0.1f;
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<Ball_physics>();
		ProbeBall ball = go.AddComponent<ProbeBall>();
		go.transform.position = pos;
		ball.GSBallPhy.SetDir(dir);
		return ball;
	}

	static void Hit(Ball ball, Component other)
	{
		ball.GSBallPhy.GQueueCollider.Enqueue(other.GetComponent<Collider2D>());
		ball.Ac_Colli();
	}

	[Fact]
	public void BallCollision_BarAngleByOffset()
	{
		// the bar: the offset from its centre over its width, times the angle power, sets the direction
		GameObject barGo = new GameObject("bar") { tag = "Player" };
		// Deactivated first, so Unity calls no Awake on the bar's components as they are added.
		barGo.SetActive(false);
		barGo.AddComponent<BoxCollider2D>();
		Player_Bar bar = barGo.AddComponent<Player_Bar>();
		bar.m_PlayerInfo = new Player_Bar.PlayerInfo { m_fCollWidth = 2f, m_fCollHeight = 0.2f, m_vDir = Vector3.zero };
		gameGlobal.player = bar;
		ProbeBall onBar = NewBall(new Vector2(0.5f, 0.3f), new Vector2(0.3f, -1f));
		Hit(onBar, bar);
		// Offset 0.5 over width 2 gives 0.25 times the angle power for x, with y 1, normalized;
		// the incoming direction (0.3, -1) plays no part.
		Vector2 expected = new Vector2(0.5f / 2f * gameConfig.ball.playerColliAnglePower, 1f).normalized;
		Assert.True(Vector2.Distance(expected, onBar.GSBallPhy.GPhyInfo.m_vDir) < 1e-4f, onBar.GSBallPhy.GPhyInfo.m_vDir.ToString());
	}
}

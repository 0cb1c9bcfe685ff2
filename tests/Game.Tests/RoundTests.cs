using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// J3-J12, J16, J17: a round from the title to the shop; then the rules they rest on (timer, blocks, item drops, stages, bar).
public class RoundTests
{
	// First play. A tap at 1 s (loading at 22 %) is ignored, the tap after loading starts the round. The player clears stage 1
	// column by column: the ball rises straight from the bar under the finger (x 0, -1.8, 1.8: fingers at 320, 140, 500 px),
	// and between columns the bar moves away, so the ball is lost (-5 s) and relaunched under the next column.
	static readonly Lazy<string[]> Round = new Lazy<string[]>(() => new StartRun().Run(
		"wait 1\nclick UI Root/StartMenu/BTN_GameStart\nwait 7\n" +
		"show\nclick UI Root/StartMenu/BTN_GameStart\nwait 3\n" +                       // 0: the early tap did nothing
		"show\ntouch 320 200\nwait 1\n" +                                               // 1: the round is set up
		"show\nwait 3.9\nmove 140 200\nrelease\nwait 2.2\n" +                          // 2: first touch
		"show\ntouch 140 200\nmove 141 200\nrelease\nwait 4.9\n" +                     // 3: the ball lost
		"touch 141 200\nmove 500 200\nrelease\nwait 2.2\ntouch 500 200\nmove 501 200\nrelease\nwait 3.2\n" +
		"show\nwait 5\n" +                                                              // 4: stage 1 cleared
		"show\nclick UI Root/Stage/PopUpScore(Clone)/BTN_Close\nwait 3\n" +             // 5: time over
		"show\nquit\n").Output.Split("--- screen ---"));                                // 6: the shop

	// The debug panel's start-stage slider puts the first round on stage 5, the boss; the round runs out with no coins.
	static readonly Lazy<string[]> Boss = new Lazy<string[]>(() => new StartRun().Run(
		"wait 8\nclick DebugCanvas/TGL_Debug\nslide DebugCanvas/DebugPanel/SLD_StageSet 5\nclick DebugCanvas/TGL_Debug\n" +
		"click UI Root/StartMenu/BTN_GameStart\nwait 3\nshow\ntouch 320 200\nwait 1\nshow\nwait 30\nshow\nquit\n").Output.Split("--- screen ---"));

	// Stage 124 from the debug panel, ball and minigun +1000 levels: the round clears stages 124 and 125 and loops.
	static readonly Lazy<StartRun> Loop = new Lazy<StartRun>(() => new StartRun().Run(
		"wait 8\nclick DebugCanvas/TGL_Debug\nslide DebugCanvas/DebugPanel/SLD_StageSet 124\n" +
		string.Concat(Enumerable.Repeat("click DebugCanvas/DebugPanel/BTN_UpgradeLevelUp\n", 100)) + "click DebugCanvas/TGL_Debug\n" +
		"click UI Root/StartMenu/BTN_GameStart\nwait 3\ntouch 320 200\nwait 1\nshow\n" + string.Concat(Enumerable.Repeat("wait 1\nshow\n", 10)) + "quit\n"));

	static string Screen(string[] run, int k) { string p = run[k + 1]; return p.Substring(0, p.IndexOf("--- end ---")); }
	static string LogsAfter(string[] run, int k) { string p = run[k + 1]; return p.Substring(p.IndexOf("--- end ---")); }
	static string Label(string[] run, int k, string path) => Regex.Match(Screen(run, k), "(?m)^" + Regex.Escape(path) + ": (.*?)\r?$").Groups[1].Value;
	static int Count(string text, string line) => Regex.Matches(text, "(?m)^" + Regex.Escape(line) + "\r?$").Count;
	const string Stage = "UI Root/Stage/", Pop = "UI Root/Stage/PopUpScore(Clone)/frame1/";

	[Fact]
	public void J3_TapBeforeLoadingIsIgnored_FirstPlayTapStartsRound()
	{
		Assert.DoesNotContain("PlayingCount First", Round.Value[0]);
		Assert.DoesNotContain(Stage + "Timer", Screen(Round.Value, 0));
		Assert.Contains("gameData.userData.PlayingCount First : 0", LogsAfter(Round.Value, 0));
		Assert.Contains("restartStage:end", LogsAfter(Round.Value, 0));
	}

	[Fact]
	public void J4_RoundStartsOnStage1WithFullTimeAndTutorial()
	{
		Assert.Equal("30", Label(Round.Value, 1, Stage + "Timer"));
		Assert.Equal("0", Label(Round.Value, 1, Stage + "Score"));
		Assert.Equal("Touch and drag to move the bar", Label(Round.Value, 1, Stage + "Tutorial/text"));
		Assert.Equal("Stage_1", Label(Round.Value, 2, Stage + "StageNotation"));
	}

	[Fact]
	public void J5_FirstTouchRunsTimerShootsBallFiresMinigun()
	{
		Assert.Equal("28", Label(Round.Value, 2, Stage + "Timer"));
		Assert.Contains("[GameSound] fx: MinigunFire", LogsAfter(Round.Value, 1));
		Assert.Contains("[GameSound] fx: BlockHit", LogsAfter(Round.Value, 2));
	}

	[Fact]
	public void J8_LostBallCostsFiveSeconds_RelaunchesAfterTouchMoveRelease()
	{
		Assert.Equal(1, Count(LogsAfter(Round.Value, 2), "[GameSound] fx: BlockDrop"));
		Assert.Equal("-5", Label(Round.Value, 3, Stage + "SecMinus/Label"));
		Assert.Equal("17", Label(Round.Value, 3, Stage + "Timer"));	// 30 - 7.1 s - 5
		Assert.Contains("[GameSound] fx: BlockDestroy", LogsAfter(Round.Value, 3));	// the relaunched ball breaks the next column
	}

	// Every stage-1 block (3 coins) needs two hits: 18 coins in 17.5 s need the ball back from walls, blocks and bar (J7),
	// and the bar, with the relaunched ball, under each finger (J6).
	[Fact]
	public void J6_J7_J9_J11_BarUnderEachColumnClearsStage1_NextStageFollows()
	{
		Assert.Equal("18", Label(Round.Value, 4, Stage + "Score"));
		Assert.Equal("Stage_2", Label(Round.Value, 4, Stage + "StageNotation"));
		Assert.True(int.Parse(Label(Round.Value, 5, Stage + "Score")) >= 24, "no stage-2 block (6 coins) broken");
	}

	[Fact]
	public void J12_LastFiveSecondsShowTenthsAndDigits_RoundEndsAtZero()
	{
		Assert.Matches(@"^[1-4]\.\d$", Label(Round.Value, 4, Stage + "Timer"));
		Assert.Equal(4, Count(string.Concat(Round.Value), "[GameSound] fx: FiveSecWarning"));
		Assert.Equal("0", Label(Round.Value, 5, Stage + "Timer"));
	}

	[Fact]
	public void J16_J17_GameOverPopupShowsCoins_CloseBanksThemInShop()
	{
		string score = Label(Round.Value, 5, Stage + "Score"), total = (1000 + int.Parse(score)).ToString();
		Assert.Contains("[popup] UI Root/Stage/PopUpScore(Clone)", Screen(Round.Value, 5));
		Assert.Equal("New Record", Label(Round.Value, 5, Pop + "title_newrecord"));
		Assert.Equal(score, Label(Round.Value, 5, Pop + "bestScore/text"));
		Assert.Equal(score, Label(Round.Value, 5, Pop + "thisTimeScore/text"));
		Assert.Equal(total, Label(Round.Value, 5, Pop + "accumulateScore/text"));
		Assert.Contains(": TimeOver", LogsAfter(Round.Value, 5));
		Assert.Contains("holdingCoin : " + total, LogsAfter(Round.Value, 5));
		Assert.Equal(total, Label(Round.Value, 6, "Shop/UI_Shop/CoinInfo"));
		Assert.Equal("Game Over", Label(Boss.Value, 2, Pop + "title_gameover"));	// no coins: no record
		Assert.DoesNotContain("title_newrecord", Screen(Boss.Value, 2));
	}

	// One ball hit (550) and the minigun take a few hundredths off 10 x 2500 HP.
	[Fact]
	public void J10_BossStageShowsHpBarThatFallsSlowly()
	{
		const string bar = "Stages/Stage_5/planet_5/canvas_BossHpBar/Slider";
		Assert.DoesNotContain(bar, Screen(Boss.Value, 0));
		Assert.Equal("Stage_5", Label(Boss.Value, 1, Stage + "StageNotation"));
		float hp = float.Parse(Label(Boss.Value, 1, bar), CultureInfo.InvariantCulture);
		Assert.InRange(hp, 0.9f, 0.999f);
		Assert.Equal("0", Label(Boss.Value, 1, Stage + "Score"));
	}

	[Fact]
	public void J11_ClearingStage125StartsTheNextLoop()
	{
		string[] run = Loop.Value.Output.Split("--- screen ---");
		Assert.Equal("Stage_124", Label(run, 0, Stage + "StageNotation"));
		Assert.Contains("Stage_126", Enumerable.Range(1, 10).Select(k => Label(run, k, Stage + "StageNotation")));	// stage 1 of the second loop, shown a while
		Assert.DoesNotContain("Exception", Loop.Value.Output);
		JsonElement user = JsonDocument.Parse(File.ReadAllText(Path.Combine(Loop.Value.DataDir, "gameData"))).RootElement.GetProperty("userData");
		Assert.Equal((1, 1), (user.GetProperty("curloofStageCount").GetInt32(), user.GetProperty("BestLoofCount").GetInt32()));
		Assert.True(user.GetProperty("reachStage").GetInt32() >= 126);
	}

	// ---- rules, in-process on the game's own classes (objects made as assets: no lifecycle runs) ----

	static T Part<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = Engine.Prefab(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	static object Call(object target, Type type, string method, params object[] args) =>
		type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);

	static MainBall BallOf(float dmg)
	{
		MainBall ball = Part<MainBall>("ball");
		ball.tag = "Main_Ball";
		ball.gameObject.AddComponent<CircleCollider2D>();
		Engine.SetField(ball, "m_BallInfo", new Ball.BallInfo { m_fDMG = dmg, m_isLive = true });
		Engine.SetField(ball, "m_BallPhy", ball.gameObject.AddComponent<Ball_physics>());
		return ball;
	}

	// A block of a stage as the stage scenes hold it (1.6 x 0.6 box, three damage sprites), woken and started.
	static Nor_Block BlockOf(int stage, B2_Block.BlockType type = B2_Block.BlockType.Normal)
	{
		Stage st = Part<Stage>("Stage_" + stage);
		st.m_iStageNum = stage;
		Nor_Block b = Part<Nor_Block>("Block", st.transform);
		b.transform.localPosition = new Vector3(0f, 2f, 0f);
		b.gameObject.AddComponent<SpriteRenderer>();
		b.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 0.6f);
		b.m_BlockInfo.m_Type = type;
		b.m_BlockInfo.m_DmgSprite = new[] { SceneKit.Spr("b0", 1, 1), SceneKit.Spr("b1", 1, 1), SceneKit.Spr("b2", 1, 1) };
		BlocksManager keep = gameGlobal.blockManager;
		gameGlobal.blockManager = null;
		Call(b, typeof(Nor_Block), "Awake");
		Call(b, typeof(Nor_Block), "Start");
		gameGlobal.blockManager = keep;
		return b;
	}

	static void WithUserData(Action test)
	{
		gameData.UserData keep = gameData.userData;
		gameData.userData = new gameData.UserData();
		try { test(); }
		finally { gameData.userData = keep; }
	}

	[Fact]
	public void Timer_PenaltyTakesFiveSeconds_LastFiveShowTenths_EndsOnceAtZero()
	{
		GameModeBase mod = gameGlobal.gameMod;
		float dt = Time.deltaTime;
		int warned = 0, ended = 0;
		Action warn = () => warned++, end = () => ended++;
		gameFlow.laste5Sec += warn;
		gameFlow.onPlayerDead += end;
		try
		{
			gameGlobal.gameMod = Part<B2_30Mod_Main>("mode");
			UITimer timer = Part<UITimer>("Timer");
			timer.m_Label_TimeValue = timer.gameObject.AddComponent<UILabel>();
			timer.Init();
			Assert.Equal("30", timer.m_Label_TimeValue.text);
			timer.PenaltyTime();
			Assert.Equal(25f, timer.m_fTime);

			Time.deltaTime = 0.5f;
			IEnumerator run = (IEnumerator)Call(timer, typeof(UITimer), "CRT_StartTimer");
			List<string> shown = new List<string>();
			while (run.MoveNext()) shown.Add(timer.m_Label_TimeValue.text);
			Assert.Equal(49, shown.Count);	// 24.5 .. 0.5
			Assert.Equal(new[] { "24", "10", "9" }, new[] { shown[0], shown[shown.IndexOf("9") - 1], shown[shown.IndexOf("9")] });
			Assert.Equal(new[] { "5", "5.0", "4.5" }, shown.GetRange(shown.IndexOf("5.0") - 1, 3));
			Assert.Equal("0.5", shown[48]);
			Assert.Equal("0", timer.m_Label_TimeValue.text);
			Assert.Equal((1, 1), (warned, ended));

			// A penalty past zero ends the round on the next frame.
			timer.m_fTime = 3f;
			timer.PenaltyTime();
			run = (IEnumerator)Call(timer, typeof(UITimer), "CRT_StartTimer");
			Assert.False(run.MoveNext());
			Assert.Equal((2, 2, 0f), (warned, ended, timer.m_fTime));
		}
		finally
		{
			gameGlobal.gameMod = mod;
			gameFlow.laste5Sec -= warn;
			gameFlow.onPlayerDead -= end;
			Time.deltaTime = dt;
		}
	}

	// The -5 s label (J8): its handlers go when it is destroyed.
	[Fact]
	public void SecMinus_HandlersLeaveWithTheLabel()
	{
		Func<Delegate, int> count = d => d == null ? 0 : d.GetInvocationList().Length;
		(int, int) before = (count(gameFlow.deadAndMainballShoot), count(uiReact.goToShop));
		GameObject go = SceneKit.Go("SecMinus", null, false);
		SecMinus minus = go.AddComponent<SecMinus>();
		minus.m_Label = SceneKit.Add<UILabel>("Label", go.transform);
		minus.m_Label.gameObject.AddComponent<UIAlphaAni>();
		minus.m_Label.gameObject.AddComponent<TweenPosition>();
		go.SetActive(true);
		Call(minus, typeof(SecMinus), "Start");
		Assert.Equal((before.Item1 + 1, before.Item2 + 1), (count(gameFlow.deadAndMainballShoot), count(uiReact.goToShop)));
		UnityEngine.Object.DestroyImmediate(go);
		Assert.Equal(before, (count(gameFlow.deadAndMainballShoot), count(uiReact.goToShop)));
	}

	// The stage progress bar (J11), set off from its parent: a stage that comes while the effect still moves puts it at
	// that move's end (a local position) before the next move starts.
	[Fact]
	public void Progress_NextStageMidMoveStartsFromTheLastEnd()
	{
		WithUserData(() =>
		{
			UIProgress progress = Part<UIProgress>("Progress");
			progress.transform.localPosition = new Vector3(50f, 0f, 0f);
			UISprite reach = Part<UISprite>("ReachBar", progress.transform);
			reach.width = 400;
			reach.transform.localPosition = new Vector3(-200f, 0f, 0f);
			progress.m_reachBar = reach.gameObject;
			progress.m_reachEffect = Part<UIWidget>("ReachEffect", progress.transform).gameObject;
			progress.m_section = Enumerable.Range(0, 6).Select(i => Part<UIWidget>("Section_" + i, progress.transform).gameObject).ToArray();
			Call(progress, typeof(UIProgress), "Start");
			Action step = (Action)gameFlow.nextStage.GetInvocationList().Last();
			gameData.userData.curStage = 2;
			step();
			Vector3 end = progress.m_reachEffect.GetComponent<TweenPosition>().to;
			gameData.userData.curStage = 3;
			step();
			Assert.Equal(end, progress.m_reachEffect.GetComponent<TweenPosition>().from);
		});
	}

	// HP from the stage (x10 on every 5th), coins from the stage (x20 for the boss).
	[Theory]
	[InlineData(1, B2_Block.BlockType.Normal, 1000f, 3UL)]
	[InlineData(2, B2_Block.BlockType.Normal, 1500f, 6UL)]
	[InlineData(5, B2_Block.BlockType.Boss_Big, 25000f, 440UL)]
	[InlineData(6, B2_Block.BlockType.Normal, 5000f, 22UL)]
	public void Block_LifeAndCoinsByStage(int stage, B2_Block.BlockType type, float life, ulong coins)
	{
		WithUserData(() =>
		{
			Nor_Block b = BlockOf(stage, type);
			Assert.Equal((life, life, coins, true), (b.m_BlockInfo.m_fMaxLife, b.m_BlockInfo.m_fLife, b.m_BlockInfo.m_Score, b.m_BlockInfo.m_isLive));
		});
	}

	[Fact]
	public void Block_HitsTakeLifeAndSprite_DiesAtZeroDroppingLaterHits()
	{
		WithUserData(() =>
		{
			Nor_Block b = BlockOf(1);
			Bullet shot = Part<Bullet>("shot");
			shot.gameObject.AddComponent<BoxCollider2D>();
			Engine.SetField(shot, "m_WpInfo", new Weapon.WeaponInfo { m_fDmg = 450f });
			Collider2D ball = BallOf(550f).GetComponent<Collider2D>();

			b.GQueueCollider.Enqueue(ball);
			Call(b, typeof(Nor_Block), "AttackedDamage");
			Assert.Equal((450f, true, 1), (b.m_BlockInfo.m_fLife, b.m_BlockInfo.m_isLive, b.m_BlockInfo.m_iCurSprite));	// 550 of 1000 lost: one share of three
			Assert.Same(b.m_BlockInfo.m_DmgSprite[1], b.GetComponent<SpriteRenderer>().sprite);

			b.GQueueCollider.Enqueue(shot.GetComponent<Collider2D>());
			b.GQueueCollider.Enqueue(ball);
			Call(b, typeof(Nor_Block), "AttackedDamage");
			Assert.Equal((0f, false, 0), (b.m_BlockInfo.m_fLife, b.m_BlockInfo.m_isLive, b.GQueueCollider.Count));
		});
	}

	// The ball bounces off the side it hits, unless its damage is at least the block's life (then it breaks through).
	[Theory]
	[InlineData(1000f, 0f, 1.6f, Ball_physics.ColliFlag.Up)]
	[InlineData(1000f, 0f, 2.4f, Ball_physics.ColliFlag.Down)]
	[InlineData(1000f, 0.9f, 2f, Ball_physics.ColliFlag.Left)]
	[InlineData(550f, 0f, 1.6f, Ball_physics.ColliFlag.None)]
	[InlineData(450f, 0f, 1.6f, Ball_physics.ColliFlag.None)]
	public void Ball_BouncesOffBlockUnlessItsHitBreaksIt(float life, float x, float y, Ball_physics.ColliFlag flag)
	{
		WithUserData(() =>
		{
			Nor_Block b = BlockOf(1);
			b.m_BlockInfo.m_fLife = life;
			MainBall ball = BallOf(550f);
			ball.transform.position = new Vector3(x, y, 0f);
			BallFuntionTools.BallCollisionFuntion.BlockColliCheck(ball.gameObject, b.GetComponent<Collider2D>());
			Assert.Equal(flag, ball.GSBallPhy.GSColliFlag);
		});
	}

	// A dying block rolls 1..99 against min(cap, life/ball damage x 0.03 + 0.01) per unlocked weapon (rocket, machine gun, laser).
	[Theory]
	[InlineData(gameData.UserData.ItemUnLock.AllLock, 100000f, 0.0)]
	[InlineData(gameData.UserData.ItemUnLock.Rocket, 1000f, 6 / 99.0)]	// stage 1: 1000 / 550 -> 6 %
	[InlineData(gameData.UserData.ItemUnLock.Rocket, 100000f, 20 / 99.0)]
	[InlineData(gameData.UserData.ItemUnLock.Machine, 100000f, 15 / 99.0)]
	[InlineData(gameData.UserData.ItemUnLock.Lazer, 100000f, 10 / 99.0)]
	public void Block_DropsUnlockedItemsAtTheirChance(gameData.UserData.ItemUnLock unlocked, float maxLife, double chance)
	{
		BlocksManager blocks = gameGlobal.blockManager;
		BallsManager balls = gameGlobal.ballManager;
		GameRes res = gameGlobal.gameRes;
		MibeniaObjectPool2 pool = gameGlobal.objectPool;
		try
		{
			WithUserData(() =>
			{
				gameData.userData.itemUnLock = unlocked;
				gameGlobal.blockManager = Part<BlocksManager>("blocks");
				gameGlobal.ballManager = Part<BallsManager>("balls");
				Engine.SetField(gameGlobal.ballManager, "m_Balls", new List<List<Ball>> { new List<Ball> { BallOf(550f) }, new List<Ball>() });
				gameGlobal.gameRes = Part<GameRes>("res");
				gameGlobal.gameRes.IT_Rocket = Engine.Prefab("drop_rocket");
				gameGlobal.gameRes.IT_Machinegun = Engine.Prefab("drop_machine");
				gameGlobal.gameRes.IT_Razer = Engine.Prefab("drop_laser");
				gameGlobal.objectPool = new MibeniaObjectPool2(null);
				Nor_Block b = Part<Nor_Block>("block");
				b.m_BlockInfo.m_fMaxLife = maxLife;

				int drops = 0, tries = 20000;
				for (int i = 0; i < tries; i++)
				{
					b.ItemDropIng();
					if (!gameGlobal.blockManager.m_isDropItem) { drops++; gameGlobal.blockManager.m_isDropItem = true; }
				}
				Assert.InRange(drops / (double)tries, chance - 0.035, chance + 0.035);

				gameGlobal.blockManager.m_isDropItem = false;	// within 3 s of a drop: none
				b.ItemDropIng();
				Assert.False(gameGlobal.blockManager.m_isDropItem);
			});
		}
		finally
		{
			gameGlobal.blockManager = blocks;
			gameGlobal.ballManager = balls;
			gameGlobal.gameRes = res;
			gameGlobal.objectPool = pool;
		}
	}

	// Stage clear: the next stage (after the last, stage 1 and a loop), the chapter, the reach, and the weapon unlock popup
	// queued for the shop on first reaching 6, 11 and 16.
	[Theory]
	[InlineData(5, 5, 6, 0, 1, 1)]
	[InlineData(6, 9, 7, 0, 1, 0)]
	[InlineData(10, 10, 11, 0, 1, 1)]
	[InlineData(15, 15, 16, 0, 1, 1)]
	[InlineData(25, 25, 26, 0, 2, 0)]
	[InlineData(125, 125, 1, 1, 1, 0)]
	public void Stage_ClearLeadsToNext(int from, int reach, int to, int loops, int chapter, int popups)
	{
		StageManager sm0 = gameGlobal.stageManager;
		BlocksManager bm0 = gameGlobal.blockManager;
		PopUpManager pm0 = gameGlobal.popupManager;
		int looped = 0, changed = 0;
		Action loop = () => looped++;
		Action<int> change = c => changed = c;
		gameFlow.nextLoof += loop;
		gameFlow.chapterChanged += change;
		try
		{
			WithUserData(() =>
			{
				StageManager sm = gameGlobal.stageManager = Part<StageManager>("StageManager");
				Engine.SetField(sm, "m_DicStages", new Dictionary<int, Stage>());
				for (int i = 1; i <= gameConfig.stage.FinalStage; i++)
				{
					Stage s = Part<Stage>("Stage_" + i);
					s.m_iStageNum = i;
					s.gameObject.SetActive(i == from);
					sm.PushStage(i, s);
				}
				sm.LinkStages();
				gameGlobal.blockManager = Part<BlocksManager>("blocks");
				Engine.SetField(gameGlobal.blockManager, "m_Blocks", new List<B2_Block>[0]);
				gameGlobal.popupManager = Part<PopUpManager>("popups");
				Engine.SetField(gameGlobal.popupManager, "Queue_ShopPopUpEvent", new Queue<EventDelegate>());
				gameData.userData.curStage = from;
				gameData.userData.reachStage = reach;
				gameData.userData.curChapter = (from - 1) / 25 + 1;

				sm.NextStage();
				Stage now = sm.GDicStages[to];
				Assert.Equal((to, loops, loops, chapter), (gameData.userData.curStage, gameData.userData.curloofStageCount, gameData.userData.BestLoofCount, gameData.userData.curChapter));
				Assert.Equal(Math.Max(reach, to + loops * gameConfig.stage.FinalStage), gameData.userData.reachStage);
				Assert.Equal((loops, chapter == (from - 1) / 25 + 1 ? 0 : chapter), (looped, changed));
				Assert.Equal(popups, gameGlobal.popupManager.GQueue_ShopPopUpEvent.Count);
				Assert.True(now.nextStage.gameObject.activeSelf && !now.preStage.gameObject.activeSelf);
				Assert.True(sm.GDicStages[(to - 1) / 5 * 5 + 5].gameObject.activeSelf);	// the boss of this stretch
				Assert.Equal(Vector3.one * gameConfig.stage.StageScaleUpRate, now.nextStage.transform.localScale);
			});
		}
		finally
		{
			gameGlobal.stageManager = sm0;
			gameGlobal.blockManager = bm0;
			gameGlobal.popupManager = pm0;
			gameFlow.nextLoof -= loop;
			gameFlow.chapterChanged -= change;
		}
	}

	// Back in the shop the next round starts at the checkpoint: the first stage of the 25 reached, the last 25 after a loop.
	[Theory]
	[InlineData(60, 0, 51, 3)]
	[InlineData(125, 0, 101, 5)]
	[InlineData(30, 1, 101, 5)]
	public void Stage_CheckPoint(int reach, int bestLoops, int start, int chapter)
	{
		WithUserData(() =>
		{
			bool debugStart = gameConfig.opt.isStartStageSet;
			gameConfig.opt.isStartStageSet = false;
			gameData.userData.reachStage = reach;
			gameData.userData.BestLoofCount = bestLoops;
			Part<StageManager>("StageManager").CalulateCheckPoint();
			gameConfig.opt.isStartStageSet = debugStart;
			Assert.Equal((start, chapter), (gameData.userData.curStage, gameData.userData.curChapter));
		});
	}

	// The checkpoint scroll at a round's start: each stage in view starts intervalSize larger than the one before and grows
	// by one factor, intervalSize^(viewStageCount - 1): with 2 and 3, from 1/4, 1/2, 1 to 1, 2, 4.
	[Fact]
	public void Stage_CheckPointScrollGrowsEachStageByOneFactor()
	{
		StageManager sm0 = gameGlobal.stageManager;
		GameObject go = new GameObject("StageManager");
		StageManager sm = go.AddComponent<StageManager>();	// Awake: registers itself and goes inactive
		try
		{
			WithUserData(() =>
			{
				for (int i = 1; i <= 3; i++) sm.PushStage(i, Part<Stage>("Stage_" + i));
				sm.intervalSize = 2f;
				sm.viewStageCount = 3;
				sm.finishTime = 0.2f;
				gameData.userData.curStage = 1;
				go.SetActive(true);
				sm.StartCoroutine((IEnumerator)Call(sm, typeof(StageManager), "ScrollingPlanetRealLast"));
				Engine.Run(0.5f);
				Assert.Equal(new[] { 1f, 2f, 4f }, new[] { 1, 2, 3 }.Select(i => sm.GDicStages[i].transform.localScale.x));
			});
		}
		finally
		{
			gameGlobal.stageManager = sm0;
			gameFlow.nextStage -= sm.NextStage;	// undo what its Awake registered
			gameFlow.goToShop -= sm.CalulateCheckPoint;
			UnityEngine.Object.Destroy(go);
			Engine.Step();
		}
	}

	// A touch inside the masking box (2 x 2 units, centred) is dropped; one 1.5 units off its centre is kept.
	[Theory]
	[InlineData(370f, 568f, true)]
	[InlineData(470f, 568f, false)]
	[InlineData(320f, 418f, false)]
	public void Keys_MaskDropsOnlyTouchesInsideIt(float px, float py, bool masked)
	{
		KeyManager keys = Part<KeyManager>("keys");
		keys.maskingCollider = Part<BoxCollider2D>("mask");
		keys.maskingCollider.size = new Vector2(2f, 2f);
		Assert.Equal(masked, Call(keys, typeof(KeyManager), "MaskingAreaCheck", new Vector2(px, py)));
	}

	// The finger's x (640 px) is the bar's x (100 px a unit, centred); a release with the bar (1.1 wide) past an edge
	// slides it back inside, also when released before the move reaches the edge. A fast swipe marks the bar accelerating.
	[Theory]
	[InlineData(330f, 0.1f, 0.1f, false, 0.1f)]
	[InlineData(480f, 1.6f, 1.6f, true, 0.1f)]
	[InlineData(640f, 3.2f, 2.65f, true, 0.1f)]
	[InlineData(0f, -3.2f, -2.65f, true, 0.1f)]
	[InlineData(640f, 0f, 2.65f, true, 0f)]
	public void Bar_FollowsFingerX_ClampedAtEdgesOnRelease(float px, float x, float rest, bool accel, float held)
	{
		KeyManager keys = gameGlobal.keyManager;
		try
		{
			gameGlobal.keyManager = Part<KeyManager>("keys");
			gameGlobal.keyManager.m_TouchInfo = new KeyManager.TouchInfo();
			gameGlobal.keyManager.m_TouchInfo.curTouch = new Touch { position = new Vector2(px, 200f) };
			Player_Bar bar = Part<Player_Bar>("bar");
			bar.m_PlayerInfo = new Player_Bar.PlayerInfo { m_fCollWidth = 1.1f, m_fCollHeight = 0.13f };
			bar.m_isFirstTouch = true;
			Time.deltaTime = Engine.FrameTime;

			Call(bar, typeof(Player_Bar), "Touch_Move");
			Assert.Equal(accel, bar.m_isAcell);
			Engine.Run(held);
			Assert.Equal(x, bar.transform.position.x, 3);
			Call(bar, typeof(Player_Bar), "Touch_End");
			Engine.Run(0.5f);
			Assert.Equal(rest, bar.transform.position.x, 3);
		}
		finally { gameGlobal.keyManager = keys; }
	}

	// The star field behind the stages (J2, J11), toward the centre: scales within min..max, each star's alpha the opacity curve's.
	[Fact]
	public void Background_StarScalesWithinMinMax_AlphaFromOpacityCurve()
	{
		StarBkgndScroller bg = Part<StarBkgndScroller>("BkgndScroller");
		bg.targetMainCam = Part<Camera>("cam");
		bg.bgScrollSpr = Part<SpriteRenderer>("bgSprite");
		bg.bgScrollSpr.sprite = SceneKit.Spr("bkgnd", 64, 64);
		bg.zoomingParent = Engine.Prefab("Stars").transform;
		bg.zoomingStars = new[] { Part<SpriteRenderer>("star").gameObject };
		bg.zoomingPlanets = Part<SpriteRenderer>("planet").gameObject;
		bg.zoomingPlanetSprite = new[] { SceneKit.Spr("planet_1", 8, 8) };
		bg.scrollTarget = StarBkgndScroller.BgScrollTarget.Sprite_Moving;
		bg.scrollDir = StarBkgndScroller.BgScrollDir.ToCenter;
		bg.opacityCurve = new AnimationCurve(new Keyframe(0f, 0.25f));
		Call(bg, typeof(StarBkgndScroller), "Start");
		Assert.Equal(50, bg.zoomingParent.childCount);
		foreach (Transform star in bg.zoomingParent)
		{
			Assert.InRange(star.localScale.x, bg.minScaleOfObject, bg.maxScaleOfObject + 0.05f);
			Assert.Equal(0.25f, star.GetComponent<SpriteRenderer>().color.a);
		}
	}
}

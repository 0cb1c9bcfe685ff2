/*
 * Drives the shop through the game's start program in two cached runs and reads label texts from
 * the printed screens. In Session, one player visits the shop, and the same save is then started
 * again. In StrongRound, a player boosted with the debug panel plays a second round that reaches
 * later stages. Each Lazy runs its program only the first time a fact reads it. After that, every
 * fact in the class shares the same output. ShopRuleTests calls the shop's pricing, paying,
 * cool-down, purchase, row-building, coin-notation and gallery code directly on fresh game data,
 * and puts the originals back in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// J18-J27, the shop, through the start program: one player's shop visit, the next start of the app, and a strong
// second round whose unlocks queue popups for the shop.
public class ShopTests
{
	/// <summary>
	/// These are label paths as `show` prints them. A "#2", "#3" or "#4" suffix marks the second,
	/// third or fourth sibling with the same name, so Upg + "#2" is the sub-ball row and Upg alone
	/// is the ball row.
	/// </summary>
	const string U = "Shop/UI_Shop/", Lists = U + "ListWindow/", Upg = Lists + "List_Upgrade/Scroll/UIGrid/ListBox_Normal(Clone)";
	const string Item = Lists + "List_Item/Scroll/UIGrid/", Rocket = Item + "ListBox_Normal(Clone)/";
	const string RandomBox = Item + "ListBox_Special1(Clone)/", CanonBox = Item + "ListBox_Special1(Clone)#2/";
	const string Store = Lists + "List_Shop/Scroll/UIGrid/ListBox_Shop(Clone)", Inven = Lists + "List_Inven/Scroll/UIGrid/ListBox_Inven(Clone)";
	// A first round to its end, the score popup closed, the shop's intro.
	const string ToShop = "wait 8\nclick UI Root/StartMenu/BTN_GameStart\nwait 3\ntouch 320 200\nwait 0.1\nmove 330 200\nrelease\nwait 36\n" +
		"click UI Root/Stage/PopUpScore(Clone)/BTN_Close\nwait 5\n";

	/// <summary>
	/// The click line is repeated `times` times, and zero gives an empty string.
	/// </summary>
	static string Click(string path, int times = 1) => string.Concat(Enumerable.Repeat("click " + path + "\n", times));
	/// <summary>
	/// Switching tabs waits a second so the list is rebuilt before the next click or `show`.
	/// </summary>
	static string Tab(string name) => Click(U + "SelectButtons/BTN_" + name) + "wait 1\n";

	// The shop visit (first play, 100 dia), then the app started again on the same save.
	static readonly Lazy<(string visit, string restart)> Session = new Lazy<(string, string)>(() =>
	{
		// Both runs share this StartRun and its save folder, so the restart sees the coins, dia
		// and ad start times that the visit saved on quit.
		StartRun run = new StartRun();
		// The trailing comments number the screens. The upgrade clicks buy sub-balls three times
		// (the third fails), then the ball, the bar and the minigun once each, in that order.
		string visit = run.Run(ToShop + "show\n" +                                                                // 1 item tab
			Tab("Upgrade") + "show\n" +                                                                             // 2 upgrade tab
			Click(Upg + "#2/frame2", 3) + Click(Upg + "/frame2") + Click(Upg + "#3/frame2") + Click(Upg + "#4/frame2") + "wait 0.5\nshow\nwait 3\n" + // 3
			Tab("Item") + Click(Rocket + "frame2") + "wait 0.5\nshow\n" +                                           // 4 unlock
			Click(U + "PopUpUnlock(Clone)/BTN_Close") + Click(Rocket + "frame2") + "wait 0.5\nshow\n" +             // 5 upgrade
			Click(RandomBox + "frame2") + Click(RandomBox + "frame3") + "wait 3\nshow\n" +                          // 6 coins, ad
			Click(U + "PopUpConfirmItemCount(Clone)/frame1/BTN_OK") + Click(CanonBox + "frame2") + Tab("Inven") + "show\n" + // 7
			Tab("Item") + Click(CanonBox + "frame2", 2) + "wait 0.5\nshow\n" +                                     // 8 dia 0
			Click(CanonBox + "frame3") + "wait 3\nshow\n" +                                                         // 9 ad
			Tab("Shop") + Click(Store + "/frame2") + "wait 3\n" +
			string.Concat(Enumerable.Repeat(Click(U + "PopUpFreeDia(Clone)/frame1/BTN_yes") + "wait 3\n", 4)) +
			Click(Store + "/frame2") + "wait 3\nshow\n" +                                                           // 10 free dia
			Click("DebugCanvas/TGL_Debug") + Click("DebugCanvas/DebugPanel/BTN_GetDia") + Click(Store + "#2/frame2") + "wait 0.5\nshow\n" + // 11
			Click(Store + "#3/frame2") + "wait 0.5\nshow\nquit\n").Output;                                          // 12
		// The restart opens the shop, starts the random box ad while its cool-down is still
		// running, and then shows screens 60 s apart and after a pause and resume.
		string restart = run.Run("wait 8\n" + Click("UI Root/StartMenu/BTN_GameStart") + "wait 5\nshow\n" +      // 1
			Click(RandomBox + "frame3") + "wait 60\nshow\npause\nresume\nwait 1\nshow\nquit\n").Output;            // 2, 3
		// Both outputs are kept so that facts about the visit and facts about the restart come
		// from the same cached session.
		return (visit, restart);
	});

	// Debug panel: coins and ball, bar, minigun +80 levels; 10 more sub-balls; a second round from the pre-play popup.
	static readonly Lazy<string> StrongRound = new Lazy<string>(() => new StartRun().Run(ToShop +
		Click("DebugCanvas/TGL_Debug") + Click("DebugCanvas/DebugPanel/BTN_GetCoin", 30) + Click("DebugCanvas/DebugPanel/BTN_UpgradeLevelUp", 8) +
		Tab("Upgrade") + Click(Upg + "#2/frame2", 10) + "wait 3\n" + Click(U + "BTN_ReStart") + "wait 1\n" +
		Click(U + "PopUpCheckScroll(Clone)/frame1/BTN_Start") + "wait 3\ntouch 320 200\nwait 0.1\nmove 330 200\nrelease\nwait 35\n" +
		Click("UI Root/Stage/PopUpScore(Clone)/BTN_Close") + "wait 5\nshow\n" +                                    // 1
		Click(U + "PopUpUnlock(Clone)/BTN_Close") + "wait 0.5\nshow\nquit\n").Output);                            // 2

	/// <summary>
	/// Index 0 is the log before the first `show`, so i counts screens from 1. The text is cut at
	/// the end marker so it holds the screen alone.
	/// </summary>
	static string Screen(string output, int i)
	{
		string s = output.Split("--- screen ---")[i];
		return s.Substring(0, s.IndexOf("--- end ---"));
	}

	// The text `show` printed for the label at path, or null.
	static string At(string screen, string path)
	{
		// The match requires the exact path followed by ": ". A longer sibling path such as
		// ".../DiaInfoX" is not picked up. Only the first such line counts.
		string line = screen.Split('\n').FirstOrDefault(l => l.StartsWith(path + ": "));
		// Two characters skip the ": ". The '\r' is trimmed for CRLF output. Null means the label
		// was not on screen, which the facts use to show that a row belongs to another tab.
		return line == null ? null : line.Substring(path.Length + 2).TrimEnd('\r');
	}

	/// <summary>
	/// This parses only while CoinInfo shows plain digits. A notation form such as "888.88b" would
	/// throw, so J24 compares that label as a string.
	/// </summary>
	static long Coins(string screen) => long.Parse(At(screen, U + "CoinInfo"));
	static int Count(string text, string what) => Regex.Matches(text, Regex.Escape(what)).Count;

	[Fact]
	public void J18_RowsFromTemplatesTabsAndQueuedPopups()
	{
		string item = Screen(Session.Value.visit, 1), upgrade = Screen(Session.Value.visit, 2);
		Assert.Equal("Random Box", At(item, RandomBox + "frame1/title"));
		Assert.Equal("Ultimate Cannon", At(item, CanonBox + "frame1/title"));
		Assert.Equal("0 / 5", At(item, Rocket + "unLock/frame1Icon/text"));
		// The ball row is absent from the item tab. In the same way, the random box is absent from
		// the upgrade tab.
		Assert.Null(At(item, Upg + "/frame1/title"));
		Assert.Equal("Ball LV.1", At(upgrade, Upg + "/frame1/title"));
		Assert.Equal("Minigun LV.1", At(upgrade, Upg + "#4/frame1/title"));
		Assert.Null(At(upgrade, RandomBox + "frame1/title"));
		// Stages 6 and 11 reached in one round: after the intro their unlock popups come one at a time.
		string first = Screen(StrongRound.Value, 1), next = Screen(StrongRound.Value, 2);
		Assert.Equal("Missile", At(first, U + "PopUpUnlock(Clone)/frame1/title"));
		Assert.Equal("Machine Gun", At(next, U + "PopUpUnlock(Clone)/frame1/title"));
	}

	[Fact]
	public void J19_CoinUpgrades()
	{
		string before = Screen(Session.Value.visit, 2), after = Screen(Session.Value.visit, 3);
		// Sub-balls 61 + 273, the third (2341) fails; ball 83, bar 2, minigun 1.
		Assert.Equal(Coins(before) - 420, Coins(after));
		Assert.Equal("Sub Ball LV.3", At(after, Upg + "#2/frame1/title"));
		Assert.Equal("2341", At(after, Upg + "#2/frame2/text"));
		Assert.Equal("Not enough coins", At(after, U + "PopUpPurchaseFail(Clone)/frame1/title"));
		Assert.Equal("Ball LV.2", At(after, Upg + "/frame1/title"));
		Assert.Equal("97", At(after, Upg + "/frame2/text"));
		Assert.Equal("Bar LV.2", At(after, Upg + "#3/frame1/title"));
		Assert.Equal("5", At(after, Upg + "#3/frame2/text"));
		Assert.Equal("Minigun LV.2", At(after, Upg + "#4/frame1/title"));
		Assert.Equal("3", At(after, Upg + "#4/frame2/text"));
	}

	[Fact]
	public void J20_WeaponUnlockThenUpgrade()
	{
		string unlocked = Screen(Session.Value.visit, 4), upgraded = Screen(Session.Value.visit, 5);
		Assert.Equal("Missile", At(unlocked, U + "PopUpUnlock(Clone)/frame1/title"));
		Assert.Null(At(unlocked, Rocket + "unLock/frame1Icon/text"));
		Assert.Equal("Missile LV.1", At(unlocked, Rocket + "frame1/title"));
		// Right after the unlock, the row shows the LV.1 upgrade price of 5. The upgrade takes
		// exactly those 5 coins and raises the price to 26.
		Assert.Equal("5", At(unlocked, Rocket + "frame2/text"));
		Assert.Equal("Missile LV.2", At(upgraded, Rocket + "frame1/title"));
		Assert.Equal("26", At(upgraded, Rocket + "frame2/text"));
		Assert.Equal(Coins(unlocked) - 5, Coins(upgraded));
	}

	[Fact]
	public void J21_RandomBoxByCoinsAndByAdWithCoolDown()
	{
		string bought = Screen(Session.Value.visit, 6), restart = Session.Value.restart;
		// At reach stage 1, a random box costs 43 coins, as the rule test for box prices also
		// expects. The ad click just after it starts a cool-down, which shows 04:5x within the 3 s
		// wait.
		Assert.Equal(Coins(Screen(Session.Value.visit, 5)) - 43, Coins(bought));
		Assert.Equal("Random Box 2", At(bought, U + "PopUpConfirmItemCount(Clone)/frame1/explain1"));
		Assert.Matches("^04:5[0-9]$", At(bought, RandomBox + "frame3/text"));
		// The next start: the cool-down goes on from the saved start time; no ad while it runs; on resume it is
		// counted again from the wall clock (the 60 s waited are game time).
		int[] left = Enumerable.Range(1, 3).Select(i => Seconds(At(Screen(restart, i), RandomBox + "frame3/text"))).ToArray();
		// These are the seconds left on restart screens 1 to 3. Seconds("04:53") is 293.
		Assert.InRange(left[0], 60, 299);
		Assert.Equal(0, Count(restart, "AdverWatch Start"));
		// Sixty seconds of game time pass between screens 1 and 2, so about 60 come off the
		// countdown. After pause and resume it is recounted from the wall clock, which moved less,
		// so more than 30 s come back.
		Assert.InRange(left[0] - left[1], 59, 61);
		Assert.True(left[2] > left[1] + 30);
	}

	/// <summary>
	/// The text is "mm:ss". Minutes are the first two digits and seconds start after the colon, so
	/// "01:05" is 65.
	/// </summary>
	static int Seconds(string mmss) => int.Parse(mmss.Substring(0, 2)) * 60 + int.Parse(mmss.Substring(3));

	[Fact]
	public void J22_CanonBoxForDiaOrByAd()
	{
		// Screen 7 shows one cannon bought, leaving 50 of the first play's 100 dia. On screen 8,
		// the next click pays the other 50 and the one after it fails, leaving a count of 2 and 0
		// dia.
		string one = Screen(Session.Value.visit, 7), broke = Screen(Session.Value.visit, 8), ad = Screen(Session.Value.visit, 9);
		Assert.Equal("50", At(one, U + "DiaInfo"));
		Assert.Equal("0", At(broke, U + "DiaInfo"));
		Assert.Equal("Not enough diamonds", At(broke, U + "PopUpPurchaseFail(Clone)/frame1/title"));
		Assert.Equal("Ultimate Cannon 2", At(broke, U + "PopUpConfirmItemCount(Clone)/frame1/explain1"));
		Assert.Matches("^04:5[0-9]$", At(ad, CanonBox + "frame3/text"));
	}

	[Fact]
	public void J23_FreeDiaFiveTimes()
	{
		// Five free dia rewards of 5 each take 0 dia to 25 and leave 0 of 5 uses. Part 9 is screen
		// 9 plus the log up to screen 10. The first shop click and the four "yes" clicks each
		// start one ad.
		string output = Session.Value.visit, done = Screen(output, 10);
		Assert.Equal("25", At(done, U + "DiaInfo"));
		Assert.Equal("0/5", At(done, Store + "/frame2/text"));
		// Five ads (between the 9th and 10th screens); the click after the fifth starts none.
		Assert.Equal(5, Count(output.Split("--- screen ---")[9], "AdverWatch Start"));
	}

	[Fact]
	public void J24_CoinsForHundredDia()
	{
		// Debug GetDia adds 100 dia, and the coin row spends 100, so 25 is left. At reach stage 1
		// it grants 888888896 coins, and the total shows in notation as 888.88b.
		string done = Screen(Session.Value.visit, 11);
		Assert.Equal("25", At(done, U + "DiaInfo"));
		Assert.Equal("888.88b", At(done, U + "CoinInfo"));
		Assert.Equal("Get 888888896 coins", At(done, Store + "#2/frame1/text"));
	}

	[Fact]
	public void J25_DiaPackUnpaid()
	{
		// The store declines the dia pack without payment, so no purchase is processed and the dia
		// stay at 25.
		Assert.Contains("OnPurchaseFailed: FAIL. Product: 'a_igbkr_0001', PurchaseFailureReason: PaymentDeclined", Session.Value.visit);
		Assert.DoesNotContain("ProcessPurchase", Session.Value.visit);
		Assert.Equal("25", At(Screen(Session.Value.visit, 12), U + "DiaInfo"));
	}

	[Fact]
	public void J26_InventoryCounts()
	{
		// Screen 7 is the inventory tab. It shows the two random boxes (one bought with coins, one
		// from the ad) and the single cannon bought with dia.
		string inven = Screen(Session.Value.visit, 7);
		Assert.Equal("Owned: 2", At(inven, Inven + "/frame1/title"));
		Assert.Equal("Owned: 1", At(inven, Inven + "#2/frame1/title"));
	}

	[Fact]
	public void J27_GalleryResetToReachedStage()
	{
		// Printed by resetToReachedPlanet, which runs only once manualInit has copied the planets.
		string[] reached = Regex.Matches(StrongRound.Value, "PGUI: Reached Planet Index: (\\d+)").Select(m => m.Groups[1].Value).ToArray();
		Assert.Equal("1", reached[0]);
		Assert.True(int.Parse(reached.Last()) >= 11);
		Assert.DoesNotContain("PGUI: gameGlobal", StrongRound.Value);
	}
}

// The rules the shop rests on, on the game's own code; game data is fresh in each test and put back after.
public class ShopRuleTests : IDisposable
{
	/// <summary>
	/// The live sections are kept here. xUnit makes a new instance for each test, and its
	/// constructor swaps in fresh sections.
	/// </summary>
	readonly gameData.CoinData coin = gameData.coinDt;
	readonly gameData.DiaData dia = gameData.diaDt;
	readonly gameData.PlayerLevelData level = gameData.playerLeveldt;
	readonly gameData.ShopData shop = gameData.shopDt;
	readonly gameData.UserData user = gameData.userData;
	/// <summary>
	/// Every object made through Make is listed here so Dispose can destroy it.
	/// </summary>
	readonly List<GameObject> made = new List<GameObject>();

	public ShopRuleTests()
	{
		gameData.coinDt = new gameData.CoinData();
		gameData.diaDt = new gameData.DiaData();
		gameData.playerLeveldt = new gameData.PlayerLevelData();
		gameData.shopDt = new gameData.ShopData();
		gameData.userData = new gameData.UserData();
	}

	/// <summary>
	/// The original sections are restored and the test objects are removed, so later tests see the
	/// game's real data.
	/// </summary>
	public void Dispose()
	{
		gameData.coinDt = coin;
		gameData.diaDt = dia;
		gameData.playerLeveldt = level;
		gameData.shopDt = shop;
		gameData.userData = user;
		foreach (GameObject go in made) UnityEngine.Object.DestroyImmediate(go);
	}

	// An object that is not woken (no Awake) unless activate.
	T Make<T>(string name, bool activate = false) where T : Component
	{
		// The object is deactivated before AddComponent, so Unity holds back Awake. This lets a
		// test call methods on components whose Awake would need scene objects the test lacks.
		GameObject go = new GameObject(name);
		go.SetActive(false);
		made.Add(go);
		T c = go.AddComponent<T>();
		if (activate) go.SetActive(true);
		return c;
	}

	[Theory]
	[InlineData("ball", 1, 83ul)]
	[InlineData("ball", 3, 112ul)]
	[InlineData("bar", 2, 5ul)]
	[InlineData("minigun", 3, 5ul)]
	[InlineData("rocket", 3, 49ul)]
	[InlineData("machine", 3, 19ul)]
	[InlineData("lazer", 3, 31ul)]
	[InlineData("subball", 1, 61ul)]
	[InlineData("subball", 31, 2231646383926930ul)] // past the table: its last price
	public void UpgradeCostByLevel(string row, int lv, ulong cost)
	{
		// Each case sets one level and picks that row's price function. The function works out the
		// price from the level alone.
		gameData.PlayerLevelData l = gameData.playerLeveldt;
		Func<ulong> price;
		switch (row)
		{
			case "ball": l.ballDmgLevel = lv; price = UI_Shop.ResizeBallReinforceCost; break;
			case "bar": l.barScaleLevel = lv; price = UI_Shop.ResizeBarReinforceCost; break;
			case "minigun": l.miniGunLevel = lv; price = UI_Shop.ResizeMiniGunReinforceCost; break;
			case "rocket": l.rocketLevel = lv; price = UI_Shop.ResizeRocketReinforceCost; break;
			case "machine": l.machineGunLevel = lv; price = UI_Shop.ResizeMachineReinforceCost; break;
			case "lazer": l.lazerLevel = lv; price = UI_Shop.ResizeLazerReinforceCost; break;
			default: l.ballCountLevel = lv; price = UI_Shop.ResizeSubBallReinforceCost; break;
		}
		// For sub-balls at level 31, beyond the end of the price table, the function returns the
		// table's last price.
		Assert.Equal(cost, price());
	}

	// Random box price and coins for 100 dia grow once per boss unit (5 stages) passed.
	[Theory]
	[InlineData(1, 43ul, 888888896ul)]
	[InlineData(5, 43ul, 888888896ul)]
	[InlineData(6, 215ul, 5066666496ul)]
	[InlineData(11, 615ul, 14576268288ul)]
	public void BoxPriceAndCoinsByReachedStage(int reach, ulong box, ulong coins)
	{
		// Stages 1 to 5 share the base prices. Stage 6 starts the next boss unit and stage 11 the
		// one after, and both prices step up at each.
		gameData.userData.reachStage = reach;
		Assert.Equal(box, Caculator.ItemCost.RandomBoxCostRenewal());
		Assert.Equal(coins, Caculator.ItemCost.coinPurchaseGetValueRenewal());
	}

	// Coins (decimal strings) and dia pay alike: enough → taken; short → false and nothing taken.
	[Theory]
	[InlineData("1006", "83", true, "923")]
	[InlineData("1006", "1006", true, "0")]
	[InlineData("1006", "1007", false, "1006")]
	[InlineData("99", "100", false, "99")]
	public void PayCoinsOrDia(string holding, string cost, bool paid, string left)
	{
		// The same holding is used for coins (a string) and dia (a ulong). When the cost equals
		// the holding, both are paid down to 0. When it is short, both return false and nothing is
		// taken.
		UI_Shop ui = Make<UI_Shop>("shop");
		gameData.coinDt.holdingCoin = holding;
		gameData.diaDt.holdingDia = ulong.Parse(holding);
		Assert.Equal(paid, ui.ReinCalculateCoin(cost));
		Assert.Equal(paid, ui.ReinCalculateDia(ulong.Parse(cost)));
		Assert.Equal(left, gameData.coinDt.holdingCoin);
		Assert.Equal(ulong.Parse(left), gameData.diaDt.holdingDia);
	}

	// Sub-balls stop at 30: the 30th is bought, a 31st only warns.
	[Theory]
	[InlineData(29, 30, "1000000000000000000")]
	[InlineData(30, 30, "2000000000000000000")]
	public void SubBallsUpToThirty(int from, int to, string coinsLeft)
	{
		GameSound before = GameSound.inst;
		int warned = 0;
		Action warning = () => warned++;
		uiReact.coinWarning += warning;
		try
		{
			// GameSound is activated so its Awake runs, because the level-up path plays sounds.
			// The previous instance is put back in finally.
			Make<GameSound>("sound", true);
			gameData.playerLeveldt.ballCountLevel = from;
			// Coin values are decimal strings, so 10^18 and 2·10^18 are written out. From 29 the
			// sub-ball is bought, taking 10^18. At 30 the level, coins and warning count show
			// nothing bought and one warning.
			gameData.coinDt.ballCountReinforceCost = "1000000000000000000";
			gameData.coinDt.holdingCoin = "2000000000000000000";
			Make<UI_Shop>("shop").basicBallCountLevelUp();
			Assert.Equal(to, gameData.playerLeveldt.ballCountLevel);
			Assert.Equal(coinsLeft, gameData.coinDt.holdingCoin);
			Assert.Equal(from == to ? 1 : 0, warned);
		}
		finally { GameSound.inst = before; uiReact.coinWarning -= warning; }
	}

	// The ad boxes' 5-minute cool-down, counted from the saved start time.
	[Theory]
	[InlineData(60, false, 4, 0)]
	[InlineData(300, true, 0, 0)]
	public void AdCoolDownLeft(int secondsAgo, bool available, int minute, int second)
	{
		gameData.ShopData s = gameData.shopDt;
		// Both ad boxes share one start time. Sixty seconds ago leaves 4:00 of the five minutes.
		// At 300 s the ad is available again and the countdown reads 0:00.
		s.randomItemAverTimeStartTicks = s.canonItemAverTimeStartTicks = DateTime.Now.AddSeconds(-secondsAgo).Ticks;
		s.checkRandomAdverCoolTime();
		s.checkCanonAdverCoolTime();
		Assert.Equal(available, s.isRandomItemAver);
		Assert.Equal(available, s.isCanonItemAver);
		Assert.Equal((minute, second), (s.RandomItemMinute, s.RandomItemSecond));
		Assert.Equal((minute, second), (s.CanonItemMinute, s.CanonItemSecond));
	}

	// A paid pack grants its dia and bonus.
	[Theory]
	[InlineData(InAppPurhaser.productId1, 500ul)]
	[InlineData(InAppPurhaser.productId2, 2750ul)]
	[InlineData(InAppPurhaser.productId3, 6000ul)]
	[InlineData(InAppPurhaser.productId4, 32500ul)]
	public void DiaPack(string product, ulong granted)
	{
		int completed = 0;
		Action done = () => completed++;
		gameFlow.inAppPurchasedComplete += done;
		try
		{
			InAppPurhaser store = Make<InAppPurhaser>("store");
			store.InitializePurchasing();
			// This lets the next purchase go through as paid. Without it, the purchase is
			// declined, as in J25.
			UnityPurchasing.PayNextPurchaseForTest();
			store.BuyProductID(product);
			Assert.Equal(granted, gameData.diaDt.holdingDia);
			Assert.Equal(1, completed);
		}
		finally { gameFlow.inAppPurchasedComplete -= done; }
	}

	// A weapon row whose lock overlay lacks one or both texts still fills in; a row set again runs each action once a click.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void NormalRowWithBareLockOverlay_SetAgain(bool explain1)
	{
		// This builds the row's children by hand: frame1 with three explain children, and frame2.
		// Each gets an "img" sprite, with a "title" label on frame1 and a "text" label elsewhere.
		// The unLock overlay gets an explain1 label only when explain1 is true.
		ShopListBoxTemplet box = Make<ShopListBoxTemplet>("row");
		Transform f1 = SceneKit.Go("frame1", box.transform).transform, f2 = SceneKit.Go("frame2", box.transform).transform;
		foreach (Transform f in new[] { SceneKit.Go("explain1", f1).transform, SceneKit.Go("explain2", f1).transform, SceneKit.Go("explain3", f1).transform, f1, f2 })
		{ SceneKit.Add<UISprite>("img", f); SceneKit.Add<UILabel>(f == f1 ? "title" : "text", f); }
		UIButton button = f2.gameObject.AddComponent<UIButton>();
		box.unLock = SceneKit.Go("unLock", box.transform, false);
		if (explain1) SceneKit.Add<UILabel>("explain1", box.unLock.transform).gameObject.AddComponent<UILocalize>();
		int clicks = 0;
		EventDelegate[] act = { new EventDelegate(() => clicks++) };
		ShopListBoxTemplet.NormalInfo info = new ShopListBoxTemplet.NormalInfo("icon", null, "coin", "83", null, null, null, null, null, null, null, null, "lock");
		box.SetInfo(ShopListBoxTemplet.TempletType.NORMAL, info, act);
		// SetInfo runs twice on the same row. One click must still run the action once, so the
		// second call must not add another click delegate.
		box.SetInfo(ShopListBoxTemplet.TempletType.NORMAL, info, act);
		Assert.Equal("83", f2.Find("text").GetComponent<UILabel>().text);
		EventDelegate.Execute(button.onClick);
		Assert.Equal(1, clicks);
	}

	[Theory]
	[InlineData("1006", "1006")]
	[InlineData("12345", "12.34a")]
	[InlineData("1000000000000000000000000000000000000000000000000000000000000000000000000000000000", "1.00aa")]
	public void CoinNotation(string coins, string shown)
	{
		// Up to four digits are shown plainly. Past that, the value is cut to two decimals of the
		// group, so 12345 becomes "12.34a". Numbers far past the single-letter units get doubled
		// letters such as "aa".
		Assert.Equal(shown, B2_CoinNotation.ConvetNotationChange(coins));
	}

	// Each stage's planet is copied into the gallery; those past the reached one stay masked; the reached one is centred.
	[Fact]
	public void GalleryMasksUnreachedAndCentresReached()
	{
		StageManager before = gameGlobal.stageManager;
		try
		{
			Dictionary<int, Stage> stages = new Dictionary<int, Stage>();
			// Every stage gets a Stage object. Only boss stages (i divisible by the boss unit) get
			// a planet, with the colour parts, particles and HP bar that the gallery copies.
			for (int i = 1; i <= gameConfig.stage.FinalStage; i++)
			{
				stages[i] = Make<Stage>("Stage_" + i);
				if (i % gameConfig.stage.StageBossUnit != 0) continue;
				GameObject p = new GameObject("planet_" + i);
				p.transform.SetParent(stages[i].transform);
				PlanetControl pc = p.AddComponent<PlanetControl>();
				pc.rootParts = new[] { p.AddComponent<SpriteRenderer>() };
				pc.sprPartsColors = new[] { Color.white };
				pc.hiddenMark = new SpriteRenderer[0];
				pc.rootParticle = new ParticleSystem[0];
				pc.BossHpBar = new GameObject("hp");
				pc.BossHpBar.transform.SetParent(p.transform);
			}
			gameGlobal.stageManager = Make<StageManager>("stages");
			// The stage dictionary is set straight into the manager's field, because the manager's
			// Awake never ran.
			Engine.SetField(gameGlobal.stageManager, "m_DicStages", stages);
			UIScrollView scroll = Make<UIScrollView>("scroll", true);
			UIGrid grid = new GameObject("grid").AddComponent<UIGrid>();
			grid.transform.SetParent(scroll.transform);
			// With a cell width of 300, centring on a planet moves the grid until that planet sits
			// at x = 0.
			grid.cellWidth = 300f;
			grid.gameObject.AddComponent<UICenterOnChild>();
			PlanetGalleryView_NGUI gallery = Make<PlanetGalleryView_NGUI>("gallery");
			Engine.SetField(gallery, "mainGrid", grid);

			gameData.userData.reachStage = 12;
			// manualInit must copy the planets into the grid before resetToReachedPlanet can mask
			// and centre them.
			gallery.manualInit();
			gallery.resetToReachedPlanet(12);

			PlanetControl[] planets = grid.GetComponentsInChildren<PlanetControl>();
			Assert.Equal(25, planets.Length);
			// With five-stage boss units, reach 12 has passed the planets of stages 5 and 10.
			// Those two keep their white colour, all later ones are masked black, and the stage-10
			// planet is the one centred.
			Assert.Equal(new[] { true, true }, planets.Take(2).Select(p => p.rootParts[0].color == Color.white));
			Assert.All(planets.Skip(2), p => Assert.Equal(Color.black, p.rootParts[0].color));
			Assert.Equal(0f, planets[1].transform.position.x, 3);
		}
		finally { gameGlobal.stageManager = before; }
	}
}

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Services (J32-J36) and the debug panel and app log (J37, J38), run from the start as a player runs them.
public class ServicesDebugTests
{
	const string Round = "wait 3\ntouch 320 200\nwait 0.1\nmove 330 200\nrelease\nwait 40\nclick UI Root/Stage/PopUpScore(Clone)/BTN_Close\nwait 6\n";
	const string ToShop = "wait 8\nclick UI Root/StartMenu/BTN_GameStart\n" + Round;
	const string Restart = "click Shop/UI_Shop/BTN_ReStart\nclick Shop/UI_Shop/PopUpCheckScroll(Clone)/frame1/BTN_Start\n";

	static string[] Screens(StartRun run) =>
		run.Output.Split("--- screen ---").Skip(1).Select(s => s.Split("--- end ---")[0]).ToArray();

	static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

	// J32: a third app start shows the rect-ad popup on its first shop visit (3 % adCase_1_MaxCycle 3); the free-dia video
	// gives its 5 dia only after it completed and the app resumed, once; the second visit shows the interstitial
	// (adCase_2_MaxCycle 2 from the remote config), the first does not.
	[Fact]
	public void Ads_RectAdOnFirstVisit_RewardAfterVideo_InterstitialOnSecondVisit()
	{
		StartRun run = new StartRun();
		run.Run("wait 1\nquit\n");
		string freeDia = "Shop/UI_Shop/ListWindow/List_Shop/Scroll/UIGrid/ListBox_Shop(Clone)/frame2";
		run.Run(ToShop + "show\nclick Shop/UI_Shop/PopUpRectAD(Clone)/BTN_close\nclick Shop/UI_Shop/SelectButtons/BTN_Shop\n" +
			"click " + freeDia + "\nwait 0.5\nshow\nwait 3\nshow\nclick Shop/UI_Shop/PopUpFreeDia(Clone)/frame1/BTN_no\n" +
			Restart + Round + "quit\n");
		string[] s = Screens(run);
		Assert.Contains("[popup] Shop/UI_Shop/PopUpRectAD(Clone)", s[0]);
		Assert.Contains("GoogleMobileAds: YOUR_ADMOB_RECT_UNIT_ID shown", run.Output);
		Assert.Contains("GoogleMobileAds: YOUR_ADMOB_RECT_UNIT_ID closed", run.Output);
		Assert.Contains("Shop/UI_Shop/DiaInfo: 100\n", s[1]);
		Assert.Contains("Shop/UI_Shop/DiaInfo: 105\n", s[2]);
		Assert.Contains(freeDia + "/text: 4/5", s[2]);
		int pause = run.Output.IndexOf("[GameSound] music: pause");
		Assert.True(pause > 0 && run.Output.IndexOf("[GameSound] music: resume", pause) > pause);
		Assert.Equal(1, Count(run.Output, "GoogleMobileAds: YOUR_ADMOB_INTERSTITIAL_UNIT_ID shown"));
		Assert.True(run.Output.IndexOf("GoogleMobileAds: YOUR_ADMOB_INTERSTITIAL_UNIT_ID shown") > run.Output.LastIndexOf("--- end ---"));
	}

	// J32 rule: the reward callback runs once, after the video completed and the app resumed; with movie ads off no
	// video plays and the callback never runs.
	[Theory]
	[InlineData(true, 1)]
	[InlineData(false, 0)]
	public void RewardVideo_OnlyAfterCompleteAndResume(bool movies, int rewards)
	{
		bool saved = gameConfig.opt.showMovieAD;
		Action<string> log = m => { };
		uiReact.applog += log;	// the app log's handler (the code calls it without a check)
		GameSound before = GameSound.inst;
		GameObject sound = new GameObject("GameSound");
		sound.AddComponent<GameSound>();
		AD_Handler_for_BRK.init();
		Engine.Run(0.2f);
		gameConfig.opt.showMovieAD = movies;
		int given = 0;
		AD_Handler_for_BRK.inst.showRewardVideoAD(() => given++);
		Engine.Run(0.5f);
		int playing = given;
		Engine.Run(1.5f);
		gameConfig.opt.showMovieAD = saved;
		UnityEngine.Object.Destroy(sound);
		UnityEngine.Object.Destroy(AD_Handler_for_BRK.inst.gameObject);
		UnityEngine.Object.Destroy(AD_Player_1.adGameObject);
		Engine.Step();
		AD_Player_1.inited = false;
		GameSound.inst = before;
		uiReact.applog -= log;
		Assert.Equal(0, playing);
		Assert.Equal(rewards, given);
	}

	// J33-J36, J38 in one run. The config on the device holds other ad values; the remote config's defaults replace them.
	[Fact]
	public void Services_SignIn_RemoteConfig_Boards_WebView_ServerJoin_AppLog()
	{
		StartRun run = new StartRun();
		File.WriteAllText(Path.Combine(run.DataDir, "cfg_1"), "{\"General\":{},\"Option\":{\"showMovieAD\":false,\"showInterstitialAd\":false," +
			"\"adCase_1_MaxCycle\":7,\"adCase_2_MaxCycle\":9,\"adCase_5_Item_MovieAD_MaxPerDay\":1,\"adCase_6_FreeDia_MovieAD_MaxPerDay\":1},\"Tutorial\":{},\"Level\":{}}");
		string set = "Shop/UI_Shop/PopUpSetting(Clone)/frame1/Setting/";
		run.Run(ToShop + "click Shop/UI_Shop/BTN_Setting\nwait 1\nclick " + set + "SET_achievement/BTN\nclick " + set + "SET_readerBoard/BTN\nshow\n" +
			"click " + set + "SET_clientCentre/BTN\nwait 1\nshow\nclick Shop/UI_Shop/BTN_WebClose\nwait 1\nquit\n");
		string o = run.Output;

		// J33
		Assert.Contains("Play Games: signed in", o);
		Assert.Contains("Play Games: would open the achievements screen", o);
		Assert.Contains("Play Games: would open the leaderboard screen YOUR_GPGS_LEADERBOARD_ID", o);
		// J34
		Assert.Contains("Signed in ", o);
		Assert.Contains("analytics: event login", o);
		string cfg = File.ReadAllText(Path.Combine(run.DataDir, "cfg_1"));
		Assert.Contains("\"showMovieAD\":true,\"showInterstitialAd\":true", cfg);
		Assert.Contains("\"adCase_1_MaxCycle\":3", cfg);
		Assert.Contains("\"adCase_2_MaxCycle\":2", cfg);
		Assert.Contains("\"adCase_5_Item_MovieAD_MaxPerDay\":5", cfg);
		Assert.Contains("\"adCase_6_FreeDia_MovieAD_MaxPerDay\":4", cfg);
		// J35
		int web = o.IndexOf("WebViewObject: URL https://www.example.com/help");
		Assert.True(web > 0);
		Assert.Contains("WebViewObject: visible\nWebViewObject: margins 0,90,0,0", o);
		Assert.True(o.IndexOf("WebViewObject: closed") > o.LastIndexOf("--- end ---"));
		// J36: the request holds no frame (the next object's Start runs before the reply is logged); Start parses the reply
		Assert.Contains("WWW Request: {\"result\":\"ok\",\"gameId\":1}", o);
		Assert.True(o.IndexOf("OnInitialized : PASS") < o.IndexOf("WWW Request: "));
		Assert.Contains("\n{\"result\":\"ok\",\"gameId\":1}\n", o);
		// J38
		Assert.Contains("--- SystemInfo - Device ---", o);
		Assert.Contains("DebugCanvas/AppLog: showLeaderboard() enter", Screens(run)[0]);
	}

	// J37: the panel's toggles, buttons, sliders and BGM groups, seen on the screen, in the rounds and in the shop.
	// On the way, J35 on a platform without the web view: the client centre shows its message only.
	[Fact]
	public void DebugPanel_TogglesButtonsSlidersBgm_ClientCentreOnOtherPlatform()
	{
		string set = "Shop/UI_Shop/PopUpSetting(Clone)/";
		string p = "click DebugCanvas/DebugPanel/";
		StartRun run = new StartRun().Run("wait 8\nclick DebugCanvas/TGL_Debug\n" + p + "TGL_ShowFPS\n" + p + "TGL_DebugInfo\n" +
			p + "BTN_UpgradeLevelUp\n" + p + "BTN_ResetUpgradeLevel\n" + p + "BTN_ItemLevelUp\n" + p + "BTN_UnLockMachin\n" +
			p + "BTN_ResetCoin\n" + p + "BTN_GetCoin\n" + p + "BTN_GetDia\n" + p + "ShopBGM/toggle_1\n" + p + "GameBGM/toggle_1\n" +
			"slide DebugCanvas/DebugPanel/SLD_BallMoveSpeed 0.1\nshow\n" +
			"click UI Root/StartMenu/BTN_GameStart\nwait 3\ntouch 320 200\nwait 0.1\nmove 330 200\nrelease\nwait 3\nshow\nwait 37\n" +
			"click UI Root/Stage/PopUpScore(Clone)/BTN_Close\nwait 6\nshow\nclick Shop/UI_Shop/SelectButtons/BTN_Upgrade\nshow\n" +
			"click Shop/UI_Shop/BTN_Setting\nwait 1\nclick " + set + "frame1/Setting/SET_clientCentre/BTN\nwait 1\nshow\nclick " + set + "BTN_Close\nwait 1\n" +
			p + "TGL_StageSet\nslide DebugCanvas/DebugPanel/SLD_StageSet 4\n" + Restart + "wait 3\ntouch 320 200\nwait 0.1\nmove 330 200\nrelease\nwait 0.3\nshow\nquit\n", platform: "WindowsPlayer");
		string[] s = Screens(run);
		Assert.Contains("DebugCanvas/FPS: FPS", s[0]);
		Assert.Contains("DebugCanvas/DebugInfo: Player Info", s[0]);
		Assert.Contains("UI Root/Stage/Score: 0\n", s[1]);	// at a tenth of the speed the ball has not reached a block yet
		Assert.Contains("\n1000000 + ", run.Output);	// coins reset, +1,000,000, then the round's coins banked
		Assert.Contains("Shop/UI_Shop/DiaInfo: 200", s[2]);
		Assert.Contains("ListBox_Normal(Clone)#2/frame1/title: Machine Gun LV.11", s[2]);
		Assert.Contains("ListBox_Normal(Clone)/frame1/title: Ball LV.1\n", s[3]);
		Assert.Contains("[GameSound] music: shop_bgm_1", run.Output);
		Assert.Contains("[GameSound] music: game_bgm_1", run.Output);
		Assert.Contains("PopUpMessageConfirm(Clone)/frame1/title: Help", s[4]);
		Assert.DoesNotContain("WebViewObject", run.Output);
		Assert.Contains("UI Root/Stage/StageNotation: Stage_4", s[5]);
	}
}

/*
 * Runs the game's start program three times in one shared fixture and checks what it printed. The
 * first run is a first play on a fresh save folder. The second is the next start on that same
 * folder with Japanese as the system language. The third is a start on a zero-byte gameData file.
 * Each run's output is split at every "--- screen ---" marker, and the facts look inside the
 * screen parts and the log lines after them. The second class calls the game's save, config,
 * day-check and language code directly. It puts every static value it touches back in finally
 * blocks, so the other tests see the state they expect.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// J1, J28-J31 through the start: run A a first play on a fresh save folder, run B the next start on it, and a start
// on an empty save file. The `show` screens are numbered from 1 in each run.
public class SettingsSaveTests : IClassFixture<SettingsSaveTests.Runs>
{
	/// <summary>
	/// These are script fragments that the constructor joins together. Set and Lang end in "SET_",
	/// so appending a name and "/BTN" gives a full button path. For example, Set + "save/BTN"
	/// clicks the settings popup's save button.
	/// </summary>
	const string Open = "click Shop/UI_Shop/BTN_Setting\nwait 1\n", Close = "click Shop/UI_Shop/PopUpSetting(Clone)/BTN_Close\n",
		Set = "click Shop/UI_Shop/PopUpSetting(Clone)/frame1/Setting/SET_", Lang = "click Shop/UI_Shop/PopUpSetting(Clone)/frame1/Language/SET_";

	// A: 1 round start, 2 round on, 3 score; settings save, upgrade, 4; load, five languages (English last), 5; achievements,
	// leaderboard, client centre, credit, 6; tap, 7 shop; random box ad, 8; pause/resume, 9; mute BGM and effects, 10;
	// reopen, 11; Language → Korean, back, 12; Language → Japanese, back, 13.
	// B (system language Japanese): 1 the shop after the title, 2 a round started from it.
	public class Runs
	{
		/// <summary>
		/// Part 0 of each array is the log printed before the first `show`. Part k holds screen k
		/// and then every line logged until the next `show`. That is why the screens are numbered
		/// from 1.
		/// </summary>
		public readonly string[] A, B;
		/// <summary>
		/// These are the whole outputs, for facts that must hold anywhere in a run rather than on
		/// one screen.
		/// </summary>
		public readonly string OutB, OutEmpty;

		/// <summary>
		/// xUnit builds this fixture once and hands it to every fact in the class, so the three
		/// runs happen a single time. Their order matters. Run B reuses A's StartRun, so it starts
		/// on the save A wrote when it quit. The empty-file run uses a new StartRun with its own
		/// data folder.
		/// </summary>
		public Runs()
		{
			// The waits set what each screen catches. Wait 40 lets the first round run out before
			// screen 3 shows the score. Wait 60 after the ad click leaves the random box's
			// cool-down running for screens 8 and 9.
			StartRun run = new StartRun().Run("wait 8\nclick UI Root/StartMenu/BTN_GameStart\nwait 3\nshow\ntouch 320 200\nwait 0.1\nmove 330 200\nrelease\nwait 2\nshow\nwait 40\nshow\n"
				+ "click UI Root/Stage/PopUpScore(Clone)/BTN_Close\nwait 5\n" + Open + Set + "save/BTN\n" + Close
				+ "click Shop/UI_Shop/SelectButtons/BTN_Upgrade\nwait 2\nclick Shop/UI_Shop/ListWindow/List_Upgrade/Scroll/UIGrid/ListBox_Normal(Clone)/frame2\nwait 1\nshow\n"
				+ Open + Set + "load/BTN\n" + Set + "language/BTN\nwait 1\n" + Lang + "Korean/BTN\n" + Lang + "Japanese/BTN\n" + Lang + "Chinese/BTN\n" + Lang + "Taiwanese/BTN\n" + Lang + "English/BTN\nwait 1\nshow\n"
				+ Close + Set + "achievement/BTN\n" + Set + "readerBoard/BTN\n" + Set + "clientCentre/BTN\nclick Shop/UI_Shop/BTN_WebClose\n" + Set + "credit/BTN\nwait 10\nshow\n"
				+ "click UI Root/Credit/BTN_bkg\nwait 5\nshow\n" + Close + "click Shop/UI_Shop/SelectButtons/BTN_Item\nwait 1\nclick Shop/UI_Shop/ListWindow/List_Item/Scroll/UIGrid/ListBox_Special1(Clone)/frame3\nwait 60\nshow\n"
				+ "pause\nwait 3\nresume\nwait 2\nshow\n" + Open + Set + "bgmSND/BTN\n" + Set + "fxSND/BTN\n" + Close + "wait 1\nshow\n" + Open + "show\n"
				+ Set + "language/BTN\nwait 1\n" + Lang + "Korean/BTN\n" + Close + "wait 1\nshow\n" + Set + "language/BTN\nwait 1\n" + Lang + "Japanese/BTN\n" + Close + "wait 1\nshow\nquit\n");
			A = run.Output.Split("--- screen ---");
			// This second Run on the same object starts the app again on A's save. The extra
			// argument is the system language that run B is described as using.
			OutB = run.Run("wait 8\nclick UI Root/StartMenu/BTN_GameStart\nwait 5\nshow\nclick Shop/UI_Shop/BTN_ReStart\nwait 1\n"
				+ "click Shop/UI_Shop/PopUpCheckScroll(Clone)/frame1/BTN_Start\nwait 3\nshow\nquit\n", "Japanese").Output;
			B = OutB.Split("--- screen ---");
			StartRun empty = new StartRun();
			// The zero-byte gameData file is written before the run, so the start reads an empty
			// file rather than a missing one.
			File.WriteAllBytes(Path.Combine(empty.DataDir, "gameData"), new byte[0]);
			OutEmpty = empty.Run("wait 8\nquit\n").Output;
		}
	}

	readonly Runs r;
	/// <summary>
	/// xUnit injects the shared fixture into each test instance.
	/// </summary>
	public SettingsSaveTests(Runs runs) { r = runs; }

	// Screen k as `show` printed it, and the lines printed after it up to the next one.
	static string Screen(string[] p, int k) => p[k].Substring(0, p[k].IndexOf("--- end ---"));
	/// <summary>
	/// The returned text begins at the "--- end ---" marker itself. It then covers what the game
	/// logged between this `show` and the next one, such as save lines or ad starts triggered by
	/// the clicks in between.
	/// </summary>
	static string After(string[] p, int k) => p[k].Substring(p[k].IndexOf("--- end ---"));
	/// <summary>
	/// This gives capture group 1 of the first match. When nothing matches, the group's value is
	/// the empty string, so a following int.Parse throws and the fact fails.
	/// </summary>
	static string Value(string text, string pattern) => Regex.Match(text, pattern).Groups[1].Value;
	/// <summary>
	/// The countdown is always two digits, a colon and two digits. Because of that, an ordinal
	/// string comparison orders countdowns the same way as the times they show ("04:10" &gt;
	/// "03:59").
	/// </summary>
	static string Countdown(string screen) => Value(screen, @"ListBox_Special1\(Clone\)/frame3/text: (\d\d:\d\d)");

	[Fact]
	public void J1_Boot_FirstRunDefaults_ReturningRunDayAndCoolDownChecks()
	{
		// Part 0 of run A is the boot log. On a fresh folder, gameData fails to load and falls
		// back to defaults.
		Assert.Contains("Warning: Loading gameData failed - reset to default", r.A[0]);
		string score = Screen(r.A, 3);
		// The accumulated score is the starting 1000 plus this round's score. For example,
		// thisTimeScore 250 must show accumulateScore 1250.
		Assert.Equal(1000 + int.Parse(Value(score, @"thisTimeScore/text: (\d+)")), int.Parse(Value(score, @"accumulateScore/text: (\d+)")));
		Assert.Contains("Shop/UI_Shop/DiaInfo: 100", Screen(r.A, 4));

		Assert.Contains("[!] DAY - SameDay", r.B[0]);
		Assert.DoesNotContain("reset to default", r.B[0]);
		// Run A started the random box ad's cool-down in the shop. Run B begins within its first
		// five minutes, so the countdown read from the saved start time still shows 04:xx.
		Assert.StartsWith("04:", Countdown(Screen(r.B, 1)));	// the ad's cool-down, from the saved start time
		Assert.Contains("holdingCoin : ", string.Concat(r.B));	// the title tap took the returning player all the way into the shop (J3)
	}

	[Fact]
	public void J28_Settings_MuteKept_LanguagesRenewShop_ButtonsReachTheirJobs()
	{
		// The five language buttons each refresh the shop's ad info once, so the refresh line
		// appears exactly five times in the log after screen 4.
		Assert.Equal(5, Regex.Matches(After(r.A, 4), "광고 정보 갱신").Count);
		Assert.Contains("PopUpSetting(Clone)/frame1/Language/title: Language", Screen(r.A, 5));
		// Language → Korean, then Japanese: the settings and the shop's rows in that language; a start in Japanese too.
		Assert.Contains("Setting/SET_save: 저장", Screen(r.A, 12));
		Assert.Contains("ListBox_Special1(Clone)/frame1/title: 랜덤 박스", Screen(r.A, 12));
		Assert.Contains("Setting/SET_save: セーブ", Screen(r.A, 13));
		Assert.Contains("ListBox_Special1(Clone)/frame1/title: ランダムボックス", Screen(r.A, 13));
		Assert.Contains("ListBox_Special1(Clone)#2/frame1/title: アルティメットキャノン", Screen(r.B, 1));
		string buttons = After(r.A, 5);
		Assert.Contains("Play Games: would open the achievements screen", buttons);
		Assert.Contains("Play Games: would open the leaderboard screen", buttons);
		Assert.Contains("WebViewObject: URL https://www.example.com/help", buttons);
		Assert.Contains("! 크레딧 시작", buttons);

		// The log after screen 9 covers opening the settings popup before the mute buttons are
		// pressed, so the popup's effect still plays. After screen 10, with both muted, reopening
		// the popup plays nothing.
		Assert.Contains("[GameSound] fx: PopupWindow", After(r.A, 9));
		Assert.DoesNotContain("[GameSound]", After(r.A, 10));
		// The mute must have been saved and loaded again on the next start. Otherwise run B would
		// play effects or the shop music.
		Assert.DoesNotContain("[GameSound] fx:", r.OutB);
		Assert.DoesNotContain("[GameSound] music: shop_bgm", r.OutB);
	}

	[Fact]
	public void J29_SaveLoad_PauseResume_QuitThenNextStart_EmptyFile()
	{
		// The coin value written by the save just before screen 4 is read from the log. Screen 4,
		// after a paid upgrade, shows fewer coins. Screen 5, after load, shows that value again
		// with the ball back at LV.1, so loading undoes the upgrade.
		string saved = Value(After(r.A, 3), @"coinDt Save(\d+)");
		Assert.DoesNotContain("CoinInfo: " + saved + "\n", Screen(r.A, 4));
		Assert.Contains("/frame1/title: Ball LV.2", Screen(r.A, 4));
		Assert.Contains("CoinInfo: " + saved + "\n", Screen(r.A, 5));
		Assert.Contains("/frame1/title: Ball LV.1", Screen(r.A, 5));

		string pause = After(r.A, 8);
		// Pause and resume must save, then load from file, then re-check the day, in that order.
		// The -1 from a missing line fails the ordering check.
		int s = pause.IndexOf("- gameData Saved"), l = pause.IndexOf("[gameData] !! Data loaded from file!"), d = pause.IndexOf("[!] DAY - SameDay");
		Assert.True(s >= 0 && s < l && l < d);
		// Screen 9's countdown is larger than screen 8's. This shows it was recomputed from the
		// reloaded start time after resume.
		Assert.True(string.CompareOrdinal(Countdown(Screen(r.A, 9)), Countdown(Screen(r.A, 8))) > 0);	// restarted from the reloaded time

		// The pattern ties the coin value to the save sequence that ends in OnApplicationQuit.
		// That picks the quit-time save and not an earlier one, and run B must load and show that
		// same value.
		string quit = Value(After(r.A, 13), @"coinDt Save(\d+)\s+diaDt Save\d+\s+- gameData Saved\s+OnApplicationQuit");
		Assert.Contains("- coinDt Load: " + quit, r.B[0]);
		Assert.Contains("CoinInfo: " + quit + "\n", Screen(r.B, 1));

		// With a zero-byte gameData file, the run reports no gameData failure. It does report the
		// setting warning, and it saves the default 1000 coins.
		Assert.Contains("Warning: Loading setting failed - reset to default", r.OutEmpty);
		Assert.DoesNotContain("Loading gameData failed", r.OutEmpty);
		Assert.Contains("coinDt Save1000", r.OutEmpty);
	}

	[Fact]
	public void J30_Credits_FromSettings_TapBackToShop()
	{
		Assert.Contains("! 크레딧 시작", After(r.A, 5));
		// No exception appears while the credits played for 10 s. Screen 6 has no shop labels, and
		// after the tap, screen 7 is back in the shop.
		Assert.DoesNotContain("Exception", After(r.A, 5));	// the planets' scroll ran for 10 s
		Assert.DoesNotContain("Shop/UI_Shop", Screen(r.A, 6));
		Assert.Contains("Shop/UI_Shop/CoinInfo", Screen(r.A, 7));
	}

	[Fact]
	public void J31_Tutorial_ShownOnFirstPlayUntilTheFirstTouch_NotLater()
	{
		// The tutorial text is on screen 1, before the first touch, and gone on screen 2. A later
		// start's round (B screen 2) shows the timer without it.
		Assert.Contains("UI Root/Stage/Tutorial/text: Touch and drag to move the bar", Screen(r.A, 1));
		Assert.DoesNotContain("Tutorial", Screen(r.A, 2));
		Assert.Contains("UI Root/Stage/Timer", Screen(r.B, 2));
		Assert.DoesNotContain("Tutorial", Screen(r.B, 2));
	}
}

// The rules J1 and J29 rest on, on the game's own code in-process (static state put back after each).
public class SettingsSaveRuleTests
{
	/// <summary>
	/// GAME_DATA_DIR is pointed at a new temp folder for the length of body. The old value is
	/// restored and the folder is deleted recursively even when body throws.
	/// </summary>
	static void InDataDir(Action body)
	{
		string old = Environment.GetEnvironmentVariable("GAME_DATA_DIR"), dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		try { body(); }
		finally { Environment.SetEnvironmentVariable("GAME_DATA_DIR", old); Directory.Delete(dir, true); }
	}

	/// <summary>
	/// Each font sits under the given parent, so destroying the parent in finally removes it too.
	/// </summary>
	static UIFont Font(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go.AddComponent<UIFont>();
	}

	[Theory]
	[InlineData("Korean", "Korean", "font_kr")]
	[InlineData("Japanese", "Japanese", "font_jp")]
	[InlineData("Chinese", "Chinese", "font_other")]
	[InlineData("French", "English", "font_kr")]
	public void Boot_LanguageAndFont_FromSystemLanguage(string system, string language, string font)
	{
		// The language settings and the gameGlobal statics that the test overwrites are saved here
		// and restored in finally.
		string oldEnv = Environment.GetEnvironmentVariable("GAME_LANGUAGE"), oldLang = Localization.language;
		bool inited = gameGlobal.isAppInited;
		AppMain main = gameGlobal.main;
		GameUIBase gameUI = gameGlobal.gameUI;
		GameObject uiGo = new GameObject("UI Root"), appGo = new GameObject("AppMain");
		try
		{
			Environment.SetEnvironmentVariable("GAME_LANGUAGE", system);
			// The objects are inactive while their components are added. Unity then holds back
			// Awake until the fonts are assigned and the statics are set.
			uiGo.SetActive(false);
			AppMainUI_Breaker2_NGUI ui = uiGo.AddComponent<AppMainUI_Breaker2_NGUI>();
			ui.defaultFont = Font("font_default", uiGo);
			ui.font_kr = Font("font_kr", uiGo);
			ui.font_jp = Font("font_jp", uiGo);
			ui.font_other = Font("font_other", uiGo);
			gameGlobal.gameUI = ui;
			appGo.SetActive(false);
			AppMain_Breaker2 app = appGo.AddComponent<AppMain_Breaker2>();
			app.enabled = false;	// Awake only (gameGlobal.main), no flow handlers
			gameGlobal.isAppInited = true;
			appGo.SetActive(true);
			// This call picks the language from GAME_LANGUAGE and swaps the default font's
			// replacement. The asserts read both results.
			app.finishedFirstRunOfApplication();
			Assert.Equal(language, Localization.language);
			Assert.Equal(font, ui.defaultFont.replacement.name);
			InGameMsg.setLang(language);	// the in-game texts: Korean only in Korean
			// U+AC00 to U+D7A3 is the Hangul syllable block. The in-game messages must contain
			// Hangul exactly when the language is Korean.
			Assert.Equal(language == "Korean", Regex.IsMatch(string.Concat(InGameMsg.Msg), "[\uAC00-\uD7A3]"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_LANGUAGE", oldEnv);
			Localization.language = oldLang;
			gameGlobal.isAppInited = inited;
			gameGlobal.main = main;
			gameGlobal.gameUI = gameUI;
			UnityEngine.Object.DestroyImmediate(uiGo);
			UnityEngine.Object.DestroyImmediate(appGo);
		}
	}

	[Theory]
	[InlineData("playerLeveldt")]
	[InlineData("coinDt")]
	[InlineData("diaDt")]
	[InlineData("invenDt")]
	[InlineData("shopDt")]
	[InlineData("userData")]
	[InlineData("reinLevels")]
	public void GameData_SaveThenLoad_RestoresEachSection(string section)
	{
		// Each case wires set/get to one section's field. A field's type is converted to long, so
		// a single value 7 can test every section.
		Action<long> set; Func<long> get;
		gameData.PlayerLevelData l = gameData.playerLeveldt;
		switch (section)
		{
			case "playerLeveldt": set = v => gameData.playerLeveldt.ballDmgLevel = (int)v; get = () => gameData.playerLeveldt.ballDmgLevel; break;
			// All three weapon levels are set together, and get returns their minimum. The test
			// then passes only if every one of the three is restored.
			case "reinLevels": set = v => l.GSRocketReinLevel = l.GSMachineGunReinLevel = l.GSLazerReinLevel = (int)v;	// rocket, machine gun, laser
				get = () => Math.Min(l.GSRocketReinLevel, Math.Min(l.GSMachineGunReinLevel, l.GSLazerReinLevel)); break;
			// Coins are stored as a decimal string. The "0" prefix makes an empty string parse to
			// 0, and "7" becomes "07", which is 7.
			case "coinDt": set = v => gameData.coinDt.holdingCoin = v.ToString(); get = () => long.Parse("0" + gameData.coinDt.holdingCoin); break;
			case "diaDt": set = v => gameData.diaDt.holdingDia = (ulong)v; get = () => (long)gameData.diaDt.holdingDia; break;
			case "invenDt": set = v => gameData.invenDt.ranItemNum = (int)v; get = () => gameData.invenDt.ranItemNum; break;
			case "shopDt": set = v => gameData.shopDt.randomItemAverTimeStartTicks = v; get = () => gameData.shopDt.randomItemAverTimeStartTicks; break;
			default: set = v => gameData.userData.itemUnLock = (gameData.UserData.ItemUnLock)v; get = () => (long)gameData.userData.itemUnLock; break;
		}
		// The value is captured before the folder switch, so finally can put the live game data
		// back whatever happens.
		long before = get();
		InDataDir(() =>
		{
			try
			{
				set(7);	// for the unlocks: machine gun, rocket and laser
				// The test saves 7, overwrites the value in memory with 2, then loads. Only a
				// value read back from the file can make get return 7 again.
				gameData.gameDataSaveLoad.save();
				set(2);
				gameData.gameDataSaveLoad.load();
				Assert.Equal(7, get());
			}
			finally { set(before); }
		});
	}

	[Theory]
	[InlineData(-1, false, 3)]	// never played: only the time is stamped
	[InlineData(0, false, 3)]	// same day: free dia count kept
	[InlineData(1, true, 5)]	// a new day: free dia count back to 5
	public void CheckDayInfo_SameDayKeeps_NewDayResetsFreeDia(int daysAgo, bool changed, int freeDia)
	{
		gameData.UserData u = gameData.userData;
		long latest = u.playTimeLatest;
		int free = gameData.diaDt.freeDiaCount;
		try
		{
			// Zero ticks stands for a player who has never played. Otherwise the last play is
			// stamped daysAgo whole days back from now.
			u.playTimeLatest = daysAgo < 0 ? 0 : DateTime.Now.AddDays(-daysAgo).Ticks;
			u.setDayChangedFlag(false);
			gameData.diaDt.freeDiaCount = 3;
			u.checkDayInfo();
			Assert.Equal(changed, u.DayChanged);
			Assert.Equal(freeDia, gameData.diaDt.freeDiaCount);
			// In every case, checkDayInfo leaves a non-zero play time stamped.
			Assert.NotEqual(0, u.playTimeLatest);
		}
		finally { u.playTimeLatest = latest; u.setDayChangedFlag(false); gameData.diaDt.freeDiaCount = free; }
	}

	[Theory]
	[InlineData(false)]	// missing: the current values are written to a new file
	[InlineData(true)]	// empty: nothing loaded, nothing written
	public void GameConfigLoad_MissingOrEmptyFile_KeepsCurrentValues(bool empty)
	{
		float vol = gameConfig.gen.sndMusicVol;
		InDataDir(() =>
		{
			// This is the config file path inside the temporary data folder.
			string path = Path.Combine(Application.persistentDataPath, gameGlobal.configFileName);
			if (empty) File.WriteAllBytes(path, new byte[0]);
			try
			{
				gameConfig.gen.sndMusicVol = 0.25f;
				// The first load on a missing file writes 0.25 to a new file. On a zero-byte file,
				// it writes nothing and the file stays empty. Either way, memory keeps 0.25.
				GameConfigSaveLoad.load();
				Assert.Equal(0.25f, gameConfig.gen.sndMusicVol);
				Assert.Equal(empty, new FileInfo(path).Length == 0);
				// The second load tells the two cases apart. The written file brings 0.25 back
				// over 1. The empty file still loads nothing, so 1 stays.
				gameConfig.gen.sndMusicVol = 1f;
				GameConfigSaveLoad.load();
				Assert.Equal(empty ? 1f : 0.25f, gameConfig.gen.sndMusicVol);
			}
			finally { gameConfig.gen.sndMusicVol = vol; }
		});
	}
}

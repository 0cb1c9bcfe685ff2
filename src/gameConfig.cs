/*
 * Holds the game's tunable values as static instances of nested section classes, one for each
 * area: general, options, timing, stage, ball, block, costs, weapons, items and shop.
 * GameConfigSaveLoad stores four of these sections in one JSON object under the name "cfg_1":
 * General, Option, Tutorial and Level. Every other section keeps its code defaults on each run.
 * Loading overwrites the existing instances in place, so references held elsewhere stay valid.
 * When no stored file is found, the current values are saved instead. Static initializers run in
 * textual order, and Stage's initializers read gen, so gen must stay declared above stage.
 */
#define ENABLE_LOG
using UnityEngine;
using System;
using System.Text;
using DG.Tweening;

[Serializable]
public class gameConfig
{
	/// <summary>
	/// JsonUtility never writes static fields. Only the section objects that GameConfigSaveLoad
	/// handles reach the stored config.
	/// </summary>
	[System.NonSerialized]
	public static bool canInput = false;
	[System.NonSerialized]
	public static bool PlayGamesDebugLogsEnabled = true;

	/// <summary>
	/// This must be initialized before stage below, because Stage's field initializers divide gen's
	/// resolution by gen.pixelsPerUnit when stage is constructed.
	/// </summary>
	public static General gen = new General();
	public static Option opt = new Option();
	[System.NonSerialized]
	public static int shopEnterCount = 0;

	/// <summary>
	/// View, TimeDur, TweenEase and every section below except Tutorial and Level are never written
	/// or read by GameConfigSaveLoad. Their values always come from these defaults.
	/// </summary>
	public static View view = new View();
	public static TimeDur timeDur = new TimeDur();
	public static TweenEase twEase = new TweenEase();
	
	public static Tutorial tutorial = new Tutorial();
	public static Stage stage = new Stage();
	public static Ball ball = new Ball();
	public static Block block = new Block();
	public static Player player = new Player();
	public static Cost cost = new Cost();
	public static Level level = new Level();
	public static Rules_30Mod rules_30Mod = new Rules_30Mod();
	public static UI_GameOver ui_GameOver = new UI_GameOver();
	public static Weapon weapon = new Weapon();
	public static Item item = new Item();
	public static UGUI_Debug ugui_Debug = new UGUI_Debug();

	/// <summary>
	/// Stored under the key "General". A load overwrites only the fields present in the file and
	/// leaves the rest at their current values.
	/// </summary>
	[System.Serializable]
	public class General
	{
		public int ReserveScore = 0;
		public float sndMusicVol = 1.0f;
		public float sndFxVol = 1.0f;
		public int ScoreOf_MiddleDiff = 8;
		public bool themeAutoChange = true;
		public string themeName = "Purple";
		public string defaultLanguage = string.Empty;
		/// <summary>
		/// These feed Stage's bounds. 640 / 100 gives a stage 6.4 units wide, and 1136 / 100 gives
		/// 11.36 units high.
		/// </summary>
		public float resoulutionWidth = 640f;
		public float resoulutionHeight = 1136f;
		public float pixelsPerUnit = 100f;
	}

	/// <summary>
	/// Stored under the key "Option". The current counters below are saved alongside their limits,
	/// so both survive a restart.
	/// </summary>
	[System.Serializable]
	public class Option
	{
		public bool showMovieAD = true;
		public bool showInterstitialAd = true;
		public bool showFPS = false;
		public bool showPlayerInfo = false;
		public bool isStartStageSet = false;
		public int shopEnterTotalCount = 0;
		
		/// <summary>
		/// Each max/now pair lives in the same saved section. Resetting a NowCycle or NowIndex only
		/// lasts if save is called afterwards.
		/// </summary>
		public int adCase_1_MaxCycle = 3;
		public int adCase_1_NowCycle = 0;
		public int adCase_2_MaxCycle = 4;
		public int adCase_3_TargetPlayCount = 3;
		public float adCase_3_RewardPercent = 0.1f; //뽑기 비용 추가(별 포인트) 10%

		public int adCase_5_Item_MovieAD_MaxPerDay = 5;
		public int adCase_5_Item_MovieAD_NowIndex = 0;
		public int adCase_6_FreeDia_MovieAD_MaxPerDay = 4;
		public int adCase_6_FreeDia_MovieAD_NowIndex = 0;
	}
	
	/// <summary>
	/// Unlike the stored sections, this class has no Serializable attribute. That makes no
	/// difference here, because it is never saved.
	/// </summary>
	public class View
	{
		public float waitTime = 1f;
		public float fovTitle = 75f;
		public float fovGame = 75f;
	}
	
	public class Scenario
	{
		public int progress = 0;
	}
	
	public class TimeDur
	{
		public float basic = 0.5f;
		public float veryShortTime = 0.15f;
		public float zeroDotOneTime = 0.1f;
		public float zeroDotTwoTime = 0.1f;
		public float shortTime = 0.3f;

		public float wait1Sec = 1f;
		public float wait2Sec = 2f;
		public float waitTimeStopAndGo = 1.2f;

		public float timeGaugeDelay = 1f;
		public float readGoSeqDur = 1f;
		public float cubeMovMin = 0.15f;
		public float cubeMovMax = 0.3f;
		public float cubeMovVeryMin = 0.1f;
		public float cubeMovVeryMax = 0.2f;
		public float delayMin = 0.035f;
		public float delayMax = 0.3f;

		public float answerCardMoving = 0.4f;
		public float myAnswerMoving = 0.4f;

		public float AnswerWaitBasic = 0.7f;
		public float AnswerWaitFast = 0.45f;
		public float AnswerWaitFailed = 0.35f;
	}

	/// <summary>
	/// Holds two kinds of easing: the Ease fields are DOTween values, and ltBasic is a LeanTween
	/// value. Each is only meaningful to its own tween library.
	/// </summary>
	public class TweenEase
	{
		public Ease basic = Ease.OutBack;
		public Ease myAnswerMoving = Ease.OutBack;
		public Ease movIn = Ease.InBack;
		public Ease PutAnsCardMoving = Ease.OutSine;
		public Ease BulletBasic = Ease.OutQuad;

		public LeanTweenType ltBasic = LeanTweenType.easeOutBack;
	}

	//---------------------------------------------------
	[System.Serializable]
	public class Tutorial
	{
		public bool InGameModeOn = false;
		public bool controlPlayed = false;
		public int showQuickHelpCount = 0;
		
		public int showQuickHelpMaxCount = 40;
		/// <summary>
		/// Sets InGameModeOn to true, not back to its false default, and clears the other two
		/// progress fields. showQuickHelpMaxCount is left unchanged.
		/// </summary>
		public void reset()
		{
			InGameModeOn = true;
			controlPlayed = false;
			showQuickHelpCount = 0;
		}
	}
	
	//---------------------------------------------------
	[System.Serializable]
	public class Stage
	{
		public Vector3 stagePos = new Vector3(0f, -6f, 0f);    //그라운드 포지션
		public Vector3 blockPos = new Vector3(0f, 6f, 0f);
		public Vector3 planetPos = new Vector3(0f, 8f, 0f);

		/// <summary>
		/// With ChapterUnit 25 and ChapterCount 5, the product is 25 * 5 = 125, which matches
		/// FinalStage. Nothing links these values in code, so they must be kept in step by hand.
		/// </summary>
		public int FinalStage = 125;
		public int StageBossUnit = 5;
		/// <summary>
		/// This equals 1 / StageBossUnit, since 1 / 5 = 0.2. It does not follow StageBossUnit if
		/// that field changes.
		/// </summary>
		public float DivideStageBossUnit = 0.2f;
		public float StageBossXsizeRate = 0.4f;
		public float StageBossYsizeRate = 0.8f;
		public int CheckPointUnit = 25;
		public int ChapterUnit = 25;
		public int ChapterCount = 5;
		
		public float StageScaleUpRate = 2.5f;
		/// <summary>
		/// This equals 1 / StageScaleUpRate, since 1 / 2.5 = 0.4. Like DivideStageBossUnit, it is a
		/// separate literal.
		/// </summary>
		public float StageScaleDownRate = 0.4f;
		public int MaxViewCount = 2;

		//Cost
		public float costPlus = 2f;
		public float costMulti = 1.3f;
		public float costBossMulti = 20f;

		public float StageSwitchTime = 0.8f;
		/// <summary>
		/// Computed once, when stage is constructed, from gen's defaults: 640 / 100 * 0.5 = 3.2, so
		/// x runs from -3.2 to 3.2, and y runs from -5.68 to 5.68. A gen later loaded from the
		/// config file does not recompute these.
		/// </summary>
		public float maxStagePosx = gameConfig.gen.resoulutionWidth / gameConfig.gen.pixelsPerUnit * 0.5f;
		public float minStagePosx = -1f * (gameConfig.gen.resoulutionWidth / gameConfig.gen.pixelsPerUnit) * 0.5f;
		public float maxStagePosy = gameConfig.gen.resoulutionHeight / gameConfig.gen.pixelsPerUnit * 0.5f;
		public float minStagePosy = -1f * (gameConfig.gen.resoulutionHeight / gameConfig.gen.pixelsPerUnit) * 0.5f;

		/// <summary>
		/// The full extents, 6.4 by 11.36 units, are twice the max bounds above.
		/// </summary>
		public float wholeStageSizeX = gameConfig.gen.resoulutionWidth / gameConfig.gen.pixelsPerUnit;
		public float wholeStageSizeY = gameConfig.gen.resoulutionHeight / gameConfig.gen.pixelsPerUnit;
	}
	
	//-----------------------------------------------------
	[System.Serializable]
	public class Ball
	{
		public float basicMainDMG = 550f;
		public float dmgPerLevel = 63f;
		public float dmgPerTerm = 30f;
		public float dmgTerm = 5f;

		public float accellMoveDcreaValue = .1f;
		public float playerColliAnglePower = 2f;
		/// <summary>
		/// Cost.subBallRein holds exactly 30 entries, the same count as this maximum.
		/// </summary>
		public int subBallCountMax = 30;
		public Vector3 standardScale = new Vector3(0.2f, 0.2f, 0.2f);
	}

	//-----------------------------------------------------
	[System.Serializable]
	public class Block
	{
		public float basicHP = 1000f;
		public float hpPerStage = 500f;
		public float hpPerTerm = 2000f;
		public float hpTerm = 5f;
		public int scoreWeight = 8;

		public int normalWeight = 1;
		public int bossBuiltWeight = 3;
		public int bossBigWeight = 30;
	}

	//-----------------------------------------------------
	[System.Serializable]
	public class Player
	{
		public Vector3 InitPlayerPosition = new Vector3(0f, -4.4f, 0f);
		public float accelSpeed = 20.0f;
	}

	//-----------------------------------------------------
	[System.Serializable]
	public class Cost
	{
		public float ballReinBasic;
		public float ballReinPerLevelPl;
		public float ballReinPerLevelMu;
		public float ballReinPerTerm;
		public float ballReinTerm;

		public ulong[] subBallRein;

		public float barReinBasic;
		public float barReinPerLevelPl;
		public float barReinPerLevelMu;
		public float barReinPerTerm;
		public float barReinTerm;

		public float miniGunReinBasic;
		public float miniGunReinPerLevelPl;
		public float miniGunReinPerLevelMu;
		public float miniGunReinPerTerm;
		public float miniGunReinTerm;

		public float rocketReinBasic;
		public float rocketReinPerLevelPl;
		public float rocketReinPerLevelMu1;
		public float rocketReinPerTerm;
		public float rocketReinTerm;

		public float machineReinBasic;
		public float machineReinPerLevelPl;
		public float machineReinPerLevelMu1;
		public float machineReinPerTerm;
		public float machineReinTerm;

		public float lazerReinBasic;
		public float lazerReinPerLevelPl;
		public float lazerReinPerLevelMu1;
		public float lazerReinPerTerm;
		public float lazerReinTerm;

		public float ranBoxBasic;
		public float ranBoxMulti1;
		public float ranBoxMulti2;

		public float coinBasic;
		public float coinMulti1;
		public float coinMulti2;

		public Cost()
		{
			ballReinBasic = 83f;
			ballReinPerLevelPl = 10f;
			ballReinPerLevelMu = 1.0435635f;
			ballReinPerTerm = 100f;
			ballReinTerm = 40f;
			// Stored as ulong because the later entries, up to about 2.2e15, are far beyond int
			// and uint range.
			subBallRein = new ulong[]
			{
				61ul,
				273ul,
				2341ul,
				9763ul,
				19556ul,
				48836ul,
				5076ul,
				880774ul,
				239347ul,
				23545393ul,
				67262500ul,
				192124292ul,
				548743425ul,
				1567284775ul,
				4476342126ul,
				12784902157ul,
				36514981848ul,
				104290463788ul,
				297864019091ul,
				850729451759ul,
				2429768415399ul,
				6939661600834ul,
				19820367529084ul,
				56608951732001ul,
				161680827075325ul,
				329410381580220ul,
				574983222331839ul,
				934526418477386ul,
				1460933611955140ul,
				2231646383926930ul
			};

			barReinBasic = 2f;
			barReinPerLevelPl = 2f;
			barReinPerLevelMu = 1.05f;
			barReinPerTerm = 10f;
			barReinTerm = 20f;

			miniGunReinBasic = 1f;
			miniGunReinPerLevelPl = 1f;
			miniGunReinPerLevelMu = 1.023f;
			miniGunReinPerTerm = 10f;
			miniGunReinTerm = 100f;

			rocketReinBasic = 5f;
			rocketReinPerLevelPl = 20f;
			rocketReinPerLevelMu1 = 1.1f;
			rocketReinPerTerm = 1000f;
			rocketReinTerm = 100f;

			machineReinBasic = 10f;
			machineReinPerLevelPl = 1f;
			machineReinPerLevelMu1 = 1.25f;
			machineReinPerTerm = 5f;
			machineReinTerm = 40f;

			// The integer literal 15 is converted to float 15f on assignment.
			lazerReinBasic = 15;
			lazerReinPerLevelPl = 4f;
			lazerReinPerLevelMu1 = 1.2f;
			lazerReinPerTerm = 20f;
			lazerReinTerm = 45f;

			ranBoxBasic = 43f;
			ranBoxMulti1 = 5f;
			ranBoxMulti2 = 2.8638506f;

			// As a float this literal is held as 888888896, because floats at this size can only
			// step by 64.
			coinBasic = 888888888f;
			coinMulti1 = 5.7f;
			coinMulti2 = 2.8768952f;
		}
	}

	//-----------------------------------------------------
	[System.Serializable]
	public class Level
	{
		public int ballDmgScale = 1;
		public int subBallCount = 1;
		public int barScale =1;
	}

	//-----------------------------------------------------
	[Serializable]
	public class Rules_30Mod
	{
		/// <summary>
		/// Both times are in the same unit, so each penalty takes 5 off a 30 limit: six penalties
		/// use it up.
		/// </summary>
		public float timeLimit = 30f;
		public float penaltyTime = 5f;

		public int notationCipher = 3;
		public int notationCharCount = 26;
		public int notationDisplayToWhere = 2;
	}
	
	[Serializable]
	public class UI_GameOver
	{
		public float planetSwitchingTime = .5f;
	}

	//------------------------------------------------
	[Serializable]
	public class Weapon
	{
		public Minigun minigun = new Minigun();
		public MachineGun machine = new MachineGun();
		public Rocket rocket = new Rocket();
		public Lazer lazer = new Lazer();
		public Canon canon = new Canon();

		public class Minigun //미니건
		{
			public float shotTime = 0.2f;//총알 발사 간격
			/// <summary>
			/// Min and max are symmetric around zero, so the shot spread is centred on the firing
			/// direction. MachineGun below uses a wider ±0.25.
			/// </summary>
			public float shotDirMax = 0.15f;//총알 사격 방향 최대각
			public float shotDirMin = -0.15f;//총알 사격 방향 최소각.
			public float speed = 8.0f;//총알 날아가는 속도
			public float basicDMG = 20f;
			public float dmgPerLevel = 3f;
			public float dmgPerTerm = 5f;
			public float dmgTerm = 3f;
		}

		public class MachineGun
		{
			public float shotTime = 0.01f;//총알 발사 간격
			public float shotDirMax = 0.25f;//총알 사격 방향 최대각
			public float shotDirMin = -0.25f;//총알 사격 방향 최소각.
			public float speed = 10.0f;//총알 날아가는 속도
			public float basicDMG = 300f;
			public float dmgPerLevel = 450f;
			public float dmgPerTerm = 70f;
			public float dmgTerm = 5f;
			public float basicNumPerSecond = 7f;
			public float numRisePerTerm = 1f;
			public float numTerm = 1f;
			public float basicDurationTime = 1f;
			public float durTimeRisePerTerm = 0.2f;
			public float durTimeTerm = 1f;
		}

		public class Rocket
		{
			public float basicDMG = 200f;
			public float dmgPerLevel = 300f;
			public float dmgPerTerm = 500f;
			public float dmgTerm = 5f;

			public float totalShootTime = 3f;
			public int basicShootCount = 10;
			public int shootCountRiseTerm = 4;
			public float rocketShootTermMumerator = 3f;
		}

		public class Lazer
		{
			public float maxSize = 28.6f;
			
			public float basicDMG = 400f;
			public float dmgPerLevel = 900f;
			public float dmgPerTerm = 500f;
			public float dmgTerm = 10f;
			public float basicNumPerSecond = 3f;
			public float numRisePerTerm = 1f;
			public float numTerm = 1f;
			public float basicDurationTime = 1f;
			public float durTimeRisePerTerm = 0.2f;
			public float durTimeTerm = 1f;
		}

		public class Canon
		{
			public int warningStageSpace = 3;
		}
	}
	//------------------------------------------------
	[Serializable]
	public class Item
	{
		public float dropReviePlus = 0.01f;
		public float dropRevieMulti = 0.03f;
		public float rocketMaxDropProbability = .2f;
		public float machineMaxDropProbability = .15f;
		public float lazerMaxDropProbability = .1f;
	}

	/// <summary>
	/// These are const values, so callers read them as compile-time constants, not through an
	/// instance.
	/// </summary>
	public class ItemUnlock
	{
		public const int rocketUnlockStage = 6;
		public const int machineUnlockStage = 11;
		public const int lazerUnlockStage = 16;
	}

	public class ShopData
	{
		public const int randomItemAdverCoolTime = 5;
		public const int canonItemAdverCoolTime = 5;
		/// <summary>
		/// Kept as text because gameGlobal assigns it straight to gameData.coinDt.holdingCoin. That
		/// is where coin amounts, and the costs written with ToString(), are held. Dia values, by
		/// contrast, are ulong.
		/// </summary>
		public const string initHoldingCoin = "1000";
		public const ulong initHoldingDia = 100;
		public const int freeDiaCount_Day = 5;
		public const ulong freeDiaValue = 5;
		public const ulong shopBuyCoinCost = 100; //UnityPurchase IAP에서 100개당 780원. 대략 7.8원
		public const ulong canonBoxCost = 50; //0.3원 수준
	}

	[Serializable]
	public class UGUI_Debug
	{
		public float ballMoveSpeed = 1f;
		public float ballAccelSpeed = 1f;
		public int stageValue = 1;
	}
}

//-----------------------------------------------------
public class GameConfigSaveLoad
{
	/// <summary>
	/// Uses the literal "cfg_1", not gameGlobal.configFileName. The two currently match but are not
	/// linked.
	/// </summary>
	public static void save()
	{
		saveToJson("cfg_1");
	}

	/// <summary>
	/// When nothing is stored yet, this ends up calling save, so the file exists after the first
	/// run.
	/// </summary>
	public static void load()
	{
		loadFromJson("cfg_1");
	}

	static private void loadFromJson(string filenameWithoutPath_)
	{
		string jsonstr = string.Empty;
		Byte[] jsonBytes = null;

		// A null result counts as no stored config. The values currently in memory, which are the
		// defaults on a first run, are written back, and nothing is parsed.
		jsonBytes = NGUITools.Load(filenameWithoutPath_);
		if (jsonBytes == null)
		{
			Debug.LogWarning("Loading " + filenameWithoutPath_ + " failed - reset to default");
			save(); // 그리고 설정 파일이 없어 초기화 했으니 다시 저장한다
			return;
		}
		else
		{
			jsonstr = Encoding.UTF8.GetString(jsonBytes);
		}

		// An empty file is not re-saved. It only logs a warning, and the in-memory values stay as
		// they were.
		if (jsonstr != null && jsonstr.Length > 0)
		{
			JSONObject json = new JSONObject(jsonstr);
			JSONObject field = null;

			// FromJsonOverwrite fills the existing static instance instead of replacing it. Keys
			// missing from the stored section keep their current values, and outside references to
			// gameConfig.gen and the others still point at live data.
			field = json.GetField("General");
			JsonUtility.FromJsonOverwrite(field.ToString(), gameConfig.gen);
			field = json.GetField("Option");
			JsonUtility.FromJsonOverwrite(field.ToString(), gameConfig.opt);
			field = json.GetField("Tutorial");
			JsonUtility.FromJsonOverwrite(field.ToString(), gameConfig.tutorial);

			field = json.GetField("Level");
			JsonUtility.FromJsonOverwrite(field.ToString(), gameConfig.level);

			Debug.Log("[GameConfig] " + filenameWithoutPath_ + " !! Data loaded from file!");
		}
		else
		{
			Debug.LogWarning("Loading(" + filenameWithoutPath_ + ") setting failed - reset to default");

		}
	}

	/// <summary>
	/// Each section is serialized on its own by JsonUtility and then nested under its key, giving
	/// {"General":{...},"Option":{...},"Tutorial":{...},"Level":{...}}. These keys must match the
	/// GetField names in loadFromJson.
	/// </summary>
	static private void saveToJson(string filenameWithoutPath_)
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		string jsonstr = string.Empty;

		jsonstr = JsonUtility.ToJson(gameConfig.gen);
		json.SetField("General", new JSONObject(jsonstr));

		jsonstr = JsonUtility.ToJson(gameConfig.opt);
		json.SetField("Option", new JSONObject(jsonstr));

		jsonstr = JsonUtility.ToJson(gameConfig.tutorial);
		json.SetField("Tutorial", new JSONObject(jsonstr));

		jsonstr = JsonUtility.ToJson(gameConfig.level);
		json.SetField("Level", new JSONObject(jsonstr));

		// Encodes as UTF-8, which is the same encoding loadFromJson decodes with.
		NGUITools.Save(filenameWithoutPath_, Encoding.UTF8.GetBytes(json.ToString()));
		Debug.Log("- GameConfig Saved(" + filenameWithoutPath_ + ")");
	}
}

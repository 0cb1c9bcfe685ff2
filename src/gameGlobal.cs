/*
 * Central static registry holding name constants for layers, tags, sorting layers and input,
 * shared helper instances, and references to managers that stay null until assigned. It also
 * handles app start-up. initWhenAppStarted runs its body once, guarded by isAppInited. It resets
 * the state, loads game data and then config, and then either seeds a first-play profile or runs
 * the checks for returning players. The seeding reads levels and config values, so both loads must
 * come first.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

//----------------------------------------------------------------
//Layer,Tag,SortingLayer,InputName등의 이름을 정리 해 둔 클래스
//----------------------------------------------------------------
public static class gameGlobal
{
	/// <summary>
	/// GameDataSaveLoad builds its file path from saveFileName. configFileName holds the same text
	/// that GameConfigSaveLoad uses as a literal, but changing one does not change the other.
	/// </summary>
	public const string saveFileName = "dsl_1";
	public const string configFileName = "cfg_1";
	public const string unityServiceId = "";

	//Layers
	public const string Layer_Default = "Default";
	public const string Layer_Object = "Object";
	public const string Layer_NGUI = "NGUI";

	//Tags
	public const string Tag_Untagged = "Untagged";
	public const string Tag_Respawn = "Respawn";
	public const string Tag_Finish = "Finish";
	public const string Tag_EditorOnly = "EditorOnly";
	public const string Tag_MainCamera = "MainCamera";
	public const string Tag_Player = "Player";
	public const string Tag_GameController = "GameController";
	public const string Tag_PlayerBall = "PlayerBall";
	public const string Tag_PlayerBar = "PlayerBar";
	public const string Tag_BoundaryBox_L = "BoundaryBox_L";
	public const string Tag_BoundaryBox_R = "BoundaryBox_R";
	public const string Tag_BoundaryBox_T = "BoundaryBox_T";
	public const string Tag_Block = "Block";
	public const string Tag_PlayerShot = "PlayerShot";
	public const string Tag_Missile = "Missile";
	public const string Tag_Item = "item";

	//SortingLayer Layers
	public const string SortingLayer_Background = "Background";
	public const string SortingLayer_Object = "Object";
	public const string SortingLayer_Default = "Default";
	public const string SortingLayer_Player = "Player";
	public const string SortingLayer_Particle = "Particle";

	// project-settings-input에 등록되어 있는 항목들
	public const string InputName_Fire1 = "Fire1"; //Using
	public const string InputName_LeftClick = "Fire1"; //Using
	public const string InputName_OneTouch = "Fire1"; //Using
	public const string InputName_Horizontal = "Horizontal"; //Using

    /// <summary>
    /// These are constructed during type initialization, before initWhenAppStarted runs.
    /// </summary>
    public static MibeniaObjectPool2 objectPool = new MibeniaObjectPool2(null);

	public static fxEmit fxEmit = new fxEmit();
	public static GameCenter gameCenter = new GameCenter();
	//GameMode, Stage, Block
	public static AppMain main = null;
	public static GameModeBase gameMod = null;
	public static GameRes gameRes = null;
	public static GameUIBase gameUI = null;
	public static BlocksManager blockManager = null;
	public static StageManager stageManager = null;
	public static KeyManager keyManager = null;
	public static BallsManager ballManager = null;
	public static WeaponManager weaponManager = null;
	public static PopUpManager popupManager = null;
	public static EffectControll effectManager = null;
	public static Player_Bar player = null;
	public static List<Scene> stageScenes = new List<Scene>();
	public static StarBkgndScroller backGround = null;
	public static AsyncOperation sceneLoadState = null;    //메인메뉴 씬 로딩 상태. noeffect
	public static List<AsyncOperation> allSceneLoadState = null;
	public static float totalLoadingProgress = 0;
	public static int gameStarted = -1;    //게임 시작시에. noeffect

	public static GameState gameState = GameState.None;

	public static bool isAppInited = false;

	public static void initWhenAppStarted()
	{
		// A second call returns here at once. Running the setup again requires clearing
		// isAppInited first.
		if (isAppInited)
		{
			return;
		}
		
		Debug.Log("** initWhenAppStarted() : begin **");

		// gameState starts as None, so this first call takes the same-state branch and logs its
		// warning once.
		changeGameState(GameState.None);

		// Game data loads before config. Both must finish before the first-play check and the
		// derived values below read them.
		gameData.gameDataSaveLoad.load();
		GameConfigSaveLoad.load();

		// Only a first play seeds the starting coin, dia, shop flags and derived stats. Returning
		// players keep their stored values.
		if (gameData.userData.isFirstPlay())
		{
			//shop
			gameData.shopDt.isRandomItemAver = true;
			gameData.shopDt.isCanonItemAver = true;
			
			//coin
			gameData.coinDt.holdingCoin = gameConfig.ShopData.initHoldingCoin;
			// Each cost is computed from the current levels and config and stored as text through
			// ToString().
			gameData.coinDt.ballReinforceCost = UI_Shop.ResizeBallReinforceCost().ToString();
			gameData.coinDt.ballCountReinforceCost = UI_Shop.ResizeSubBallReinforceCost().ToString();
			gameData.coinDt.BarReinforceCost = UI_Shop.ResizeBarReinforceCost().ToString();
			gameData.coinDt.miniGunReinforceCost = UI_Shop.ResizeMiniGunReinforceCost().ToString();
			gameData.coinDt.rocketReinforceCost = UI_Shop.ResizeRocketReinforceCost().ToString();
			gameData.coinDt.machineReinforceCost = UI_Shop.ResizeMachineReinforceCost().ToString();
			gameData.coinDt.lazerReinforceCost = UI_Shop.ResizeLazerReinforceCost().ToString();
			gameData.coinDt.randomBoxCost = Caculator.ItemCost.RandomBoxCostRenewal().ToString();
			gameData.coinDt.shopGetCoinValueByDia = Caculator.ItemCost.coinPurchaseGetValueRenewal().ToString();
			
			//dia
			gameData.diaDt.holdingDia = gameConfig.ShopData.initHoldingDia;
			// Starts the free dia allowance at freeDiaCount_Day, which is 5.
			gameData.diaDt.freeDiaCount = gameConfig.ShopData.freeDiaCount_Day;

			//player 및 user data
			//----- reinforce var
			gameData.userData.dmgMainBall = BallFuntionTools.BallResizeData.ResizeDamage(Ball.BallType.Main);
			gameData.userData.dmgSubBall = BallFuntionTools.BallResizeData.ResizeDamage(Ball.BallType.Sub);
			gameData.userData.dmgMinigun = Bullet.ResizeDmg(Weapon.WeaponType.MINIGUN, gameData.playerLeveldt.miniGunLevel);
			// Only the x component of the returned scale is kept as the bar's maximum size.
			gameData.userData.playerBarMaxSize = Player_Bar.ResizeNextStageScale().x; //barMaxSize 대응
			gameData.userData.mainBallMaxSize = BallFuntionTools.BallResizeData.ResizeNextStageScale();
			//RocketLaucher
			gameData.userData.dmgWeaponRocket = Rocket.ResizeDmg(gameData.playerLeveldt.rocketLevel);
			gameData.userData.rocketShootTerm = Rocket.ResizeShootTerm(gameData.playerLeveldt.rocketLevel);
			gameData.userData.rocketTotleCount = Rocket.ResizeTotalCount(gameData.playerLeveldt.rocketLevel);
			//----
			gameData.userData.dmgWeaponMachine = Bullet.ResizeDmg(Weapon.WeaponType.MACHINEGUN, gameData.playerLeveldt.machineGunLevel);
			gameData.userData.machineDurTime = Bullet.ResizeMachineDurTime(gameData.playerLeveldt.machineGunLevel);
            gameData.userData.machineShotPerSecond = Bullet.ResizeMachineShotPerSecond(gameData.playerLeveldt.machineGunLevel);
            //----
            gameData.userData.dmgWeaponLazer = Lazer.ResizeDmg(gameData.playerLeveldt.lazerLevel);
			gameData.userData.lazerDurTime = Lazer.ResizeDurTime(gameData.playerLeveldt.lazerLevel);
			gameData.userData.lazerShotPerSecond = Lazer.ResizeShotPerSecond(gameData.playerLeveldt.lazerLevel);

			// Uses bitwise OR to merge AllLock into the existing flags rather than replacing them,
			// so bits that are already set stay set.
			gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.AllLock;
        }
		else
		{
			// For returning players this runs the day check and both advert cooldown checks
			// instead of the seeding.
			gameData.userData.checkDayInfo();
			//재부팅시
			gameData.shopDt.checkRandomAdverCoolTime();
			gameData.shopDt.checkCanonAdverCoolTime();
		}

		// Set only after every step above completes. If a step throws, the flag stays false and
		// the next call starts over from the beginning.
		isAppInited = true;
		Debug.Log("** initWhenAppStarted() : end **");
	}

	/// <summary>
	/// Always assigns the new state. A repeated state only triggers a warning and is not rejected.
	/// </summary>
	public static void changeGameState(GameState newStage_)
	{
		if (gameState == newStage_)
		{
			Debug.LogWarning("Same State: is intened? - " + newStage_);
		}
		gameState = newStage_;
	}
}

/*
 * Drives the game mode registered as "30SECOND". On start it requests additive loads of the
 * background scroller, every stage scene and the Shop, and a coroutine tracks their progress. Once
 * the Shop load is done, it moves the stage roots under one shared parent, wires the shop UI and
 * the background scroller, and starts the game sound. While enabled, it listens to gameFlow events
 * to keep the playing and reshoot flags current. Those events also turn managers and stages off on
 * the way to the shop and back on for credits. Pausing or quitting saves user data and config, and
 * resuming reloads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

using ____GENERAL_FUNCS;
using ____SERVICES_SCRIPT;

public class B2_30Mod_Main : GameModeBase
{
	[Header("---StageInfo---")]
	public int 				finalStage;
	public int 				reachStage;
	[ReadOnly]public int 	curStage;
	[ReadOnly]public int 	curChapter;
	[ReadOnly]public int	loofstageCount;

	[Header("---PlayerLeveInfo---")]
	public int 				ballDmgScale;
	public int				subBallCount;
	public int 				barScale;
	public int 				miniGunLevel;

	[Header("---ItemLeveInfo---")]
	public int 				rocketLevel;
	public int 				machineGunLevel;
	public int 				lazerLevel;

	[Header("---gunDir---")]
	public 	float			minigunDirMax		= gameConfig.weapon.minigun.shotDirMax;
	public 	float			minigunDirMin		= gameConfig.weapon.minigun.shotDirMin;
	public 	float			machinegunDirMax	= gameConfig.weapon.machine.shotDirMax;
	public 	float			machinegunDirMin	= gameConfig.weapon.machine.shotDirMin;

	[Header("---BallInfo---")]
	public float			accellMoveDcreaValue;
	public float			playerColliAnglePower;
	[ReadOnly]public int		SubBallCount;

	[Header("---act---")]
	public 	float 			timeLimit = gameConfig.rules_30Mod.timeLimit;

	/// <summary>
	/// Set true by the deadAndMainballShoot handler. CRT_deadAndMainballShootFalse clears it after
	/// the next touch that moves and then ends.
	/// </summary>
	[System.NonSerialized] public bool m_isDeadAndMainballReShoot = false;
	[System.NonSerialized] public bool m_isUseRandomItem = false;
	/// <summary>
	/// True from stagePlay until onPlayerDead.
	/// </summary>
	[System.NonSerialized] public bool m_isPlaying = false;
	AsyncOperation sceneLoadState = new AsyncOperation ();

	////////////// 스테이지 데이터 처리..
	[System.NonSerialized] public bool m_isIntroEnd = true;

	bool mScoreCalculationOn = false;

	/// <summary>
	/// Subscribed in OnEnable, so it runs for each scene loaded while enabled, including every
	/// additive scene requested by preAllocationScenes.
	/// </summary>
	void onSceneLoaded(Scene scene_, LoadSceneMode loadMode_)
	{
		AD_Handler_for_BRK.init ();
	}

	void OnEnable()
	{
		registerGameFlowDelegator (true);
	}

	void OnDisable()
	{
		registerGameFlowDelegator (false);
	}

	/// <summary>
	/// Called with true from OnEnable and with false from OnDisable. Multicast handlers run in
	/// subscription order, so goToShop runs InitStages before it deactivates the managers.
	/// </summary>
	void registerGameFlowDelegator(bool _isEnable)
	{
		if (_isEnable) {
			OrderlyDelegate.AddOrderDelegate (ref gameFlow.deadAndMainballShoot, delegate {
				m_isDeadAndMainballReShoot = true;
			}, 0);
			OrderlyDelegate.AddOrderDelegate (ref gameFlow.deadAndMainballShoot, StartCRTdeadAndMainballShootFalse, 4);
			gameFlow.stagePlay += delegate {
				m_isPlaying = true;
			};
			gameFlow.goToShop += InitStages;
			gameFlow.goToShop += delegate {
				ActiveManagers(false);
			};
			gameFlow.onPlayerDead += delegate {
				m_isPlaying = false;
			};
			SceneManager.sceneLoaded += onSceneLoaded;
			gameFlow.goToCredit += delegate {
				ActiveManagers(true);
			};
		} else {
			OrderlyDelegate.RemoveOrderDelegate (ref gameFlow.deadAndMainballShoot, StartCRTdeadAndMainballShootFalse, 4);
			OrderlyDelegate.RemoveOrderDelegate (ref gameFlow.deadAndMainballShoot, delegate {
				m_isDeadAndMainballReShoot = true;
			}, 0);
			gameFlow.stagePlay -= delegate {
				m_isPlaying = true;
			};
			gameFlow.goToShop -= InitStages;
			gameFlow.goToShop -= delegate {
				ActiveManagers(false);
			};
			gameFlow.onPlayerDead -= delegate {
				m_isPlaying = false;
			};
			SceneManager.sceneLoaded -= onSceneLoaded;
			gameFlow.goToCredit -= delegate {
				ActiveManagers(true);
			};
		}
	}

	public void StartCRTdeadAndMainballShootFalse()
	{
		StartCoroutine (CRT_deadAndMainballShootFalse ());
	}
	/// <summary>
	/// Polls once per frame. The flag clears only when a touch that has moved is released, so a
	/// release with no move in between leaves it set.
	/// </summary>
	IEnumerator CRT_deadAndMainballShootFalse()
	{
		bool 	_touchMove = false;

		while (true) {
			if (!_touchMove && gameGlobal.keyManager.m_TouchInfo.move)
				_touchMove = true;
			
			if (_touchMove && gameGlobal.keyManager.m_TouchInfo.end) {
				m_isDeadAndMainballReShoot = false;
				break;
			}

			yield return null;
		}
	}
	void OnApplicationQuit()
	{
		gameData.userData.updatePlayTimeLatest ();
		gameData.shopDt.StopCoolTimeCRT ();
		GameConfigSaveLoad.save ();
		gameData.gameDataSaveLoad.save ();

		Debug.Log ("OnApplicationQuit");
	}

	/// <summary>
	/// On resume, saved data is reloaded before the day and cooldown checks, so those checks see
	/// the stored state. Then any onPauseReturn listeners are notified.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (pause) {
			gameData.userData.updatePlayTimeLatest ();
			gameData.shopDt.StopCoolTimeCRT ();
			GameConfigSaveLoad.save ();
			gameData.gameDataSaveLoad.save ();
		} else {
			gameData.gameDataSaveLoad.load ();
			GameConfigSaveLoad.load ();
			gameData.userData.checkDayInfo ();
			gameData.shopDt.checkRandomAdverCoolTime ();
			gameData.shopDt.checkCanonAdverCoolTime ();

			if (gameFlow.onPauseReturn != null) 
				gameFlow.onPauseReturn ();
		}
	}

	void Awake()
	{
		// Assigned in Awake, which Unity runs before any Start, so Start methods elsewhere can
		// reach this mode through gameGlobal.
		gameGlobal.gameMod = this;
		gameGlobal.gameStarted = -1;

		modName = "30SECOND";
		mode = gameMod.B2_30Mode;
	}
	void Start()
	{
		preAllocationScenes();

		gameFlow.activeTitleScreen (true);
	}
	void Update()
	{
	}

	public override void restartStage()
	{
		Debug.Log ("! 게임 재시작 이벤트 받음. 스테이지를 재정리 하고 갑시다.");
		GameSound.inst.GameStart ();

		// Tweens from the previous run are stopped before anything is reset.
		LeanTween.cancelAll (true);

		// plays
		gameData.userData.playingCounting ();
		gameData.userData.updatePlayTimeLatest ();

		// goToShop switched these managers off, so they are reactivated before the stage is reset.
		ActiveManagers (true);

		// goto check point..
		gameGlobal.stageManager.init ();
		gameGlobal.blockManager.ResetBlockInfo ();
		// preStagePlay is attached as the completion callback, so play starts only after the move
		// to the checkpoint finishes.
		gameGlobal.stageManager
			.GotoStageCheckPoint2 ()
			.setonComplete (gameFlow.preStagePlay);

		Debug.Log ("restartStage:end");
	}
	public override void stopStage(GameEndReason endReason_)
	{
		Debug.Log ("! 게임 종료 이벤트를 받았다. 이유는 : " + endReason_);

        gameData.userData.updatePlayTimeLatest ();
        // Through the handlers registered in registerGameFlowDelegator, this runs InitStages and
        // then ActiveManagers(false).
        gameFlow.goToShop ();
	}

	void resetScore()
	{
		uiReact.updateInGameScore ();
	}
	void incScore(int addScore_)
	{
		if (!mScoreCalculationOn)
			return;
		
		uiReact.updateInGameScore ();
	}

	public override void doRoutineWork()
	{
		Debug.LogError ("DontCallMe");
	}
	/// <summary>
	/// Only the overload that takes a GameEndReason ends a stage; this one just logs an error, like
	/// doRoutineWork.
	/// </summary>
	public override void stopStage()
	{
		Debug.LogError ("DontCallMe");
	}

	/// <summary>
	/// max_ is the total number of expected loads. Each frame, at most one finished operation is
	/// counted and removed, and the break keeps RemoveAt from skipping the next index. With
	/// FinalStage 10, max_ is 12, so three finished loads give 3 / 12 = 0.25.
	/// </summary>
	IEnumerator CRT_watchSceneLoadingStatus(int max_)
	{
		int counts = 0;

		while (true) 
		{
			for (int i = 0; i < gameGlobal.allSceneLoadState.Count; i++) 
			{
				AsyncOperation loadedItem = gameGlobal.allSceneLoadState [i];
				if (loadedItem.isDone)
				{
					counts++;

					gameGlobal.totalLoadingProgress = counts / (float)max_;
					gameGlobal.allSceneLoadState.RemoveAt (i);
					break;
				}
			}

			// StartCoroutine runs this body immediately, up to the first yield, before the stage
			// and Shop loads are queued. By the time the check below runs,
			// gameGlobal.sceneLoadState already holds the Shop operation.
			yield return null;

			if (gameGlobal.sceneLoadState.isDone) 
			{
				var dt = gameData.instPlayData;
				dt.loading_FinalPhaseDoneTime = DateTime.Now.Ticks;

				StringBuilder sb = new StringBuilder ();
				sb.AppendLine ("** Scene Loading Time **");

				long start = gameData.instPlayData.loading_StartedTime;
				long mainst = gameData.instPlayData.loading_MainSceneStarted;
				long mainend = gameData.instPlayData.loading_FirstPhaseDoneTime;
				long end = gameData.instPlayData.loading_FinalPhaseDoneTime;

				double gapMS;
				// One tick is 100 ns, so a gap of 25,000,000 ticks becomes 2500 ms. The second
				// figure is that value divided by 1000.
				var span = TimeSpan.FromTicks (end - start);
				gapMS = span.TotalMilliseconds;
				sb.AppendFormat ( " All: {0}ms, ({1})ms\n::  ({2}, {3})\n",  
					dbgex.double2str (gapMS), dbgex.double2str ( (gapMS/1000f)), 
					dbgex.float2str (end), dbgex.float2str (start)  );

				span = TimeSpan.FromTicks (mainend - start);
				gapMS = span.TotalMilliseconds;
				sb.AppendFormat (" MainScene : {0}ms, ({1})ms\n::  ({2}, {3})\n", 
					dbgex.double2str(gapMS), dbgex.double2str ((gapMS/1000f)),
					dbgex.float2str (mainend), dbgex.float2str (start));

				gapMS = TimeSpan.FromTicks (end - mainend).TotalMilliseconds;
				sb.AppendFormat (" StageScene : {0}ms, ({1})ms\n::  ({2}, {3})\n", 
					dbgex.double2str(gapMS), dbgex.double2str ((gapMS/1000f)),  
					dbgex.float2str (end), dbgex.float2str (mainend));
				

				uiReact.applog ( sb.ToString() );

				// Forcing 1 here lets progress end complete even when fewer than max_ operations
				// were counted, for example after a stage request returned null.
				gameGlobal.totalLoadingProgress = 1;
				break;
			}
		}

		gameGlobal.allSceneLoadState = null;
		gameGlobal.totalLoadingProgress = 1;
	}
	protected override void preAllocationScenes()
	{
		var dt = gameData.instPlayData;
		dt.loading_MainSceneStarted = DateTime.Now.Ticks;

		gameGlobal.totalLoadingProgress = 0;

		// One slot each for BkgndScroller and Shop, plus one per stage.
		int maxCounts = gameConfig.stage.FinalStage + 2;

		gameGlobal.allSceneLoadState = new List<AsyncOperation> ();
		// 백 그라운드 로딩
		int 					_counts = 0;

		// 백 그라운드 씬
		sceneLoadState = SceneManager.LoadSceneAsync ("BkgndScroller", LoadSceneMode.Additive);
		gameGlobal.allSceneLoadState.Add(sceneLoadState);
		_counts++;

		// 병합된 전체 씬을 가져온다.
		StartCoroutine(CRT_watchSceneLoadingStatus (maxCounts) );

		// stage
		for (int i = 1; i <= gameConfig.stage.FinalStage; i++) 
		{
			// A null operation skips that stage. Otherwise the scene handle is taken right after
			// the request and kept in stageScenes, so afterLoadStageScene can move its roots out
			// later.
			sceneLoadState = SceneManager.LoadSceneAsync (string.Concat("stage_",i), LoadSceneMode.Additive);

			if (sceneLoadState == null)
				continue;
			
			gameGlobal.allSceneLoadState.Add (sceneLoadState);
			_counts++;

			gameGlobal.stageScenes.Add (SceneManager.GetSceneByName("stage_" + i));

		}

		sceneLoadState = SceneManager.LoadSceneAsync ("Shop", LoadSceneMode.Additive);
		gameGlobal.allSceneLoadState.Add(sceneLoadState);
		_counts++;

		// Shop is requested last, and its operation is what both the watcher and the callback
		// below wait on.
		gameGlobal.sceneLoadState = sceneLoadState;

		AppTools.conditionSatisfactionThenCallback (this, delegate {
			return sceneLoadState.isDone;
		}, () => {
			afterLoadStageScene();
			afterLoadShopScene();
			afterLoadBackGroundScene();

			// Game Start.!
			GameSound.inst.GameStart();
		});

	}
	void afterLoadStageScene()
	{
		// 더미처리..
		foreach (Scene s1 in gameGlobal.stageScenes)
		{
			// SetParent to a transform in another scene moves the root into that scene. The
			// deactivated roots therefore stay alive when the stage scene is unloaded afterwards.
			GameObject[] roots = s1.GetRootGameObjects ();
			foreach (GameObject go in roots)
			{
				go.transform.SetParent (gameGlobal.gameRes.ScenesParent);
				go.SetActive (false);
			}

			SceneManager.UnloadSceneAsync (s1);
		}

		// 스테이지간 연결.
        gameGlobal.stageManager.LinkStages ();
	}
	void afterLoadShopScene()
	{
		Scene s2 = SceneManager.GetSceneByName ("Shop");
		GameObject[] roots = s2.GetRootGameObjects ();

		// Every root is deactivated and stored as shopUi, so if there is more than one root, the
		// last one is kept.
		foreach (GameObject go in roots) {
			go.SetActive (false);
			// UI 설정 중...
			((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopUi = go;
		}


		// shopScript is left unchanged if the UI_Shop child or its component is missing.
		var s = ((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopUi.transform.Find ("UI_Shop");
		if (s) {
			UI_Shop comp;
			if (comp = s.GetComponent<UI_Shop> ()) {
				((AppMainUI_Breaker2_NGUI)gameGlobal.gameUI).shopScript = comp;
			}
		}
	}
	void afterLoadBackGroundScene()
	{
		Scene s3 = SceneManager.GetSceneByName ("BkgndScroller");
		GameObject[] roots = s3.GetRootGameObjects();
		foreach (GameObject go in roots) 
		{
			// If several roots carry StarBkgndScroller, the last one becomes
			// gameGlobal.backGround.
			if (go.GetComponent<StarBkgndScroller>() != null)
			{
				gameGlobal.backGround = go.GetComponent<StarBkgndScroller>();
			}
		}

		gameGlobal.backGround.scrollingTime = gameConfig.stage.StageSwitchTime;
		if (!gameGlobal.backGround.gameObject.activeSelf) 
			gameGlobal.backGround.gameObject.SetActive (true);

		// From here on, each nextStage event starts a background scroll.
		gameFlow.nextStage += delegate {
			gameGlobal.backGround.scrollingStart (false, true);
		};
	}

	void InitStages()
	{
		GameSound.inst.GameOver ();
		m_isIntroEnd = false;
		// Stages are addressed from 1 through GDicStages.Count.
		for (int i = 1; i <= gameGlobal.stageManager.GDicStages.Count; i++)
			gameGlobal.stageManager.SetStageActive (i, false);
	}

	/// <summary>
	/// Turned off by goToShop and back on by goToCredit and restartStage.
	/// </summary>
	void ActiveManagers(bool _isActive)
	{
		gameGlobal.blockManager.gameObject.SetActive (_isActive);
		gameGlobal.ballManager.gameObject.SetActive (_isActive);
		gameGlobal.stageManager.gameObject.SetActive (_isActive);
		gameGlobal.weaponManager.gameObject.SetActive (_isActive);
	}
}

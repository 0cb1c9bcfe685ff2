/*
 * Top-level controller of the game scene, built on AppMain. While enabled it registers as
 * gameGlobal.main and hooks the title, restart, stop, credit and shop events. These show the title
 * objects, restart or stop the game mode, and toggle the shop background. After the first run it
 * waits until the UI is an AppMainUI_Breaker2_NGUI, then picks the localization language and font
 * from the system language.
 */
using UnityEngine;
/// <summary>
/// Breaker2 游戏的总控制器
/// </summary>
public class AppMain_Breaker2 : AppMain
{
    [Header("TitleObjectHandler")]
    public TitleObjectHandler titleObjectHandler;

	[Header("Position")]
	public Transform cameraReset;

	[Header("Prefabs")]
	public GameObject[] m_BackGrounds;
	public GameObject[] m_Planets;
	public GameObject[] m_Blocks;

    public enum backGroundType
	{
		SHOP,
		END,
	}

    void OnEnable()
    {
		// set singleton instance
		gameGlobal.main = this;
		registerGameFlowDelegator(true);
	}

    void OnDisable()
    {
		registerGameFlowDelegator(false);
	}

    protected override void registerGameFlowDelegator(bool registerOn)
    {
		// The base class's subscriptions change first, in the same direction as registerOn.
		base.registerGameFlowDelegator(registerOn);

		if (registerOn == true)
        {
			Debug.Log("AppMain_Breaker2.registerGameFlowDelegator");

			gameFlow.activeTitleScreen += showTitleScreen;
			gameFlow.restartGame += onRestartGame;
			gameFlow.stopGame += onStopGame;
			// Restarting and opening the credits hide the shop background, and entering the shop
			// shows it.
			gameFlow.restartGame += (() => { m_BackGrounds[(int)backGroundType.SHOP].SetActive(false); });
			gameFlow.goToCredit += (() => { m_BackGrounds[(int)backGroundType.SHOP].SetActive(false); });
			uiReact.goToShop += (() => { m_BackGrounds[(int)backGroundType.SHOP].SetActive(true); });

		}
        else
        {
			gameFlow.activeTitleScreen -= showTitleScreen;
			gameFlow.restartGame -= onRestartGame;
			gameFlow.stopGame -= onStopGame;
			gameFlow.restartGame -= (() => { m_BackGrounds[(int)backGroundType.SHOP].SetActive(false); });
			gameFlow.goToCredit -= (() => { m_BackGrounds[(int)backGroundType.SHOP].SetActive(false); });
			uiReact.goToShop -= (() => { m_BackGrounds[(int)backGroundType.SHOP].SetActive(true); });
		}
	}

	public override void initOnAwake()
	{
		base.initOnAwake();
	}

	public override void initOnStart()
	{
		base.initOnStart();
	}

    public override void firstRunOfApplication()
    {
		// set initial values for variables, that have the same value alway.
		gameMode = gameGlobal.gameMod; // B2_30Mod_Main의 instance set을 보장해야함.
	}

	public override void finishedFirstRunOfApplication()
	{
		dbgex.checkRunningDevice();

		// check initial condition.
		AppTools.conditionSatisfactionThenCallback(gameGlobal.main, () => { return ((gameGlobal.gameUI as AppMainUI_Breaker2_NGUI) != null); }, () => {
            // 언어체크
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    {
						Localization.language = "Korean";
						(gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontKorean();
                    }                    
                    break;
                case SystemLanguage.Japanese:
                    {
						Localization.language = "Japanese";
						(gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontJapan();
					}
					break;
                case SystemLanguage.Chinese:
                    {
						Localization.language = "Chinese";
						(gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontOthers();
                    }                    
                    break;
                // Every other language, English included, uses the English table with the Korean
                // font replacement.
                default:
                    {
						Localization.language = "English";
						(gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontKorean();
                    }                    
                    break;
            }
        });
    }

    public override void onRestartGame()
    {
		// Time scale is reset because quick help sets it to 0.
		Time.timeScale = 1;
		gameGlobal.gameState = GameState.MissionStarted;

		if (gameMode == null)
		{
			Debug.LogError("AppMain: gameMode is NULL. App will freeze.");
		}
		else
		{
			// The stage restarts only when the game mode object is already active; an inactive one
			// is left untouched.
			if (gameMode.gameObject.activeSelf == true)
			{
				gameMode.gameObject.SetActive(true);
				gameMode.restartStage();
				Debug.Log("onRestartGame:end");
			}
		}
	}

	public void onPlayStage()
	{
		gameGlobal.gameState = GameState.MissionStarted;
	}

    private void showTitleScreen(bool bActive)
    {
        if (bActive == true)
        {
            gameGlobal.gameState = GameState.TitleScreen;

            // TitleBoardHandler turning on by scenerio.
            if (titleObjectHandler.gameObject.activeSelf == true)
            {
                titleObjectHandler.showTitleObjects(true);
            }

        }
        else
        {
            if (titleObjectHandler.gameObject.activeSelf == true)
            {
                titleObjectHandler.showTitleObjects(false);
            }
        }
    }

    /// <summary>
    /// The started and state flags are cleared first, then the reason is stored on the game mode
    /// and passed to stopStage.
    /// </summary>
    private void onStopGame(GameEndReason stopType)
    {
        gameGlobal.gameStarted = 0;
        gameGlobal.gameState = GameState.None;
		gameMode.gameEndReason = stopType;
        gameMode.stopStage(gameMode.gameEndReason);
    }
}

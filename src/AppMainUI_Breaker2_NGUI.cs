/*
 * Drives the NGUI screens of the game, switching the title, stage, shop, credit and quick-help
 * objects in response to gameFlow and uiReact events. OnEnable registers this component as
 * gameGlobal.gameUI and subscribes its handlers and the timer, score and inventory methods.
 * OnDisable removes the same delegates. Shop-entry counters kept in gameConfig decide whether a
 * rectangle ad is requested. The parameterless quick-help call pauses the game by setting
 * Time.timeScale to 0, and hide_QuickHelp restores it to 1.
 */
using UnityEngine;
using DG.Tweening;

public class AppMainUI_Breaker2_NGUI : GameUIBase
{
    #region EditorVariable
    [Header("TitleMenu")]
    public GameObject startMenu;
    public UIButton btnGameStart;
    public UIButton btnQuickHelp;

    [Header("By situation UI")]
    public GameObject startUi;
    public GameObject stageUi;
    public GameObject shopUi;
    public GameObject creditUi;
    public UI_Shop shopScript;

    [Header("UIStage")]
    public UITimer timer;

    public GameObject go_Tutorial;

    [Header("getScore")]
    public UIScore score;

    [Header("Center Menu")]
    public GameObject centerMenu;
    public NGUI_MenuWidgetSelector menuWidgetSelector;

    [Header("Result View")]
    public NGUI_PopupMessage resultViewMsgBox;

    [Header("QuickHelp")]
    public UIPanel quickHelpPanel;
    public UIButton btnQuickHelp_BackToTitle;
    public UIButton btnQuickHelp_Close;

    [Header("GameHUD")]
    public Camera uiCamera;
    public UIWidget gameHUDWidget;
    public Last5SecNotify_NGUI last5SecNotify;


    [Header("FxPanel")]
    public UIPanel panelFx;

    [Header("Font")]
    public UIFont defaultFont;
    public UIFont font_kr;
    public UIFont font_jp;
    public UIFont font_other;
    #endregion

    /// <summary>
    /// fwdStagePlay, fwdEatItem and fwdGoToShop relay gameFlow events to the matching uiReact
    /// events. showTutorial and hideTutorial open the tutorial and fade it out.
    /// </summary>
    System.Action fwdStagePlay, fwdEatItem, fwdGoToShop, showTutorial, hideTutorial;

    void OnEnable()
    {
        gameGlobal.gameUI = this;

        gameFlow.restartGame += onRestartGame;
        gameFlow.stopGame += onStopGame;
        gameFlow.activeTitleScreen += onActiveTitleScreen;
        uiReact.flashWhiteNow += showWhiteFlash;
        uiReact.doFadeInOut += doFadeInOut;
        uiReact.updateInGameNumberScore += updateInGameNumberScore;
        uiReact.updateInGameScore += updateInGameScore;
        uiReact.showResultView += onResultView;
        uiReact.showHelpNow += show_QuickHelp;

        // Each method-group conversion makes a new delegate, but -= matches delegates by target
        // and method, so the calls in OnDisable still remove these. stageUi must have these child
        // components both when enabling and when disabling.
        uiReact.stagePlay += stageUi.GetComponentInChildren<UITimer>().StartTimer;
        gameFlow.restartGame += stageUi.GetComponentInChildren<UITimer>().Init;
        gameFlow.restartGame += score.renewalScore;

        uiReact.eatItem += stageUi.GetComponentInChildren<UIInvenTory>().UpdateSlot;
        // PenaltyTime is added to deadAndMainballShoot through OrderlyDelegate with the argument
        // 3. RemoveOrderDelegate in OnDisable passes the same arguments.
        OrderlyDelegate.AddOrderDelegate(ref gameFlow.deadAndMainballShoot, stageUi.GetComponentInChildren<UITimer>().PenaltyTime, 3);

        // The lambdas are kept, so OnDisable can remove them with -=.
        gameFlow.stagePlay += fwdStagePlay = (() => { uiReact.stagePlay(); });
        gameFlow.eatItem += fwdEatItem = (() => { uiReact.eatItem(); });
        
        // The tutorial appears only when PlayingCount is exactly 1 just before the stage starts.
        gameFlow.preStagePlay += showTutorial = (() => {  if (gameData.userData.PlayingCount == 1) go_Tutorial.SetActive(true);});
        // When play starts, a visible tutorial runs its alpha tween in reverse over
        // gameConfig.timeDur.basic and is deactivated when that tween finishes.
        gameFlow.stagePlay += hideTutorial = (() => {if(go_Tutorial.activeSelf == true) go_Tutorial.GetComponent<UI_Tutorial>().alphaAni.InversTweening(gameConfig.timeDur.basic, new EventDelegate(()=>{go_Tutorial.SetActive(false);}));});
        gameFlow.goToShop += onShop;
        // This is subscribed after onShop, so the shop UI is already active when the
        // uiReact.goToShop listeners run.
        gameFlow.goToShop += fwdGoToShop = (() => { uiReact.goToShop(); });

        gameFlow.goToCredit += onClick_Credit;
    }

    void OnDisable()
    {
        gameFlow.restartGame -= onRestartGame;
        gameFlow.stopGame -= onStopGame;
        gameFlow.activeTitleScreen -= onActiveTitleScreen;
        uiReact.flashWhiteNow -= showWhiteFlash;
        uiReact.doFadeInOut -= doFadeInOut;
        uiReact.updateInGameNumberScore -= updateInGameNumberScore;
        uiReact.updateInGameScore -= updateInGameScore;
        uiReact.showResultView -= onResultView;
        uiReact.showHelpNow -= show_QuickHelp;

        uiReact.stagePlay -= stageUi.GetComponentInChildren<UITimer>().StartTimer;
        uiReact.eatItem -=stageUi.GetComponentInChildren<UIInvenTory>().UpdateSlot;
        gameFlow.restartGame -= stageUi.GetComponentInChildren<UITimer>().Init;
        gameFlow.restartGame -= score.renewalScore;
        OrderlyDelegate.RemoveOrderDelegate(ref gameFlow.deadAndMainballShoot, stageUi.GetComponentInChildren<UITimer>().PenaltyTime, 3);

        gameFlow.stagePlay -= fwdStagePlay;
        gameFlow.eatItem -= fwdEatItem;
        gameFlow.preStagePlay -= showTutorial;
        gameFlow.stagePlay -= hideTutorial;
        gameFlow.goToShop -= onShop;
        gameFlow.goToShop -= fwdGoToShop;

        gameFlow.goToCredit -= onClick_Credit;
    }

    /// <summary>
    /// Start runs once for this component, after OnEnable, so the game-center login and
    /// FirebaseUtil.init happen once.
    /// </summary>
    void Start()
    {
        gameGlobal.gameCenter.login();
        FirebaseUtil.init();
    }

    /// <summary>
    /// Sets the shared default font's replacement to a language-specific font, so widgets that use
    /// defaultFont draw with it.
    /// </summary>
    public void ChangeFontKorean()
    {
        defaultFont.replacement = font_kr;
    }

    public void ChangeFontJapan()
    {
        defaultFont.replacement = font_jp;
    }

    public void ChangeFontOthers()
    {
        defaultFont.replacement = font_other;
    }

    private void onShop()
    {
        stageUi.SetActive(false);
        shopUi.SetActive(true);
        creditUi.SetActive(false);
		GameSound.inst.playMusic_Menu(true);

        // The rectangle ad check runs only on the first shop visit of a session. Example: with
        // adCase_1_MaxCycle 2, app starts 2, 4 and 6 request the ad.
        if (gameConfig.shopEnterCount == 0)
        {
            bool bShowRectAD = ((gameData.userData.appStartCount % gameConfig.opt.adCase_1_MaxCycle) == 0) ? true : false;

            // The null check lets the shop open normally when nothing is subscribed to
            // showAD_RectType.
            if (uiReact.showAD_RectType != null)
            {
                if (bShowRectAD)
                {
                    uiReact.showAD_RectType(true);
                }
            }
        }

        // Both counters rise after the checks, so the first visit still sees shopEnterCount as 0
        // above.
        gameConfig.opt.shopEnterTotalCount++;
        gameConfig.shopEnterCount++;
    }

    public void onClick_Credit()
    {
        shopUi.SetActive(false);
        creditUi.SetActive(true);
    }

    public void onClick_passTitle()
    {
        // Taps are ignored until loading progress passes 0.95.
        if (gameGlobal.totalLoadingProgress > 0.95f)
        {

            Debug.Log("gameData.userData.PlayingCount First : " +gameData.userData.PlayingCount);
            // First-time players go straight into a stage, while returning players land in the
            // shop.
            if (gameData.userData.isFirstPlay())
            {
                gameFlow.activeTitleScreen(false);
                onClick_startGame();
            }
            else
            {
                gameFlow.activeTitleScreen(false);
                gameFlow.goToShop();
            }

            uiReact.applog("gameData.userData.PlayingCount later : " + gameData.userData.PlayingCount);

        }

    }
    /// <summary>
    /// Starting a stage is only a restartGame broadcast; onRestartGame here and the other
    /// subscribers do the actual screen and state switch.
    /// </summary>
    public override void onClick_startGame()
    {
        gameFlow.restartGame();
        Debug.Log("onClick_startGame");
    }

    public override void onRestartGame()
    {
        gameFlow.activeTitleScreen(false);
        stageUi.SetActive(true);
        shopUi.SetActive(false);
        GameSound.inst.stopMusic();
    }


    public override void onStopGame(GameEndReason ger)
    {
    }

    void onActiveTitleScreen(bool bActive)
    {
        startMenu.SetActive(bActive);
        centerMenu.SetActive(bActive);
    }

    public void updateInGameNumberScore(int scoreValue_)
    {
        Debug.LogWarning("Dont call me");
    }

    void updateInGameScore()
    {
    }

    /// <summary>
    /// Game data is saved before the result box appears, and closing the box starts the next stage
    /// through onClosed_ResultView.
    /// </summary>
    public void onResultView(bool bx_)
    {
        GameDataSaveLoad.save();
        resultViewMsgBox.showMsgBox("...", "...", onClosed_ResultView);
    }

    void onClosed_ResultView()
    {
        onClick_startGame();
    }

    public void show_QuickHelp()
    {
		quickHelpPanel.gameObject.SetActive(true);

        // This overload leaves the two help buttons in whatever state the other overload last set.
        Time.timeScale = 0;
    }

    /// <summary>
    /// option_ 0 hides both buttons, 1 shows both, and 2 shows only Close. Any other value leaves
    /// the buttons unchanged but still opens the panel. Showing through this overload does not
    /// change Time.timeScale, but hiding goes through hide_QuickHelp and sets it to 1.
    /// </summary>
    public void show_QuickHelp(bool bShow_, int option_)
    {
        if (bShow_)
        {
            switch (option_)
            {
                case 0:
                    {
                        btnQuickHelp_BackToTitle.gameObject.SetActive(false);
                        btnQuickHelp_Close.gameObject.SetActive(false);
                    }
                    break;
                case 1:
                    {
                        btnQuickHelp_BackToTitle.gameObject.SetActive(true);
                        btnQuickHelp_Close.gameObject.SetActive(true);
                    }
                    break;
                case 2:
                    {
                        btnQuickHelp_BackToTitle.gameObject.SetActive(false);
                        btnQuickHelp_Close.gameObject.SetActive(true);
                    }
                    break;
            }

            quickHelpPanel.gameObject.SetActive(true);
        }
        else
        {
            hide_QuickHelp();
        }
    }

    /// <summary>
    /// This also ends the pause that the parameterless show_QuickHelp started.
    /// </summary>
    public void hide_QuickHelp()
    {
		quickHelpPanel.gameObject.SetActive(false);

        Time.timeScale = 1;
    }
}

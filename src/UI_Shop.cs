/*
 * Builds and runs the NGUI shop screen. At Awake it creates list-box prefabs in four scrollable
 * lists (items, upgrades, shop, inventory). It binds each box's buttons to a purchase method
 * followed by a renewal method that redraws the box, and subscribes handlers to the shared uiReact
 * and gameFlow delegates. Enabling the component plays the button and list intro animations, and
 * the end of the list intro opens the list chosen by m_CurListType. Purchases spend coins held as
 * number strings or diamonds held as an unsigned count in gameData, recompute the next upgrade
 * cost with the static Resize*Cost formulas, and refresh the labels. Two special items can also be
 * earned by watching a reward ad, after which a five-minute countdown hosted on gameGlobal.gameUI
 * locks that option.
 */
#define ENABLE_LOG

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;




public class UI_Shop : MonoBehaviour
{
    /// <summary>
    /// Index of each visible list: the values 0 to 3 match the positions in m_ListBoxs and
    /// m_BtnList that the Create*List methods fill. END equals the number of lists, so
    /// onClickListButton loops over indices 0 through 3 only, and entries of m_ListBoxs past index
    /// 3 are never toggled by that loop.
    /// </summary>
    enum ListType {
        ITEM,           //일반 아이템
        UPGRADE,        //강화
        SHOP,           //상점
        INVEN,          //인벤토리
        END
    }

    /// <summary>
    /// List to show on the next onClickListButton call. Awake sets ITEM, and the
    /// ChangeListBoxsTypeTo* methods only change this value without redrawing anything.
    /// </summary>
    private ListType m_CurListType;                             //현재 슬롯타입

    [Header("Buttons")]
    public GameObject m_BtnReStart;                             //게임 재시작 버튼 오브젝트
    public GameObject m_BTNWebClose; 
    public UIButton m_BTNSetting;

    [Header("SelectInfoButtons")]
    public WidgetFlareActive_NGUI m_SIB_WidgetActivator;        //선택버튼 Widget 오브젝트
    /// <summary>
    /// Per-list tab buttons, indexed like ListType. Each needs a UIButton and a UI_SpriteStore
    /// whose sprite 0 is used for an unselected tab and sprite 1 for the selected one.
    /// </summary>
    public GameObject[] m_BtnList;                              //선택버튼 오브젝트 배열(일반, 강화, 상점)

    [Header("ListBox")]
    public WidgetFlareActive_NGUI m_IW_WidgetActivator;         //리스트창 Widget 오브젝트
    /// <summary>
    /// Per-list containers, indexed like ListType. Each must have a child path Scroll/UIGrid:
    /// CreateListBox parents new boxes under the grid, and getScrollView reads the UIScrollView
    /// from Scroll.
    /// </summary>
    public GameObject[] m_ListBoxs;                             //리스트창 오브젝트 배열(일반, 강화, 상점, 인벤, 광고)

    [Header("ListBoxTempletPrefabs")]
    public GameObject m_NorListBoxTemplet;                      //일반 리스트 템플릿
    public GameObject m_SpecialBoxTemplet1;                     //특수 리스트 템플릿
    public GameObject m_SpecialBoxTemplet2;                     //특수 리스트 템플릿
    public GameObject m_AdverBoxTemplet;                        //광고 리스트 템플릿
    public GameObject m_InvenBoxTemplet;                        //인벤토리 리스트 템플릿
    public GameObject m_ShopBoxTemplet;                         //상점 리스트 템플릿

    //new alpha
    [Header("ChallengeMission")]
    public GameObject m_ChallengeMission;

    [Header("Planets")]
    public PlanetGalleryView_NGUI planetGallery;

    //new alpha
    [Header("CoinInfo")]
    public UILabel m_LabalCoinInfo;

    //new alpha
    [Header("DiaInfo")]
    public UILabel m_LabalDiaInfo;




    /// <summary>
    /// Item-list boxes for the three unlockable weapons. They are kept as fields because the
    /// goToShop and renewalShopInfo handlers set up in CreateItemList recheck their unlock state
    /// later.
    /// </summary>
    ShopListBoxTemplet itemRocketBox;
    ShopListBoxTemplet itemMachineBox;
    ShopListBoxTemplet itemLazerBox;

    /// <summary>
    /// The inventory boxes are kept so CreateItemList can pass them into the random and cannon box
    /// button parameters and the renewal methods can redraw them. shopFreeDiaChargeBox holds the
    /// free diamond entry returned by SetInfoListBox.
    /// </summary>
    ShopListBoxTemplet invenRandomItemBox;
    ShopListBoxTemplet invenCanonItemBox;
    ShopListBoxTemplet shopFreeDiaChargeBox;


    /// <summary>
    /// Read-only access to the boxes built in Awake. These return null before Awake has run, or
    /// when CreateListBox found no Scroll/UIGrid under the target list.
    /// </summary>
    public ShopListBoxTemplet GItemRocketBox { get { return itemRocketBox; } }
    public ShopListBoxTemplet GItemMachineBox { get { return itemMachineBox; } }
    public ShopListBoxTemplet GItemLazerBox { get { return itemLazerBox; } }

    public ShopListBoxTemplet InvenRandomItemBox { get { return invenRandomItemBox; } }
    public ShopListBoxTemplet InvenCanonItemBox { get { return invenCanonItemBox; } }
    public ShopListBoxTemplet ShopFreeDiaChargeBox { get { return shopFreeDiaChargeBox; } }




    ///////////////////////////////////////////////////////////////////
    /// <summary>
    /// UI ANEMATION SEQUENCE ⏬⏬⏬⏬
    /// </summary>


    public void showShopUI(bool showNow_) {
        // Showing runs the staged intro as a coroutine. Hiding deactivates both animated widget
        // roots and the restart button at once, with no closing animation.
        if (showNow_) {
            StartCoroutine(CRT_ShowShopUI());
        }
        else {
            m_SIB_WidgetActivator.gameObject.SetActive(false);
            m_IW_WidgetActivator.gameObject.SetActive(false);
            m_BtnReStart.SetActive(false);   //new alpha
        }
    }

    /// <summary>
    /// Plays the two intros in order: the tab buttons first, then, after
    /// gameConfig.timeDur.shortTime, the list window. The list window's finish callback fires
    /// gameFlow.shopIntroSeqFinish, and the handler registered in registerGameFlowDelegator is what
    /// opens the current list and shows the restart button.
    /// </summary>
    IEnumerator CRT_ShowShopUI() {
        //버튼
        m_SIB_WidgetActivator.gameObject.SetActive(true);
        // Resets the widget to its starting state before playing, so each show replays the intro
        // from the beginning.
        m_SIB_WidgetActivator.makeIt_FirstStatus();
        m_SIB_WidgetActivator.playIntrolSeq(null);

        // The wait staggers the list window's intro after the buttons' intro.
        yield return new WaitForSeconds(gameConfig.timeDur.shortTime);

        //리스트
        m_IW_WidgetActivator.gameObject.SetActive(true);
        m_IW_WidgetActivator.makeIt_FirstStatus();
        // Only this second intro reports completion; the buttons' intro gets a null callback, so
        // nothing waits on it.
        m_IW_WidgetActivator.playIntrolSeq( ()=> {
            gameFlow.shopIntroSeqFinish();
        });

    }


    /// <summary>
    /// Unity calls this after Awake whenever the object becomes enabled, so the lists and delegate
    /// subscriptions built in Awake already exist when the intro's finish handler runs.
    /// </summary>
    private void OnEnable() {
        showShopUI(true);
    }

    /// <summary>
    /// Hides the widgets as the object is disabled, so a later enable brings them back through the
    /// intro.
    /// </summary>
    private void OnDisable() {
        showShopUI(false);
    }

    /// <summary>
    /// UI ANEMATION SEQUENCE ⏫⏫⏫⏫
    /// </summary>
    ///////////////////////////////////////////////////////////////////







    void registerGameFlowDelegator() {
        //GameLoop -> isOn Shop UI
        uiReact.goToShop += AdditionHoldingCoin;

        //해놓는게 편해보임
        uiReact.goToShop += () => {
            // Reads uiReact.renewalShopInfo when goToShop fires, so it runs every handler
            // subscribed by then. Among this class's handlers, CreateItemList subscribed earlier
            // in Awake, so goToShop runs the weapon unlock checks first, then AdditionHoldingCoin,
            // then this full refresh.
            uiReact.renewalShopInfo();
        };

        // Every refresh redraws both currency labels. onClickListButton and the weapon unlock
        // purchases fire this same delegate.
        uiReact.renewalShopInfo += HoldingCoinDataRenewal;
        uiReact.renewalShopInfo += HoldingDiaDataRenewal;

        //갱신
        uiReact.coinWarning += () => {
            // Shared failure response for any purchase that lacked coins: the warning sound plus
            // the purchase-fail popup with the coin key. The diamond handler below differs only in
            // its key.
            GameSound.inst.MoneyWarning();
            gameGlobal.popupManager.SetPopUpPurchaseFail("PurchaseFailCoin");
        };
        //갱신
        uiReact.diaWarning += () => {
            GameSound.inst.MoneyWarning();
            gameGlobal.popupManager.SetPopUpPurchaseFail("PurchaseFailDia");
        };



        //new
        gameFlow.inAppPurchasedComplete += HoldingDiaDataRenewal;

        //new alpha
        gameFlow.shopIntroSeqFinish += () => {
            // Runs when the list window's intro finishes. It opens the list named by
            // m_CurListType, which also fires renewalShopInfo, then shows the restart button
            // hidden by showShopUI(false).
            onClickListButton(); //상점 리스트 켜기 (정보 리스트), 스크롤 뷰 ResetPosition
            m_BtnReStart.SetActive(true);

            // The gallery may not be loaded yet; Start makes the same guarded reset after
            // manualInit.
            if (planetGallery.IsPlanetLoaded) {
                planetGallery.resetToReachedPlanet(gameData.userData.reachStage);
            }
        };
    }


    /// <summary>
    /// Moves the coins earned in the last run (getCoin) into the string-held holdingCoin through
    /// PlusNumString. It then zeroes getCoin, so a second goToShop without a new run adds nothing.
    /// </summary>
    void AdditionHoldingCoin() {
        Debug.Log(gameData.coinDt.holdingCoin + " + " + gameData.coinDt.getCoin.ToString() + "(getCoin)");
        gameData.coinDt.holdingCoin = B2_CoinNotation.PlusNumString(gameData.coinDt.holdingCoin, gameData.coinDt.getCoin.ToString());
        
        Debug.Log("holdingCoin : " + gameData.coinDt.holdingCoin);
        Debug.Log("holdingCoin : " + B2_CoinNotation.ConvetNotationChange(gameData.coinDt.holdingCoin));

        gameData.coinDt.getCoin = 0;
    }


    /// <summary>
    /// Appends the handler to the restart button's onClick list. If that object has no UIButton,
    /// the call does nothing.
    /// </summary>
    public void RegisterButtonEvent(EventDelegate _event) {
        if(m_BtnReStart.GetComponent<UIButton>()) {
            m_BtnReStart.GetComponent<UIButton>().onClick.Add(_event);
        }
    }

    /// <summary>
    /// Order matters here. The inventory boxes must exist before CreateItemList captures them as
    /// button parameters. The item list's goToShop and renewalShopInfo subscriptions are added
    /// before registerGameFlowDelegator's, which fixes the order in which those handlers run.
    /// </summary>
    void Awake () {
        m_CurListType = ListType.ITEM; //Item 타입의 리스트 창이 열리게 끔 타입 저장
        
        CreateInvenList(); //인벤토리 리스트 생성
        CreateItemList(); //아이템 리스트 생성
        CreateUpgradeList(); //강화 리스트 생성
        CreateShop(); //상점 리스트 생성

        registerGameFlowDelegator(); /////
    }

    private void Start() {
        // manualInit must run before IsPlanetLoaded is checked. When loading is not done yet, the
        // shopIntroSeqFinish handler repeats the reset later.
        planetGallery.manualInit();
        if (planetGallery.IsPlanetLoaded) {
            planetGallery.resetToReachedPlanet(gameData.userData.reachStage);
        }
    }

    /// <summary>
    /// Shows holdingCoin in the short notation from ConvetNotationChange. With no label assigned,
    /// nothing happens.
    /// </summary>
    public void HoldingCoinDataRenewal() {
        if(m_LabalCoinInfo != null) {
            m_LabalCoinInfo.text = B2_CoinNotation.ConvetNotationChange( gameData.coinDt.holdingCoin ); //new
        }
    }

    /// <summary>
    /// holdingDia is a number, so it is turned into a string for the same notation converter the
    /// coins use.
    /// </summary>
    public void HoldingDiaDataRenewal() {
        if (m_LabalDiaInfo != null) {
            m_LabalDiaInfo.text = B2_CoinNotation.ConvetNotationChange( gameData.diaDt.holdingDia.ToString() );
        }
    }

    /// <summary>
    /// Expects a direct child named Scroll that carries a UIScrollView.
    /// </summary>
    UIScrollView getScrollView(GameObject obj_) {
        return obj_.transform.Find("Scroll").GetComponent<UIScrollView>();
    }

    /// <summary>
    /// Sets a widget's alpha either at once or through an NGUI TweenAlpha lasting
    /// gameConfig.timeDur.shortTime. The object is expected to carry a UIWidget.
    /// </summary>
    void makeWidgetAlphaTo(GameObject obj_, float new_v, 
        bool useTween_ ) {

        UIWidget _widget = obj_.GetComponent<UIWidget>();
        if(_widget == null) Debug.LogErrorFormat("OBJ:{0} has no UIWidget Object",obj_.name);

        // An alpha that already equals the target is left alone, so no tween is started for a
        // change of zero.
        if (_widget.alpha != new_v) {
            if (useTween_) {
                TweenAlpha.Begin(obj_, gameConfig.timeDur.shortTime, new_v);
            } else {
                _widget.alpha = new_v;
            }
        }
        return;
    }





    /// <summary>
    /// Button - ListChange (일반, 강화, 상점)
    /// </summary>
    public void onClickListButton() {

        // The click sound is optional, so the switch also works when no GameSound instance exists.
        if (GameSound.inst) {
            GameSound.inst.ButtonClick();
        }

        // Every list index from 0 to 3 is visited, so exactly one list ends up active. The one
        // matching m_CurListType fades in and its tab shows the selected sprite; all others are
        // hidden and their tabs get the unselected sprite.
        for (int i = 0; i < (int)ListType.END; ++i)
        {
            if (i == (int)m_CurListType)
            {
                // The list is activated before its fade-in, because a tween on an inactive object
                // does not get updated.
                m_ListBoxs[i].SetActive(true);
                makeWidgetAlphaTo(m_ListBoxs[i], 1.0f, true);

                // Per-iteration copy. The for variable i is a single shared variable, so a lambda
                // capturing it directly would see its final value 4 when the callback runs 0.15
                // seconds later.
                int tempI = i;
                AppTools.waitThenCallback(this, 0.15f, () => {
                    getScrollView(m_ListBoxs[tempI]).UpdatePosition();
                });

                //icon - rustication
                m_BtnList[i].GetComponent<UIButton>().normalSprite = m_BtnList[i].GetComponent<UI_SpriteStore>().m_Sprites[1].name;
            }
            else
            {
                // Alpha is set at once rather than tweened because the object is deactivated on
                // the next line. This leaves the list at alpha 0, ready for its next fade-in.
                makeWidgetAlphaTo(m_ListBoxs[i], 0.0f, false);
                m_ListBoxs[i].SetActive(false);

                //icon - rustication
                m_BtnList[i].GetComponent<UIButton>().normalSprite = m_BtnList[i].GetComponent<UI_SpriteStore>().m_Sprites[0].name;
            }
        }

        // Refreshes the coin and diamond labels and the weapon unlock states after each list
        // switch.
        uiReact.renewalShopInfo(); //new
    }


    /// <summary>
    /// Button - List Type Change
    /// </summary>
    public void ChangeListBoxsTypeToItem()
    {
        // Only records the choice; onClickListButton must run afterwards for the visible list to
        // change. The three methods below do the same for their list types.
        m_CurListType = ListType.ITEM;
    }

    public void ChangeListBoxsTypeToUpgrade()
    {
        m_CurListType = ListType.UPGRADE;
    }

    public void ChangeListBoxsTypeToShop()
    {
        m_CurListType = ListType.SHOP;
    }

    public void ChangeListBoxsTypeToInventory()
    {
        m_CurListType = ListType.INVEN;
    }









    /// <summary>
    /// 강화 리스트 만들기
    /// </summary>
    void CreateUpgradeList()
    {
        /// ★ 볼 강화
        ShopListBoxTemplet listBox1 = CreateListBox(ShopListBoxTemplet.TempletType.NORMAL, m_ListBoxs[1]);
        
        //button param
        EventDelegate.Parameter[] listBoxTempletParam1 = new EventDelegate.Parameter[1];
        // Wraps the box so NGUI can pass it as the argument of the renewal method it calls by
        // name.
        listBoxTempletParam1[0] = AppTools.NGUI_Button.makeParam(listBox1, typeof(ShopListBoxTemplet));

        // The level-up comes first and the renewal second in the button's handler list, so after a
        // successful purchase the redraw shows the new level and cost. Both are bound by method
        // name, which has to match a method of this class.
        EventDelegate delegateBtnEvent1 = AppTools.NGUI_Button.makeEventDele(this, "basicBallDmgLevelUp");
        EventDelegate delegateBtnEvent1_2 = AppTools.NGUI_Button.makeEventDele(this, "ballDmgListBoxRenewal", listBoxTempletParam1);


        // Ball damage box. NORMAL boxes take icons and explanation slots; explain2Img is given
        // here because ballDmgListBoxRenewal fills explain2 with the main ball's maximum size.
        SetInfoListBox(listBox1,
                       "item_icon_01",      //frame1Icon
                       "Ball_name",         //frame1Title
                       "coin_01_2",        //frame2Icon
                       string.Empty,		//frame2Text
                       "icon_01",           //explain1Img
                       string.Empty,		//explain1Text
                       new EventDelegate[] { delegateBtnEvent1, delegateBtnEvent1_2 },
                       null,
                       "icon_04",			//explain2Img
                       string.Empty);


        /// ★ 서브볼 강화
        listBox1 = CreateListBox(ShopListBoxTemplet.TempletType.NORMAL, m_ListBoxs[1]);
        //button param
        listBoxTempletParam1 = new EventDelegate.Parameter[1];
        listBoxTempletParam1[0] = AppTools.NGUI_Button.makeParam(listBox1, typeof(ShopListBoxTemplet));

        delegateBtnEvent1 = AppTools.NGUI_Button.makeEventDele(this, "basicBallCountLevelUp");
        delegateBtnEvent1_2 = AppTools.NGUI_Button.makeEventDele(this, "ballCountListBoxRenewal", listBoxTempletParam1);


        // The sub-ball box has a single explanation line, which ballCountListBoxRenewal fills with
        // the current count level.
        SetInfoListBox(listBox1,
                       "item_icon_02",      //frame1Icon
                       "SubBall_name",      //frame1Title
                       "coin_01_2",        //frame2Icon
                       string.Empty,		//frame2Text
                       "icon_05",           //explain1Img
                       string.Empty,		//explain1Text
                       new EventDelegate[] { delegateBtnEvent1, delegateBtnEvent1_2 });







        /// ★ 바 강화
        listBox1 = CreateListBox(ShopListBoxTemplet.TempletType.NORMAL, m_ListBoxs[1]);
        //button param
        listBoxTempletParam1 = new EventDelegate.Parameter[1];
        listBoxTempletParam1[0] = AppTools.NGUI_Button.makeParam(listBox1, typeof(ShopListBoxTemplet));

        delegateBtnEvent1 = AppTools.NGUI_Button.makeEventDele(this, "basicBarLevelUp");
        delegateBtnEvent1_2 = AppTools.NGUI_Button.makeEventDele(this, "barListBoxRenewal", listBoxTempletParam1);


        SetInfoListBox(listBox1,
                       "item_icon_03",      //frame1Icon
                       "PlayerBar_name",    //frame1Title
                       "coin_01_2",			//frame2Icon
                       string.Empty,		//frame2Text
                       "icon_04",           //explain1Img
                       string.Empty,		//explain1Text
                       new EventDelegate[] { delegateBtnEvent1, delegateBtnEvent1_2 });






        /// ★ 미니건 강화
        listBox1 = CreateListBox(ShopListBoxTemplet.TempletType.NORMAL, m_ListBoxs[1]); //new
        //button param
        listBoxTempletParam1 = new EventDelegate.Parameter[1];
        listBoxTempletParam1[0] = AppTools.NGUI_Button.makeParam(listBox1, typeof(ShopListBoxTemplet));

        delegateBtnEvent1 = AppTools.NGUI_Button.makeEventDele(this, "basicMinigunLevelUp");
        delegateBtnEvent1_2 = AppTools.NGUI_Button.makeEventDele(this, "miniGunListBoxRenewal", listBoxTempletParam1);
        

        SetInfoListBox(listBox1,
                       "item_icon_04",      //frame1Icon
                       "MiniGun_name",      //frame1Title
                       "coin_01_2",        //frame2Icon
                       string.Empty,		//frame2Text
                       "icon_01",           //explain1Img
                       string.Empty,		//explain1Text
                       new EventDelegate[] { delegateBtnEvent1, delegateBtnEvent1_2 }).SetInitCallFuc(()=> {
                           //스크롤 뷰가 이 리스트 안에 있고, 이 리스트(상위 리스트가 활성상태)가 될 때까지 기다렸다가 getScrollView(m_ListBoxs[1]).ResetPosition() 함수를 호출

                           AppTools.conditionSatisfactionThenCallback(this, () => {
                               // Polled by conditionSatisfactionThenCallback; the reset runs once
                               // the upgrade list object itself is active.
                               if (m_ListBoxs[1].activeSelf == true) return true;
                               else return false;
                           }, () => {
                               getScrollView(m_ListBoxs[1]).ResetPosition();
                           });
                       }); //재생시 미니건 보이게
    }






    /// <summary>
    /// 아이템 리스트 생성
    /// </summary>
    void CreateItemList()
    {
        /// ★ 랜덤박스
        {
            // Random box: a SPECIAL1 entry in the item list with two buttons, one paying coins and
            // one watching a reward ad. Both paths add a random item and show the item-count
            // popup.
            ShopListBoxTemplet _specialBox = CreateListBox(ShopListBoxTemplet.TempletType.SPECIAL1, m_ListBoxs[0]);

            EventDelegate.Parameter[] _eventDele1_param = new EventDelegate.Parameter[2];
            _eventDele1_param[0] = AppTools.NGUI_Button.makeParam(_specialBox, typeof(ShopListBoxTemplet));
            if (invenRandomItemBox == null) Debug.LogWarning("invenRandomItemBox is null!!");
            // Passes the inventory box created earlier in Awake so the renewal can also redraw the
            // inventory count. If CreateInvenList had not run first, this would pass null and the
            // warning above would be logged.
            _eventDele1_param[1] = AppTools.NGUI_Button.makeParam(this.invenRandomItemBox, typeof(ShopListBoxTemplet));


            EventDelegate.Parameter[] _btnCallFunc_param = new EventDelegate.Parameter[1];

            _btnCallFunc_param[0] = AppTools.NGUI_Button.makeParam(_specialBox, typeof(ShopListBoxTemplet));

            // Button one runs, in order: pay coins and record the result on buttonEventExecute,
            // show the item-count popup, then redraw both boxes. RandomBoxRenewal returns early
            // when the payment failed.
            EventDelegate _btnCallFunc1_1 = AppTools.NGUI_Button.makeEventDele(this, "RandomBoxCalculate", _btnCallFunc_param);
            EventDelegate _btnCallFunc1_2 = AppTools.NGUI_Button.makeEventDele(this, "RandomBoxRenewal", _eventDele1_param);

            // Reads ranItemNum when executed, so the popup shows the count after any increment
            // made earlier in the same handler list or by the ad reward.
            EventDelegate _popUpRanItemEvent = new EventDelegate(() => {
                gameGlobal.popupManager.SetPopUpConfirmItemCount(_specialBox, gameData.invenDt.ranItemNum);
            });

            // Ad button: acts only while isRandomItemAver is true. Nothing is granted or locked
            // until the ad's completion callback runs.
            EventDelegate _btnCallFunc2 = new EventDelegate(() => {

                if (gameData.shopDt.isRandomItemAver) {
                    AdverWatch( () => { //1️⃣Callback First
                        gameData.invenDt.addRanItemNum(1);
                        _popUpRanItemEvent.Execute();

                        // Locks the ad option and resets the stored countdown to 5 minutes 0
                        // seconds before starting the countdown that unlocks it again.
                        gameData.shopDt.isRandomItemAver = false;
                        gameData.shopDt.RandomItemMinute = 5;
                        gameData.shopDt.RandomItemSecond = 0;

                        if (gameGlobal.gameUI != null) {
                            // The countdown runs on gameGlobal.gameUI rather than on this
                            // component, and its handle is stored in shopDt so later checks can
                            // tell one is running. Its end callback sets the ad flag back to true
                            // and clears the handle.
                            gameData.shopDt.CRT_CheckRanItem = gameGlobal.gameUI.StartCoroutine(AdverBoxTimeCheck(_specialBox, gameData.shopDt.RandomItemMinute, gameData.shopDt.RandomItemSecond,
                                () => {
                                    gameData.shopDt.isRandomItemAver = true;
                                    gameData.shopDt.CRT_CheckRanItem = null;
                                }));
                        }
                        // Records when the lock began, in local DateTime ticks of 100 nanoseconds
                        // each.
                        gameData.shopDt.randomItemAverTimeStartTicks = System.DateTime.Now.Ticks;
                    });
                }
            });




            // When the shop is built while the ad option is locked, a countdown is started from
            // the stored minute and second if none is running. Otherwise only the frame3 label is
            // set back to frame3Text, and only while that label is enabled.
            if (gameData.shopDt.isRandomItemAver == false) {
                if (gameData.shopDt.CRT_CheckRanItem == null) {
                    if (gameGlobal.gameUI != null) {
                        gameData.shopDt.CRT_CheckRanItem = gameGlobal.gameUI.StartCoroutine(AdverBoxTimeCheck(_specialBox, gameData.shopDt.RandomItemMinute, gameData.shopDt.RandomItemSecond,
                            () => {
                                gameData.shopDt.isRandomItemAver = true;
                                gameData.shopDt.CRT_CheckRanItem = null;
                            }));
                    }
                }
                else { //활성화만 해주면 된다
                    if (_specialBox.transform.Find("frame3").Find("text").GetComponent<UILabel>().enabled == true) {
                        _specialBox.transform.Find("frame3").Find("text").GetComponent<UILabel>().text = _specialBox.speci1Info.frame3Text;  //도전과제
                    }
                }
            }


            //pause mode에서 renewalShopInfo() 호출할 때 작동 (광고 페널티 복귀시 보여야 함!)
            gameFlow.onPauseReturn += () => {
                // On return from pause the same flags are checked, but the branches differ from
                // the build-time block. A locked option with no running countdown gets a new one,
                // and the label reset to frame3Text happens when the ad option is available.
                if (gameData.shopDt.isRandomItemAver == false) {
                    if (gameData.shopDt.CRT_CheckRanItem == null) {
                        if (gameGlobal.gameUI != null) {
                            gameData.shopDt.CRT_CheckRanItem = gameGlobal.gameUI.StartCoroutine(AdverBoxTimeCheck(_specialBox, gameData.shopDt.RandomItemMinute, gameData.shopDt.RandomItemSecond,
                                () => {
                                    gameData.shopDt.isRandomItemAver = true;
                                    gameData.shopDt.CRT_CheckRanItem = null;
                                }));
                        }
                    }
                }
                else {
                    if (_specialBox.transform.Find("frame3").Find("text").GetComponent<UILabel>().enabled == true) {
                        _specialBox.transform.Find("frame3").Find("text").GetComponent<UILabel>().text = _specialBox.speci1Info.frame3Text;  //도전과제
                    }
                }
            };



            // SPECIAL1 adds a third frame whose label the countdown writes into. frame1Text holds
            // a localization key, the ad-side frame uses the button_gold_02 image, and
            // useFrameGold is not read by SetInfoListBox for this type.
            SetInfoListBox(_specialBox,
                        "randombox",			 //frame1Icon
                        "RandomBox_name",        //frame1Title
                        "coin_01_2",             //frame2Icon
                        string.Empty,			 //frame2Text
                        null,                    //explain1Img
                        null,					 //explain1Text
                        new EventDelegate[] { _btnCallFunc1_1,_popUpRanItemEvent, _btnCallFunc1_2 },
                        new EventDelegate[] { _btnCallFunc2 },
                        null,				     //explain2Img
                        null,					 //explain2Text
                        null,
                        null,
                        "RandomItem_Noti",       //frame1Text
                        "button_gold_02", //frame3IconImg
                        string.Empty,            //frame3Text
                        false                    //useFrameGold
                        );

        }


        /// ★울트라 캐논 박스
        {
            // Ultimate cannon box: same structure as the random box, but paid with diamonds (a
            // fixed 50 in CanonBoxCalculate) and using the cannon fields of invenDt and shopDt.
            ShopListBoxTemplet _specialBox2 = CreateListBox(ShopListBoxTemplet.TempletType.SPECIAL1, m_ListBoxs[0]);

            EventDelegate.Parameter[] _eventDele1_param2 = new EventDelegate.Parameter[2];
            _eventDele1_param2[0] = AppTools.NGUI_Button.makeParam(_specialBox2, typeof(ShopListBoxTemplet));

            if (invenCanonItemBox == null) Debug.LogWarning("invenCanonItemBox is null!!");
            _eventDele1_param2[1] = AppTools.NGUI_Button.makeParam(this.invenCanonItemBox, typeof(ShopListBoxTemplet));


            EventDelegate.Parameter[] _btnCallFunc_param2 = new EventDelegate.Parameter[1];
            _btnCallFunc_param2[0] = AppTools.NGUI_Button.makeParam(_specialBox2, typeof(ShopListBoxTemplet));

            EventDelegate _btnCallFunc1_1_2 = AppTools.NGUI_Button.makeEventDele(this, "CanonBoxCalculate", _btnCallFunc_param2);
            EventDelegate _btnCallFunc1_2_2 = AppTools.NGUI_Button.makeEventDele(this, "CanonBoxRenewal", _eventDele1_param2);

            EventDelegate _popUpCanonEvent = new EventDelegate(() => {
                gameGlobal.popupManager.SetPopUpConfirmItemCount(_specialBox2, gameData.invenDt.canonItemNum);
            });


            // The ad path mirrors the random box: it grants one cannon item, shows the count
            // popup, locks the ad option for 5:00 and records the start ticks.
            EventDelegate _btnCallFunc2_2 = new EventDelegate(() => {

                if (gameData.shopDt.isCanonItemAver) {
                    AdverWatch(()=> {
                        gameData.invenDt.addCanonItemNum(1);
                        _popUpCanonEvent.Execute();

                        gameData.shopDt.isCanonItemAver = false;
                        gameData.shopDt.CanonItemMinute = 5;
                        gameData.shopDt.CanonItemSecond = 0;

                        if (gameGlobal.gameUI != null) {
                            gameData.shopDt.CRT_CheckCanonItem = gameGlobal.gameUI.StartCoroutine(AdverBoxTimeCheck(_specialBox2, gameData.shopDt.CanonItemMinute, gameData.shopDt.CanonItemSecond,
                                () => {
                                    gameData.shopDt.isCanonItemAver = true;
                                    gameData.shopDt.CRT_CheckCanonItem = null;
                                }));
                        }
                        gameData.shopDt.canonItemAverTimeStartTicks = System.DateTime.Now.Ticks;
                    });
                }
            });


            // Build-time countdown restore, matching the random box block but keyed on the cannon
            // flag and coroutine handle.
            if (gameData.shopDt.isCanonItemAver == false) {
                if (gameData.shopDt.CRT_CheckCanonItem == null) {
                    if (gameGlobal.gameUI != null) {
                        gameData.shopDt.CRT_CheckCanonItem = gameGlobal.gameUI.StartCoroutine(AdverBoxTimeCheck(_specialBox2, gameData.shopDt.CanonItemMinute, gameData.shopDt.CanonItemSecond,
                            () => {
                                gameData.shopDt.isCanonItemAver = true;
                                gameData.shopDt.CRT_CheckCanonItem = null;
                            }));
                    }
                }
                else { //활성화만 해주면 된다
                    if (_specialBox2.transform.Find("frame3").Find("text").GetComponent<UILabel>().enabled == true) {
                        _specialBox2.transform.Find("frame3").Find("text").GetComponent<UILabel>().text = _specialBox2.speci1Info.frame3Text;  //도전과제
                    }
                }
            }

            //pause mode에서 renewalShopInfo() 호출할 때 작동 (광고 페널티 복귀시 보여야 함!)
            gameFlow.onPauseReturn += () => {
                // Pause-return handler for the cannon box, with the same branch layout as the
                // random box handler.
                if (gameData.shopDt.isCanonItemAver == false) {
                    if (gameData.shopDt.CRT_CheckCanonItem == null) {
                        if (gameGlobal.gameUI != null) {
                            gameData.shopDt.CRT_CheckCanonItem = gameGlobal.gameUI.StartCoroutine(AdverBoxTimeCheck(_specialBox2, gameData.shopDt.CanonItemMinute, gameData.shopDt.CanonItemSecond,
                                () => {
                                    gameData.shopDt.isCanonItemAver = true;
                                    gameData.shopDt.CRT_CheckCanonItem = null;
                                }));
                        }
                    }
                }
                else {
                    if (_specialBox2.transform.Find("frame3").Find("text").GetComponent<UILabel>().enabled == true) {
                        _specialBox2.transform.Find("frame3").Find("text").GetComponent<UILabel>().text = _specialBox2.speci1Info.frame3Text;  //도전과제
                    }
                }
            };


            SetInfoListBox(_specialBox2,
                           "skill_icon_01",         //frame1IconImg
                           "UltimateCannon_name",   //frame1Title
                           "Dia_01_2",	            //frame2Icon
                           string.Empty,			 //frame2Text
                           null,                    //explain1Img
                           null,					 //explain1Text
                           new EventDelegate[] { _btnCallFunc1_1_2, _popUpCanonEvent, _btnCallFunc1_2_2 },
                           new EventDelegate[] { _btnCallFunc2_2 },
                           null,                    //explain2Img
                           null,					//explain2Text
                           null,
                           null,
                            "UlmtimateCannon_Noti",       //frame1Text
                            "button_gold_02", //frame3IconImg
                            string.Empty,            //frame3Text
                            false                    //useFrameGold
                           );



        }


        







        /// ★ 로켓 강화
        itemRocketBox = CreateListBox(ShopListBoxTemplet.TempletType.NORMAL, m_ListBoxs[0]);
        
        //button param
        EventDelegate.Parameter[] _eventDele1_param3 = new EventDelegate.Parameter[1];
        // Unlike the upgrade boxes, both the level-up and the renewal receive the box, because
        // basicRocketLevelUp needs it for the unlock popup.
        _eventDele1_param3[0] = AppTools.NGUI_Button.makeParam(itemRocketBox, typeof(ShopListBoxTemplet));

        EventDelegate delegateBtnEvent3 = AppTools.NGUI_Button.makeEventDele(this, "basicRocketLevelUp", _eventDele1_param3);
        EventDelegate delegateBtnEvent3_2 = AppTools.NGUI_Button.makeEventDele(this, "RocketListBoxRenewal", _eventDele1_param3);


        // The three trailing unlock arguments fill the box's locked state: two localization keys
        // and the diamond icon shown while the weapon is still locked.
        SetInfoListBox(itemRocketBox,
                       "skill_icon_03",     //frame1IconImg
                       "Missile_name",    //frame1Title
                       "coin_01_2",			//frame2Icon
                       string.Empty,		//frame2Text
                       "icon_01",           //explain1Img
                       string.Empty,		//explain1Text
                       new EventDelegate[] { delegateBtnEvent3, delegateBtnEvent3_2 },
                       null,
                       "icon_02",			//explain2Img
                       string.Empty,		//explain2Text
                       "icon_03",           //explain3Img
                       string.Empty,
                       null, //frame1Text
                       null,
                       null,
                       false,
                       "Missile_Unlock", //unLockExplain1
                       "Unlock_Waring",  //unLockExplain2
                       "Dia_01_2"       //unLockFrame2IconImg
                       ); //new

        //new alpha
        uiReact.goToShop += () => {
            // Rechecks the unlock overlay whenever the shop opens. The bit test is true once the
            // Rocket flag is set in itemUnLock, and the number 6 is passed to CheckUnlock
            // unchanged.
            ShopListBoxTemplet.CheckUnlock(itemRocketBox, (gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Rocket) != 0, 6);
        };

        //new alpha
        uiReact.renewalShopInfo += () => {
            // The same check also runs on every shop refresh, including the one a successful
            // unlock purchase fires.
            ShopListBoxTemplet.CheckUnlock(itemRocketBox, (gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Rocket) != 0, 6);
        };





        /// ★ 머시건 강화
        itemMachineBox = CreateListBox(ShopListBoxTemplet.TempletType.NORMAL, m_ListBoxs[0]);
        //button param
        _eventDele1_param3 = new EventDelegate.Parameter[1];
        _eventDele1_param3[0] = AppTools.NGUI_Button.makeParam(itemMachineBox, typeof(ShopListBoxTemplet));

        delegateBtnEvent3 = AppTools.NGUI_Button.makeEventDele(this, "basicMachineLevelUp", _eventDele1_param3);
        delegateBtnEvent3_2 = AppTools.NGUI_Button.makeEventDele(this, "machineListBoxRenewal", _eventDele1_param3);


        SetInfoListBox(itemMachineBox,
                       "skill_icon_02",     //frame1IconImg
                       "MachineGun_name",    //frame1Title
                       "coin_01_2",			//frame2Icon
                       string.Empty,		//frame2Text
                       "icon_01",           //explain1Img
                       string.Empty,		//explain1Text
                       new EventDelegate[] { delegateBtnEvent3, delegateBtnEvent3_2 },
                       null,
                       "icon_02",			//explain2Img
                       string.Empty,		//explain2Text
                       "icon_03",           //explain3Img
                       string.Empty,
                       null, //frame1Text
                       null,
                       null,
                       false,
                       "MachineGun_Unlock", //unLockExplain1
                       "Unlock_Waring",  //unLockExplain2
                       "Dia_01_2"       //unLockFrame2IconImg
                       ); //new

        //new alpha
        uiReact.goToShop += () => {
            // Machine gun version of the unlock check, testing the Machine flag and passing 11.
            ShopListBoxTemplet.CheckUnlock(itemMachineBox, (gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Machine) != 0, 11);
        };

        //new alpha
        uiReact.renewalShopInfo += () => {
            ShopListBoxTemplet.CheckUnlock(itemMachineBox, (gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Machine) != 0, 11);
        };



        /// ★ 레이저 강화
        itemLazerBox = CreateListBox(ShopListBoxTemplet.TempletType.NORMAL, m_ListBoxs[0]);

        //button param
        _eventDele1_param3 = new EventDelegate.Parameter[1];
        _eventDele1_param3[0] = AppTools.NGUI_Button.makeParam(itemLazerBox, typeof(ShopListBoxTemplet));

        delegateBtnEvent3 = AppTools.NGUI_Button.makeEventDele(this, "basicLazerLevelUp", _eventDele1_param3);
        delegateBtnEvent3_2 = AppTools.NGUI_Button.makeEventDele(this, "lazerListBoxRenewal", _eventDele1_param3);


        SetInfoListBox(itemLazerBox,
                       "skill_icon_04",     //frame1IconImg
                       "Laser_name",    //frame1Title
                       "coin_01_2",			//frame2Icon
                       string.Empty,		//frame2Text
                       "icon_01",           //explain1Img
                       string.Empty,		//explain1Text
                       new EventDelegate[] { delegateBtnEvent3, delegateBtnEvent3_2 },
                       null,
                       "icon_02",			//explain2Img
                       string.Empty,		//explain2Text
                       "icon_03",           //explain3Img
                       string.Empty,
                       null, //frame1Text
                       null,
                       null,
                       false,
                       "Laser_Unlock", //unLockExplain1
                       "Unlock_Waring",  //unLockExplain2
                       "Dia_01_2"       //unLockFrame2IconImg
                       ); //new

        //new alpha
        uiReact.goToShop += () => {
            // Laser version of the unlock check, testing the Lazer flag and passing 16.
            ShopListBoxTemplet.CheckUnlock(itemLazerBox, (gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Lazer) != 0, 16);
        };

        //new alpha
        uiReact.renewalShopInfo += () => {
            ShopListBoxTemplet.CheckUnlock(itemLazerBox, (gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Lazer) != 0, 16);
        };



        //show ur info
        ShopListBoxTemplet ad3 = CreateListBox(ShopListBoxTemplet.TempletType.ADVER, m_ListBoxs[0]);
        // ADVER boxes use only the icon and title; SetInfoListBox ignores every other argument for
        // this type, and no button handlers are attached.
        SetInfoListBox(ad3,
                       "button_q",  //frame1IconImg
                       "광고.",		//frame1Title
                       null,
                       null,
                       null,
                       null,
                       null,
                       null,
                       null,
                       null
                       ); //new

    }



    /// <summary>
    /// Adds a UILocalize with the given key only when the object has none; an existing component
    /// keeps its current key.
    /// </summary>
    static void AttachLocalize(GameObject _object, string _key) {
        if (_object.GetComponent<UILocalize>() == null) {
            UILocalize lUtility = _object.AddComponent<UILocalize>();
            lUtility.key = _key;
        }

        //NGUI
        return;
    }

    /// <summary>
    /// 인벤토리 리스트 생성
    /// </summary>
    void CreateInvenList()
    {
        /// ★ 인벤토리 랜덤박스
        {
            // Inventory boxes use only the icon, title and frame1Text keys. RandomBoxRenewal and
            // CanonBoxRenewal later use the localized title as a format string filled with the
            // item count.
            invenRandomItemBox = CreateListBox(ShopListBoxTemplet.TempletType.INVEN, m_ListBoxs[3]);
            SetInfoListBox(invenRandomItemBox,
                           "randombox",			//frame1IconImg
                           "PlayPopup2",          //frame1Title
                           null,		        //frame2IconImg
                           null,		        //frame2Text
                           null,				//explain1Img
                           null,				//explain1Text
                           null,
                           null,
                           null,				//explain2Img
                           null,		//explain2Text
                           null,
                           null,
                           "RandomItem_Noti"         //frame1Text
                           );
        }

        /// ★ 인벤토리 캐논박스
        {
            invenCanonItemBox = CreateListBox(ShopListBoxTemplet.TempletType.INVEN, m_ListBoxs[3]);

            SetInfoListBox(invenCanonItemBox,
                            "skill_icon_01",			//frame1IconImg
                            "PlayPopup2",          //frame1Title
                            null,		        //frame2IconImg
                            null,		        //frame2Text
                            null,				//explain1Img
                            null,				//explain1Text
                            null,
                            null,
                            null,				//explain2Img
                            null,		//explain2Text
                            null,
                            null,
                            "UlmtimateCannon_Noti")         //frame1Text
                            .SetInitCallFuc(()=> {
                // Once the inventory list (index 3) is active, its scroll view is reset to the
                // start position.
                AppTools.conditionSatisfactionThenCallback(this, () => {
                    if (m_ListBoxs[3].activeSelf == true) return true;
                    else return false;
                }, () => {
                    getScrollView(m_ListBoxs[3]).ResetPosition();
                });
            });
        }
    }

    void CreateShop()
    {
        /// ★ DIA충전
        ShopListBoxTemplet shopBox1 = CreateListBox(ShopListBoxTemplet.TempletType.SHOP, m_ListBoxs[2]);
        EventDelegate.Parameter[] shopBoxParam1 = new EventDelegate.Parameter[1];
        shopBoxParam1[0] = AppTools.NGUI_Button.makeParam(shopBox1, typeof(ShopListBoxTemplet));

        // If gameGlobal.popupManager is missing, the method returns here. The free-diamond box has
        // been created but gets no info, and none of the other shop boxes are built.
        if (gameGlobal.popupManager == null) return;



        // Free diamond button: acts only while freeDiaCount is not 0. After the reward ad
        // completes, it grants 5 diamonds (using one free charge), redraws the box and opens the
        // ad popup.
        EventDelegate _freeDiaStateEvent = new EventDelegate(() => {
            //무료 다이아
            if (gameData.diaDt.freeDiaCount != 0) { //0이 아닐 때 실행
                AdverWatch(()=> { //1️⃣Callback First
                    FreeChargeDia(5);
                    FreeChageDiaRenewal(shopBox1);
                    gameGlobal.popupManager.SetPopUpAdver(shopBox1);
                });
            }
        });

        EventDelegate delegateBtnEvent6 = AppTools.NGUI_Button.makeEventDele(this, "FreeChageDiaRenewal", shopBoxParam1);

        //new alpha
        shopFreeDiaChargeBox = SetInfoListBox(shopBox1, // CoinShop1_icon --> CoinShop_icon
                       "Dia_01",		    //frame1IconImg
                       "FreeDiamond_Slot1", //frame1Title
                       "button_gold_02",	//frame2Icon
                       string.Empty,		//frame2Text
                       null,				//explain1Img
                       null,				//explain1Text
                       new EventDelegate[] { _freeDiaStateEvent, new EventDelegate(() => { }) }
                        , null,
                         null,				//explain2Img
                         null,				//explain2Text
                         null,
                         null,
                 "FreeDiamond_Slot2",		//frame1Text
                 null,
                 null,
                 true);        //useFrameGold


        // Draws the initial remaining/5 text once at build time; after that, the free-diamond
        // handler redraws it.
        FreeChageDiaRenewal( shopFreeDiaChargeBox );




        /// ★ DIA충전1
        ShopListBoxTemplet shopBox2 = CreateListBox(ShopListBoxTemplet.TempletType.SHOP, m_ListBoxs[2]);
        EventDelegate.Parameter[] shopBoxParam2 = new EventDelegate.Parameter[1];
        shopBoxParam2[0] = AppTools.NGUI_Button.makeParam(shopBox2, typeof(ShopListBoxTemplet));

        // Coin purchase box: pays 100 diamonds, adds shopGetCoinValueByDia coins and recomputes
        // that reward. The renewal then prints the new reward in the frame1 text.
        EventDelegate delegateBtnEvent1 = AppTools.NGUI_Button.makeEventDele(this, "buyCoinByDiaCalculate", shopBoxParam2);
        EventDelegate delegateBtnEvent1_2 = AppTools.NGUI_Button.makeEventDele(this, "buyCoinBoxRenewal", shopBoxParam2);


        SetInfoListBox(shopBox2,
                       "coin_01",		    //frame1IconImg
                       "PointPurchase_Slot1",   //frame1Title
                       "Dia_01_2",		        //frame2Icon
                       "10",                    //frame2Text
                       null,				    //explain1Img
                       null,				    //explain1Text
                       new EventDelegate[] { delegateBtnEvent1, delegateBtnEvent1_2 },  //btnCallFunc1
                       null,
                       null,				    //explain2Img
                       null,				    //explain2Text
                       null,
                       null,
                       "PointPurchase_Slot2", //frame1Text
                       null,
                       null,
                       true)        //useFrameGold
                       .SetInitCallFuc(() => {
                           AppTools.conditionSatisfactionThenCallback(this, () => {
                               if (m_ListBoxs[2].activeSelf == true) return true;
                               else return false;
                           }, () => {
                               getScrollView(m_ListBoxs[2]).ResetPosition();
                           });
                       });



        /// ★ 광고 - 테스트 버튼??
        ShopListBoxTemplet shopBox3 = CreateListBox(ShopListBoxTemplet.TempletType.ADVER, m_ListBoxs[2]);
        EventDelegate.Parameter[] shopBoxParam3 = new EventDelegate.Parameter[1];
        shopBoxParam3[0] = AppTools.NGUI_Button.makeParam(shopBox3, typeof(ShopListBoxTemplet));

        // Both handlers of this ADVER box only write a debug log.
        delegateBtnEvent1 = AppTools.NGUI_Button.makeEventDele(this, "AdverInstall");
        delegateBtnEvent1_2 = AppTools.NGUI_Button.makeEventDele(this, "AdverRenewal", shopBoxParam3);

        SetInfoListBox(shopBox3,
                       "button_q",  //frame1IconImg
                       "광고.",		//frame1Title
                       null,                    //frame2Icon
                       null,		//frame2Text
                       null,		//explain1Img
                       null,
                       new EventDelegate[] { delegateBtnEvent1, delegateBtnEvent1_2 },
                       null
                       ); //new


        
        /// ★ 다이아 1 결제 이벤트(인앱 이벤트)
        ShopListBoxTemplet shopBox4 = CreateListBox(ShopListBoxTemplet.TempletType.SHOP, m_ListBoxs[2]);
        EventDelegate.Parameter[] shopBoxParam4 = new EventDelegate.Parameter[1];
        shopBoxParam4[0] = AppTools.NGUI_Button.makeParam(shopBox4, typeof(ShopListBoxTemplet));

        delegateBtnEvent1 = AppTools.NGUI_Button.makeEventDele(this, "ChageDia1inApp");
        delegateBtnEvent1_2 = AppTools.NGUI_Button.makeEventDele(this, "ChageDia1BoxRenewal", shopBoxParam4);


        //특정 타입 강제 전환(어쩔 수 없는 일임. 원하는 스타일을 구성하려면)
        shopBox4.transform.Find("frame2").Find("text").GetComponent<UILabel>().width = 100;
        // Together with the line above, the frame2 label is set to 100 by 100, font size 20 and
        // centered before SetInfoListBox runs. It later holds the two-line price written by
        // ChageDia1BoxRenewal.
        shopBox4.transform.Find("frame2").Find("text").GetComponent<UILabel>().height = 100;
        shopBox4.transform.Find("frame2").Find("text").GetComponent<UILabel>().fontSize = 20;
        shopBox4.transform.Find("frame2").Find("text").GetComponent<UILabel>().transform.localPosition = Vector3.zero;


        // In-app boxes pass string.Empty as frame2Text; the price appears only when the renewal
        // reads it from the store controller.
        SetInfoListBox(shopBox4, 
                       "Dia_01",    //frame1IconImg
                       "DiaPurchase_Slot1-1",	//frame1Title
                       null,        //frame2Icon
                       string.Empty,		//frame2Text
                       null,		//explain1Img
                       null,		//explain1Text
                       new EventDelegate[] { delegateBtnEvent1, delegateBtnEvent1_2 },
                       null,
                       null,			//explain2Img
                       null,		//explain2Text
                       null,			//explain3Img
                       null,	//explain3Text
                        "DiaPurchase_Slot1-2");         //frame1Text



        /// ★ 다이아 2 결제 이벤트(인앱 이벤트)
        ShopListBoxTemplet shopBox5 = CreateListBox(ShopListBoxTemplet.TempletType.SHOP, m_ListBoxs[2]);
        EventDelegate.Parameter[] shopBoxParam5 = new EventDelegate.Parameter[1];
        shopBoxParam5[0] = AppTools.NGUI_Button.makeParam(shopBox5, typeof(ShopListBoxTemplet));

        delegateBtnEvent1 = AppTools.NGUI_Button.makeEventDele(this, "ChageDia2inApp");
        delegateBtnEvent1_2 = AppTools.NGUI_Button.makeEventDele(this, "ChageDia2BoxRenewal", shopBoxParam5);

        // 특정 타입 강제 전환(어쩔 수 없는 일임. 원하는 스타일을 구성하려면)
        shopBox5.transform.Find("frame2").Find("text").GetComponent<UILabel>().width = 100;
        shopBox5.transform.Find("frame2").Find("text").GetComponent<UILabel>().height = 100;
        shopBox5.transform.Find("frame2").Find("text").GetComponent<UILabel>().fontSize = 20;
        shopBox5.transform.Find("frame2").Find("text").GetComponent<UILabel>().transform.localPosition = Vector3.zero;

        SetInfoListBox(shopBox5
            , "Dia_02",            //frame1IconImg
              "DiaPurchase_Slot2-1",	//frame1Title
              null,                //frame2Icon
              string.Empty,		//frame2Text
              null,		        //explain1Img
              null,		        //explain1Text
              new EventDelegate[] { delegateBtnEvent1, delegateBtnEvent1_2 },
              null,
              null,			    //explain2Img
              null,		        //explain2Text
              null,			    //explain3Img
              null,	            //explain3Text
               "DiaPurchase_Slot2-2"   //frame1Text
            );



        /// ★ 다이아 3 결제 이벤트(인앱 이벤트)
        ShopListBoxTemplet shopBox6 = CreateListBox(ShopListBoxTemplet.TempletType.SHOP, m_ListBoxs[2]);
        EventDelegate.Parameter[] shopBoxParam6 = new EventDelegate.Parameter[1];
        shopBoxParam6[0] = AppTools.NGUI_Button.makeParam(shopBox6, typeof(ShopListBoxTemplet));

        delegateBtnEvent1 = AppTools.NGUI_Button.makeEventDele(this, "ChageDia3inApp");
        delegateBtnEvent1_2 = AppTools.NGUI_Button.makeEventDele(this, "ChageDia3BoxRenewal", shopBoxParam6);

        // 특정 타입 강제 전환(어쩔 수 없는 일임. 원하는 스타일을 구성하려면)
        shopBox6.transform.Find("frame2").Find("text").GetComponent<UILabel>().width = 100;
        shopBox6.transform.Find("frame2").Find("text").GetComponent<UILabel>().height = 100;
        shopBox6.transform.Find("frame2").Find("text").GetComponent<UILabel>().fontSize = 20;
        shopBox6.transform.Find("frame2").Find("text").GetComponent<UILabel>().transform.localPosition = Vector3.zero;

        SetInfoListBox(shopBox6
            , "Dia_03",            //frame1IconImg
              "DiaPurchase_Slot3-1",	//frame1Title
              null,                //frame2Icon
              string.Empty,		//frame2Text
              null,		        //explain1Img
              null,		        //explain1Text
              new EventDelegate[] { delegateBtnEvent1, delegateBtnEvent1_2 },
              null,
              null,			    //explain2Img
              null,		        //explain2Text
              null,			    //explain3Img
              null,	            //explain3Text
               "DiaPurchase_Slot3-2"   //frame1Text
            );





        /// ★ 다이아 4 결제 이벤트(인앱 이벤트)
        ShopListBoxTemplet shopBox7 = CreateListBox(ShopListBoxTemplet.TempletType.SHOP, m_ListBoxs[2]);
        EventDelegate.Parameter[] shopBoxParam7 = new EventDelegate.Parameter[1];
        shopBoxParam7[0] = AppTools.NGUI_Button.makeParam(shopBox7, typeof(ShopListBoxTemplet));

        delegateBtnEvent1 = AppTools.NGUI_Button.makeEventDele(this, "ChageDia4inApp");
        delegateBtnEvent1_2 = AppTools.NGUI_Button.makeEventDele(this, "ChageDia4BoxRenewal", shopBoxParam7);

        // 특정 타입 강제 전환(어쩔 수 없는 일임. 원하는 스타일을 구성하려면)
        shopBox7.transform.Find("frame2").Find("text").GetComponent<UILabel>().width = 100;
        shopBox7.transform.Find("frame2").Find("text").GetComponent<UILabel>().height = 100;
        shopBox7.transform.Find("frame2").Find("text").GetComponent<UILabel>().fontSize = 20;
        shopBox7.transform.Find("frame2").Find("text").GetComponent<UILabel>().transform.localPosition = Vector3.zero;

        SetInfoListBox(shopBox7
            , "diabox",            //frame1IconImg
              "DiaPurchase_Slot4-1",   //frame1Title
              null,                //frame2Icon
              string.Empty,		//frame2Text
              null,		        //explain1Img
              null,		        //explain1Text
              new EventDelegate[] { delegateBtnEvent1, delegateBtnEvent1_2 },
              null,
              null,			    //explain2Img
              null,		        //explain2Text
              null,			    //explain3Img
              null,	            //explain3Text
               "DiaPurchase_Slot4-2"   //frame1Text
            );
    }

    /// <summary>
    /// Instantiates the prefab for the given template type under _parent/Scroll/UIGrid, makes sure
    /// it carries a ShopListBoxTemplet whose type field matches, and returns that component.
    /// </summary>
    ShopListBoxTemplet CreateListBox(ShopListBoxTemplet.TempletType _type, GameObject _parent)
    {
        GameObject _newBox = null;

        // Without the grid, nothing is created and null is returned; SetInfoListBox passes such a
        // null straight back.
        if(_parent.transform.Find("Scroll").Find("UIGrid") == null) {
            Debug.LogWarning("No component _parent.transform.Find(Scroll).ind(UIGrid)");
            return null;
        }

        switch (_type)
        {
            case ShopListBoxTemplet.TempletType.NORMAL:
                // Instantiate with a parent attaches the clone under the grid. Adding the
                // component covers prefabs that lack it, and the type is written every time so
                // SetInfoListBox can pick the matching info class.
                _newBox = Object.Instantiate(m_NorListBoxTemplet, _parent.transform.Find("Scroll").Find("UIGrid"));
                if (!_newBox.GetComponent<ShopListBoxTemplet>())
                {
                    _newBox.AddComponent<ShopListBoxTemplet>();
                }
                _newBox.GetComponent<ShopListBoxTemplet>().type = ShopListBoxTemplet.TempletType.NORMAL;
                break;
            case ShopListBoxTemplet.TempletType.ADVER:
                _newBox = Object.Instantiate(m_AdverBoxTemplet, _parent.transform.Find("Scroll").Find("UIGrid"));
                if (!_newBox.GetComponent<ShopListBoxTemplet>())
                {
                    _newBox.AddComponent<ShopListBoxTemplet>();
                }
                _newBox.GetComponent<ShopListBoxTemplet>().type = ShopListBoxTemplet.TempletType.ADVER;
                break;
            case ShopListBoxTemplet.TempletType.SPECIAL1:
                _newBox = Object.Instantiate(m_SpecialBoxTemplet1, _parent.transform.Find("Scroll").Find("UIGrid"));
                if (!_newBox.GetComponent<ShopListBoxTemplet>())
                {
                    _newBox.AddComponent<ShopListBoxTemplet>();
                }
                _newBox.GetComponent<ShopListBoxTemplet>().type = ShopListBoxTemplet.TempletType.SPECIAL1;
                break;
            case ShopListBoxTemplet.TempletType.SPECIAL2:
                _newBox = Object.Instantiate(m_SpecialBoxTemplet2, _parent.transform.Find("Scroll").Find("UIGrid"));
                if (!_newBox.GetComponent<ShopListBoxTemplet>())
                {
                    _newBox.AddComponent<ShopListBoxTemplet>();
                }
                _newBox.GetComponent<ShopListBoxTemplet>().type = ShopListBoxTemplet.TempletType.SPECIAL2;
                break;
            case ShopListBoxTemplet.TempletType.INVEN:
                _newBox = Object.Instantiate(m_InvenBoxTemplet, _parent.transform.Find("Scroll").Find("UIGrid"));
                if (!_newBox.GetComponent<ShopListBoxTemplet>())
                {
                    _newBox.AddComponent<ShopListBoxTemplet>();
                }
                _newBox.GetComponent<ShopListBoxTemplet>().type = ShopListBoxTemplet.TempletType.INVEN;
                break;
            case ShopListBoxTemplet.TempletType.SHOP:
                _newBox = Object.Instantiate(m_ShopBoxTemplet, _parent.transform.Find("Scroll").Find("UIGrid"));
                if (!_newBox.GetComponent<ShopListBoxTemplet>())
                {
                    _newBox.AddComponent<ShopListBoxTemplet>();
                }
                _newBox.GetComponent<ShopListBoxTemplet>().type = ShopListBoxTemplet.TempletType.SHOP;
                break;
        }

        return _newBox.GetComponent<ShopListBoxTemplet>();
    }



    /// <summary>
    /// 생성되어 있는 리스트 정보 변경
    /// </summary>
    ShopListBoxTemplet SetInfoListBox(ShopListBoxTemplet _ListBox
        , string _frame1IconImg, string _frame1Title, string _frame2IconImg, string _frame2Text, string _explain1Img, string _explain1Text
        , EventDelegate[] _btnCallFunc1 = null, EventDelegate[] _btnCallFunc2 = null 
        , string _explain2Img = null, string _explain2Text = null, string _explain3Img = null, string _explain3Text = null
        , string _frame1Text = null
        , string _frame3IconImg = null, string _frame3Text = null, bool _useFrameGold = false
        , string _unLockExplain1 = null, string _unLockExplain2 = null, string _unLockframe2IconImg = null) {

        // A null box from a failed CreateListBox is returned as null without further work.
        if (_ListBox == null) return null;

        ShopListBoxTemplet.baseShopTempletInfo _info = null;

        // Each template type reads only its own subset of the arguments. NORMAL takes the icons,
        // explanation pairs and unlock texts; ADVER takes icon and title; SPECIAL1 adds frame1Text
        // and the frame3 pair; SPECIAL2 takes the two frames; INVEN takes icon, title and
        // frame1Text; SHOP takes the frames plus useFrameGold.
        switch (_ListBox.type) {
            case ShopListBoxTemplet.TempletType.NORMAL:
                _info = new ShopListBoxTemplet.NormalInfo(_frame1IconImg, _frame1Title, _frame2IconImg, _frame2Text, _explain1Img, _explain1Text, _explain2Img, _explain2Text, _explain3Img, _explain3Text, _unLockExplain1, _unLockExplain2, _unLockframe2IconImg);
                break;
            case ShopListBoxTemplet.TempletType.ADVER:
                _info = new ShopListBoxTemplet.AdverInfo(_frame1IconImg, _frame1Title);
                break;
            case ShopListBoxTemplet.TempletType.SPECIAL1:
                _info = new ShopListBoxTemplet.Special1(_frame1IconImg, _frame1Title, _frame1Text, _frame2IconImg, _frame2Text, _frame3IconImg, _frame3Text);
                break;
            case ShopListBoxTemplet.TempletType.SPECIAL2:
                _info = new ShopListBoxTemplet.Special2(_frame1IconImg, _frame1Title, _frame2IconImg, _frame2Text);
                break;
            case ShopListBoxTemplet.TempletType.INVEN:
                _info = new ShopListBoxTemplet.Inventory(_frame1IconImg, _frame1Title, _frame1Text);
                break;
            case ShopListBoxTemplet.TempletType.SHOP:
                _info = new ShopListBoxTemplet.Shop(_frame1IconImg, _frame1Title, _frame1Text, _frame2IconImg, _frame2Text, _useFrameGold);
                break;
        }

        // The box applies the info and both button handler lists and returns a ShopListBoxTemplet,
        // on which callers chain SetInitCallFuc or which they store.
        return _ListBox.SetInfo(_ListBox.type, _info, _btnCallFunc1, _btnCallFunc2);
    }



    ///////////////////////////////////////////



    //new alpha (cost changed by x1000)

    /// <summary>
    /// 볼 강화 비용을 정한다.
    /// </summary>
    public static ulong ResizeBallReinforceCost() {
        // Cost for the current ball damage level. It starts from the base and applies x =
        // ceil(x*mult + plus + floor((i+1)/term)*perTerm) once per level above 1. With base 100,
        // mult 2, plus 10, term 5 and perTerm 50: level 3 gives 210, then 430. Level 5 continues
        // with 870, then 1800, since at i=4 (i+1)/term reaches 1 and adds perTerm. Level 1 returns
        // the base unchanged.
        float _inOut = gameConfig.cost.ballReinBasic;
        for (int i = 1; i < gameData.playerLeveldt.ballDmgLevel; i++) {
            _inOut = Mathf.Ceil(_inOut * gameConfig.cost.ballReinPerLevelMu
           + gameConfig.cost.ballReinPerLevelPl
           + (Mathf.Floor((i + 1) / gameConfig.cost.ballReinTerm)) * gameConfig.cost.ballReinPerTerm);
            // Once the value overflows to infinity it is clamped to float.MaxValue and the loop
            // stops, so the return below yields ulong.MaxValue.
            if (_inOut == float.PositiveInfinity) {
                _inOut = float.MaxValue;
                break;
            }
        }
        // The cast drops any fraction; a cost past ulong's range is capped at ulong.MaxValue. Callers
        // store the result as a string through ToString, because holdingCoin is held as a numeric string.
        return _inOut >= ulong.MaxValue ? ulong.MaxValue : (ulong)_inOut;
    }



    //new alpha (cost changed by x1000)

    /// <summary>
    /// 서브 볼 강화비용
    /// </summary>
    public static ulong ResizeSubBallReinforceCost() {
        // Sub-ball cost is a table lookup: level n uses entry n-1, and any level past the table's
        // length uses the last entry. With a 5-entry table, level 3 reads index 2 and level 9
        // reads index 4.
        if (gameData.playerLeveldt.ballCountLevel <= gameConfig.cost.subBallRein.Length)
            return gameConfig.cost.subBallRein[gameData.playerLeveldt.ballCountLevel - 1];

        return gameConfig.cost.subBallRein[gameConfig.cost.subBallRein.Length - 1];
    }



    //new alpha (cost changed by x1000)

    /// <summary>
    /// 바 강화 비용
    /// </summary>
    public static ulong ResizeBarReinforceCost() {
        // Same growth step as the ball cost, with the bar's base, multiplier, additive and term
        // settings and barScaleLevel as the level.
        float _inOut = gameConfig.cost.barReinBasic;
        for (int i = 1; i < gameData.playerLeveldt.barScaleLevel; i++) {
            _inOut = Mathf.Ceil(_inOut * gameConfig.cost.barReinPerLevelMu
           + gameConfig.cost.barReinPerLevelPl
           + (Mathf.Floor((i + 1) / gameConfig.cost.barReinTerm)) * gameConfig.cost.barReinPerTerm);
            if (_inOut == float.PositiveInfinity) {
                _inOut = float.MaxValue;
                break;
            }
        }
        return _inOut >= ulong.MaxValue ? ulong.MaxValue : (ulong)_inOut;
    }

    //new alpha
    /// <summary>
    /// 미니건 강화 비용
    /// </summary>
    public static ulong ResizeMiniGunReinforceCost() {
        // Same growth step again, with the minigun settings and miniGunLevel.
        float _inOut = gameConfig.cost.miniGunReinBasic;
        for (int i = 1; i < gameData.playerLeveldt.miniGunLevel; i++) {
            _inOut = Mathf.Ceil(_inOut * gameConfig.cost.miniGunReinPerLevelMu
           + gameConfig.cost.miniGunReinPerLevelPl
           + (Mathf.Floor((i + 1) / gameConfig.cost.miniGunReinTerm)) * gameConfig.cost.miniGunReinPerTerm);
            if (_inOut == float.PositiveInfinity) {
                _inOut = float.MaxValue;
                break;
            }
        }
        return _inOut >= ulong.MaxValue ? ulong.MaxValue : (ulong)_inOut;
    }




    //new alpha (cost changed by x1000)

    /// <summary>
    /// 로켓 강화 비용
    /// </summary>
    public static ulong ResizeRocketReinforceCost() {
        // Rocket cost uses the same step. mu_ is reloaded from rocketReinPerLevelMu1 on each pass,
        // so the multiplier is the same at every level.
        float _inOut = gameConfig.cost.rocketReinBasic;
        float mu_ = 0;
        for (int i = 1; i < gameData.playerLeveldt.rocketLevel; i++) {
            mu_ = gameConfig.cost.rocketReinPerLevelMu1;
            _inOut = Mathf.Ceil(_inOut * mu_
           + gameConfig.cost.rocketReinPerLevelPl
           + (Mathf.Floor((i + 1) / gameConfig.cost.rocketReinTerm)) * gameConfig.cost.rocketReinPerTerm);
            if (_inOut == float.PositiveInfinity) {
                _inOut = float.MaxValue;
                break;
            }
        }
        return _inOut >= ulong.MaxValue ? ulong.MaxValue : (ulong)_inOut;
    }


    //new alpha (cost changed by x1000)

    /// <summary>
    /// 머신건 강화 비용
    /// </summary>
    public static ulong ResizeMachineReinforceCost() {
        // Machine gun cost: the rocket formula with the machine settings and machineGunLevel.
        float _inOut = gameConfig.cost.machineReinBasic;
        float mu_ = 0;
        for (int i = 1; i < gameData.playerLeveldt.machineGunLevel; i++) {
            mu_ = gameConfig.cost.machineReinPerLevelMu1;
            _inOut = Mathf.Ceil(_inOut * mu_
           + gameConfig.cost.machineReinPerLevelPl
           + (Mathf.Floor((i + 1) / gameConfig.cost.machineReinTerm)) * gameConfig.cost.machineReinPerTerm);
            if (_inOut == float.PositiveInfinity) {
                _inOut = float.MaxValue;
                break;
            }
        }
        return _inOut >= ulong.MaxValue ? ulong.MaxValue : (ulong)_inOut;
    }


    //new alpha (cost changed by x1000)

    /// <summary>
    /// 레이저 강화 비용
    /// </summary>
    public static ulong ResizeLazerReinforceCost() {
        // Laser cost: the rocket formula with the laser settings and lazerLevel.
        float _inOut = gameConfig.cost.lazerReinBasic; //inits
        float mu_ = 0;
        for (int i = 1; i < gameData.playerLeveldt.lazerLevel; i++) {
            mu_ = gameConfig.cost.lazerReinPerLevelMu1;
            _inOut = Mathf.Ceil(_inOut * mu_
           + gameConfig.cost.lazerReinPerLevelPl
           + (Mathf.Floor((i + 1) / gameConfig.cost.lazerReinTerm)) * gameConfig.cost.lazerReinPerTerm);
            if (_inOut == float.PositiveInfinity) {
                _inOut = float.MaxValue;
                break;
            }
        }
        return _inOut >= ulong.MaxValue ? ulong.MaxValue : (ulong)_inOut;
    }



    /// <summary>
    /// 강화 비용 계산 - coin value change by x1000
    /// </summary>
    public bool ReinCalculateCoin(ulong _reinCost, string _str = null) {
        // Coins are held as a number string, so the subtraction is done by MinusNumString. A
        // result starting with '-' means the balance was short, and holdingCoin is then left as it
        // was.
        string _minusResult = B2_CoinNotation.MinusNumString(gameData.coinDt.holdingCoin, _reinCost.ToString());
        if (_minusResult[0] == '-'){ //강화 실패
            return false;
        }
        //강화 성공
        {
            // On success the new balance is stored and the coin label redrawn; the caller decides
            // what the purchase grants.
            gameData.coinDt.holdingCoin = _minusResult;
            HoldingCoinDataRenewal(); //갱신
            return true;
        }
    }

    /// <summary>
    /// String overload used by the level-up and box purchases, whose stored costs are strings
    /// written with ToString. It behaves like the ulong overload.
    /// </summary>
    public bool ReinCalculateCoin(string _reinCost) {
        string _minusResult = B2_CoinNotation.MinusNumString(gameData.coinDt.holdingCoin, _reinCost);
        if (_minusResult[0] == '-') { //강화 실패
            return false;
        }
        //강화 성공
        {
            gameData.coinDt.holdingCoin = _minusResult;
            HoldingCoinDataRenewal(); //갱신
            return true;
        }
    }

    public bool ReinCalculateDia(ulong _reinCost) {
        // Diamonds are an unsigned count, so the comparison comes before the subtraction, which
        // could otherwise wrap below zero. A balance equal to the cost succeeds and leaves 0.
        if (gameData.diaDt.holdingDia < _reinCost) { //강화 실패
            return false;
        }
        //강화 성공
        {
            gameData.diaDt.holdingDia -= _reinCost;
            HoldingDiaDataRenewal(); //갱신
            return true;
        }
    }


    /// <summary>
    /// Button - 설정
    /// </summary>
    public void onClickSetting()
    {
        // Opens the settings popup only when a popup manager exists; the Korean strings are passed
        // in as the popup's labels.
        if (gameGlobal.popupManager != null) {
            gameGlobal.popupManager.SetPopUpSetting("설정", "배경음", "효과음", "푸쉬알람", "업적", "랭킹", "저장", "불러오기", "언어", "고객센터");
        }
    }



    /// <summary>
    /// 볼 강화 2
    /// </summary>
    public void ballDmgListBoxRenewal(ShopListBoxTemplet _box) {
        // Recomputes main and sub ball damage and the main ball's maximum size for the current
        // level before drawing them, so the gameplay values in userData follow the new level.
        gameData.userData.dmgMainBall = BallFuntionTools.BallResizeData.ResizeDamage(Ball.BallType.Main);
        gameData.userData.dmgSubBall = BallFuntionTools.BallResizeData.ResizeDamage(Ball.BallType.Sub);
        gameData.userData.mainBallMaxSize = BallFuntionTools.BallResizeData.ResizeNextStageScale();

        // Re-localizing first resets the title to its plain localized text; without it, each call
        // would append another LV. suffix to the previous one.
        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        // The suffix uses {0:D}, so at level 7 the label reads as the localized title followed by
        // " LV.7".
        _box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = 
            string.Format( _box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " LV." + "{0:D}", gameData.playerLeveldt.ballDmgLevel);

        // {0:N} prints the value with group separators and two decimals in the current culture,
        // for example 1234.5 as 1,234.50.
        _box.transform.Find("frame1").Find("explain1").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain1Text + "{0:N}", gameData.userData.dmgMainBall);
        _box.transform.Find("frame1").Find("explain2").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain2Text + "{0:N}", gameData.userData.mainBallMaxSize);
        // frame2 shows the stored next cost in the short coin notation.
        _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _box.norInfo.frame2Title + B2_CoinNotation.ConvetNotationChange(gameData.coinDt.ballReinforceCost.ToString());
    }

    /// <summary>
    /// 볼 강화 비용에 따라 강화 레벨 증가
    /// </summary>
    public void basicBallDmgLevelUp()
    {
        //new alpha
        if (ReinCalculateCoin(gameData.coinDt.ballReinforceCost)) { //강화 성공
            // Plays the buy sound and raises the level, then recomputes the cost for the new
            // level. The cost is stored as a string for the next purchase and for the renewal that
            // follows in the button list.
            GameSound.inst.ItemBuy();
            gameData.playerLeveldt.addBallDmgLevel(1);
            gameData.coinDt.ballReinforceCost = ResizeBallReinforceCost().ToString();
        }
        else {
            // A short balance raises coinWarning, whose handler plays the warning sound and shows
            // the coin purchase-fail popup.
            uiReact.coinWarning(); //코인 경고!
        }
    }

    /// <summary>
    /// 서브볼 강화 3 - 볼 개수는 강화에 의한 증가가 아니므로, 보유량 하나로만 표기
    /// </summary>
    public void ballCountListBoxRenewal(ShopListBoxTemplet _box)
    {
        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        _box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text =
            string.Format(_box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " LV." + "{0:D}", gameData.playerLeveldt.ballCountLevel);

        // explain1 shows the count level itself rather than a derived stat.
        _box.transform.Find("frame1").Find("explain1").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain1Text + "{0:N}", gameData.playerLeveldt.ballCountLevel);
        _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _box.norInfo.frame2Title + B2_CoinNotation.ConvetNotationChange(gameData.coinDt.ballCountReinforceCost.ToString());
    }

    /// <summary>
    /// 볼 수 강화 비용에 따라 강화 레벨 증가
    /// </summary>
    public void basicBallCountLevelUp()
    {
        // Levels are capped at 30. At 30 or above, no coins are spent and the coin warning is
        // raised, the same response as a short balance.
        if (gameData.playerLeveldt.ballCountLevel < 30) {
            //new alpha
            if (ReinCalculateCoin(gameData.coinDt.ballCountReinforceCost)) { //강화 성공
                GameSound.inst.ItemBuy();
                gameData.playerLeveldt.addBallCountLevel(1);
                gameData.coinDt.ballCountReinforceCost = ResizeSubBallReinforceCost().ToString();
            }
            else {
                uiReact.coinWarning(); //코인 경고!
            }
        }
        else {
            uiReact.coinWarning(); //코인 경고!
        }
    }

    /// <summary>
    /// 바 크기 강화 4
    /// </summary>
    public void barListBoxRenewal(ShopListBoxTemplet _box)
    {

        // Only the x component of the next-stage bar scale is kept as the bar's maximum size.
        gameData.userData.playerBarMaxSize = Player_Bar.ResizeNextStageScale().x;

        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        _box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text =
            string.Format(_box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " LV." + "{0:D}", gameData.playerLeveldt.barScaleLevel);

        _box.transform.Find("frame1").Find("explain1").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain1Text + "{0:N}", gameData.userData.playerBarMaxSize);
        _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _box.norInfo.frame2Title + B2_CoinNotation.ConvetNotationChange(gameData.coinDt.BarReinforceCost.ToString());
    }

    /// <summary>
    /// 바 크기 강화 비용에 따라 강화 레벨 증가
    /// </summary>
    public void basicBarLevelUp()
    {
        //new alpha
        if (ReinCalculateCoin(gameData.coinDt.BarReinforceCost)) { //강화 성공
            GameSound.inst.ItemBuy();
            gameData.playerLeveldt.addBarScaleLevel(1);
            // Cost refresh works as in the ball level-up, using ResizeBarReinforceCost.
            gameData.coinDt.BarReinforceCost = ResizeBarReinforceCost().ToString();
        }
        else {
            uiReact.coinWarning(); //코인 경고!
        }
    }




    /// <summary>
    /// 로켓 강화 5
    /// </summary>
    public void RocketListBoxRenewal(ShopListBoxTemplet _box) {

        // Updates rocket damage, shoot interval and total count in userData from the current
        // rocket level before drawing.
        gameData.userData.dmgWeaponRocket = Rocket.ResizeDmg(gameData.playerLeveldt.rocketLevel);
        gameData.userData.rocketShootTerm = Rocket.ResizeShootTerm(gameData.playerLeveldt.rocketLevel);
        gameData.userData.rocketTotleCount = Rocket.ResizeTotalCount(gameData.playerLeveldt.rocketLevel);


        //new alpha
        if ((gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Rocket) != gameData.UserData.ItemUnLock.Rocket) { //not unlocked yet
            // While the rocket is locked, the unlock overlay's two texts are re-localized as well.
            _box.unLock.transform.Find("explain1").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
            _box.unLock.transform.Find("explain2").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        }


        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        _box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text =
            string.Format(_box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " LV." + "{0:D}", gameData.playerLeveldt.rocketLevel);

        _box.transform.Find("frame1").Find("explain1").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain1Text + "{0:N}", gameData.userData.dmgWeaponRocket);
        _box.transform.Find("frame1").Find("explain2").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain2Text + "{0:N}", gameConfig.weapon.rocket.totalShootTime);
        // explain2 shows the configured total shoot time, and explain3 shows the total count
        // divided by it.
        _box.transform.Find("frame1").Find("explain3").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain3Text + "{0:N}", gameData.userData.rocketTotleCount/ gameConfig.weapon.rocket.totalShootTime);

        // A locked box prices the unlock in diamonds, printed as the raw number; an unlocked box
        // shows the next coin cost in short notation. Either label is written only while it is
        // enabled.
        if ((gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Rocket) != gameData.UserData.ItemUnLock.Rocket)
        { //컨디션 안만족!
            if(_box.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled == true) {
                _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _box.norInfo.frame2Title + 
                    gameData.diaDt.rocketUnlockCost; //new alpha
            }
        }
        else
        {
            if (_box.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled == true) {
                _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _box.norInfo.frame2Title + B2_CoinNotation.ConvetNotationChange(gameData.coinDt.rocketReinforceCost.ToString());
            }
        }
    }

    /// <summary>
    /// 로켓 강화 비용에 따라 강화 레벨 증가
    /// </summary>
    public void basicRocketLevelUp(ShopListBoxTemplet _box)
    {

        // The box's one button does two jobs: while the weapon is locked it buys the unlock with
        // diamonds, and afterwards it buys levels with coins.
        if ((gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Rocket) == gameData.UserData.ItemUnLock.Rocket)
        { //already unlocked
            //new alpha
            if (ReinCalculateCoin(gameData.coinDt.rocketReinforceCost)) { //강화 성공
                GameSound.inst.ItemBuy();
                gameData.playerLeveldt.addRocketLevel(1);
                gameData.coinDt.rocketReinforceCost = ResizeRocketReinforceCost().ToString();
            }
            else {
                uiReact.coinWarning(); //코인 경고!
            }
        }
        else
        {
            if (ReinCalculateDia(gameData.diaDt.rocketUnlockCost)) { //강화 성공
                GameSound.inst.ItemUnlock();
                // Setting the flag and then firing renewalShopInfo reruns CheckUnlock for the
                // weapon boxes, so the overlay updates before the renewal that follows this method
                // in the button list.
                gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Rocket; //로켓 해금
                uiReact.renewalShopInfo(); //갱신
                gameGlobal.popupManager.SetPopUpUnLock(_box, Weapon.WeaponType.ROCKET);
            }
            else {
                uiReact.diaWarning(); //다이아 경고!
            }
        }
    }


    //new alpha
    public void miniGunListBoxRenewal(ShopListBoxTemplet _box) {
        // Minigun damage is recomputed for its level; unlike the other weapon boxes, this one has
        // no lock state.
        gameData.userData.dmgMinigun = Bullet.ResizeDmg(Weapon.WeaponType.MINIGUN, gameData.playerLeveldt.miniGunLevel);

        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        _box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text =
            string.Format(_box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " LV." + "{0:D}", gameData.playerLeveldt.miniGunLevel);

        // Joined by plain concatenation, so the damage appears in its default ToString form rather
        // than with {0:N}.
        _box.transform.Find("frame1").Find("explain1").Find("text").GetComponent<UILabel>().text = _box.norInfo.explain1Text + gameData.userData.dmgMinigun;

        if (_box.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled == true) {
            _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _box.norInfo.frame2Title + B2_CoinNotation.ConvetNotationChange(gameData.coinDt.miniGunReinforceCost.ToString());
        }
    }


    //new alpha
    /// <summary>
    /// 기관총 강화 비용에 따라 강화 레벨 증가
    /// </summary>
    public void basicMinigunLevelUp() {
        // Spends coins and raises the minigun level, then stores the cost of the next level as a
        // string.
        if (ReinCalculateCoin(gameData.coinDt.miniGunReinforceCost)) { //강화 성공
            GameSound.inst.ItemBuy();
            gameData.playerLeveldt.addMinigunLevel(1);
            gameData.coinDt.miniGunReinforceCost = ResizeMiniGunReinforceCost().ToString();
        }
        else {
            uiReact.coinWarning(); //코인 경고!
        }
    }



    /// <summary>
    /// 머신건 강화 6
    /// </summary>
    public void machineListBoxRenewal(ShopListBoxTemplet _box)
    {
        // Same pattern as the rocket box, with damage, duration and shots per second for the
        // machine gun.
        gameData.userData.dmgWeaponMachine = Bullet.ResizeDmg(Weapon.WeaponType.MACHINEGUN, gameData.playerLeveldt.machineGunLevel);
        gameData.userData.machineDurTime = Bullet.ResizeMachineDurTime(gameData.playerLeveldt.machineGunLevel);
        gameData.userData.machineShotPerSecond = Bullet.ResizeMachineShotPerSecond(gameData.playerLeveldt.machineGunLevel);

        //new alpha
        if ((gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Machine) != gameData.UserData.ItemUnLock.Machine) { //not unlocked yet
            _box.unLock.transform.Find("explain1").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
            _box.unLock.transform.Find("explain2").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        }


        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        _box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = 
            string.Format(_box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " LV." + "{0:D}", gameData.playerLeveldt.machineGunLevel);

        _box.transform.Find("frame1").Find("explain1").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain1Text + "{0:N}", gameData.userData.dmgWeaponMachine);
        _box.transform.Find("frame1").Find("explain2").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain2Text + "{0:N}", gameData.userData.machineDurTime);
        _box.transform.Find("frame1").Find("explain3").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain3Text + "{0:N}", gameData.userData.machineShotPerSecond);

        if ((gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Machine) != gameData.UserData.ItemUnLock.Machine)
        { //컨디션 안만족!
            if (_box.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled == true) {
                _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _box.norInfo.frame2Title
                    + gameData.diaDt.machineUnlockCost; //new alpha
            }
        }
        else
        {
            if (_box.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled == true) {
                _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _box.norInfo.frame2Title + B2_CoinNotation.ConvetNotationChange(gameData.coinDt.machineReinforceCost.ToString());
            }
        }
    }

    /// <summary>
    /// 머신건 강화 비용에 따라 강화 레벨 증가
    /// </summary>
    public void basicMachineLevelUp(ShopListBoxTemplet _box)
    {

        // Same lock-then-level flow as basicRocketLevelUp, keyed on the Machine flag and
        // machineUnlockCost.
        if ((gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Machine) == gameData.UserData.ItemUnLock.Machine)
        { //already unlocked
            if (ReinCalculateCoin(gameData.coinDt.machineReinforceCost)) { //강화 성공
                GameSound.inst.ItemBuy();
                gameData.playerLeveldt.addMachineLevel(1);
                gameData.coinDt.machineReinforceCost = ResizeMachineReinforceCost().ToString();
            }
            else {
                uiReact.coinWarning(); //코인 경고!
            }
        }
        else
        {
            if (ReinCalculateDia(gameData.diaDt.machineUnlockCost)) { //강화 성공
                GameSound.inst.ItemUnlock();
                gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Machine; //해금
                uiReact.renewalShopInfo(); //갱신
                gameGlobal.popupManager.SetPopUpUnLock(_box, Weapon.WeaponType.MACHINEGUN);
            }
            else {
                uiReact.diaWarning(); //다이아 경고!
            }
        }
    }

    
    /// <summary>
    /// 레이저 강화 7
    /// </summary>
    public void lazerListBoxRenewal(ShopListBoxTemplet _box)
    {
        // Same pattern as the rocket box, with damage, duration and shots per second for the
        // laser.
        gameData.userData.dmgWeaponLazer = Lazer.ResizeDmg(gameData.playerLeveldt.lazerLevel);
        gameData.userData.lazerDurTime = Lazer.ResizeDurTime(gameData.playerLeveldt.lazerLevel);
        gameData.userData.lazerShotPerSecond = Lazer.ResizeShotPerSecond(gameData.playerLeveldt.lazerLevel);

        //new alpha
        if ((gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Lazer) != gameData.UserData.ItemUnLock.Lazer) { //not unlocked yet
            _box.unLock.transform.Find("explain1").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
            _box.unLock.transform.Find("explain2").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        }


        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();//new alpha - localize
        _box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text =
            string.Format(_box.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " LV." + "{0:D}", gameData.playerLeveldt.lazerLevel);

        _box.transform.Find("frame1").Find("explain1").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain1Text + "{0:N}", gameData.userData.dmgWeaponLazer);
        _box.transform.Find("frame1").Find("explain2").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain2Text + "{0:N}", gameData.userData.lazerDurTime);
        _box.transform.Find("frame1").Find("explain3").Find("text").GetComponent<UILabel>().text = string.Format(_box.norInfo.explain3Text + "{0:N}", gameData.userData.lazerShotPerSecond);

        if ((gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Lazer) != gameData.UserData.ItemUnLock.Lazer)
        { //컨디션 안만족!

            if (_box.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled == true) {
                _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _box.norInfo.frame2Title 
                    + gameData.diaDt.lazerUnlockCost; //new alpha
            }
        }
        else
        {
            if (_box.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled == true) {
                _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _box.norInfo.frame2Title + B2_CoinNotation.ConvetNotationChange(gameData.coinDt.lazerReinforceCost.ToString());
            }
        }
    }

    /// <summary>
    /// 레이저 강화 비용에 따라 강화 레벨 증가
    /// </summary>
    public void basicLazerLevelUp(ShopListBoxTemplet _box)
    {
        // Same lock-then-level flow as basicRocketLevelUp, keyed on the Lazer flag and
        // lazerUnlockCost.
        if ((gameData.userData.itemUnLock & gameData.UserData.ItemUnLock.Lazer) == gameData.UserData.ItemUnLock.Lazer)
        { //already unlocked
            if (ReinCalculateCoin(gameData.coinDt.lazerReinforceCost)) { //강화 성공
                GameSound.inst.ItemBuy();
                gameData.playerLeveldt.addLazerLevel(1);
                gameData.coinDt.lazerReinforceCost = ResizeLazerReinforceCost().ToString();
            }
            else {
                uiReact.coinWarning(); //코인 경고!
            }
        }
        else
        {
            if (ReinCalculateDia(gameData.diaDt.lazerUnlockCost)) { //강화 성공
                GameSound.inst.ItemUnlock();
                gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Lazer; //해금
                uiReact.renewalShopInfo(); //갱신
                gameGlobal.popupManager.SetPopUpUnLock(_box, Weapon.WeaponType.LAZER);
            }
            else {
                uiReact.diaWarning(); //다이아 경고!
            }
        }
    }

    /// <summary>
    /// 랜덤 박스 업데이트
    /// </summary>
    public void RandomBoxRenewal(ShopListBoxTemplet _ItemBox, ShopListBoxTemplet _InvenBox)
	{
        // buttonEventExecute is set by RandomBoxCalculate just before this runs, so a failed
        // payment leaves both boxes untouched.
        if (_ItemBox.buttonEventExecute == false) {
            return;
        }

		Debug.Log("랜덤 박스 갱신");
        
		_ItemBox.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
		_ItemBox.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
		// frame2 shows the new box cost that RandomBoxCalculate stored after the purchase.
		if (_ItemBox.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled == true) {
            _ItemBox.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _ItemBox.speci1Info.frame2Text + B2_CoinNotation.ConvetNotationChange(gameData.coinDt.randomBoxCost.ToString());
        }

        // The parameter only decides whether to redraw; the drawing itself goes to the
        // invenRandomItemBox field.
        if(_InvenBox != null) {
            //_InvenBox 인자로 받을 경우, 프리팹만 있다면 업데이트 됨
            invenRandomItemBox.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
            // The localized title is used as a format string, so its {0} placeholder receives
            // ranItemNum. Re-localizing first restores that placeholder after the previous format
            // replaced it.
            invenRandomItemBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(invenRandomItemBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text, gameData.invenDt.ranItemNum);
            invenRandomItemBox.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        }		
	}

    /// <summary>
    /// 텍스트가 0이 될 때까지 점진적으로 
    /// </summary>
    IEnumerator AdverBoxTimeCheck(ShopListBoxTemplet _ItemBox, int _startMinute, int _startSecond, System.Action _endCallFunc) {
        // The countdown writes into frame3's label. The minute and second parameters are local
        // copies, so the values stored in shopDt do not change while it runs.
        UILabel _labelTime = _ItemBox.transform.Find("frame3").Find("text").GetComponent<UILabel>();

        while (true) {
            // Format is mm:ss with two digits each, so 5 minutes 0 seconds shows as 05:00.
            if(_labelTime.enabled == true) _labelTime.text = string.Format("{0:D2}:{1:D2}", _startMinute, _startSecond);
            _startSecond--;
            // A minute is borrowed when the seconds go below 0, and the loop ends only when the
            // minutes also go below 0. Starting at 0:02 it shows 00:02, 00:01 and 00:00 and then
            // stops after two one-second waits; 5:00 gives 300 waits.
            if (_startSecond < 0) {
                _startSecond = 59;
                _startMinute--;
                if (_startMinute < 0) {
                    break;
                }
            }
            yield return new WaitForSeconds(1f);
        }
        // After 00:00 the label goes back to the box's frame3Text, and the end callback reopens
        // the ad option.
        _labelTime.text = _ItemBox.speci1Info.frame3Text;
        _endCallFunc();
    }


    /// <summary>
    /// 랜덤 박스
    /// </summary>
    public void RandomBoxCalculate(ShopListBoxTemplet _ItemBox) {
        // The result is kept on the box so that RandomBoxRenewal, which runs later in the same
        // button list, knows whether to redraw.
        _ItemBox.buttonEventExecute = ReinCalculateCoin(gameData.coinDt.randomBoxCost); //template remake - reject 없이 돌아가게
        if(_ItemBox.buttonEventExecute == true) { //구매 성공
            GameSound.inst.ItemBuy();
            gameData.invenDt.addRanItemNum(1); //내용물 증가
            // The next box cost is computed by Caculator.ItemCost and stored as a string, which
            // the string overload of ReinCalculateCoin reads on the next purchase.
            gameData.coinDt.randomBoxCost = Caculator.ItemCost.RandomBoxCostRenewal().ToString();
        }
        else { //구매 실패
            uiReact.coinWarning(); //코인 경고!
        }
    }



    /// <summary>
    /// 울트라 캐논
    /// </summary>
    public void CanonBoxRenewal(ShopListBoxTemplet _ItemBox, ShopListBoxTemplet _InvenBox)
    {
        if (_ItemBox.buttonEventExecute == false) {
            return;
        }

        /// ★ 울트라 캐논 갱신
        Debug.Log("캐논 박스 갱신");
        _ItemBox.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        _ItemBox.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        // The localized frame1 text is formatted with reachStage. The price shown is the fixed 50
        // diamonds that CanonBoxCalculate charges.
        _ItemBox.transform.Find("frame1").Find("text").GetComponent<UILabel>().text = string.Format(_ItemBox.transform.Find("frame1").Find("text").GetComponent<UILabel>().text, gameData.userData.reachStage);
        if(_ItemBox.transform.Find("frame2").Find("text").GetComponent<UILabel>().enabled == true) {
            _ItemBox.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = _ItemBox.speci1Info.frame2Text + B2_CoinNotation.ConvetNotationChange(50.ToString());
        }

        if (_InvenBox != null) {
            //_InvenBox 인자로 받을 경우, 프리팹만 있다면 업데이트 됨
            invenCanonItemBox.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
            invenCanonItemBox.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize(); //new alpha- localize
            // The inventory title receives the cannon item count and its text the reached stage,
            // each after re-localizing restores the placeholders.
            invenCanonItemBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(invenCanonItemBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text, gameData.invenDt.canonItemNum);
            invenCanonItemBox.transform.Find("frame1").Find("text").GetComponent<UILabel>().text = string.Format(invenCanonItemBox.transform.Find("frame1").Find("text").GetComponent<UILabel>().text, gameData.userData.reachStage); //new alpha 
        }
    }

    /// <summary>
    /// 울트라 캐논
    /// </summary>
    public void CanonBoxCalculate(ShopListBoxTemplet _ItemBox)
    {
        // Charges a fixed 50 diamonds; the result stored on the box gates the CanonBoxRenewal that
        // follows.
        _ItemBox.buttonEventExecute = ReinCalculateDia(50); //reject 없이 돌아가게 변경중
        if (_ItemBox.buttonEventExecute) { //현금 감소 성공
            GameSound.inst.ItemBuy();
            gameData.invenDt.addCanonItemNum(1);
        }
        else { //구매 실패
            uiReact.diaWarning(); //다이아 경고!
        }
    }

    /// <summary>
    ///  다이아 충전 미션
    /// </summary>
    public void FreeChargeDia(ulong _dia){
        GameSound.inst.ItemGet();
        // Uses one free charge and adds the given diamonds through AddDia.
        gameData.diaDt.freeDiaCount--;
        gameData.diaDt.AddDia(_dia, 0d);
        // Firing inAppPurchasedComplete reuses the purchase path, whose handlers include
        // HoldingDiaDataRenewal, to redraw the diamond label.
        gameFlow.inAppPurchasedComplete(); //instead of NewRenewalShopInfo/renewalShopInfo
        Debug.Log("FreeDia Getto!");
    }

    /// <summary>
    ///  다이아 충전 미션
    /// </summary>
    public void FreeChageDiaRenewal(ShopListBoxTemplet _ItemBox)
    {
        _ItemBox.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        _ItemBox.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        // Shows the remaining free charges over a fixed 5, for example 3/5.
        _ItemBox.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = string.Format("{0:D}/{1:D}", gameData.diaDt.freeDiaCount, 5);
        Debug.Log("FreeDia Renewal!");
    }

    /// <summary>
    /// 다이아으로 코인 100000 만드는 이벤트
    /// </summary>
    public void buyCoinByDiaCalculate(ShopListBoxTemplet _ItemBox){
        // Costs a fixed 100 diamonds; the result stored on the box gates buyCoinBoxRenewal.
        _ItemBox.buttonEventExecute = ReinCalculateDia(100); //reject 없이 돌아가게 변경중
        if (_ItemBox.buttonEventExecute) { //구매 성공
            GameSound.inst.ItemBuy();
            // The coins granted are the current shopGetCoinValueByDia. The reward is recomputed
            // only afterwards, so the box then advertises the amount for the next purchase.
            gameData.coinDt.AddCoin(gameData.coinDt.shopGetCoinValueByDia);
            HoldingCoinDataRenewal();
            gameData.coinDt.shopGetCoinValueByDia = Caculator.ItemCost.coinPurchaseGetValueRenewal().ToString(); //new renew
        }
        else {
            uiReact.diaWarning(); //다이아 경고!
        }
    }

    /// <summary>
    ///  다이아료 코인을 구입하는 미션
    /// </summary>
    public void buyCoinBoxRenewal(ShopListBoxTemplet _box)
    {
        if (_box.buttonEventExecute == false) {
            return;
        }

        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        _box.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        // The localized frame1 text is a format string whose placeholder receives the coin reward.
        _box.transform.Find("frame1").Find("text").GetComponent<UILabel>().text = 
            string.Format(_box.transform.Find("frame1").Find("text").GetComponent<UILabel>().text, gameData.coinDt.shopGetCoinValueByDia);
        // frame2 shows the fixed diamond price as text.
        _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = 100.ToString();
    }

    ///////// 인앱 결제 구매 ////////////////

    public void ChageDia1inApp()
    {
        Debug.Log("다이아1 박스 인앱 결제");
        // Starts the store purchase for this fixed product ID; nothing is granted here.
        // gameFlow.inAppPurchasedComplete is the delegate that redraws the diamond label.
        InAppPurhaser.inst.BuyProductID("a_igbkr_0001");
    }


    public void ChageDia1BoxRenewal(ShopListBoxTemplet _box)
    {
        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        _box.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize

        // Reads the store's localized price for the same product ID.
        string temp = InAppPurhaser.inst.GStoreController.products.WithID("a_igbkr_0001").metadata.localizedPriceString;
        // Splits the price after its first three characters onto two lines in the enlarged frame2
        // label. A seven-character price becomes three characters, a newline, then four.
        _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = temp.Substring(0, 3) + "\n" + temp.Substring(3);

        Debug.Log("다이아1 박스 갱신");
    }





    public void ChageDia2inApp()
    {
        Debug.Log("다이아2 박스 인앱 결제");
        InAppPurhaser.inst.BuyProductID("a_igbkr_0002");
    }


    public void ChageDia2BoxRenewal(ShopListBoxTemplet _box)
    {
        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        _box.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize

        // Same two-line price display as ChageDia1BoxRenewal, for this box's product ID.
        string temp = InAppPurhaser.inst.GStoreController.products.WithID("a_igbkr_0002").metadata.localizedPriceString;
        _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = temp.Substring(0, 3) + "\n" + temp.Substring(3);

        Debug.Log("다이아2 박스 갱신");
    }



    public void ChageDia3inApp()
    {
        Debug.Log("다이아3 박스 인앱 결제");
        InAppPurhaser.inst.BuyProductID("a_igbkr_0003");
    }


    public void ChageDia3BoxRenewal(ShopListBoxTemplet _box)
    {
        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        _box.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize

        // Same two-line price display as ChageDia1BoxRenewal, for this box's product ID.
        string temp = InAppPurhaser.inst.GStoreController.products.WithID("a_igbkr_0003").metadata.localizedPriceString;
        _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = temp.Substring(0, 3) + "\n" + temp.Substring(3);

        Debug.Log("다이아3 박스 갱신");
    }


    /////----------------------------------------------

    public void ChageDia4inApp()
    {
        Debug.Log("다이아4 박스 인앱 결제");
        InAppPurhaser.inst.BuyProductID("a_igbkr_0004");
    }


    public void ChageDia4BoxRenewal(ShopListBoxTemplet _box)
    {
        _box.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize
        _box.transform.Find("frame1").Find("text").GetComponent<UILocalize>().OnLocalize(); //new alpha - localize

        // Same two-line price display as ChageDia1BoxRenewal, for this box's product ID.
        string temp = InAppPurhaser.inst.GStoreController.products.WithID("a_igbkr_0004").metadata.localizedPriceString;
        _box.transform.Find("frame2").Find("text").GetComponent<UILabel>().text = temp.Substring(0, 3) + "\n" + temp.Substring(3);

        Debug.Log("다이아4 박스 갱신");
    }

    public void AdverRenewal(ShopListBoxTemplet _box)
    {
        Debug.Log("광고 정보 갱신");
    }
    
    public void AdverInstall()
    {
        Debug.Log("광고 설치");
    }




    /// <summary>
    /// Ready Call AD
    /// </summary>
    public void AdverWatch(System.Action _endCallBackFunc) {
        // With no ad handler instance, the callback never runs, so no reward is granted and any
        // lock state stays as it was.
        if (AD_Handler_for_BRK.inst != null) {

            Debug.Log("AdverWatch Start");

            //BGM Sound, 비디오재생 이슈 관련 조치
            if (GameSound.inst != null) {
                // Music is paused before the video starts; this method does not resume it.
                GameSound.inst.pauseMusic(true);
            }

            // The reward callback is handed to the ad handler, which decides when to call it.
            AD_Handler_for_BRK.inst.showRewardVideoAD(_endCallBackFunc);
        } 
    }
}

/*
 * Builds and runs the game's NGUI popups. In Start, each popup waits through
 * AppTools.conditionSatisfactionThenCallback until the shop or stage UI exists, is instantiated
 * from its template under that UI, gets its button handlers and is then hidden. The public Set
 * methods later fill a popup and show it, reaching it through the static GameObject fields that
 * setup assigned. Awake hooks player death to the score popup and, once a shop intro finishes,
 * starts a coroutine that runs queued shop events one at a time while no other popup is visible.
 * The pre-stage item popup keeps its counts in captured locals and writes them to gameData only
 * when the start button is pressed.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// A MonoBehaviour that creates every popup from an inspector template and shows it on demand. Call
/// order matters: the Set methods and CheckAnotherPopUpActive dereference the static popup fields,
/// so they need the matching Start callbacks to have run first.
/// </summary>
public class PopUpManager : MonoBehaviour
{
    /// <summary>
    /// Prefab templates assigned in the inspector. Start clones each one once and never shows it
    /// directly.
    /// </summary>
    [Header("PopUpsTemplet")]
    public GameObject tem_PopUpcheckScroll;
    /// <summary>
    /// Each template is instantiated under the shop UI, except tem_PopUpScore, which goes under the
    /// stage UI.
    /// </summary>
    public GameObject tem_PopUpConfirmItemCount;
    public GameObject tem_PopUpFreeDia;
    public GameObject tem_PopUpUnlock;
    public GameObject tem_PopUpSetting;
    public GameObject tem_PopUpMessageConfirm;
    public GameObject tem_PopUpScore;
    public GameObject tem_PopUpPurchaseFail;
    /// <summary>
    /// Instantiated lazily by ShowRectAD_Popup rather than in Start.
    /// </summary>
    public GameObject tem_ShowRectAD;

    [Header("PopUpLists")]
    public GameObject InvenCheckBox;
    /// <summary>
    /// Built in Start and registered with the shop as a button event. Each run reopens the
    /// pre-stage popup and reloads its counts.
    /// </summary>
    [NonSerialized] public EventDelegate event_PopUpInvenCheckScroll;

    [Header("PopUpObejct")]
    public static GameObject PopUpConfirmItemCount;
    public static GameObject PopUpAdver;
    public static GameObject PopUpUnlock;
    public static GameObject PopUpSetting;
    public static GameObject PopUpMessageConfirm;
    public static GameObject PopUpScore;
    public static GameObject PopUpPurchaseFail;
    /// <summary>
    /// Stays null except while the rectangle ad popup is open. The close handler in
    /// ShowRectAD_Popup sets it back to null.
    /// </summary>
    public static GameObject ShowRectAD;

    /// <summary>
    /// Holds shop popup events in FIFO order. Callers enqueue through GQueue_ShopPopUpEvent, and
    /// CorutinePopUpQueueShopEvent dequeues them.
    /// </summary>
    Queue<EventDelegate> Queue_ShopPopUpEvent;
    /// <summary>
    /// Read-only access to the queue so other code can enqueue. The field itself is never
    /// reassigned after Awake.
    /// </summary>
    public Queue<EventDelegate> GQueue_ShopPopUpEvent => Queue_ShopPopUpEvent;

    void Awake() // 인게임 패배시 SetPopUpScore 실행
    {
        // Registers this instance globally before any Start runs, so other objects can reach it
        // from their own Start or later.
        gameGlobal.popupManager = this;
        // Created in Awake because the intro handler below and outside enqueuers may use it before
        // Start.
        Queue_ShopPopUpEvent = new Queue<EventDelegate>();
        // SetPopUpScore dereferences PopUpScore, which exists only after the stage-UI callback in
        // Start has run.
        gameFlow.onPlayerDead += SetPopUpScore; // 플레이어가 죽을때 보여질 게임오버 팝업의 이벤트 함수 등록("PopUpManager.cs")

        gameFlow.shopIntroSeqFinish += () =>
        {
            // Only one drain coroutine runs at a time. The handle is cleared when the queue
            // empties, so the next finished intro can start a new one; an empty queue starts none.
            if (CRT_QueueShopEvent == null && Queue_ShopPopUpEvent.Count != 0)
                CRT_QueueShopEvent = StartCoroutine(CorutinePopUpQueueShopEvent());
        }; // 상점 인트로 재생 후 뻥튀기 추가
    }

    /// <summary>
    /// Handle to the running drain coroutine. While it is non-null, the intro handler starts no
    /// second one.
    /// </summary>
    Coroutine CRT_QueueShopEvent;
    /// <summary>
    /// Checks the queue once per frame and runs at most one event per frame, and only while no
    /// popup is active. Example: with events A and B queued and the settings popup open, nothing
    /// runs until settings closes. A then runs; if A opens a popup, B waits until that popup is
    /// closed.
    /// </summary>
    IEnumerator CorutinePopUpQueueShopEvent()
    {
        while (Queue_ShopPopUpEvent.Count != 0) // 큐에 값이 있을때만
        {
            if (CheckAnotherPopUpActive() == false)
            {
                // The event is dequeued only when it actually runs, so an event that had to wait
                // is never lost or reordered.
                Queue_ShopPopUpEvent.Dequeue().Execute();
            }

            // Yielding every frame lets the effect of the previous event, such as a popup becoming
            // active, show up in the next check.
            yield return null;
        }
        CRT_QueueShopEvent = null; // Queue받고 뻥튀기 미유입시 널값 부여
    }

    /// <summary>
    /// Returns true if any managed popup is currently active. The seven static popups are
    /// dereferenced without a null check, so all of them must already exist.
    /// </summary>
    bool CheckAnotherPopUpActive()
    {
        if (PopUpConfirmItemCount.activeSelf || PopUpAdver.activeSelf || PopUpUnlock.activeSelf || PopUpSetting.activeSelf
            || PopUpMessageConfirm.activeSelf || PopUpScore.activeSelf || PopUpPurchaseFail.activeSelf)
        {
            return true;
        }
        // ShowRectAD gets a separate null check because it exists only while the rectangle ad is
        // shown.
        if (ShowRectAD != null && ShowRectAD.activeSelf)
        {
            return true;
        }
        return false;
    }

    //팝업매니저는 없어도 문제가 없는 종류의 UI이기 때문에
    //다른 객체들의 초기화 작업이 모두 완료된 이후
    //최후에 초기화 해야한다.
    void Start()
    {
        // 시작퀘스트 팝업. 인벤토리 
        AppTools.conditionSatisfactionThenCallback(this,
            () =>
            {
                // Every callback below except the score popup's waits on this same condition,
                // because their popups are parented under the shop UI.
                if (((gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript) != null)
                {
                    return true;
                }
                return false;
            },
            () =>
            {
                UI_Shop p_ui_shop = (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript;
                // Held only as a local variable, so the closures below are the only way to reach
                // this popup.
                GameObject shopToPlayPopUp = Instantiate(tem_PopUpcheckScroll, p_ui_shop.transform) as GameObject;

                // Both rows go under the popup's UIGrid, which lays them out in order: random item
                // first, cannon second.
                GameObject CheckBox = Instantiate(InvenCheckBox, shopToPlayPopUp.GetComponentInChildren<UIGrid>().transform) as GameObject;
                GameObject CheckBox2 = Instantiate(InvenCheckBox, shopToPlayPopUp.GetComponentInChildren<UIGrid>().transform) as GameObject;

                // The localized title is later used as a string.Format template, with {0} replaced
                // by the item count.
                CheckBox.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = p_ui_shop.InvenRandomItemBox.invenInfo.frame1Tile;
                CheckBox2.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = p_ui_shop.InvenCanonItemBox.invenInfo.frame1Tile;

                // Working copy of the random item count. The open event, the toggle handler and
                // the start handler all share it through closure capture, and it reaches gameData
                // only on start.
                int _TempRanItemNum = 0;
                // Guard flag. The first onChange call on the row's toggle only sets it to true and
                // leaves the count unchanged.
                bool _FirstCheck = false;

                _FirstCheck = false;

                //일반 아이템
                CheckBox.transform.Find("frame1").Find("img").GetComponent<UISprite>().spriteName = p_ui_shop.InvenRandomItemBox.invenInfo.frame1IconImg;
                // Both rows start unticked, so no item is used unless the player ticks it.
                CheckBox.transform.Find("frame2").GetComponent<UIToggle>().startsActive = false;

                // Working copy of the cannon item count. It is handled the same way as
                // _TempRanItemNum.
                int _TempCanonItemNum = 0;
                bool _FirstCheck2 = false;

                _FirstCheck = false;

                //캐논 아이템
                CheckBox2.transform.Find("frame1").Find("img").GetComponent<UISprite>().spriteName = p_ui_shop.InvenCanonItemBox.invenInfo.frame1IconImg;
                CheckBox2.transform.Find("frame2").GetComponent<UIToggle>().startsActive = false;

                //인벤&상점 뽑기템 활성화 창
                event_PopUpInvenCheckScroll = new EventDelegate(() =>
                {
                    shopToPlayPopUp.SetActive(true);
                    shopToPlayPopUp.transform.Find("frame1").Find("Label_stage").GetComponent<UILabel>().text = gameData.userData.curStage.ToString();
                    GameSound.inst.PopupWindow();
                    shopToPlayPopUp.GetComponentInChildren<UIScrollView>().ResetPosition();

                    // The toggles are reset before the counts are reloaded. Any count change that
                    // this reset causes through onChange is therefore overwritten by the reload
                    // just below.
                    CheckBox.transform.Find("frame2").GetComponent<UIToggle>().value = false;
                    CheckBox2.transform.Find("frame2").GetComponent<UIToggle>().value = false;
                    _TempRanItemNum = gameData.invenDt.ranItemNum;
                    // With a count of 0 the row's collider is disabled, so the player cannot tick
                    // an item they do not have.
                    if (_TempRanItemNum == 0)
                    {
                        CheckBox.transform.Find("frame2").GetComponent<BoxCollider2D>().enabled = false;
                    }
                    else
                    {
                        CheckBox.transform.Find("frame2").GetComponent<BoxCollider2D>().enabled = true;
                    }
                    // OnLocalize restores the raw template before formatting. Without it, the
                    // label would still hold the last formatted text, which no longer has a {0} to
                    // fill. Example: template "{0}" with count 3 gives "3".
                    CheckBox.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
                    CheckBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(CheckBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text, _TempRanItemNum);
                    Debug.Log("랜덤 아이템 갱신");

                    _TempCanonItemNum = gameData.invenDt.canonItemNum;
                    if (_TempCanonItemNum == 0)
                    {
                        CheckBox2.transform.Find("frame2").GetComponent<BoxCollider2D>().enabled = false;
                    }
                    else
                    {
                        CheckBox2.transform.Find("frame2").GetComponent<BoxCollider2D>().enabled = true;
                    }
                    CheckBox2.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
                    CheckBox2.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(CheckBox2.transform.Find("frame1").Find("title").GetComponent<UILabel>().text, _TempCanonItemNum);
                    Debug.Log("캐논 아이템 갱신");
                });
                // Hands the open event to the shop, which decides which button triggers it.
                p_ui_shop.RegisterButtonEvent(event_PopUpInvenCheckScroll);

                // Ticking takes one from the working count and unticking gives it back, and the
                // title is reformatted each time. Example: with count 2, a tick shows 1 and an
                // untick shows 2 again. Nothing is saved here.
                CheckBox.transform.Find("frame2").GetComponent<UIToggle>().onChange.Add(new EventDelegate(() =>
                {
                    GameSound.inst.ButtonClick();
                    if (_TempRanItemNum >= 0 && _FirstCheck != false)
                    {
                        if (CheckBox.transform.Find("frame2").GetComponent<UIToggle>().value == true)
                        {
                            _TempRanItemNum--; //true이면 차감 해제하면 원상복귀
                            Debug.Log("아이템 체크 토글 이벤트 체크 : " + _TempRanItemNum);
                        }
                        else
                        {
                            _TempRanItemNum++;
                            Debug.Log("아이템 체크 토글 이벤트 체크해제 : " + _TempRanItemNum);
                        }
                        CheckBox.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
                        CheckBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(CheckBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text, _TempRanItemNum);
                    }
                    else
                    {
                        _FirstCheck = true;
                    };
                }));

                CheckBox2.transform.Find("frame2").GetComponent<UIToggle>().onChange.Add(new EventDelegate(() =>
                {
                    GameSound.inst.ButtonClick();
                    // The cannon row works like the random row, and it also shows the Warning
                    // object while ticked, as far as uiReact.canonWarning() allows.
                    if (_TempCanonItemNum >= 0 && _FirstCheck2 != false)
                    {
                        if (CheckBox2.transform.Find("frame2").GetComponent<UIToggle>().value == true)
                        {
                            _TempCanonItemNum--; //true이면 차감 해제하면 원상복귀
                            shopToPlayPopUp.transform.Find("frame1").Find("Warning").gameObject.SetActive(uiReact.canonWarning());
                        }
                        else
                        {
                            _TempCanonItemNum++;
                            // Unticking always hides the warning, whatever canonWarning returns.
                            shopToPlayPopUp.transform.Find("frame1").Find("Warning").gameObject.SetActive(false);
                        }
                        CheckBox2.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
                        CheckBox2.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = string.Format(CheckBox2.transform.Find("frame1").Find("title").GetComponent<UILabel>().text, _TempCanonItemNum);
                    }
                    else
                    {
                        _FirstCheck2 = true;
                    };
                }));

                // Binds the main UI's onClick_startGame method by name. It is added before the
                // lambda below, and NGUI runs onClick delegates in list order, so the game start
                // call comes first.
                EventDelegate temptemp = new EventDelegate(gameGlobal.gameUI as AppMainUI_Breaker2_NGUI, "onClick_startGame");
                shopToPlayPopUp.transform.Find("frame1").GetComponentInChildren<UIButton>().onClick.Add(temptemp);
                // 스테이지 시작 버튼 클릭시 시작조건 부여
                shopToPlayPopUp.transform.Find("frame1").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    // Commits the working counts. This is the only place where ticking an item
                    // actually changes the stored inventory.
                    gameData.invenDt.ranItemNum = _TempRanItemNum;
                    gameData.invenDt.canonItemNum = _TempCanonItemNum;
                    shopToPlayPopUp.transform.Find("frame1").Find("Warning").gameObject.SetActive(false);

                    // A ticked random row grants one weapon item, with two randomly rolled grades.
                    if (CheckBox.transform.Find("frame2").GetComponent<UIToggle>().value == true)
                    {
                        Item instantItem = null; // 템값 구할 변수 생성/ 지정
                        // The integer Random.Range excludes its upper bound, so ran is 0, 1 or 2,
                        // each with a one-in-three chance: machine gun, rocket or laser.
                        int ran = UnityEngine.Random.Range(0, 3); // 3항분기 
                        if (ran == 0)
                        {
                            // Pulled from the object pool at this manager's x and y position, with
                            // z forced to 0.
                            instantItem = gameGlobal.objectPool.getObject(gameGlobal.gameRes.IT_Machinegun, new Vector3(transform.position.x, transform.position.y, 0), false).GetComponent<Item>();
                        }
                        else if (ran == 1)
                        {
                            instantItem = gameGlobal.objectPool.getObject(gameGlobal.gameRes.IT_Rocket, new Vector3(transform.position.x, transform.position.y, 0), false).GetComponent<Item>();
                        }
                        else
                        {
                            instantItem = gameGlobal.objectPool.getObject(gameGlobal.gameRes.IT_Razer, new Vector3(transform.position.x, transform.position.y, 0), false).GetComponent<Item>();
                        }
                        //멜론진주 등급
                        int defaultLevel=0;
                        {
                            // The float Random.Range includes both ends, so the roll lies in [0,
                            // 1]. Bands: up to 0.03 gives 10, up to 0.10 gives 9, up to 0.20 gives
                            // 8, up to 0.35 gives 7, up to 0.65 gives 5, and anything above gives
                            // 6. Example: a roll of 0.5 gives 5. Literals like 09 are plain
                            // decimals in C#.
                            float defaultLevelPer = UnityEngine.Random.Range(0, 1f);
                            if(defaultLevelPer <= 0.03f)
                            {
                                defaultLevel = 10;
                            }else if(defaultLevelPer <= 0.10f)
                            {
                                defaultLevel = 09;
                            }else if(defaultLevelPer <= 0.20f)
                            {
                                defaultLevel = 08;
                            }else if(defaultLevelPer <= 0.35f)
                            {
                                defaultLevel = 07;
                            }else if(defaultLevelPer <= 0.65f)
                            {
                                defaultLevel = 05;
                            }else{
                                defaultLevel = 06;
                            }
                        }
                        //영웅 진주 등급
                        int atkLevel=0;
                        {
                            // This is a second, independent roll whose result feeds the weapon
                            // boost below. Example: 0.5 falls in the 0.56 band and gives 1, while
                            // 0.6 gives 2.
                            float atklevelper = UnityEngine.Random.Range(0, 1f);
                            if(atklevelper <= 0.01f){ //1%
                                atkLevel = 10;
                            }else if(atklevelper <= 0.04f){ //3%
                                atkLevel = 9;
                            }else if(atklevelper <= 0.08f){ //4%
                                atkLevel = 8;
                            }else if(atklevelper <= 0.14f){ //6%
                                atkLevel = 7;
                            }else if(atklevelper <= 0.21f){ //7%
                                atkLevel = 6;
                            }else if(atklevelper <= 0.29f){ //8%
                                atkLevel = 5;
                            }else if(atklevelper <= 0.40f){ //11%
                                atkLevel = 4;
                            }else if(atklevelper <= 0.56f){ //16%
                                atkLevel = 1;
                            }else if(atklevelper <= 0.77f){ //21%
                                atkLevel = 2;
                            }else{
                                atkLevel = 3; // 23%
                            }
                        }
                        Item.ItemInfo inst_ItemInfo = instantItem.GItemInfo;
                        // The matching shop reinforcement values are recomputed at the player's
                        // weapon level plus atkLevel. Example: machineGunLevel 3 with atkLevel 2
                        // computes damage, duration and fire rate at level 5. A type outside these
                        // three cases leaves them unchanged.
                        switch (inst_ItemInfo.m_Type)
                        {
                            case Item.ItemType.MACHINEGUN:
                                gameData.shopDt.GSDmgWeaponMachineRein =
                                    Bullet.ResizeDmg(Weapon.WeaponType.MACHINEGUN, gameData.playerLeveldt.machineGunLevel + atkLevel);
                                gameData.shopDt.GSMachineDurTimeRein =
                                    Bullet.ResizeMachineDurTime(gameData.playerLeveldt.machineGunLevel + atkLevel);
                                gameData.shopDt.GSMachineShotPerSecondRein =
                                    Bullet.ResizeMachineShotPerSecond(gameData.playerLeveldt.machineGunLevel + atkLevel);
                                break;
                            case Item.ItemType.ROCKET:
                                gameData.shopDt.GSDmgWeaponRocketRein =
                                    Rocket.ResizeDmg(gameData.playerLeveldt.rocketLevel + atkLevel);
                                gameData.shopDt.GSRocketShootTermRein =
                                    Rocket.ResizeShootTerm(gameData.playerLeveldt.rocketLevel + atkLevel);
                                break;
                            case Item.ItemType.RAZER:
                                gameData.shopDt.GSDmgWeaponLazerRein =
                                    Lazer.ResizeDmg(gameData.playerLeveldt.lazerLevel + atkLevel);
                                gameData.shopDt.GSLazerDurTimeRein =
                                    Lazer.ResizeDurTime(gameData.playerLeveldt.lazerLevel + atkLevel);
                                gameData.shopDt.GSLazerShotPerSecondRein =
                                    Lazer.ResizeShotPerSecond(gameData.playerLeveldt.lazerLevel + atkLevel);
                                break;
                        }
                        if (instantItem != null)
                        {
                            // Adds the item to the player's special inventory along with both
                            // rolled grades.
                            gameGlobal.player.GInven.PushSpecialInven(instantItem, defaultLevel, atkLevel);
                        }
                        // Invoked only when the random item was granted.
                        gameFlow.eatItem.Invoke(); // 수집 미션
                    }

                    if (CheckBox2.transform.Find("frame2").GetComponent<UIToggle>().value == true)
                    {
                        // Ac_InitEndThanFuc is replaced on every start, so a callback from an
                        // earlier start never carries over. With the cannon ticked, it creates a
                        // CANON weapon, with float.MaxValue as the first numeric argument.
                        gameGlobal.player.Ac_InitEndThanFuc = () =>
                        { // 갈고리 초기화 이후 캐논상태로 전환
                            gameGlobal.weaponManager.CreateTypeWeapon(Item.ItemType.CANON, float.MaxValue, 0, 0, 0);

                        };
                    }
                    else
                    {
                        // Without the cannon, the callback marks the intro as ended on the game
                        // mode, cast to B2_30Mod_Main.
                        gameGlobal.player.Ac_InitEndThanFuc = () =>
                        {
                            (gameGlobal.gameMod as B2_30Mod_Main).m_isIntroEnd = true;
                        };
                    }
                }));

                // One delegate is shared by the close button and the background, so a tap outside
                // the frame also closes the popup.
                EventDelegate temptemp2 = new EventDelegate(() =>
                {
                    shopToPlayPopUp.SetActive(false);
                });
                shopToPlayPopUp.transform.Find("BTN_Close").GetComponent<UIButton>().onClick.Add(temptemp2);
                shopToPlayPopUp.transform.Find("BTN_bkg").GetComponent<UIButton>().onClick.Add(temptemp2);
                // 게임숐 업데이트시 팝업창은 미활성 화
                gameFlow.restartGame += () =>
                {
                    shopToPlayPopUp.SetActive(false);
                };
                // Stays hidden until event_PopUpInvenCheckScroll runs.
                shopToPlayPopUp.SetActive(false);
            });

        // 구매완료
        AppTools.conditionSatisfactionThenCallback(this,
            () =>
            {
                if (((gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript) != null)
                {
                    return true;
                }
                return false;
            },
            () =>
            {
                UI_Shop p_ui_shop = (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript;
                if (PopUpConfirmItemCount == null)
                {
                    // The instance is reused when the static already holds one, but the close
                    // handler below is added on every run of this callback.
                    PopUpConfirmItemCount = Instantiate(tem_PopUpConfirmItemCount, p_ui_shop.transform) as GameObject;
                }

                PopUpConfirmItemCount.transform.Find("frame1").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() => {
                    GameSound.inst.ButtonClick();
                    PopUpConfirmItemCount.SetActive(false);
                }));
                // The title key is fixed here, and SetPopUpConfirmItemCount only re-localizes it.
                PopUpConfirmItemCount.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = "PurchaseComplete_Popup1";
                PopUpConfirmItemCount.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
                PopUpConfirmItemCount.SetActive(false);
            });

        // 무료 다이아 팝업
        AppTools.conditionSatisfactionThenCallback(this,
            () =>
            {
                if (((gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript) != null)
                {
                    return true;
                }
                return false;
            },
            () =>
            {
                UI_Shop p_ui_shop = (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript;

                if (PopUpAdver == null)
                {
                    PopUpAdver = Instantiate(tem_PopUpFreeDia, p_ui_shop.transform) as GameObject;
                }

                PopUpAdver.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = "FreeDiamond_Popup1";
                PopUpAdver.transform.Find("frame1").Find("explain1").GetComponent<UILocalize>().key = "FreeDiamond_Popup2";
                PopUpAdver.transform.Find("frame1").Find("explain2").GetComponent<UILocalize>().key = "FreeDiamond_Popup3";

                PopUpAdver.transform.Find("frame1").Find("BTN_yes").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => {
                    GameSound.inst.ButtonClick();
                    // With no free diamonds left, the yes button does nothing beyond the click
                    // sound.
                    if (gameData.diaDt.freeDiaCount != 0)
                    {
                        // 광고보기 성공하면 충전 완료후 충전 팝업 내용 갱신
                        p_ui_shop.AdverWatch(() =>
                        {
                            p_ui_shop.FreeChargeDia(5);
                            p_ui_shop.FreeChageDiaRenewal(p_ui_shop.ShopFreeDiaChargeBox);
                            PopUpAdver.SetActive(false);

                            // 잔여갯수가 남아 있으면 팝업창 재실행 
                            if (gameData.diaDt.freeDiaCount != 0)
                            {
                                SetPopUpAdver(p_ui_shop.ShopFreeDiaChargeBox);
                            }
                        });
                    }
                }));
                PopUpAdver.transform.Find("frame1").Find("BTN_no").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => {
                    GameSound.inst.ButtonClick();
                    PopUpAdver.SetActive(false);
                }));

                PopUpAdver.SetActive(false);
            });

        //잠금해제패키지 팝업
        AppTools.conditionSatisfactionThenCallback(this,
            () =>
            {
                if (((gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript) != null)
                {
                    return true;
                }
                return false;
            },
            () =>
            {
                UI_Shop p_ui_shop = (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript;
                if (PopUpUnlock == null)
                {
                    // The title key set here is replaced by SetPopUpUnLock when it shows a NORMAL
                    // box.
                    PopUpUnlock = Instantiate(tem_PopUpUnlock, p_ui_shop.transform) as GameObject;
                }
                PopUpUnlock.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = "PurchaseComplete_Popup1";
                PopUpUnlock.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();

                // Shared by the close button and the background, the same as the other popups.
                EventDelegate go = new EventDelegate(() =>
                {
                    PopUpUnlock.SetActive(false);
                });
                PopUpUnlock.transform.Find("BTN_Close").GetComponent<UIButton>().onClick.Add(go);
                PopUpUnlock.transform.Find("BTN_bkg").GetComponent<UIButton>().onClick.Add(go);

                PopUpUnlock.SetActive(false);
            });

        // 목표달성 실패문구
        AppTools.conditionSatisfactionThenCallback(this,
            () =>
            {
                if (((gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript) != null)
                {
                    return true;
                }
                return false;
            },
            () =>
            {
                UI_Shop p_ui_shop = (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript;
                if (PopUpMessageConfirm == null)
                {
                    PopUpMessageConfirm = Instantiate(tem_PopUpMessageConfirm, p_ui_shop.transform) as GameObject;
                }
                // Hides this message whenever play returns to the shop.
                gameFlow.goToShop += () => {
                    PopUpMessageConfirm.SetActive(false);
                };
                PopUpMessageConfirm.SetActive(false);
            });

        // 게임설정
        AppTools.conditionSatisfactionThenCallback(this,
            () =>
            {
                if (((gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript) != null)
                {
                    return true;
                }
                return false;
            },
            () =>
            {
                UI_Shop p_ui_shop = (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript;
                if (PopUpSetting == null)
                {
                    PopUpSetting = Instantiate(tem_PopUpSetting, p_ui_shop.transform) as GameObject;
                }
                // The Setting and Language panels share one frame, and only one of them is active
                // at a time. UIWidgetSizeAni tweens the frame height when they switch.
                Transform Tr_frame = PopUpSetting.transform.Find("frame1");
                Transform Tr_Setting = PopUpSetting.transform.Find("frame1").Find("Setting");
                Transform Tr_Language = PopUpSetting.transform.Find("frame1").Find("Language");
                Tr_Setting.Find("title").GetComponent<UILocalize>().key = "Setting_Set";
                Tr_Setting.Find("SET_bgmSND").GetComponent<UILocalize>().key = "Setting_BGM";
                //bgm 버튼 클릭시 음소거
                UIButton BTN_bgmSND = Tr_Setting.Find("SET_bgmSND").GetComponentInChildren<UIButton>();
                // Swapping the normal and disabled sprites flips the icon between its on and off
                // looks. Two presses restore the original, so the icon follows the mute state as
                // long as both start in step.
                BTN_bgmSND.onClick.Add(new EventDelegate(delegate () {
                    GameSound.inst.ButtonClick();

                    string Temp_str = BTN_bgmSND.normalSprite;
                    BTN_bgmSND.normalSprite = BTN_bgmSND.disabledSprite;
                    BTN_bgmSND.disabledSprite = Temp_str;

                    if (GameSound.inst != null)
                        GameSound.inst.bgmMuteReversal();
                }));

                Tr_Setting.Find("SET_fxSND").GetComponent<UILocalize>().key = "Setting_FX";
                UIButton BTN_fxSND = Tr_Setting.Find("SET_fxSND").GetComponentInChildren<UIButton>();
                BTN_fxSND.onClick.Add(new EventDelegate(delegate () {
                    GameSound.inst.ButtonClick();

                    string Temp_str = BTN_fxSND.normalSprite;
                    BTN_fxSND.normalSprite = BTN_fxSND.disabledSprite;
                    BTN_fxSND.disabledSprite = Temp_str;

                    if (GameSound.inst != null)
                    {
                        // The effects toggle flips two separate mutes, so both effect groups
                        // always change together.
                        GameSound.inst.generFxMuteReversal();
                        GameSound.inst.limitFxMuteReversal();
                    }
                }));
                Tr_Setting.Find("SET_pushAlarm").GetComponent<UILocalize>().key = "Setting_PushNoti";

                Tr_Setting.Find("SET_credit").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    GameSound.inst.ButtonClick();
                    gameFlow.goToCredit();
                }));

                Tr_Setting.Find("SET_achievement").GetComponent<UILocalize>().key = "Setting_Achievement";
                Tr_Setting.Find("SET_achievement").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    GameSound.inst.ButtonClick();
                    gameGlobal.gameCenter.showAchievements();

                    // Shows the row's current label text as a short toast after opening the
                    // platform achievements view.
                    SetPopUpMessageConfirm(Tr_Setting.Find("SET_achievement").GetComponent<UILabel>().text);
                }));

                Tr_Setting.Find("SET_readerBoard").GetComponent<UILocalize>().key = "Setting_Ranking";
                Tr_Setting.Find("SET_readerBoard").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    GameSound.inst.ButtonClick();
                    gameGlobal.gameCenter.showLeaderboard();

                    SetPopUpMessageConfirm(Tr_Setting.Find("SET_readerBoard").GetComponent<UILabel>().text);
                }));

                Tr_Setting.Find("SET_save").GetComponent<UILocalize>().key = "Setting_Save";
                Tr_Setting.Find("SET_save").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    // Saves both game data and config, then confirms with the row's label.
                    GameSound.inst.ButtonClick();
                    gameData.gameDataSaveLoad.save();
                    GameConfigSaveLoad.save();
                    SetPopUpMessageConfirm(Tr_Setting.Find("SET_save").GetComponent<UILabel>().text);
                }));

                Tr_Setting.Find("SET_load").GetComponent<UILocalize>().key = "Setting_Load";
                Tr_Setting.Find("SET_load").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    GameSound.inst.ButtonClick();
                    // Loads both stores in the same order as save.
                    gameData.gameDataSaveLoad.load();
                    GameConfigSaveLoad.load();
                    SetPopUpMessageConfirm(Tr_Setting.Find("SET_load").GetComponent<UILabel>().text);
                }));

                Tr_Setting.Find("SET_language").GetComponent<UILocalize>().key = "Setting_Language";
                Tr_Setting.Find("SET_language").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    GameSound.inst.ButtonClick();

                    // The toast uses the row label. The panel then switches to Language, and the
                    // frame height tweens from the Setting panel's height to the Language panel's
                    // height.
                    SetPopUpMessageConfirm(Tr_Setting.Find("SET_language").GetComponent<UILabel>().text);

                    Tr_Setting.gameObject.SetActive(false);
                    Tr_Language.gameObject.SetActive(true);
                    Tr_frame.GetComponent<UIWidgetSizeAni>().m_iHeightFrom = Tr_Setting.GetComponent<UIWidget>().height;
                    Tr_frame.GetComponent<UIWidgetSizeAni>().m_iHeightTo = Tr_Language.GetComponent<UIWidget>().height;
                    Tr_frame.GetComponent<UIWidgetSizeAni>().Tweening();

                    // Re-localizes the Language title, since its panel was inactive until now.
                    Tr_Language.Find("title").GetComponent<UILocalize>().OnLocalize();
                }));

                Tr_Setting.Find("SET_clientCentre").GetComponent<UILocalize>().key = "Setting_Help";
                Tr_Setting.Find("SET_clientCentre").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    GameSound.inst.ButtonClick();

                    SetPopUpMessageConfirm(Tr_Setting.Find("SET_clientCentre").GetComponent<UILabel>().text);

                    // The web view and its close button are used only on Android and iPhone. On
                    // other platforms, only the toast appears.
                    if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        p_ui_shop.m_BTNWebClose.SetActive(true);
                        WebView.inst.WatchWebView(WebView.inst.URL_glientCenter);
                    }
                }));
                // Closes the web view and hides the close button, undoing the client centre
                // action.
                p_ui_shop.m_BTNWebClose.GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    p_ui_shop.m_BTNWebClose.SetActive(false);
                    WebView.inst.OnDestroyWatchingWeb();
                }));

                Tr_Language.Find("title").GetComponent<UILocalize>().key = "Setting_Language";
                // Each language button follows the same steps: set Localization.language,
                // re-localize the title, show it as a toast, switch the UI font, then refresh shop
                // info so the shop text follows the new language.
                Tr_Language.Find("SET_Korean").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    GameSound.inst.ButtonClick();
                    Localization.language = "Korean";
                    Tr_Language.Find("title").GetComponent<UILocalize>().OnLocalize();

                    SetPopUpMessageConfirm(Tr_Language.Find("title").GetComponent<UILabel>().text);
                    
                    (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontKorean();

                    uiReact.renewalShopInfo();
                }));

                Tr_Language.Find("SET_Japanese").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    GameSound.inst.ButtonClick();
                    Localization.language = "Japanese";
                    Tr_Language.Find("title").GetComponent<UILocalize>().OnLocalize();

                    SetPopUpMessageConfirm(Tr_Language.Find("title").GetComponent<UILabel>().text);
                    
                    (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontJapan();

                    uiReact.renewalShopInfo();
                }));

                Tr_Language.Find("SET_English").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    GameSound.inst.ButtonClick();
                    Localization.language = "English";
                    Tr_Language.Find("title").GetComponent<UILocalize>().OnLocalize();

                    SetPopUpMessageConfirm(Tr_Language.Find("title").GetComponent<UILabel>().text);

                    (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontKorean();

                    uiReact.renewalShopInfo();
                }));

                Tr_Language.Find("SET_Chinese").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    GameSound.inst.ButtonClick();
                    Localization.language = "Chinese";
                    Tr_Language.Find("title").GetComponent<UILocalize>().OnLocalize();

                    SetPopUpMessageConfirm(Tr_Language.Find("title").GetComponent<UILabel>().text);

                    (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontOthers();

                    uiReact.renewalShopInfo();
                }));

                Tr_Language.Find("SET_Taiwanese").GetComponentInChildren<UIButton>().onClick.Add(new EventDelegate(() =>
                {
                    GameSound.inst.ButtonClick();
                    Localization.language = "Taiwan";
                    Tr_Language.Find("title").GetComponent<UILocalize>().OnLocalize();

                    SetPopUpMessageConfirm(Tr_Language.Find("title").GetComponent<UILabel>().text);

                    (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).ChangeFontOthers();

                    uiReact.renewalShopInfo();
                }));

                // Shared by close and background. It first hides any toast. On the Setting panel
                // it closes the whole popup; on the Language panel it returns to Setting instead,
                // tweening the height back and re-localizing every row so any language change
                // shows up.
                EventDelegate go = new EventDelegate(() =>
                {
                    if (PopUpMessageConfirm.activeSelf)
                    {
                        PopUpMessageConfirm.SetActive(false);
                    }
                    if (Tr_Setting.gameObject.activeSelf)
                    {
                        PopUpSetting.SetActive(false);
                    }
                    else if (Tr_Language.gameObject.activeSelf)
                    {
                        Tr_Setting.gameObject.SetActive(true);
                        Tr_Language.gameObject.SetActive(false);

                        // The title is localized before its text is read for the toast, so the
                        // toast uses the current language.
                        Tr_Setting.Find("title").GetComponent<UILocalize>().OnLocalize();
                        SetPopUpMessageConfirm(Tr_Setting.Find("title").GetComponent<UILabel>().text);
                        Tr_frame.GetComponent<UIWidgetSizeAni>().m_iHeightFrom = Tr_Language.GetComponent<UIWidget>().height;
                        Tr_frame.GetComponent<UIWidgetSizeAni>().m_iHeightTo = Tr_Setting.GetComponent<UIWidget>().height;
                        Tr_frame.GetComponent<UIWidgetSizeAni>().Tweening();

                        Tr_Setting.Find("title").GetComponent<UILocalize>().OnLocalize();
                        Tr_Setting.Find("SET_bgmSND").GetComponent<UILocalize>().OnLocalize();
                        Tr_Setting.Find("SET_fxSND").GetComponent<UILocalize>().OnLocalize();
                        Tr_Setting.Find("SET_pushAlarm").GetComponent<UILocalize>().OnLocalize();
                        Tr_Setting.Find("SET_achievement").GetComponent<UILocalize>().OnLocalize();
                        Tr_Setting.Find("SET_readerBoard").GetComponent<UILocalize>().OnLocalize();
                        Tr_Setting.Find("SET_save").GetComponent<UILocalize>().OnLocalize();
                        Tr_Setting.Find("SET_load").GetComponent<UILocalize>().OnLocalize();
                        Tr_Setting.Find("SET_language").GetComponent<UILocalize>().OnLocalize();
                        Tr_Setting.Find("SET_clientCentre").GetComponent<UILocalize>().OnLocalize();
                    }
                });
                PopUpSetting.transform.Find("BTN_Close").GetComponent<UIButton>().onClick.Add(go);
                PopUpSetting.transform.Find("BTN_bkg").GetComponent<UIButton>().onClick.Add(go);

                PopUpSetting.SetActive(false);
            });

        // 게임종료시 게임점수 팝업
        AppTools.conditionSatisfactionThenCallback(this,
            () =>
            {
                if (((gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).stageUi) != null)
                {
                    return true;
                }
                return false;
            },
            () =>
            {
                // Parented under the stage UI instead of the shop UI, because it appears at the
                // end of a run.
                if (PopUpScore == null)
                {
                    PopUpScore = Instantiate(tem_PopUpScore, (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).stageUi.transform) as GameObject;
                }
                Transform Tr_frame = PopUpScore.transform.Find("frame1");

                // Closing the score popup ends the game with TimeOver as the reason.
                EventDelegate go = new EventDelegate(() =>
                {
                    PopUpScore.SetActive(false);
                    gameFlow.stopGame(GameEndReason.TimeOver);//게임오버 유도
                });
                PopUpScore.transform.Find("BTN_Close").GetComponent<UIButton>().onClick.Add(go);
                PopUpScore.transform.Find("BTN_bkg").GetComponent<UIButton>().onClick.Add(go);

                PopUpScore.SetActive(false);
            });

        // 구매에 실패했습니다.
        AppTools.conditionSatisfactionThenCallback(this,
            () =>
            {
                if (((gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript) != null)
                {
                    return true;
                }
                return false;
            },
            () =>
            {
                UI_Shop p_ui_shop = (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript;
                if (PopUpPurchaseFail == null)
                {
                    PopUpPurchaseFail = Instantiate(tem_PopUpPurchaseFail, p_ui_shop.transform) as GameObject;
                }
                Transform Tr_frame = PopUpPurchaseFail.transform.Find("frame1");

                // Default key. SetPopUpPurchaseFail replaces it with the caller's key each time it
                // shows.
                Tr_frame.Find("title").GetComponent<UILocalize>().key = "PurchaseFail";
                gameFlow.goToShop += () =>
                {
                    PopUpPurchaseFail.SetActive(false);
                };
                PopUpPurchaseFail.SetActive(false);
            });

        // Hands the rectangle ad popup method to uiReact, so other code can open it without a
        // reference to this manager.
        uiReact.showAD_RectType = ShowRectAD_Popup;
    }

    /// <summary>
    /// Fills the game-over popup and shows it. RenewalBestGetCoin's result chooses between the
    /// new-record title and the game-over title.
    /// </summary>
    public void SetPopUpScore()
    {
        // Hiding an already open popup first makes the SetActive(true) at the end a real
        // reactivation.
        if (PopUpScore.activeSelf)
        {
            PopUpScore.SetActive(false);
        }

        GameSound.inst.PopupWindow();

        if (gameData.coinDt.RenewalBestGetCoin())
        {
            PopUpScore.transform.Find("frame1").Find("title_gameover").gameObject.SetActive(false);
            PopUpScore.transform.Find("frame1").Find("title_newrecord").gameObject.SetActive(true);
        }
        else
        {
            PopUpScore.transform.Find("frame1").Find("title_newrecord").gameObject.SetActive(false);
            PopUpScore.transform.Find("frame1").Find("title_gameover").gameObject.SetActive(true);
        }
        PopUpScore.transform.Find("frame1").Find("bestScore").Find("text").GetComponent<UILabel>().text = B2_CoinNotation.ConvetNotationChange(gameData.coinDt.bestGetCoin.ToString());
        PopUpScore.transform.Find("frame1").Find("thisTimeScore").Find("text").GetComponent<UILabel>().text = B2_CoinNotation.ConvetNotationChange(gameData.coinDt.getCoin.ToString());
        // The accumulated total is holdingCoin plus this run's coins, added as number strings.
        // Example: "100" plus "50" gives "150" before the notation change.
        PopUpScore.transform.Find("frame1").Find("accumulateScore").Find("text").GetComponent<UILabel>().text
            = B2_CoinNotation.ConvetNotationChange(B2_CoinNotation.PlusNumString(gameData.coinDt.holdingCoin, gameData.coinDt.getCoin.ToString()));

        PopUpScore.SetActive(true);
    }

    /// <summary>
    /// Re-localizes every Setting row, shows the title as a toast and opens the popup, hiding any
    /// purchase-fail message first.
    /// </summary>
    public void SetPopUpSetting(string _title, string _bgmSND, string _fxSND, string _pushAlarm, string _achieve, string _readerBoard, string _save, string _load, string _language, string _clienteCentre)
    {
        if (PopUpPurchaseFail.activeSelf)
        {
            PopUpPurchaseFail.SetActive(false);
        }
        GameSound.inst.PopupWindow();

        Transform Tr_Setting = PopUpSetting.transform.Find("frame1").Find("Setting");
        Tr_Setting.Find("title").GetComponent<UILocalize>().OnLocalize();
        Tr_Setting.Find("SET_bgmSND").GetComponent<UILocalize>().OnLocalize();
        Tr_Setting.Find("SET_fxSND").GetComponent<UILocalize>().OnLocalize();
        Tr_Setting.Find("SET_pushAlarm").GetComponent<UILocalize>().OnLocalize();
        Tr_Setting.Find("SET_achievement").GetComponent<UILocalize>().OnLocalize();
        Tr_Setting.Find("SET_readerBoard").GetComponent<UILocalize>().OnLocalize();
        Tr_Setting.Find("SET_save").GetComponent<UILocalize>().OnLocalize();
        Tr_Setting.Find("SET_load").GetComponent<UILocalize>().OnLocalize();
        Tr_Setting.Find("SET_language").GetComponent<UILocalize>().OnLocalize();
        Tr_Setting.Find("SET_clientCentre").GetComponent<UILocalize>().OnLocalize();

        // The toast is shown before the popup opens, and SetPopUpMessageConfirm also hides the
        // purchase-fail popup.
        SetPopUpMessageConfirm(Tr_Setting.Find("title").GetComponent<UILabel>().text);
        PopUpSetting.SetActive(true);
    }

    /// <summary>
    /// Shows a localized failure message that fades out on its own. It always closes the general
    /// toast first, so the two are never shown together.
    /// </summary>
    public void SetPopUpPurchaseFail(string _localizeKey)
    {
        if (PopUpMessageConfirm.activeSelf)
        {
            PopUpMessageConfirm.SetActive(false);
        }
        // Hiding before reshowing restarts the fade when a second failure arrives while the first
        // is still visible.
        if (PopUpPurchaseFail.activeSelf)
        {
            PopUpPurchaseFail.SetActive(false);
        }

        GameSound.inst.PopupWindow();

        PopUpPurchaseFail.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = _localizeKey;
        PopUpPurchaseFail.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
        PopUpPurchaseFail.SetActive(true);

        EventDelegate ed = new EventDelegate(() =>
        {
            PopUpPurchaseFail.SetActive(false);
        });
        // The frame's alpha tween runs for 2.2 seconds and hides the popup at the end. The
        // 2-second size tween and 1.8-second title fade finish before that, so the popup is gone
        // only after every tween has run.
        PopUpPurchaseFail.transform.Find("frame1").GetComponent<UIAlphaAni>().InversTweening(2.2f, ed);
        PopUpPurchaseFail.transform.Find("frame1").GetComponent<UIWidgetSizeAni>().InversTweening(2f);
        PopUpPurchaseFail.transform.Find("frame1").Find("title").GetComponent<UIAlphaAni>().InversTweening(1.8f, null);
    }

    /// <summary>
    /// Shows a plain text toast that fades and hides itself after 2.2 seconds. Any open
    /// purchase-fail popup is closed first so they never overlap.
    /// </summary>
    public void SetPopUpMessageConfirm(string _message)
    {
        if (PopUpPurchaseFail.activeSelf)
        {
            PopUpPurchaseFail.SetActive(false);
        }
        if (PopUpMessageConfirm.activeSelf)
        {
            PopUpMessageConfirm.SetActive(false);
        }

        GameSound.inst.PopupWindow();

        // The text is set directly, with no localization key, so callers pass text that is already
        // localized.
        PopUpMessageConfirm.transform.Find("frame1").Find("title").GetComponent<UILabel>().text = _message;
        PopUpMessageConfirm.SetActive(true);

        EventDelegate ed = new EventDelegate(() =>
        {
            PopUpMessageConfirm.SetActive(false);
        });
        PopUpMessageConfirm.transform.Find("frame1").GetComponent<UIAlphaAni>().InversTweening(2.2f, ed);
        PopUpMessageConfirm.transform.Find("frame1").GetComponent<UIWidgetSizeAni>().InversTweening(2f);
    }

    //PopUp은 설정된 값으로 보여주기만 한다.
    public void SetPopUpConfirmItemCount(ShopListBoxTemplet _ItemBox, int _iCount)
    {
        // Returns without showing anything when the box's button event is not flagged to execute.
        if (!_ItemBox.buttonEventExecute)
        {
            // 해당 케이스가 발생했다면 PopUpMassageCommon이 실행되었어야함.
            return;
        }

        GameSound.inst.PopupWindow();

        PopUpConfirmItemCount.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
        // Only SPECIAL1 boxes fill the image and text. Other types show the popup with whatever
        // content it last had. Example: a title "Gem" and count 3 give "Gem 3".
        switch (_ItemBox.type)
        {
            case ShopListBoxTemplet.TempletType.SPECIAL1:
                PopUpConfirmItemCount.transform.Find("frame1").Find("img").GetComponent<UISprite>().spriteName
                    = _ItemBox.speci1Info.frame1IconImg;
                PopUpConfirmItemCount.transform.Find("frame1").Find("explain1").GetComponent<UILabel>().text
                   = _ItemBox.transform.Find("frame1").Find("title").GetComponent<UILabel>().text + " " + _iCount.ToString();
                break;
            default:
                break;
        }

        PopUpConfirmItemCount.SetActive(true);
    }

    public void SetPopUpAdver(ShopListBoxTemplet _ItemBox)
    {
        // The same early return as SetPopUpConfirmItemCount.
        if (!_ItemBox.buttonEventExecute)
        {
            // 해당 케이스가 발생했다면 PopUpMassageCommon이 실행되었어야함.
            return;
        }

        GameSound.inst.PopupWindow();

        switch (_ItemBox.type)
        {
            case ShopListBoxTemplet.TempletType.SHOP:
                PopUpAdver.transform.Find("frame1").Find("img").GetComponent<UISprite>().spriteName
                    = _ItemBox.shopInfo.frame1IconImg;
                // All three labels are re-localized before the count is appended, so reopening
                // does not pile up counts. Example: a count of 3 makes explain1 its localized text
                // followed by " 3".
                PopUpAdver.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
                PopUpAdver.transform.Find("frame1").Find("explain1").GetComponent<UILocalize>().OnLocalize();
                PopUpAdver.transform.Find("frame1").Find("explain2").GetComponent<UILocalize>().OnLocalize(); ;
                PopUpAdver.transform.Find("frame1").Find("explain1").GetComponent<UILabel>().text =
                    PopUpAdver.transform.Find("frame1").Find("explain1").GetComponent<UILabel>().text +
                    " " + gameData.diaDt.freeDiaCount.ToString();
                Debug.Log("FreeDia : " + (PopUpAdver.transform.Find("frame1").Find("explain1").GetComponent<UILabel>().text +
                    " " + gameData.diaDt.freeDiaCount.ToString()));
                break;
            default:
                break;
        }

        PopUpAdver.SetActive(true);
    }

    /// <summary>
    /// Fills the unlock popup with the weapon's stats and sets that weapon's unlock flag. Both
    /// happen only for NORMAL boxes; other box types show the popup unchanged.
    /// </summary>
    public void SetPopUpUnLock(ShopListBoxTemplet _ItemBox, Weapon.WeaponType _type)
    {
        GameSound.inst.PopupWindow();

        switch (_ItemBox.type)
        {
            case ShopListBoxTemplet.TempletType.NORMAL:
                PopUpUnlock.transform.Find("frame1").Find("title").GetComponent<UILocalize>().key = _ItemBox.norInfo.frame1Title;
                PopUpUnlock.transform.Find("frame1").Find("title").GetComponent<UILocalize>().OnLocalize();
                PopUpUnlock.transform.Find("frame1").Find("img").GetComponent<UISprite>().spriteName = _ItemBox.norInfo.frame1IconImg;
                PopUpUnlock.transform.Find("frame1").Find("explain1").Find("img").GetComponent<UISprite>().spriteName = _ItemBox.norInfo.explain1Img;
                PopUpUnlock.transform.Find("frame1").Find("explain2").Find("img").GetComponent<UISprite>().spriteName = _ItemBox.norInfo.explain2Img;
                PopUpUnlock.transform.Find("frame1").Find("explain3").Find("img").GetComponent<UISprite>().spriteName = _ItemBox.norInfo.explain3Img;
                switch (_type)
                {
                    case Weapon.WeaponType.MACHINEGUN:
                        // Each stat is appended with {0:N}, which uses group separators and two
                        // decimals for the current culture. Example: 1234.5 becomes "1,234.50" in
                        // en-US.
                        PopUpUnlock.transform.Find("frame1").Find("explain1").Find("title").GetComponent<UILabel>().text =
                       string.Format(_ItemBox.norInfo.explain1Text + "{0:N}", gameData.userData.dmgWeaponMachine);
                        PopUpUnlock.transform.Find("frame1").Find("explain2").Find("title").GetComponent<UILabel>().text =
                            string.Format(_ItemBox.norInfo.explain2Text + "{0:N}", gameData.userData.machineDurTime);
                        PopUpUnlock.transform.Find("frame1").Find("explain3").Find("title").GetComponent<UILabel>().text =
                             string.Format(_ItemBox.norInfo.explain3Text + "{0:N}", gameData.userData.machineShotPerSecond);

                        // Bitwise OR sets only this weapon's flag, so unlocking the same weapon
                        // twice changes nothing.
                        gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Machine;
                        break;
                    case Weapon.WeaponType.ROCKET:
                        PopUpUnlock.transform.Find("frame1").Find("explain1").Find("title").GetComponent<UILabel>().text =
                            string.Format(_ItemBox.norInfo.explain1Text + "{0:N}", gameData.userData.dmgWeaponRocket);
                        PopUpUnlock.transform.Find("frame1").Find("explain2").Find("title").GetComponent<UILabel>().text =
                           string.Format(_ItemBox.norInfo.explain2Text + "{0:N}", gameConfig.weapon.rocket.totalShootTime);
                        PopUpUnlock.transform.Find("frame1").Find("explain3").Find("title").GetComponent<UILabel>().text =
                             string.Format(_ItemBox.norInfo.explain3Text + "{0:N}", (gameData.userData.rocketTotleCount / gameConfig.weapon.rocket.totalShootTime));

                        gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Rocket;
                        break;
                    case Weapon.WeaponType.LAZER:
                        PopUpUnlock.transform.Find("frame1").Find("explain1").Find("title").GetComponent<UILabel>().text =
                            string.Format(_ItemBox.norInfo.explain1Text + "{0:N}", gameData.userData.dmgWeaponLazer);
                        PopUpUnlock.transform.Find("frame1").Find("explain2").Find("title").GetComponent<UILabel>().text =
                      string.Format(_ItemBox.norInfo.explain2Text + "{0:N}", gameData.userData.lazerDurTime);
                        PopUpUnlock.transform.Find("frame1").Find("explain3").Find("title").GetComponent<UILabel>().text =
                             string.Format(_ItemBox.norInfo.explain3Text + "{0:N}", gameData.userData.lazerShotPerSecond);

                        gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Lazer;
                        break;
                }
                break;
            default:
                break;
        }

        PopUpUnlock.SetActive(true);
    }

    // 전면광고
    public void ShowRectAD_Popup(bool _b)
    {
        UI_Shop p_ui_shop;
        if (ShowRectAD == null)
        {
            p_ui_shop = (gameGlobal.gameUI as AppMainUI_Breaker2_NGUI).shopScript;
            ShowRectAD = Instantiate(tem_ShowRectAD, p_ui_shop.transform) as GameObject;
        }

        // Closing hides the ad, then clears the static field before destroying the object.
        // CheckAnotherPopUpActive and the next call then see null instead of a destroyed object.
        EventDelegate ed = new EventDelegate(() =>
        {
            AD_Handler_for_BRK.inst.hideRectAD();
            GameObject temp_Go = ShowRectAD;
            ShowRectAD = null;
            Destroy(temp_Go);

        });
        // The close delegate is added to both the background and the close button of the current
        // instance.
        ShowRectAD.transform.Find("BTN_bkg").GetComponent<UIButton>().onClick.Add(ed);
        ShowRectAD.transform.Find("BTN_close").GetComponent<UIButton>().onClick.Add(ed);
        GameSound.inst.PopupWindow();

        // The ad is shown before the overlay becomes active.
        AD_Handler_for_BRK.inst.showRectAD();
        ShowRectAD.SetActive(true);
    }
}

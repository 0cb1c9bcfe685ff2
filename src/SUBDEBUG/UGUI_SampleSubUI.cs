/*
 * Debug sub-panel that binds toggles, buttons, sliders and two BGM toggle groups to gameConfig
 * options, saved gameData and the GameSound manager. initUI initializes each control only when its
 * GameObject is active, passing callbacks that write into gameConfig.opt, gameConfig.ugui_Debug or
 * gameData. Button handlers change saved data and then call uiReact.renewalShopInfo, so the shop
 * view shows the new values. applyConfigData replays the stored show-FPS and player-info flags
 * onto their labels. BGM toggles are selected once GameSound.inst exists, and changes are sent
 * back by parsing the selected toggle's name into an index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SUBDEBUG
{
	public class UGUI_SampleSubUI : SubUIBase
	{
		[Header("UI Object")]
		public	UGUI_MoveSelf	debugPanelMover		= null;
		public	Text			uioShowFPS			= null;	// UI - Show FPS
		public	Text			uioDebugInfo		= null;	// UI - DebugInfo		
		[Header("UI Component")]
		public	UGUI_ToggleOptionControl	tglShowFPS		= null;	// UI - Show FPS
		public	UGUI_ToggleOptionControl	tglDebugInfo	= null;	// UI - DebugInfo
		public	UGUI_ToggleOptionControl	tglisStageSet	= null;	// UI - isStageSet

		public	UGUI_ButtonControl			btnResetItemLevel    = null;	// UI - ResetItemLevel
		public	UGUI_ButtonControl			btnResetUpgradeLevel = null;    // UI - ResetUpgradeLevel
		public	UGUI_ButtonControl			btnResetCoin		 = null;    // UI - ResetCoin
		public	UGUI_ButtonControl			btnItemLevelUp       = null;    // UI - ItemLevelUp
		public	UGUI_ButtonControl			btnUpgradeLevelUp    = null;    // UI - UpgradeLevelUp
		public	UGUI_ButtonControl			btnGetCoin           = null;    // UI - GetCoin
		public	UGUI_ButtonControl			btnGetDia            = null;    // UI - GetDia
		public	UGUI_ButtonControl			btnUnLockMachin		 = null;    // UI - UnLockMachin
		public	UGUI_ButtonControl			btnUnLockRocket		 = null;    // UI - UnLockRocket
		public	UGUI_ButtonControl			btnUnLockLazer		 = null;    // UI - UnLockLazer

		public	UGUI_SlideControll			sliderBallMoveSpeed	= null; // UI - BallMoveSpeed
		public	UGUI_SlideControll			sliderBallAccelSpeed= null; // UI - BallAccelSpeed
		public	UGUI_SlideControll			sliderStageSet		= null; // UI - sliderStageSet

		public	ToggleGroup					tglgrp_GameBgmSelect = null;	// UI - GameBGM
		public	ToggleGroup					tglgrp_ShopBgmSelect = null;    // UI - ShopBGM





		protected override void Start()
		{
			base.Start();
		}

		public override void onActiveDebugMainPanel(bool active_)
		{
			base.onActiveDebugMainPanel(active_);
		}

		protected override void	initUI()
		{
		#region 체크박스 초기화 & 이벤트 연결
			// Every control below is guarded by activeSelf, so a control disabled in the scene is
			// never initialized and its callback never hooked. Each control field must still be
			// assigned, because it is dereferenced for the check.
			if (tglShowFPS.gameObject.activeSelf) {
				// The toggle is given the saved option. Its callback also receives a restart flag,
				// which every handler here ignores.
				tglShowFPS.init (
					gameConfig.opt.showFPS,
					( value_,isNeedRestart_ ) => {
						valueChanged_showFPS( value_,isNeedRestart_ );
					},
					null
				);
			}
			if (tglDebugInfo.gameObject.activeSelf) {
				tglDebugInfo.init (
					gameConfig.opt.showPlayerInfo,
					( value_,isNeedRestart_ ) => {
						valueChanged_showPlayerInfo( value_,isNeedRestart_ );
					},
					null
				);
			}
			if (tglisStageSet.gameObject.activeSelf) {
				tglisStageSet.init (
					gameConfig.opt.isStartStageSet,
					( value_,isNeedRestart_ ) => {
						valueChanged_isStartStage( value_,isNeedRestart_ );
					},
					null
				);
			}
		#endregion

		#region 버튼 초기화 & 이벤트 연결
			if (btnResetItemLevel.gameObject.activeSelf) {
				btnResetItemLevel.init( () => {
					onClick_ResetItem();
				});
			}
			if (btnResetUpgradeLevel.gameObject.activeSelf) {
				btnResetUpgradeLevel.init( () => {
					onClick_ResetUpgrade();
				});
			}
			if (btnResetCoin.gameObject.activeSelf) {
				btnResetCoin.init( () => {
					onClick_ResetCoin();
				});
			}
			
			if (btnItemLevelUp.gameObject.activeSelf) {
				btnItemLevelUp.init( () => {
					onClick_ItemLevelUp();
				});
			}
			if (btnUpgradeLevelUp.gameObject.activeSelf) {
				btnUpgradeLevelUp.init( () => {
					onClick_UpgradeLevelUp();
				});
			}
			
			if (btnGetCoin.gameObject.activeSelf) {
				btnGetCoin.init( () => {
					onClick_AddCoin();
				});
			}
			if (btnGetDia.gameObject.activeSelf) {
				btnGetDia.init( () => {
					onClick_AddDia();
				});
			}
			if (btnUnLockMachin.gameObject.activeSelf) {
				btnUnLockMachin.init( () => {
					// All three unlock buttons share one handler and differ only in the item type
					// they pass.
					onClick_UnLcokItem(Item.ItemType.MACHINEGUN);
				});
			}
			if (btnUnLockRocket.gameObject.activeSelf) {
				btnUnLockRocket.init( () => {
					onClick_UnLcokItem(Item.ItemType.ROCKET);
				});
			}
			if (btnUnLockLazer.gameObject.activeSelf) {
				btnUnLockLazer.init( () => {
					onClick_UnLcokItem(Item.ItemType.RAZER);
				});
			}
		#endregion
		#region 슬라이드 초기화 & 이벤트 연결
			// Slider callbacks take no value; the handlers read the slider's current value
			// themselves.
			if( sliderBallMoveSpeed.gameObject.activeSelf ) sliderBallMoveSpeed.init( () => {
				onBallMoveSpeedValueChange();
			});
			if( sliderBallAccelSpeed.gameObject.activeSelf ) sliderBallAccelSpeed.init( () => {
				onBallAccelSpeedValueChange();
			});
			if( sliderStageSet.gameObject.activeSelf ) sliderStageSet.init( () => {
				onStageValueChange();
			});
			
			// BGM toggle selection is set up last and defers itself until the sound manager
			// exists.
			onToggle_Setup();
		#endregion

			Debug.Log("[SubUI][GameConfig] UI inited");
		}
		
		
		/// <summary>
		/// Passes false as the restart flag. Because the handlers both store the flag and show or
		/// hide the label, this makes the labels match the saved config.
		/// </summary>
		protected override void	applyConfigData()
		{
		//  인게임 UI
			valueChanged_showFPS(gameConfig.opt.showFPS,false);
			valueChanged_showPlayerInfo(gameConfig.opt.showPlayerInfo,false);

		}
		
		
		#region 체크박스
		/// <summary>
		/// Storing the option and toggling the FPS text together keeps the saved flag and the
		/// label's visibility in step.
		/// </summary>
		private void valueChanged_showFPS( bool value_, bool needRestart_ )
		{
			gameConfig.opt.showFPS = value_;
			uioShowFPS.gameObject.SetActive( value_ );
		}
		private void valueChanged_showPlayerInfo( bool value_, bool needRestart_ )
		{
			gameConfig.opt.showPlayerInfo = value_;
			uioDebugInfo.gameObject.SetActive( value_ );
		}
		/// <summary>
		/// Only stores the flag; nothing on screen changes here.
		/// </summary>
		private void valueChanged_isStartStage( bool value_, bool needRestart_ )
		{
			gameConfig.opt.isStartStageSet = value_;
		}
		#endregion

		#region Reset & Up 버튼
		public  void    onClick_ResetItem()
		{
			gameData.playerLeveldt.ItemLevelReset();

			uiReact.renewalShopInfo();
		}
		
		public  void    onClick_ResetUpgrade()
		{
			gameData.playerLeveldt.UpgradeReset();

			uiReact.renewalShopInfo();
		}
		
		public  void    onClick_ResetCoin()
		{
			gameData.coinDt.CoinReset();
            uiReact.renewalShopInfo();
		}
		
		/// <summary>
		/// Raises each weapon level by 10. It then stores, as strings, the three reinforce costs
		/// that UI_Shop computes after the level change, and redraws the shop.
		/// </summary>
		public  void    onClick_ItemLevelUp()
		{
			gameData.playerLeveldt.addRocketLevel( 10 );
			gameData.playerLeveldt.addMachineLevel( 10 );
			gameData.playerLeveldt.addLazerLevel( 10 );

			gameData.coinDt.rocketReinforceCost		= UI_Shop.ResizeRocketReinforceCost().ToString();
			gameData.coinDt.machineReinforceCost	= UI_Shop.ResizeMachineReinforceCost().ToString();
			gameData.coinDt.lazerReinforceCost		= UI_Shop.ResizeLazerReinforceCost().ToString();

			uiReact.renewalShopInfo();
		}
		
		/// <summary>
		/// Same pattern as the item level-up, applied to ball damage, bar scale and minigun levels
		/// and their costs.
		/// </summary>
		public  void    onClick_UpgradeLevelUp() 
		{
			gameData.playerLeveldt.addBallDmgLevel( 10 );
			gameData.playerLeveldt.addBarScaleLevel( 10 );
			gameData.playerLeveldt.addMinigunLevel( 10 );

			gameData.coinDt.ballReinforceCost		= UI_Shop.ResizeBallReinforceCost().ToString();
			gameData.coinDt.BarReinforceCost		= UI_Shop.ResizeBarReinforceCost().ToString();
			gameData.coinDt.miniGunReinforceCost	= UI_Shop.ResizeMiniGunReinforceCost().ToString();

			uiReact.renewalShopInfo();
		}

		public	void	onClick_AddCoin()
		{
			gameData.coinDt.AddCoin(1000000);

			uiReact.renewalShopInfo();
		}
		
		public	void	onClick_AddDia()
		{
			gameData.diaDt.AddDia(100,0);

			uiReact.renewalShopInfo();
		}
		
		/// <summary>
		/// Sets the matching ItemUnLock bit with OR, so unlocks already set are kept and a repeated
		/// press changes nothing. A type with no case only refreshes the shop.
		/// </summary>
		public	void	onClick_UnLcokItem(Item.ItemType _type)
		{
			switch( _type )
			{
			case Item.ItemType.MACHINEGUN:
				gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Machine;
				break;
			case Item.ItemType.ROCKET:
				gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Rocket;
				break;
			case Item.ItemType.RAZER:
				gameData.userData.itemUnLock |= gameData.UserData.ItemUnLock.Lazer;
				break;
			}

			uiReact.renewalShopInfo();
		}
		#endregion

		#region 슬라이드
		public	void	onBallMoveSpeedValueChange()
		{
			gameConfig.ugui_Debug.ballMoveSpeed = sliderBallMoveSpeed.value;
		}
		
		public	void	onBallAccelSpeedValueChange()
		{
			gameConfig.ugui_Debug.ballAccelSpeed = sliderBallAccelSpeed.value;
		}
		
		/// <summary>
		/// Rounds the slider to a whole stage, shows it on the child text named textNum and makes
		/// it the current stage. For example, 3.6 gives 4, and 2.5 gives 2 because Mathf.RoundToInt
		/// rounds halves to even.
		/// </summary>
		public	void	onStageValueChange()
		{
			gameConfig.ugui_Debug.stageValue = Mathf.RoundToInt(sliderStageSet.value);
			
			sliderStageSet.transform.Find( "textNum" ).GetComponent<Text>().text = gameConfig.ugui_Debug.stageValue.ToString();

			gameData.userData.curStage = gameConfig.ugui_Debug.stageValue;
		}
		#endregion

		#region Toggle BGM
		/// <summary>
		/// For each group, hands AppTools a condition that holds once GameSound.inst is set and a
		/// callback that turns on the child named toggle_ plus the current index; index 2 selects
		/// toggle_2. If no child has that name, nothing is selected. rtf is shared, but each
		/// callback assigns it before use.
		/// </summary>
		public	void	onToggle_Setup()
		{	// 게임BGM SOUND INDEX에 대한 TOGGLE SELECT   
			RectTransform rtf = null;
			string game_bgm_name = string.Empty;
			AppTools.conditionSatisfactionThenCallback(this, () => {
				if(GameSound.inst!=null){ return true; }
				return false;
			}, () => {
				game_bgm_name = "toggle_" + GameSound.inst.gameBgmIndex;
				rtf  = tglgrp_GameBgmSelect.GetComponent<RectTransform> ();

				Transform tfm = rtf.Find( game_bgm_name);
				if( tfm ) { 
					Toggle tgl = tfm.GetComponent<Toggle>();
					// Setting isOn through the property raises the toggle's onValueChanged when
					// the value actually changes.
					tgl.isOn = true;
				}
			});


			string menu_bgm_name = string.Empty;
			AppTools.conditionSatisfactionThenCallback(this, () => {
				if(GameSound.inst!=null){ return true; }
				return false;
			}, () => {
				menu_bgm_name = "toggle_" + GameSound.inst.shopBgmIndex;    
				rtf  = tglgrp_ShopBgmSelect.GetComponent<RectTransform> ();
				Transform tfm = rtf.Find(menu_bgm_name);
				if(tfm){
					Toggle tgl = tfm.GetComponent<Toggle>();
					tgl.isOn = true;
				}
			});


		}
		
		/// <summary>
		/// Scans the group's children in order and acts on the first toggle that is on. The b_
		/// argument is ignored, so the result comes from the group's state rather than from the
		/// toggle that fired.
		/// </summary>
		public	void	onToggleChanged_ofGameBGM( bool b_ )
		{
			RectTransform rtf  = tglgrp_GameBgmSelect.GetComponent<RectTransform> ();
			for (int i = 0; i < rtf.childCount; i++){
				RectTransform rtfn = rtf.GetChild(i).GetComponent<RectTransform>();
				Toggle tgl = rtfn.GetComponent<Toggle>();
				
				if (tgl.isOn){ // change
					// The index is the text after the first underscore, so toggle_3 gives 3. This
					// relies on the toggle_ naming used in onToggle_Setup; a non-numeric suffix
					// makes Convert.ToInt32 throw FormatException.
					int bgmindex = System.Convert.ToInt32 (tgl.gameObject.name.Substring (tgl.gameObject.name.IndexOf ("_") + 1));
					GameSound.inst.gameBgmIndex = bgmindex;
					GameSound.inst.changeBGMType ();
					break;
				}
			}
		}
		
		/// <summary>
		/// Same scan as the game BGM handler, but stores shopBgmIndex; both then call
		/// changeBGMType.
		/// </summary>
		public	void	onToggleChanged_ofShopBGM( bool b_ )
		{
			RectTransform rtf  = tglgrp_ShopBgmSelect.GetComponent<RectTransform> ();
			for (int i = 0; i < rtf.childCount; i++){
				RectTransform rtfn = rtf.GetChild(i).GetComponent<RectTransform>();
				Toggle tgl = rtfn.GetComponent<Toggle>();
				
				if (tgl.isOn){ // change
					int bgmindex = System.Convert.ToInt32 (tgl.gameObject.name.Substring (tgl.gameObject.name.IndexOf ("_") + 1));
					
					GameSound.inst.shopBgmIndex = bgmindex;
					GameSound.inst.changeBGMType ();
					break;
				}
			}
		}
		#endregion
	}
}

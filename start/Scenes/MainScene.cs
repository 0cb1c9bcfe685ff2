// Host scene written as code (Unity's scene files are not rebuilt): "main", the scene the host loads first. It holds the
// objects, components and inspector wiring the scripts in src/ read, created in the order their Awake/OnEnable rely on.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SUBDEBUG;

public static class MainScene
{
	const int Slots = 3;	// inventory slots: InvenTory.m_iSlot and UIInvenTory.m_Slots

	public static void Build()
	{
		// First: AppMain's Awake loads the save and the config that later Awakes and Starts read.
		AppMain_Breaker2 app = Go("AppMain").AddComponent<AppMain_Breaker2>();
		Go("GameSound").AddComponent<GameSound>();
		DebugCanvas();

		Camera cam = Go("Main Camera").AddComponent<Camera>();
		cam.tag = gameGlobal.Tag_MainCamera;
		cam.orthographic = true;
		cam.orthographicSize = gameConfig.gen.resoulutionHeight / gameConfig.gen.pixelsPerUnit * 0.5f;	// 1136 px at 100 px a unit
		cam.transform.position = new Vector3(0f, 0f, -10f);

		GameRes res = Go("GameRes").AddComponent<GameRes>();
		res.mainCam = cam;
		res.ScenesParent = Go("Stages").transform;
		GamePrefabs(res);

		// StageManager wakes before UI Root: its NextStage must run first on gF.nextStage, so the stage notation
		// (which listens from its Awake) shows the new stage.
		StageManager stages = Go("StageManager").AddComponent<StageManager>();
		stages.delayTime = 0.3f;
		stages.finishTime = 1f;
		stages.intervalSize = 2.5f;	// the next stage ends at intervalSize = StageScaleUpRate
		stages.viewStageCount = 3;
		stages.backGroundStopRate = 0.8f;
		stages.startsSpeed = 30f;

		AppMainUI_Breaker2_NGUI ui = UI();

		// Balls update before blocks (the script order): a ball passes through only when its damage is at least the
		// block's life before this hit, so the balls must read it before BlocksManager takes the hit off.
		BallsManager balls = Go("BallsManager").AddComponent<BallsManager>();
		balls.isBoundaryColliDegreeLimit = true;
		balls.fLimitDegree = 0.2f;
		balls.fConvertRanMinDegree = 0.3f;
		balls.fConvertRanMaxDegree = 0.6f;
		Go("BlocksManager").AddComponent<BlocksManager>();
		WeaponManager weapons = Go("WeaponManager").AddComponent<WeaponManager>();
		weapons.Roc_waitThenLookTargetTime = 0.3f;
		weapons.Roc_FirstforcePower = 5f;
		weapons.Roc_forcePower = 20f;
		weapons.Roc_degreePower = 2f;
		weapons.Roc_useFXtrail = true;
		weapons.Roc_FXtrailTime = 0.05f;
		weapons.Canon_prefab = Canon();
		KeyManager keys = Go("KeyManager").AddComponent<KeyManager>();
		// Touches inside this box are not the bar's; it lies off screen: the host's clicks reach the buttons without touches.
		keys.maskingCollider = Add<BoxCollider2D>("MaskingArea", keys.transform);
		keys.maskingCollider.transform.position = new Vector3(0f, -30f, 0f);
		keys.maskingCollider.size = Vector2.zero;
		Go("EffectControll").AddComponent<EffectControll>().standardPerShakeTime = 0.05f;
		PopUps(Go("PopUpManager").AddComponent<PopUpManager>());

		B2_30Mod_Main mode = Go("B2_30Mod_Main").AddComponent<B2_30Mod_Main>();
		mode.stageMaker = mode.gameObject.AddComponent<B2_30Mod_StageMaker>();
		mode.stageInfo = mode.gameObject.AddComponent<B2_30Mod_StageInfo>();

		// The bar comes after UI Root (Awake reads stageUi's UIInvenTory) and KeyManager (OnEnable adds its touch handlers).
		GameObject bar = Go("Player_Bar");
		bar.tag = gameGlobal.Tag_Player;
		bar.transform.position = gameConfig.player.InitPlayerPosition;
		BoxCollider2D barBox = bar.AddComponent<BoxCollider2D>();
		barBox.size = new Vector2(2.2f, 0.4f);
		barBox.isTrigger = true;
		SpriteRenderer barLook = Add<SpriteRenderer>("Sprite", bar.transform);
		barLook.size = new Vector2(6.55f, 1.2f);	// Player_Bar.Init opens its width to 6.55: the scale fits that to the box
		barLook.transform.localScale = Vector3.one * (2.2f / 6.55f);
		bar.AddComponent<InvenTory>().m_iSlot = Slots;
		bar.AddComponent<Player_Bar>();

		BallBody<MainBall>(Go("MainBall"), "Main_Ball");	// after BallsManager, whose Awake takes the ball in

		TitleObjectHandler title = Go("TitleObjects").AddComponent<TitleObjectHandler>();
		title.titleObjects = new[] { Add<SpriteRenderer>("Logo", title.transform).gameObject };
		app.titleObjectHandler = title;
		app.m_BackGrounds = new[] { Go("ShopBackground", null, false) };	// [backGroundType.SHOP]

		Go("WebView").AddComponent<WebView>().URL_glientCenter = "https://www.example.com/help";
		Go("WebProtocol").AddComponent<WebProtocol>();
		Go("InAppPurhaser").AddComponent<InAppPurhaser>();
	}

	// ---- GameRes: the pooled prefabs and the sprite effects ----
	static void GamePrefabs(GameRes res)
	{
		res.PL_SBall = Pooled(BallBody<SubBall>(Engine.Prefab("PL_SBall"), "Sub_Ball").gameObject);
		res.IT_Machinegun = ItemAsset("IT_Machinegun", Item.ItemType.MACHINEGUN, "icon_machinegun");
		res.IT_Rocket = ItemAsset("IT_Rocket", Item.ItemType.ROCKET, "icon_rocket");
		res.IT_Razer = ItemAsset("IT_Razer", Item.ItemType.RAZER, "icon_lazer");
		res.WP_Minigun = Pooled(BulletAsset("WP_Minigun", "WP_Minigun", Weapon.WeaponType.MINIGUN));
		res.WP_Machinegun = Pooled(BulletAsset("WP_Machinegun", "WP_MachineGun", Weapon.WeaponType.MACHINEGUN));
		res.WP_Rocket = Pooled(WeaponAsset<Rocket>("WP_Rocket", "WP_Rocket", new Vector2(0.2f, 0.5f)).gameObject);
		Lazer lazer = WeaponAsset<Lazer>("WP_LaserBeam", "WP_Lazer", new Vector2(0.5f, 0.3f));
		lazer.charge = Anim("charge", lazer.transform, 10, false).gameObject;
		lazer.beam = Anim("beam", lazer.transform, 10, false).gameObject;
		lazer.beamFX = Add<SpriteRenderer>("beamFX", lazer.transform).gameObject;
		lazer.beamFX_plusYsize = 0.5f;
		lazer.chargePoint = 0.7f;
		res.WP_LaserBeam = Pooled(lazer.gameObject);

		// Fx_Particle[i] as the code indexes them; the pool returns them after 2 s, except the rocket's flare (6) and
		// the acceleration trail (7), which their code returns.
		string[] fx = { "FX_Hit", "FX_BlockBreak", "FX_BarTouch", "FX_RocketTrail", "FX_RocketHit", "FX_LazerHit", "FX_RocketFlare", "FX_Accel" };
		res.Fx_Particle = new GameObject[fx.Length];
		for (int i = 0; i < fx.Length; i++)
		{
			res.Fx_Particle[i] = Engine.Prefab(fx[i]);
			res.Fx_Particle[i].AddComponent<SpriteRenderer>();
		}
		Pooled(res.Fx_Particle[6]);
		Pooled(res.Fx_Particle[7]);

		// One child a Ef_ParticlePool.EFFECT_TYPE5 value, in that order; each shows itself while it plays.
		res.EffectParent = Go("EffectParent", res.transform);
		for (int i = 0; i < (int)Ef_ParticlePool.EFFECT_TYPE5.END; i++)
		{
			string name = ((Ef_ParticlePool.EFFECT_TYPE5)i).ToString();
			Add<SpriteRenderer>(name, res.EffectParent.transform, false).gameObject.AddComponent<Ef_Sprite>().frames = Frames(name, 8);
		}
	}

	// A moving trigger: a Rigidbody2D (no gravity in the stand-in) and a trigger collider, as the trigger callbacks need.
	static C Body<C>(GameObject go, string tag) where C : Collider2D
	{
		go.tag = tag;
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Rigidbody2D>();
		C col = go.AddComponent<C>();
		col.isTrigger = true;
		return col;
	}

	static T BallBody<T>(GameObject go, string tag) where T : Ball
	{
		// Radius 1.6 (a 320 px ball): the ball's radius stays above one physics step of travel, so the trigger
		// with the bar comes while the ball's centre is still above the bar's top edge, which the bounce reads.
		Body<CircleCollider2D>(go, tag).radius = 1.6f;
		go.transform.localScale = gameConfig.ball.standardScale;
		go.AddComponent<Ball_physics>();
		return go.AddComponent<T>();
	}

	static GameObject ItemAsset(string name, Item.ItemType type, string icon)
	{
		GameObject go = Engine.Prefab(name);
		Body<BoxCollider2D>(go, gameGlobal.Tag_Item).size = new Vector2(0.5f, 0.5f);
		Engine.SetField(go.AddComponent<Item>(), "m_ItemInfo", new Item.ItemInfo { m_Type = type, m_IconName = icon });
		return Pooled(go);
	}

	static W WeaponAsset<W>(string name, string tag, Vector2 size) where W : Weapon
	{
		GameObject go = Engine.Prefab(name);
		Body<BoxCollider2D>(go, tag).size = size;
		return go.AddComponent<W>();
	}

	static GameObject BulletAsset(string name, string tag, Weapon.WeaponType type)
	{
		Bullet b = WeaponAsset<Bullet>(name, tag, new Vector2(0.1f, 0.3f));
		Engine.SetField(b, "m_WpInfo", new Weapon.WeaponInfo { m_Type = type });	// the inspector's type, kept by Awake
		return b.gameObject;
	}

	// The ultimate canon (WeaponManager instantiates it): a beam box over the whole stage, on from colliStartIndex.
	static GameObject Canon()
	{
		UltimateCanon canon = WeaponAsset<UltimateCanon>("WP_UltimateCanon", gameGlobal.Tag_Untagged, new Vector2(gameConfig.stage.wholeStageSizeX, 12f));
		canon.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 6f);
		canon.canon = Anim("canon", canon.transform, 20, true).gameObject;
		canon.colliStartIndex = 5;
		canon.colliEndIndex = 15;
		canon.repeatSectionStart = 8;
		canon.repeatSectionEnd = 14;
		return canon.gameObject;
	}

	// Objects the code hands back to the pool itself: no timed return.
	static GameObject Pooled(GameObject go)
	{
		go.AddComponent<DeactivateSelf4Pool>().deactivateTime = 0f;
		return go;
	}

	// A sprite animation the weapon starts; autoPlay, since its first Play comes before Start (which else stops it).
	static Mibenia2DSpriteAnimation Anim(string name, Transform parent, int frames, bool active)
	{
		Mibenia2DSpriteAnimation a = Add<SpriteRenderer>(name, parent, active).gameObject.AddComponent<Mibenia2DSpriteAnimation>();
		a.frames = Frames(name, frames);
		a.autoPlay = true;
		return a;
	}

	static Sprite[] Frames(string name, int count)
	{
		Sprite[] s = new Sprite[count];
		for (int i = 0; i < count; i++) s[i] = SceneKit.Spr(name + "_" + i, 64, 64);
		return s;
	}

	// ---- NGUI: "UI Root" with AppMainUI_Breaker2_NGUI; the shop screen comes from the Shop scene ----
	static AppMainUI_Breaker2_NGUI UI()
	{
		GameObject root = Go("UI Root");
		AppMainUI_Breaker2_NGUI ui = root.AddComponent<AppMainUI_Breaker2_NGUI>();
		Transform r = root.transform;
		ui.defaultFont = FontAsset("font_default");
		ui.font_kr = FontAsset("font_kr");
		ui.font_jp = FontAsset("font_jp");
		ui.font_other = FontAsset("font_other");

		// Title: a tap on the start button passes the title once loading is done.
		ui.startMenu = Go("StartMenu", r);
		UI_StartMenu menu = ui.startMenu.AddComponent<UI_StartMenu>();
		menu.m_ChallengeMission = Go("ChallengeMission", menu.transform);
		Add<UILabel>("text", menu.m_ChallengeMission.transform);
		ui.btnGameStart = Btn("BTN_GameStart", menu.transform, ui.onClick_passTitle);
		ui.centerMenu = Go("CenterMenu", r);

		// In-game HUD; it stays active: AppMainUI's OnEnable and Player_Bar's Awake look up its UITimer and UIInvenTory.
		ui.stageUi = Go("Stage", r);
		Transform st = ui.stageUi.transform;
		ui.timer = Add<UITimer>("Timer", st);
		ui.timer.m_Label_TimeValue = ui.timer.gameObject.AddComponent<UILabel>();
		ui.score = Add<UIScore>("Score", st);
		ui.score.m_Label_ScoreValue = ui.score.gameObject.AddComponent<UILabel>();
		Inventory(st);
		UIStageNotation note = Add<UIStageNotation>("StageNotation", st);
		note.stageNotation = note.gameObject.AddComponent<UILabel>();
		Fade(note.gameObject, 0.3f);
		note.stageTime = 1f;
		// The stage progress bar: the bar's authored width is its full length, its left end at x -200; markers 0..5.
		UIProgress progress = Add<UIProgress>("Progress", st);
		UISprite reach = Add<UISprite>("ReachBar", progress.transform);
		reach.width = 400;
		reach.transform.localPosition = new Vector3(-200f, 0f, 0f);
		progress.m_reachBar = reach.gameObject;
		progress.m_reachEffect = Go("ReachEffect", progress.transform);
		progress.m_section = new GameObject[6];
		for (int i = 0; i < progress.m_section.Length; i++) progress.m_section[i] = Go("Section_" + i, progress.transform, false);
		SecMinus minus = Add<SecMinus>("SecMinus", st);
		minus.m_fMinusTime = gameConfig.rules_30Mod.penaltyTime;
		minus.m_Label = Add<UILabel>("Label", minus.transform);
		Fade(minus.m_Label.gameObject, 0.3f);
		minus.m_Label.gameObject.AddComponent<TweenPosition>();
		Last5SecNotify_NGUI last5 = Add<Last5SecNotify_NGUI>("Last5Sec", st);
		last5.numberSprite = Frames("number", 5);
		last5.targetSprite = Add<UI2DSprite>("Number", last5.transform, false);
		UI_Tutorial tutorial = Add<UI_Tutorial>("Tutorial", st, false);
		tutorial.UILocals = new[] { Loc("text", tutorial.transform).GetComponent<UILocalize>() };	// the overlay's text, by its key
		tutorial.UILocals[0].key = "Tutorial";
		tutorial.alphaAni = Fade(tutorial.gameObject, gameConfig.timeDur.basic);
		ui.go_Tutorial = tutorial.gameObject;

		UI_Credit credit = Add<UI_Credit>("Credit", r, false);
		credit.btn_Bkg = Btn("BTN_bkg", credit.transform, credit.onClick_bkg);
		ui.creditUi = credit.gameObject;

		ui.whiteFlash = Add<UI2DSprite>("WhiteFlash", r, false);

		InGameLogoLoadingBar_NGUI loading = Add<InGameLogoLoadingBar_NGUI>("LoadingBar", r);
		loading.fullWhiteFlash = Add<UISprite>("FullFlash", loading.transform);
		loading.logoProgressBarBg = Add<UI2DSprite>("BarBg", loading.transform);
		loading.logoProgressBar = Add<UI2DSprite>("Bar", loading.transform);
		loading.bgImgColorChange = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		return ui;
	}

	// The slot buttons (UISprite + UIButton) and the special slot with the children UIInvenTory finds.
	static void Inventory(Transform parent)
	{
		UIInvenTory inv = Add<UIInvenTory>("Inventory", parent);
		inv.m_Slots = new GameObject[Slots];
		for (int i = 0; i < Slots; i++)
		{
			GameObject slot = inv.m_Slots[i] = Add<UISprite>("Slot_" + i, inv.transform).gameObject;
			slot.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => inv.OnClickSlot(slot)));
		}
		inv.m_SpecialSlot = Go("SpecialSlot", inv.transform);
		Transform sp = inv.m_SpecialSlot.transform;
		Btn("BTN_", sp, () => inv.OnClickSpecialSlot(inv.m_SpecialSlot)).gameObject.AddComponent<UISprite>();
		Add<UILabel>("Label_amount", sp);
		Add<UILabel>("Label_reinforce", sp);
		GameObject frame = Add<UISprite>("frameWiget", sp).gameObject;
		Grow(frame, 120, 120);
		Fade(frame, 0.2f);
	}

	// ---- PopUpManager's templates (assets it copies under the shop, the score popup under stageUi) ----
	static void PopUps(PopUpManager pm)
	{
		GameObject check = Engine.Prefab("PopUpCheckScroll");
		Transform f = Frame(check, true);
		Add<UIButton>("BTN_Start", f);	// the first UIButton under frame1: start the round
		Add<UILabel>("Label_stage", f);
		Go("Warning", f, false);
		Add<UIGrid>("UIGrid", Add<UIScrollView>("Scroll", f).transform);
		pm.tem_PopUpcheckScroll = check;

		GameObject box = Engine.Prefab("InvenCheckBox");
		Transform bf = Go("frame1", box.transform).transform;
		Loc("title", bf);
		Add<UISprite>("img", bf);
		Add<UIToggle>("frame2", box.transform).gameObject.AddComponent<BoxCollider2D>();
		pm.InvenCheckBox = box;

		GameObject confirm = Engine.Prefab("PopUpConfirmItemCount");
		f = Frame(confirm, false);
		Add<UIButton>("BTN_OK", f);
		Loc("title", f);
		Add<UISprite>("img", f);
		Add<UILabel>("explain1", f);
		pm.tem_PopUpConfirmItemCount = confirm;

		GameObject freeDia = Engine.Prefab("PopUpFreeDia");
		f = Frame(freeDia, false);
		Loc("title", f);
		Loc("explain1", f);
		Loc("explain2", f);
		Add<UISprite>("img", f);
		Add<UIButton>("BTN_yes", f);
		Add<UIButton>("BTN_no", f);
		pm.tem_PopUpFreeDia = freeDia;

		GameObject unlock = Engine.Prefab("PopUpUnlock");
		f = Frame(unlock, true);
		Loc("title", f);
		Add<UISprite>("img", f);
		for (int k = 1; k <= 3; k++)
		{
			Transform e = Go("explain" + k, f).transform;
			Add<UISprite>("img", e);
			Add<UILabel>("title", e);
		}
		pm.tem_PopUpUnlock = unlock;

		GameObject setting = Engine.Prefab("PopUpSetting");
		f = Frame(setting, true);
		Grow(f.gameObject, 500, 700);
		UIWidget set = Add<UIWidget>("Setting", f);
		set.height = 700;
		Loc("title", set.transform);
		foreach (string n in new[] { "SET_bgmSND", "SET_fxSND", "SET_pushAlarm", "SET_credit", "SET_achievement", "SET_readerBoard", "SET_save", "SET_load", "SET_language", "SET_clientCentre" })
			Add<UIButton>("BTN", Loc(n, set.transform).transform);
		UIWidget lang = Add<UIWidget>("Language", f, false);
		lang.height = 500;
		Loc("title", lang.transform);
		foreach (string n in new[] { "SET_Korean", "SET_Japanese", "SET_English", "SET_Chinese", "SET_Taiwanese" })
			Add<UIButton>("BTN", Go(n, lang.transform).transform);
		pm.tem_PopUpSetting = setting;

		GameObject message = Engine.Prefab("PopUpMessageConfirm");
		f = Toast(Frame(message, false));
		Add<UILabel>("title", f);
		pm.tem_PopUpMessageConfirm = message;

		GameObject fail = Engine.Prefab("PopUpPurchaseFail");
		f = Toast(Frame(fail, false));
		Fade(Loc("title", f).gameObject, 0.2f);
		pm.tem_PopUpPurchaseFail = fail;

		GameObject score = Engine.Prefab("PopUpScore");
		f = Frame(score, true);
		Add<UILabel>("title_gameover", f).text = "Game Over";
		Add<UILabel>("title_newrecord", f).text = "New Record";
		foreach (string n in new[] { "bestScore", "thisTimeScore", "accumulateScore" })
			Add<UILabel>("text", Go(n, f).transform);
		pm.tem_PopUpScore = score;

		GameObject ad = Engine.Prefab("PopUpRectAD");
		Add<UIButton>("BTN_bkg", ad.transform);
		Add<UIButton>("BTN_close", ad.transform);
		pm.tem_ShowRectAD = ad;
	}

	// A popup's frame1 (a widget), after its BTN_Close / BTN_bkg when it has them.
	static Transform Frame(GameObject popup, bool closers)
	{
		if (closers)
		{
			Add<UIButton>("BTN_Close", popup.transform);
			Add<UIButton>("BTN_bkg", popup.transform);
		}
		return Add<UISprite>("frame1", popup.transform).transform;
	}

	// A frame that grows and fades in when shown, and that PopUpManager shrinks and fades out.
	static Transform Toast(Transform frame)
	{
		Grow(frame.gameObject, 500, 200);
		Fade(frame.gameObject, 0.2f);
		return frame;
	}

	static UIWidgetSizeAni Grow(GameObject go, int width, int height)
	{
		UIWidgetSizeAni s = go.AddComponent<UIWidgetSizeAni>();
		s.m_iWidthTo = width;
		s.m_iHeightTo = height;
		return s;
	}

	// Fades in from 0 to 1 when shown; InversTweening fades it back.
	static UIAlphaAni Fade(GameObject go, float time)
	{
		UIAlphaAni a = go.AddComponent<UIAlphaAni>();
		a.m_fFirst_Duration = time;
		a.m_fFirst_AlphaTo = 1f;
		return a;
	}

	static UILabel Loc(string name, Transform parent)
	{
		UILabel label = Add<UILabel>(name, parent);
		label.gameObject.AddComponent<UILocalize>();
		return label;
	}

	static UIButton Btn(string name, Transform parent, EventDelegate.Callback onClick)
	{
		UIButton b = Add<UIButton>(name, parent);
		b.onClick.Add(new EventDelegate(onClick));
		return b;
	}

	static UIFont FontAsset(string name) => Engine.Prefab(name).AddComponent<UIFont>();

	// ---- uGUI: the debug panel (SUBDEBUG) and the app log; TGL_Debug opens and closes the panel ----
	static void DebugCanvas()
	{
		GameObject canvas = UGo("DebugCanvas", null);
		UGUI_SampleSubUI sub = canvas.AddComponent<UGUI_SampleSubUI>();
		Transform c = canvas.transform;
		GameObject log = UGo("AppLog", c);
		log.AddComponent<UGUI_AppLog>().msgLabel = log.AddComponent<Text>();
		sub.uioShowFPS = UGo("FPS", c).AddComponent<Text>();
		sub.uioShowFPS.text = "FPS";	// the overlays' texts as the scene holds them (nothing in src writes them)
		sub.uioDebugInfo = UGo("DebugInfo", c).AddComponent<Text>();
		sub.uioDebugInfo.text = "Player Info";
		UGo("TGL_Debug", c).AddComponent<Toggle>().onValueChanged.AddListener(sub.onActiveDebugMainPanel);

		sub.debugMainPanel = UGo("DebugPanel", c, false);
		Transform p = sub.debugMainPanel.transform;
		sub.debugPanelMover = sub.debugMainPanel.AddComponent<UGUI_MoveSelf>();
		sub.tglShowFPS = DbgToggle("TGL_ShowFPS", p);
		sub.tglDebugInfo = DbgToggle("TGL_DebugInfo", p);
		sub.tglisStageSet = DbgToggle("TGL_StageSet", p);
		sub.btnResetItemLevel = DbgButton("BTN_ResetItemLevel", p);
		sub.btnResetUpgradeLevel = DbgButton("BTN_ResetUpgradeLevel", p);
		sub.btnResetCoin = DbgButton("BTN_ResetCoin", p);
		sub.btnItemLevelUp = DbgButton("BTN_ItemLevelUp", p);
		sub.btnUpgradeLevelUp = DbgButton("BTN_UpgradeLevelUp", p);
		sub.btnGetCoin = DbgButton("BTN_GetCoin", p);
		sub.btnGetDia = DbgButton("BTN_GetDia", p);
		sub.btnUnLockMachin = DbgButton("BTN_UnLockMachin", p);
		sub.btnUnLockRocket = DbgButton("BTN_UnLockRocket", p);
		sub.btnUnLockLazer = DbgButton("BTN_UnLockLazer", p);
		sub.sliderBallMoveSpeed = DbgSlider("SLD_BallMoveSpeed", p, 0.1f, 3f, gameConfig.ugui_Debug.ballMoveSpeed);
		sub.sliderBallAccelSpeed = DbgSlider("SLD_BallAccelSpeed", p, 0.1f, 3f, gameConfig.ugui_Debug.ballAccelSpeed);
		sub.sliderStageSet = DbgSlider("SLD_StageSet", p, 1f, gameConfig.stage.FinalStage, gameConfig.ugui_Debug.stageValue);
		UGo("textNum", sub.sliderStageSet.transform).AddComponent<Text>();
		sub.tglgrp_GameBgmSelect = BgmGroup("GameBGM", p, sub.onToggleChanged_ofGameBGM);
		sub.tglgrp_ShopBgmSelect = BgmGroup("ShopBGM", p, sub.onToggleChanged_ofShopBGM);
	}

	static GameObject UGo(string name, Transform parent, bool active = true)
	{
		GameObject go = Go(name, parent, active);
		go.AddComponent<RectTransform>();
		return go;
	}

	static UGUI_ToggleOptionControl DbgToggle(string name, Transform parent)
	{
		GameObject go = UGo(name, parent);
		UGUI_ToggleOptionControl c = go.AddComponent<UGUI_ToggleOptionControl>();
		c.myToggle = go.AddComponent<Toggle>();
		c.myToggle.onValueChanged.AddListener(v => c.onValueChange());
		return c;
	}

	static UGUI_ButtonControl DbgButton(string name, Transform parent)
	{
		GameObject go = UGo(name, parent);
		UGUI_ButtonControl c = go.AddComponent<UGUI_ButtonControl>();
		go.AddComponent<Button>().onClick.AddListener(c.onClikc);
		return c;
	}

	static UGUI_SlideControll DbgSlider(string name, Transform parent, float min, float max, float value)
	{
		GameObject go = UGo(name, parent);
		UGUI_SlideControll c = go.AddComponent<UGUI_SlideControll>();
		Slider s = c.mySlider = go.AddComponent<Slider>();
		s.minValue = min;
		s.maxValue = max;
		s.value = value;
		s.onValueChanged.AddListener(v => c.onValueChange());
		return c;
	}

	// Children "toggle_<bgm index>", as UGUI_SampleSubUI finds and reads them.
	static ToggleGroup BgmGroup(string name, Transform parent, UnityAction<bool> changed)
	{
		ToggleGroup group = UGo(name, parent).AddComponent<ToggleGroup>();
		for (int i = 0; i < 2; i++)
		{
			Toggle t = UGo("toggle_" + i, group.transform).AddComponent<Toggle>();
			t.group = group;
			t.onValueChanged.AddListener(changed);
		}
		return group;
	}

	static GameObject Go(string name, Transform parent = null, bool active = true) => SceneKit.Go(name, parent, active);

	static T Add<T>(string name, Transform parent, bool active = true) where T : Component => SceneKit.Add<T>(name, parent, active);
}

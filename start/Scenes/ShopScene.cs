// Host scene written as code (Unity's scene files are not rebuilt): "Shop", the shop screen. Its one root becomes
// gameUI.shopUi and the child "UI_Shop" gameUI.shopScript (B2_30Mod_Main); UI_Shop.Awake fills each list's
// Scroll/UIGrid with copies of the row templates built here.
using UnityEngine;
using Kind = ShopListBoxTemplet.TempletType;

public static class ShopScene
{
	public static void Build()
	{
		GameObject root = SceneKit.Go("Shop");
		UI_Shop shop = SceneKit.Add<UI_Shop>("UI_Shop", root.transform);
		Transform ui = shop.transform;

		shop.m_BtnReStart = SceneKit.Add<UIButton>("BTN_ReStart", ui, false).gameObject;
		shop.m_BTNWebClose = SceneKit.Add<UIButton>("BTN_WebClose", ui, false).gameObject;
		shop.m_BTNSetting = SceneKit.Add<UIButton>("BTN_Setting", ui);
		shop.m_BTNSetting.onClick.Add(new EventDelegate(shop.onClickSetting));
		shop.m_LabalCoinInfo = SceneKit.Add<UILabel>("CoinInfo", ui);
		shop.m_LabalDiaInfo = SceneKit.Add<UILabel>("DiaInfo", ui);

		// The tabs (item, upgrade, shop, inventory), shown by the intro of their activator; each switches the list.
		shop.m_SIB_WidgetActivator = Activator("SelectButtons", ui);
		Sprite[] tabLook = { SceneKit.Spr("tab_off", 120, 80), SceneKit.Spr("tab_on", 120, 80) };
		EventDelegate.Callback[] select = { shop.ChangeListBoxsTypeToItem, shop.ChangeListBoxsTypeToUpgrade, shop.ChangeListBoxsTypeToShop, shop.ChangeListBoxsTypeToInventory };
		string[] tabs = { "Item", "Upgrade", "Shop", "Inven" };
		shop.m_BtnList = new GameObject[tabs.Length];
		UIWidget[] tabWidgets = new UIWidget[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
		{
			tabWidgets[i] = SceneKit.Add<UISprite>("BTN_" + tabs[i], shop.m_SIB_WidgetActivator.transform);
			GameObject tab = shop.m_BtnList[i] = tabWidgets[i].gameObject;
			tab.AddComponent<UI_SpriteStore>().m_Sprites = tabLook;
			UIButton button = tab.AddComponent<UIButton>();
			button.onClick.Add(new EventDelegate(select[i]));
			button.onClick.Add(new EventDelegate(shop.onClickListButton));
		}
		shop.m_SIB_WidgetActivator.childWidget = tabWidgets;

		// The list window: its frame comes in by the intro; the four lists (tab order) hold Scroll/UIGrid. All start active,
		// so the rows UI_Shop.Awake puts there wake at once (and listen to uiReact.renewalShopInfo) as in the shop's scene.
		shop.m_IW_WidgetActivator = Activator("ListWindow", ui);
		shop.m_IW_WidgetActivator.childWidget = new UIWidget[] { SceneKit.Add<UISprite>("frame", shop.m_IW_WidgetActivator.transform) };
		shop.m_ListBoxs = new GameObject[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
		{
			GameObject list = shop.m_ListBoxs[i] = SceneKit.Add<UIWidget>("List_" + tabs[i], shop.m_IW_WidgetActivator.transform).gameObject;
			Grid(list.transform, 1, 160f);
		}

		shop.m_NorListBoxTemplet = Row("ListBox_Normal", Kind.NORMAL);
		shop.m_SpecialBoxTemplet1 = Row("ListBox_Special1", Kind.SPECIAL1);
		shop.m_AdverBoxTemplet = Row("ListBox_Adver", Kind.ADVER);
		shop.m_InvenBoxTemplet = Row("ListBox_Inven", Kind.INVEN);
		shop.m_ShopBoxTemplet = Row("ListBox_Shop", Kind.SHOP);

		// The planet gallery: PlanetGalleryView_NGUI copies each stage's planet into the grid and centres the reached one.
		PlanetGalleryView_NGUI gallery = SceneKit.Add<PlanetGalleryView_NGUI>("PlanetGallery", ui);
		UIGrid planets = Grid(gallery.transform, 0, 300f);
		planets.gameObject.AddComponent<UICenterOnChild>();
		Engine.SetField(gallery, "mainGrid", planets);
		shop.planetGallery = gallery;
	}

	static WidgetFlareActive_NGUI Activator(string name, Transform parent)
	{
		WidgetFlareActive_NGUI a = SceneKit.Add<WidgetFlareActive_NGUI>(name, parent);
		a.flashSpr1 = SceneKit.Add<UI2DSprite>("flash1", a.transform);
		a.flashSpr2 = SceneKit.Add<UI2DSprite>("flash2", a.transform);
		a.originalFlashScale = Vector3.one;
		return a;
	}

	static UIGrid Grid(Transform parent, int perLine, float cell)
	{
		UIScrollView scroll = SceneKit.Add<UIScrollView>("Scroll", parent);
		UIGrid grid = SceneKit.Add<UIGrid>("UIGrid", scroll.transform);
		grid.maxPerLine = perLine;
		grid.cellWidth = grid.cellHeight = cell;
		return grid;
	}

	// A row template (an asset): the children ShopListBoxTemplet and UI_Shop find by name, per kind of row.
	static GameObject Row(string name, Kind type)
	{
		GameObject row = Engine.Prefab(name);
		ShopListBoxTemplet box = row.AddComponent<ShopListBoxTemplet>();
		box.buttonEventExecute = true;	// the inspector's value: the free dia row, whose flag no code sets, needs it for its popup
		Transform f1 = SceneKit.Go("frame1", row.transform).transform;
		SceneKit.Add<UISprite>("img", f1);
		Localized("title", f1);
		if (type == Kind.NORMAL)
			for (int k = 1; k <= 3; k++) ImgText("explain" + k, f1);
		else if (type != Kind.ADVER)
			Localized("text", f1);
		if (type == Kind.INVEN) return row;

		Transform f2 = type == Kind.ADVER ? SceneKit.Go("frame2", row.transform).transform : ImgText("frame2", row.transform);
		f2.gameObject.AddComponent<UIButton>();
		if (type == Kind.SPECIAL1) ImgText("frame3", row.transform).gameObject.AddComponent<UIButton>();
		if (type == Kind.SHOP)
		{
			// The frames whose sprites turn gold.
			f1.gameObject.AddComponent<UISprite>();
			f2.gameObject.AddComponent<UISprite>();
		}
		if (type == Kind.NORMAL)
		{
			// The lock overlay, shown by ShopListBoxTemplet.CheckUnlock only for a weapon not yet unlocked.
			Transform unLock = SceneKit.Go("unLock", row.transform, false).transform;
			Localized("explain1", unLock);
			Localized("explain2", unLock);
			SceneKit.Add<UILabel>("text", SceneKit.Go("frame1Icon", unLock).transform);
			box.unLock = unLock.gameObject;
		}
		return row;
	}

	static void Localized(string name, Transform parent)
	{
		SceneKit.Add<UILabel>(name, parent).gameObject.AddComponent<UILocalize>();
	}

	static Transform ImgText(string name, Transform parent)
	{
		Transform t = SceneKit.Go(name, parent).transform;
		SceneKit.Add<UISprite>("img", t);
		SceneKit.Add<UILabel>("text", t);
		return t;
	}
}

/*
 * Holds static delegate hooks that let game code reach UI handlers without direct references, plus
 * a component that pins a 3D object to a 2D UI pivot. uiReact and tutReact are bare slots: a
 * handler assigns one, other code invokes it, and each stays null until assigned.
 * Anchor3DObjectBase2DObject finds its cameras by layer on Awake, then in every LateUpdate asks
 * AppTools.changePosition2DTo3D for the point in the 3D camera's view that matches the pivot's
 * viewport position.
 */
using UnityEngine;
using System;
using System.Linq.Expressions;

// to use dotween
using DG.Tweening;

public class uiReact
{
	/// <summary>
	/// Each field holds only one delegate at a time, and a later assignment replaces the earlier
	/// handler.
	/// </summary>
	public static System.Func<bool> canonWarning;
	public static System.Action coinWarning;
	public static System.Action diaWarning;
	public static System.Action renewalScore;
	public static System.Action renewalShopInfo;
	public static System.Action goToShop;
	public static System.Action eatItem;
	public static System.Action stagePlay;
	
	public static System.Action<float> flashWhiteNow;
	public static System.Action<bool, System.Action> doFadeInOut;
	public static System.Action<bool> showResultView;
	public static System.Action<bool> showMainMenuPanel;
	public static System.Action updateMainMenuPanel;
	public static System.Action updateInGameScore;
	public static System.Action<int> updateInGameNumberScore;
	public static System.Action updateResultScorePanel;
	public static System.Action<bool, int> showHelpNow;
	public static System.Action<float, float> updateStageTimerNumber;

	public static System.Action hideMsgBox;
	public static System.Action<string,string,System.Action> showMsgBox;
	public static System.Action<string, string, System.Action<NGUI_PopupMessage>, System.Action> showMsgBox_withCustomEvent;
	public static System.Action<int> notify5SecWarning;
	public static System.Action<string> applog;
	public static System.Action<bool> showAD_RectType;

	public static System.Action<ItemKind, PayType> shopButtonClicked;
	public static System.Action<bool> showHintPanel;
	public static System.Action<float[], float[]> updateSpeedStatDataOnly;
	public static System.Action reportOtherBestScore;
	public static System.Action<string, string> shareSimpleText;

	public static System.Action<bool> showRightSkillButton;
	public static System.Action<bool> DBG_showAnswerNote;

	public static System.Action<string> printMsgOnGameTop;
	public static System.Action<string> printMsgOnGameCenter;
	public static System.Action<string> printBigMsgOnCenter;

	public static System.Action showContextInGameMessage;

	public static System.Action<bool> showBigWaitText;

	public static System.Action<System.Action> showDlg_CoinGetAnimation;

	public static System.Action showMissionMsgBox;
}

// TutorialDialog Self React
public class tutReact
{
	/// <summary>
	/// These are separate fields from uiReact's showMsgBox pair, so assigning one set leaves the
	/// other untouched.
	/// </summary>
	public static System.Action<bool> showExitButton;

	// show message box
	public static System.Action<string,string,System.Action> showMsgBox;
	public static System.Action<string, string, System.Action<NGUI_PopupMessage>, System.Action> showMsgBox_withCustomEvent;
}

/// <summary>
/// Awake and LateUpdate also run in the editor, so the object tracks its pivot while the scene is
/// edited.
/// </summary>
[ExecuteInEditMode]
public class Anchor3DObjectBase2DObject : MonoBehaviour
{
	public Camera mainCamera3D;
	public Camera uiCamera2D;
	public GameObject pivot2DObj;
	public GameObject target3DObj;
	public bool alawaysUpdate = true;

	void Awake()
	{
		// Always overwritten with this component's own GameObject, whatever the inspector held.
		target3DObj = gameObject;

		if( uiCamera2D == null && pivot2DObj != null )
		{
			// Each camera is looked up only when left unset, using the layer of the object it must
			// render.
			uiCamera2D = NGUITools.FindCameraForLayer( pivot2DObj.layer );
		}
		
		if( mainCamera3D == null )
		{
			mainCamera3D = NGUITools.FindCameraForLayer( this.gameObject.layer );
		}
	}
	
	void LateUpdate()
	{
		if( alawaysUpdate )
		{
			updatePosition();
		}
	}

	public void updatePosition()
	{
		// Does nothing until both cameras and both objects exist, which covers a failed camera
		// lookup in Awake.
		if( mainCamera3D == null ||
		    uiCamera2D == null ||
		    pivot2DObj == null ||
		    target3DObj == null
		)
		{
			return;
		}
		
		// The target keeps its own z distance from the 3D camera and only its on-screen position
		// follows the pivot.
		Vector3 changePos = AppTools.changePosition2DTo3D( uiCamera2D, pivot2DObj, mainCamera3D, target3DObj );
		
		target3DObj.transform.position = changePos;
	}
}

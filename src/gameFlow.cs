/*
 * Declares static delegate slots that let parts of the game announce events or request actions
 * without holding direct references to each other. Some slots carry a value, such as an end reason
 * or score amount. Every slot starts null, so invoking one before any handler is assigned throws a
 * NullReferenceException.
 */
using UnityEngine;
using System;

//---------------------------------------------

public static class gameFlow
{
	public static Action<Action> firstRunOfApplication;
	public static Action<Action> finishLoadData;

	public static Action<bool> activeTitleScreen;

	public static Action restartGame;

	public static Action freezeHero;    //대상 비활성화만
	public static Action clearStage;
	public static Action resetHeroWithPosition;

	public static Action goToCredit;
	public static Action inAppPurchasedComplete;
	public static Action goToShop;
	public static Action onPlayerDead;

	public static Action nextStage;
	public static Action preStagePlay;
	public static Action stagePlay;

	public static Action deadAndMainballShoot;
	public static Action laste5Sec;
	public static Action nextLoof;

	public static Action eatItem;

    public static Action onPauseReturn;
    public static Action<int> chapterChanged;
	public static Action shopIntroSeqFinish;

	public static Action<GameEndReason> stopGame;
	public static Action resetScore;
	public static Action<int> incScore;
	public static Action startScoreCalculation;

	/// <summary>
	/// If several handlers are attached with +=, calling this returns only the last handler's bool.
	/// </summary>
	public static Func<ItemKind, bool> useGameItem;

	public static Action saveCoin;
	public static Action resultOfShowAD_Success;

	public static Action checkAndSaveUserReactionData;
	

}

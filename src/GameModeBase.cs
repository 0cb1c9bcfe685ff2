using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

//--------------------------------------------------------------------
//게임 플레이 방식 종류 관리 AI에게 넘길 정보중 하나. [6~] 각 방식 스크립트에서 제작, 호출, 갱신,
//--------------------------------------------------------------------
public abstract class GameModeBase : MonoBehaviour
{
	public StageMaker stageMaker;
	public StageInfo stageInfo;
	public gameMod mode = gameMod.B2_30Mode;

	//이 게임모드의 스테이지가 시작 되었는지의 여부
	protected bool mStageStarted = false;
	
	[NonSerialized]
	public GameEndReason gameEndReason = GameEndReason.StageSuccess;

	public enum gameMod
	{
		B2_30Mode
	}

	public string modName = "none";

	/// <summary>
	/// Each game mode overrides these to run its own stage lifecycle.
	/// </summary>
	public abstract void restartStage();

	public abstract void doRoutineWork();

	public abstract void stopStage();

	public abstract void stopStage(GameEndReason endReason_);

	protected abstract void preAllocationScenes();

	/// <summary>
	/// Modes that use stage timers, bonus time or items must override these; the base versions only
	/// log an error, and addBonusStageTime returns 0.
	/// </summary>
	public virtual void updateStageTimer()
	{
		Debug.LogError("DontCallMe");	//전용으로 만들어진 스크립트에서 오버라이드 해서 정의 필요
	}

	public virtual float addBonusStageTime(int value_)
	{
		Debug.LogError("DontCallMe");   //전용으로 만들어진 스크립트에서 오버라이드 해서 정의 필요
		return 0f;  //impossible
	}

	public virtual void applyItemNow(int value_)
	{
		Debug.LogError("DontCallMe");   //전용으로 만들어진 스크립트에서 오버라이드 해서 정의 필요
	}
}

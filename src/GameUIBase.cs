/*
 * Abstract base for in-game UI behaviours: subclasses must handle game start, restart and stop,
 * and may override the time-attack and damage hooks, which here only log. It also drives
 * full-screen overlays: grey or white flashes on one sprite, and a black fade in or out that calls
 * back when finished.
 */
using UnityEngine;

public abstract class GameUIBase : MonoBehaviour
{
	[Header("FullscreenCover")]
	public UI2DSprite whiteFlash;
	public UI2DSprite blackFlash;
	[Header("MissionPopup")]
	public NGUI_PopupMessage mainMsgBox;

	public abstract void onClick_startGame();
	public abstract void onRestartGame();
	public abstract void onStopGame(GameEndReason ger);

	public virtual void timeAttack_startTimeRecord()
	{
		Debug.Log("GameUIBase.timeAttack_startTimeRecord()");
	}

	public virtual void timeAttack_stopTimeRecord()
	{
		Debug.Log("GameUIBase.timeAttack_stopTimeRecord()");
	}

	public virtual void timeAttack_pauseTimeRecord(bool bPause_)
	{
		Debug.Log("GameUIBase.timeAttack_pauseTimeRecord()");
	}

	public virtual void showDamage(Camera cam, Vector3 v3FromGame, int howMuch_)
	{
		Debug.Log("GameUIBase.showDamage()");
	}

	public void showGreyFlash(float durTime)
	{
		whiteFlash.color = new Color(0.6f, 0.6f, 0.6f, 0.5f);
		whiteFlash.gameObject.SetActive(true);
		// The tween fades to the same colour at zero alpha over durTime, and hides the sprite when
		// it finishes.
		var t0 = TweenColor.Begin(whiteFlash.gameObject, 0, new Color(0.6f, 0.6f, 0.6f, 0));
		t0.duration = durTime;
		t0.SetOnFinished(new EventDelegate(()=>
			{
				whiteFlash.gameObject.SetActive(false);
			}));
		t0.PlayForward();
	}

	public void showWhiteFlash(float durTime)
	{
		whiteFlash.gameObject.SetActive(true);
		whiteFlash.color = new Color(1, 1, 1, 0.5f);
		var t0 = TweenColor.Begin(whiteFlash.gameObject, 0, new Color(1,1,1,0));
		t0.duration = durTime;
		t0.SetOnFinished(new EventDelegate(()=>
			{
				whiteFlash.gameObject.SetActive(false);
			}));
		t0.PlayForward();
	}

	public void doFadeInOut(bool isFadeIn_, System.Action callWhenDone_)
	{
		float fStart = 0f;
		float fEnd = 0f;
		float fTime = 0f;

		// A fade-in takes the cover from opaque to clear, and a fade-out from clear to opaque.
		// Both take the basic duration.
		if(isFadeIn_)
		{
			fStart = 1f;
			fEnd = 0f;
			fTime = gameConfig.timeDur.basic;
		}
		else
		{
			fStart = 0f;
			fEnd = 1f;
			fTime = gameConfig.timeDur.basic;
		}

		blackFlash.alpha = fStart;
		blackFlash.gameObject.SetActive(true);
		var t0 = TweenAlpha.Begin(blackFlash.gameObject, 0, fStart, 0f);
		t0.to = fEnd;
		t0.duration = fTime;
		t0.SetOnFinished(new EventDelegate(()=>
		{
			// Only a fade-in hides the cover. After a fade-out it stays active and opaque, so the
			// screen stays black while the callback runs.
			if(isFadeIn_)
			{
				blackFlash.gameObject.SetActive(false);
			}
			if(callWhenDone_ != null) callWhenDone_();
		}));
		t0.PlayForward();
	}
}

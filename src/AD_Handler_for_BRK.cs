/*
 * Shows rectangle, interstitial and rewarded video ads through the AD_Player_1 singleton, and
 * hands a reward to the game only after the app resumes. One handler lives on a GameObject that
 * init creates. OnEnable points the player's static rewarded and closed callbacks at this handler
 * and subscribes to gameFlow.goToShop. showRewardVideoAD stores the caller's callback and clears
 * the reward flag, then retries if the ad is not ready. on_VideoAd_Rewarded sets the flag, and
 * OnApplicationPause(false) runs the callback once and clears both.
 */
using UnityEngine;
using System.Collections;
using System;

public class AD_Handler_for_BRK : MonoBehaviour
{
    private const string AdHandlerObjectName = "AD_Handler";

	public static AD_Handler_for_BRK inst = null;

	private AD_Player_1 mADPlayer = null;
	private Action mEndCallBackFunc;
	private bool mGiveRewardFlag = false;

	/// <summary>
	/// The object is created only when no GameObject with this name exists; otherwise inst stays as
	/// the existing object's Awake and OnEnable set it.
	/// </summary>
	public static void init()
	{
		GameObject go = GameObject.Find(AdHandlerObjectName);

		if (go != null)
			return;

		GameObject adControlObject = new GameObject(AdHandlerObjectName);
		inst = adControlObject.AddComponent<AD_Handler_for_BRK>();
	}

    void OnEnable()
    {
		inst = this;
        gameFlow.goToShop += onGotoShop;

        // These are plain assignments rather than +=, so only the most recently enabled handler
        // receives the callbacks.
        AD_Player_1.on_VideoAd_Rewarded = on_VideoAd_Rewarded;
		AD_Player_1.on_VideoAd_Closed = on_VideoAd_Closed;

		if (mADPlayer == null && AD_Player_1.inst != null)
            mADPlayer = AD_Player_1.inst;
    }

    void OnDisable()
    {
        gameFlow.goToShop -= onGotoShop;
    }

    void Awake()
	{
		inst = this;
	}

	void Start()
    {
        AD_Player_1.init();

		if (mADPlayer == null && AD_Player_1.inst != null)
			mADPlayer = AD_Player_1.inst;
    }

	public void showRectAD()
	{
        if (gameConfig.opt.showInterstitialAd == true)
            AD_Player_1.inst.admob_ShowRect(true);
	}

	public void hideRectAD()
	{
        AD_Player_1.inst.admob_ShowRect(false);
	}

	public void showRewardVideoAD(Action endCallBackFunc_)
	{
		mEndCallBackFunc = endCallBackFunc_;

        uiReact.applog("ad: AD_Handler_for_BRK.showRewardVideoAD: gameConfig.opt.showMovieAD: " + gameConfig.opt.showMovieAD);
        if (gameConfig.opt.showMovieAD == true)
        {
			mGiveRewardFlag = false;

            if (mADPlayer.vamp_Show() == false)
            {
                uiReact.applog("vamp_Show() failed. ad data not ready yet. - try with Coroutine");
                // This makes three more attempts, each 0.1 s after the previous one. If all of
                // them fail, nothing else happens and the stored callback stays pending.
                StartCoroutine(CRT_showRewardVideoAD_2ndTry(3));
            }
        }
	}

	IEnumerator CRT_showRewardVideoAD_2ndTry(int tryCnt_)
	{
		for (int i = 0; i < tryCnt_; i++)
		{
			yield return new WaitForSeconds(0.1f);

			mGiveRewardFlag = false;

			if (mADPlayer.vamp_Show() == true)
			{
				uiReact.applog("ad: vamp_Show()(CRT_showRewardVideoAD_2ndTry()) - try -> success");
				break;
			}
			else
			{
				uiReact.applog("ad: vamp_Show()(CRT_showRewardVideoAD_2ndTry()) - try -> failed");
			}
		}
	}

    private void onGotoShop()
    {
        // The first counted shop visit of a session never gets an interstitial.
        if (gameConfig.shopEnterCount <= 1)
        {
			return;
        }

        // Example: with adCase_2_MaxCycle 3, the visits whose total count is 3, 6 or 9 get an
        // interstitial, and the others do not.
        bool bShowInterstitialAd = ((gameConfig.opt.shopEnterTotalCount % gameConfig.opt.adCase_2_MaxCycle) == 0) ? true : false;
        uiReact.applog("ad: onGotoShop(): PoupUPAD Check.\n Show: " + bShowInterstitialAd + "\n shopEnterTotalCount: " + gameConfig.opt.shopEnterTotalCount + "\n shopEnterCount: " + gameConfig.shopEnterCount + "\n adCase_2_MaxCycle: " + gameConfig.opt.adCase_2_MaxCycle);

		if (gameConfig.opt.showInterstitialAd == true)
        {
            if (bShowInterstitialAd == true)
            {
                mADPlayer.admob_ShowInterstitial();
            }
		}
    }


	private void on_VideoAd_Rewarded (int whichAd_)
	{
		uiReact.applog("ad: on_VideoAd_Rewarded called from: " + whichAd_ + ", fn: " + mEndCallBackFunc);

        // A reward is recorded only while a caller is waiting for one.
        if (mEndCallBackFunc != null)
            mGiveRewardFlag = true;
	}

    void OnApplicationPause(bool pause)
    {
        if (pause == false)
        {
            // The callback is cleared before it is invoked, so a later resume cannot fire the same
            // reward a second time.
            if (mEndCallBackFunc != null && mGiveRewardFlag == true)
            {
                var func_ = mEndCallBackFunc;
                mEndCallBackFunc = null;
                mGiveRewardFlag = false;
                func_();
            }

            GameSound.inst.pauseMusic(false);
        }
    }

    void on_VideoAd_Closed ()
	{
    }

	private void addPlayLog(string msg_)
	{
		Debug.Log (msg_);
	}
}

/*
 * Reads ad unit IDs from a swappable AD_Const.value provider and drives VAMP video and AdMob
 * banner, rect and interstitial ads from one persistent AD_Player_1 component, which init()
 * creates and configures. Reloads are mostly deferred: result handlers bump reserve counters, and
 * LateUpdate turns a positive reserve into a single load. VAMP loads are capped at 20 calls, after
 * which a TimeOutCheck cool-down clears the counters; interstitial requests are counted and reset
 * past 50. Banner and rect views are rebuilt on every show, and reward or close results reach the
 * rest of the game through two static Action callbacks.
 */
#define ENABLE_LOG

#region IMPORT_NAMESPACE
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using GoogleMobileAds.Api;
#endregion


/// <summary>
/// Holds ad unit IDs behind a replaceable Region provider in value, plus three string keys for
/// banner and rect ads.
/// </summary>
public class AD_Const {
    #region  IMPLEMENT
    /// <summary>
    /// Assigning another Region subclass here changes the IDs AD_Player_1 reads, since it reads
    /// AD_Const.value whenever it builds an ad object.
    /// </summary>
    public static Region value = new Default(); // init

    /// <summary>
    /// In the base provider every getter logs a warning and returns NoValue, so any ID that a
    /// subclass does not override shows up in the log when it is read.
    /// </summary>
    public class Region {
        const string NoValue = "xxxxx";

        void err_msg() {
            Debug.LogWarning("Is it right? or test?");
        }

        public virtual string vamp_placementID        {get{err_msg(); return NoValue;}}

        public virtual string admob_Interstitial      {get{err_msg(); return NoValue;}}

        public virtual string admob_Popup             {get{err_msg(); return NoValue;}}

        public virtual string admob_Rect              {get{err_msg(); return NoValue;}}

        public virtual string admob_Rect_onMissionFailure              {get{err_msg(); return NoValue;}}

        public virtual string admob_BannerUnitID      {get{err_msg(); return NoValue;}}

        public virtual string admob_MovieUnitID       {get{err_msg(); return NoValue;}}

        public virtual string uad_AppID     {get{err_msg(); return NoValue;}}

        public virtual string vungle_AppID  {get{err_msg(); return NoValue;}}

        public virtual string zucks_BannerID {get{err_msg(); return NoValue;}}

        public virtual string zucks_RectAdID_onMissionSuccess {get{err_msg(); return NoValue;}}

        public virtual string zucks_RectAdID_onMissionFailure {get{err_msg(); return NoValue;}}

        public virtual string facebook_BannerID                 {get{err_msg(); return NoValue;}}

        public virtual string facebook_RectAdID_onMissionSuccess       {get{err_msg(); return NoValue;}}

        public virtual string facebook_RectAdID_onMissionFailure       {get{err_msg(); return NoValue;}}
    }

    #region  VALUE_PROVIDER
    /// <summary>
    /// Overrides only the VAMP placement and four AdMob IDs; banner, movie and the other networks'
    /// IDs still fall through to Region's warning and NoValue.
    /// </summary>
    public class Default : Region {
        public override string vamp_placementID       {get{return "YOUR_VAMP_PLACEMENT_ID";}}

        public override string admob_Interstitial     {get{return "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";}}

        public override string admob_Popup            {get{return "YOUR_ADMOB_POPUP_UNIT_ID";}}

        public override string admob_Rect     {get{return "YOUR_ADMOB_RECT_UNIT_ID";}}

        public override string admob_Rect_onMissionFailure     {get{return "YOUR_ADMOB_RECT_FAILURE_UNIT_ID";}}
    }
    #endregion // VALUE_PROVIDER
    #endregion //  IMPLEMENT



    #region ConvertToOldParam
    public const string Key_BannerAd = "banner";
    public const string Key_RectAd_Success = "rectOnS";
    public const string Key_RectAd_Failure = "rectOnF";
    #endregion ConvertToOldParam

}


/// <summary>
/// The static inst is set only by init(), and LateUpdate does nothing until init() sets inited, so
/// init() must run before any other call.
/// </summary>
public class AD_Player_1 : MonoBehaviour {
    const string adObjectName = "_ad_";

    public static AD_Player_1 inst;
    public static GameObject adGameObject;
    static public bool inited = false;

    public static void dummy_addlog(string m_) { Debug.Log(m_); }

    public static void init() {
        // A new holder object is made when none with this name exists or the static reference is
        // lost; DontDestroyOnLoad keeps it, and its component, across scene loads.
        if (GameObject.Find(adObjectName) == null || adGameObject == null) {
            adGameObject = new GameObject(adObjectName);
            DontDestroyOnLoad(adGameObject);
        }

        // Reuses a component already on the object, so repeated init() calls on the same object do
        // not stack duplicates.
        inst = adGameObject.GetComponent<AD_Player_1>();
        if (inst == null) {
            inst = adGameObject.AddComponent<AD_Player_1>();
        }

        // vamp_Init only queues a VAMP load, which LateUpdate issues later; admob_Init requests an
        // interstitial right away.
        inst.vamp_Init();
        inst.admob_Init();
        inited = true;
    }

    #region VAMP
    public bool vampAutoLoad = true;
    protected bool vampRequestStarted = false;
    public bool VampRequestStarted { get { return vampRequestStarted; } }

    /// <summary>
    /// Cool-down timer constructed with 1000f; while it is active, LateUpdate issues no VAMP loads.
    /// </summary>
    TimeOutCheck mToForVampRecall = new TimeOutCheck(1000f);

    /// <summary>
    /// The argument is 0 when a VAMP video completes and 1 from the AdMob rewarded-video handler,
    /// so listeners can tell the two sources apart.
    /// </summary>
    public static System.Action<int> on_VideoAd_Rewarded;
    public static System.Action on_VideoAd_Closed;

    /// <summary>
    /// mVampLoadingReserve counts pending requests, which LateUpdate collapses into one vamp_Load;
    /// mVampLoadCallCount counts vamp_Load calls toward the cap of 20.
    /// </summary>
    protected int mVampLoadingReserve = 0;
    protected int mVampLoadCallCount  = 0;
    public int VampLoadCallCount { get { return mVampLoadCallCount; } }
    #endregion


    // ADMOB
    bool admobInters_ReqStarted = false;
    bool admobRect_ReqStarted = false;
    public bool admobAutoLoad = true;

    /// <summary>
    /// Failed or closed interstitial events add to the reserve, and LateUpdate issues one
    /// RequestInterstitial for any positive count.
    /// </summary>
    int mAdmobInters_LoadingReserve = 0;
    int mAdmboInters_CallCount = 0;
    public bool AdmobInters_ReqStarted { get { return admobInters_ReqStarted; } }
    public bool AdmobRect_ReqStarted   { get { return admobRect_ReqStarted; } }

    AdPosition mRectPosition      = AdPosition.Center;
    AdPosition mBannerPosition    = AdPosition.Bottom;
    BannerView mBannerView;         // bottom
    BannerView mRectSuccess;    // rect
    BannerView mRectFailure;    // rect_onMissionFailure
    InterstitialAd mInterstitial;   // popup
    AdRequest  mAdReq;


    void Start() {

    }

    void LateUpdate() {
        if (!inited) {
            return;
        }

        // VAMP
        if (mToForVampRecall.isActive() && mToForVampRecall.isEnd(true)) {
            // The cool-down has just ended, so both counters start again from zero and the next
            // queued request can load.
            mVampLoadCallCount = 0;
            mVampLoadingReserve = 0;
        }
        else if (!mToForVampRecall.isActive()) {
            // After 20 vamp_Load calls with no completed video, pending requests are dropped and
            // the cool-down starts; loads resume only once it ends and the counters are cleared.
            if (mVampLoadCallCount >= 20) {
                uiReact.applog("ad: Too many sent of VAMP Request. " + mVampLoadingReserve);
                mVampLoadingReserve = 0;
                mToForVampRecall.restart();
            }
            else if (mVampLoadingReserve > 0 && mVampLoadCallCount < 20) {
                mVampLoadingReserve = 0;
                vamp_Load();
            }
        }

        // ADMOB-INTERSTITIAL
        if (mAdmobInters_LoadingReserve > 0) {
            mAdmobInters_LoadingReserve = 0;
            RequestInterstitial();
        }
        else if (mAdmboInters_CallCount > 50) {
            mAdmboInters_CallCount = 0;
            mAdmobInters_LoadingReserve = 0;
        }
    }

    #region Unity VAMP
    public void vamp_Init() {
        // Test mode is switched on before every initialization; this component's gameObject and
        // the placement ID from AD_Const are passed to initVAMP.
        VAMPUnitySDK.setTestMode(true);
        VAMPUnitySDK.initVAMP(gameObject, AD_Const.value.vamp_placementID);

        if (vampAutoLoad) {
            mVampLoadingReserve++;
        }
    }

    public void vamp_Load() {
        // Counted even when the SDK is already ready and load() is skipped, so those calls also
        // move toward the cap of 20.
        mVampLoadCallCount++;

        string log = "ad: AD_Player_1.vamp_load(); >> entered ";
        if (VAMPUnitySDK.isReady() == false) {
            VAMPUnitySDK.load();
            log += ">> call load() ";
        }
        log += ">> exit;";
        uiReact.applog(log);
    }

    public bool vamp_Show() {
        if (vamp_IsReady()) {
            VAMPUnitySDK.show();
            return true;
        }
        return false;
    }

    public bool vamp_IsReady() { return VAMPUnitySDK.isReady(); }

    /// <summary>
    /// Sets vampRequestStarted, which VAMPLoadResult clears, so VampRequestStarted is true between
    /// the two.
    /// </summary>
    void VAMPLoadStart(string param_) {
        vampRequestStarted = true;
        uiReact.applog(string.Format("ad: VAMPLoadStart: {0}", param_));
    }

    /// <summary>
    /// Needs param_ to hold at least two comma-separated fields; a second field of "false" in any
    /// letter case retries at once through vamp_Load, outside the reserve path but still counted
    /// toward the cap.
    /// </summary>
    void VAMPLoadResult(string param_) {
        string[] param = vampParam(param_);

        vampRequestStarted = false;
        uiReact.applog(string.Format("ad: VAMPLoadResult: {0}", param_));

        if (param[1].ToLower() == "false") {
            vamp_Load();
        }
    }

    /// <summary>
    /// A finished video queues the next load and clears the call count, so the cap trips only on
    /// runs of loads without a completed view.
    /// </summary>
    void VAMPDidComplete(string param_) {
        if (vampAutoLoad) {
            mVampLoadingReserve++;
            mVampLoadCallCount = 0;
        }
        if (on_VideoAd_Rewarded != null) {
            on_VideoAd_Rewarded(0);
        }
        uiReact.applog(string.Format("ad: VAMPDidComplete: {0}", param_));
    }

    /// <summary>
    /// Queues a retry without clearing the call count, so repeated failures eventually reach 20
    /// calls and start the cool-down.
    /// </summary>
    void VAMPDidFail(string param_) {
        if (vampAutoLoad) {
            mVampLoadingReserve++;
        }
        uiReact.applog(string.Format("ad: VAMPDidFail: {0}", param_));
    }

    void VAMPDidClose(string param_) {
        if (on_VideoAd_Closed != null) {
            on_VideoAd_Closed();
        }
        uiReact.applog(string.Format("ad: VAMPDidClose: {0}", param_));
    }

    void VAMPDidReceive(string param_) {
        uiReact.applog(string.Format("ad: VAMPDidReceive: {0}", param_));
    }

    void VAMPDidExpired(string param_) {
        uiReact.applog(string.Format("ad: VAMPDidExpired: {0}", param_));
    }

    /// <summary>
    /// Returns the comma-separated fields, or null for a null or empty string.
    /// </summary>
    string[] vampParam(string str) {
        if (str != null && str.Length > 0) {
            string[] elems = str.Split(',');
            return elems;
        }
        else {
            return null;
        }
    }
    #endregion Unity VAMP


    #region Admob - Interstitial

    public void admob_Init() {
        // With auto-load on, RequestInterstitial then destroys the object built here and rebuilds
        // it before loading.
        makeInterstitial();
        if (admobAutoLoad) {
            RequestInterstitial();
        }
    }

    /// <summary>
    /// Showing always rebuilds and reloads the bottom banner. Hiding destroys the view but leaves
    /// mBannerView set; the next show replaces it anyway, because the rebuild is forced.
    /// </summary>
    public void admob_ShowBanner(bool showIt_) {
        if (showIt_) {
            RequestBannerAlways();
            mBannerView.Show();
        }
        else if (mBannerView != null) {
            mBannerView.Destroy();
        }
    }

    /// <summary>
    /// missionStatus_ true selects the success rect and false the failure rect; each has its own
    /// unit ID, both sit at mRectPosition, and hiding destroys only the selected view.
    /// </summary>
    public void admob_ShowRect(bool showIt_, bool missionStatus_ = true) {
        BannerView targetView = null;
        if (showIt_) {
            RequestRectViewAlways(missionStatus_);
            targetView = missionStatus_ == true ? mRectSuccess : mRectFailure;
            targetView.Show();
        }
        else {
            targetView = missionStatus_ == true ? mRectSuccess : mRectFailure;
            if (targetView != null) {
                targetView.Destroy();
            }
        }
    }

    public void admob_ShowInterstitial(bool showIt_ = true) {
        // Needs admob_Init to have run, since mInterstitial is dereferenced without a null check;
        // an ad that is not loaded yet is simply not shown.
        if (mInterstitial.IsLoaded()) {
            if (showIt_) {
                mInterstitial.Show();
            }
        }
    }

    public bool admob_IsInterstitialReady { get { return mInterstitial.IsLoaded(); } }

    IEnumerator CRT_loadPrecacheAd() {
        yield return null;
        makeBannerView();

        makeInterstitial();
        if (admobAutoLoad) {
            RequestInterstitial();
        }
    }

    /// <summary>
    /// Builds only when the field is null, so handlers are attached once per object;
    /// RequestInterstitial nulls the field first to force a fresh object.
    /// </summary>
    void makeInterstitial() {
        if (mInterstitial == null) {
            uiReact.applog("ad: ADMob: interstitial: " + AD_Const.value.admob_Interstitial);

            mInterstitial = new InterstitialAd(AD_Const.value.admob_Interstitial);
            // Called when an ad request has successfully loaded.
            mInterstitial.OnAdLoaded += HandleInterstitialLoaded;
            // Called when an ad request failed to load.
            mInterstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
            // Called when an ad is shown.
            mInterstitial.OnAdOpening += HandleInterstitialOpened;
            // Called when pop-up is closed.
            mInterstitial.OnAdClosed += HandleInterstitialClosed;
            // Called when aplication is left somewhat.
            mInterstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        }
    }
    /// <summary>
    /// The old interstitial is destroyed and a new one with fresh handlers is made before every load,
    /// so each request starts from a clean object.
    /// </summary>
    void RequestInterstitial() {
        // NOTICE : reset value if it destroied.
        if (mInterstitial != null) {
            mInterstitial.Destroy();
        }
        mInterstitial = null;
        makeInterstitial();

        // HandleInterstitialLoaded clears this counter, and LateUpdate also clears it once it
        // passes 50.
        mAdmboInters_CallCount++;
        admobInters_ReqStarted = true;
        // Each interstitial load gets a new AdRequest, whereas banner and rect loads share the
        // cached mAdReq.
        mInterstitial.LoadAd(createAdRequest(true));
    }

    /// <summary>
    /// Passed by ref so the new view is stored in the caller's field. Recreating destroys the old
    /// view first.
    /// </summary>
    void makeView_withOption(ref BannerView targetBan_, bool makeItAgain_, string adid_, AdSize adsize_, AdPosition adpos_) {
        // With makeItAgain_ false, an existing view is kept unchanged even if the ID, size or
        // position passed in differ.
        if (targetBan_ == null || makeItAgain_) {
            if (targetBan_ != null) {
                targetBan_.Destroy();
            }
            targetBan_ = new BannerView(adid_, adsize_, adpos_);

            // Called when an ad request has successfully loaded.
            targetBan_.OnAdLoaded += HandleAdLoaded;
            // Called when an ad request failed to load.
            targetBan_.OnAdFailedToLoad += HandleAdFailedToLoad;
            // Called when an ad is clicked.
            targetBan_.OnAdOpening += HandleAdOpened;
            // Called when the user returned from the app after an ad click.
            targetBan_.OnAdClosed += HandleAdClosed;
            // Called when the ad click caused the user to leave the application.
            targetBan_.OnAdLeavingApplication += HandleAdLeftApplication;
        }
    }

    /// <summary>
    /// makeNew_ true returns a fresh request and leaves the cache alone; otherwise the first call
    /// builds mAdReq and later calls return that same object.
    /// </summary>
    AdRequest createAdRequest(bool makeNew_ = false) {
        if (makeNew_) {
            return new AdRequest.Builder().Build();
        } else {
            if (mAdReq == null) {
                mAdReq = new AdRequest.Builder().Build();
            }
        }
        return mAdReq;
    }

    void makeRectView(bool misStatus, bool makeItAgain_=false) {
        if (misStatus) {    // SUCCESS
            makeView_withOption(ref mRectSuccess, makeItAgain_, AD_Const.value.admob_Rect, AdSize.MediumRectangle, mRectPosition);
        }
        else {              // FAILURE
            makeView_withOption(ref mRectFailure, makeItAgain_, AD_Const.value.admob_Rect_onMissionFailure, AdSize.MediumRectangle, mRectPosition);
        }
    }

    void RequestRectViewAlways(bool misStatus) {
        // The chosen rect is always recreated before loading. HandleAdLoaded and HandleAdOpened
        // clear admobRect_ReqStarted, and all banner views share those handlers, so a
        // bottom-banner event clears it too.
        makeRectView(misStatus, true);

        BannerView targerv = (misStatus == true) ? mRectSuccess : mRectFailure;
        admobRect_ReqStarted = true;
        targerv.LoadAd(createAdRequest());
    }

    void makeBannerView(bool makeItAgain_ = false) {
        // Reads admob_BannerUnitID, which Default does not override, so each call logs Region's
        // warning and uses NoValue.
        makeView_withOption(ref mBannerView, makeItAgain_, AD_Const.value.admob_BannerUnitID, AdSize.SmartBanner, AdPosition.Bottom);
    }

    void RequestBanner() {
        //  NOTICE: if it's no creatd yet.
        if (mBannerView == null) {
            uiReact.applog("AdCode, bannerView : " + AD_Const.value.admob_BannerUnitID);
            makeBannerView();
        }
        mBannerView.LoadAd(createAdRequest());
    }

    void RequestBannerAlways() {
        //  NOTICE: in order to escape some mysterious bug. recreate to be open it easy.
        uiReact.applog("AdCode, bannerView : " + AD_Const.value.admob_BannerUnitID);
        makeBannerView(true);
        mBannerView.LoadAd(createAdRequest());
    }

    // Implement of responder for AD event manually from unity.
    #region Unused events in Admob(banner--rect) that AD_Player_1 handles.

    public void HandleAdLoaded(object sender, EventArgs args) {
        admobRect_ReqStarted = false;

        uiReact.applog("ADMob: HandleAdLoaded event received. mBannerReq is true");
    }
    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        uiReact.applog("ADMob: HandleFailedToReceiveAd event received with message: " + args.Message);
    }
    public void HandleAdOpened(object sender, EventArgs args) {
        admobRect_ReqStarted = false;
        uiReact.applog("ADMob: HandleAdOpened event received");
    }
    public void HandleAdClosing(object sender, EventArgs args) {
        uiReact.applog("ADMob: HandleAdClosing event received");
    }
    public void HandleAdClosed(object sender, EventArgs args) {
        uiReact.applog("ADMob: HandleAdClosed event received");
    }
    public void HandleAdLeftApplication(object sender, EventArgs args) {
        uiReact.applog("ADMob: HandleAdLeftApplication event received");
    }

    /// <summary>
    /// A successful load ends the request and clears the counter LateUpdate watches.
    /// </summary>
    public void HandleInterstitialLoaded(object sender, EventArgs args) {
        admobInters_ReqStarted = false;
        mAdmboInters_CallCount = 0;
        uiReact.applog("ADMob: HandleInterstitialLoaded event received.");
    }
    public void HandleInterstitialOpened(object sender, EventArgs args) {
        uiReact.applog("ADMob: HandleInterstitialOpened event received");
    }
    /// <summary>
    /// Each failure queues another request for the next LateUpdate, with no delay between retries.
    /// </summary>
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        if (admobAutoLoad) {
            mAdmobInters_LoadingReserve++;
        }
        uiReact.applog("ADMob: HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    void HandleInterstitialClosing(object sender, EventArgs args) {
        if (admobAutoLoad) {
            mAdmobInters_LoadingReserve++;
        }
        uiReact.applog(string.Format("ADMob: InterstitialClosing event received: {0}", mAdmobInters_LoadingReserve));
    }
    /// <summary>
    /// Closing a shown interstitial queues the load of the next one.
    /// </summary>
    public void HandleInterstitialClosed(object sender, EventArgs args) {
        if (admobAutoLoad) {
            mAdmobInters_LoadingReserve++;
        }

        uiReact.applog(string.Format("ADMob: InterstitialClosed event received: {0}", mAdmobInters_LoadingReserve));
    }
    public void HandleInterstitialLeftApplication(object sender, EventArgs args) {
        uiReact.applog("ADMob: InterstitialLeftApplication event received");
    }

    public void RewardBasedVideoAd_OnAdLoaded(object sender, EventArgs args) {
        uiReact.applog("ADMob: RewardBasedVideoAd_OnAdLoaded.");
    }

    public void RewardBasedVideoAd_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        uiReact.applog("ADMob: RewardBasedVideoAd_OnAdFailedToLoad: " + args.Message);
    }

    public void RewardBasedVideoAd_OnAdOpening(object sender, EventArgs args) {
        uiReact.applog("ADMob: RewardBasedVideoAd_OnAdOpening");
    }

    public void RewardBasedVideoAd_OnAdStarted(object sender, EventArgs args) {
        uiReact.applog("ADMob: RewardBasedVideoAd_OnAdStarted");
    }

    public void RewardBasedVideoAd_OnAdClosed(object sender, EventArgs args) {
        if (on_VideoAd_Closed != null) {
            on_VideoAd_Closed();
        }
        uiReact.applog("ADMob: RewardBasedVideoAd_OnAdClosed");
    }

    /// <summary>
    /// Passes 1 to on_VideoAd_Rewarded, where a completed VAMP video passes 0.
    /// </summary>
    public void RewardBasedVideoAd_OnAdRewarded(object sender, Reward args) {
        uiReact.applog("ADMob: RewardBasedVideoAd_OnAdRewarded");
        if (on_VideoAd_Rewarded != null) {
            on_VideoAd_Rewarded(1);
        }
    }

    public void RewardBasedVideoAd_OnAdLeavingApplication(object sender, EventArgs args) {
        uiReact.applog("ADMob: RewardBasedVideoAd_OnAdLeavingApplication");
    }
    #endregion
    #endregion
}

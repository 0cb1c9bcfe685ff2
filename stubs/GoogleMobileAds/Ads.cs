// Stand-in for Google Mobile Ads (service not rebuilt): every load succeeds; events are raised on the following frames; an ad on screen is logged (shown, closed).
using System;
using System.Collections;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom, Center }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
        public static readonly AdSize MediumRectangle = new AdSize();

        AdSize() { }
    }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs { }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        bool loaded, showing, opened, destroyed;
        readonly string id;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { id = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            AdFrames.Later(1, () => {
                if (destroyed) return;
                loaded = true;
                AdFrames.Raise(OnAdLoaded, this);
                Open();
            });
        }

        public void Show()
        {
            showing = true;
            AdFrames.Later(1, Open);
        }

        public void Destroy()
        {
            if (opened && !destroyed) Debug.Log("GoogleMobileAds: " + id + " closed");
            destroyed = true;
        }

        void Open()
        {
            if (destroyed || !loaded || !showing || opened) return;
            opened = true;
            Debug.Log("GoogleMobileAds: " + id + " shown");
            AdFrames.Raise(OnAdOpening, this);
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        bool loaded, destroyed;
        readonly string id;

        public InterstitialAd(string adUnitId) { id = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            AdFrames.Later(1, () => {
                if (destroyed) return;
                loaded = true;
                AdFrames.Raise(OnAdLoaded, this);
            });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            AdFrames.Later(1, () => { Debug.Log("GoogleMobileAds: " + id + " shown"); AdFrames.Raise(OnAdOpening, this); });
            AdFrames.Later(60, () => { Debug.Log("GoogleMobileAds: " + id + " closed"); AdFrames.Raise(OnAdClosed, this); });
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }

    class AdFrames : MonoBehaviour
    {
        static AdFrames runner;

        internal static void Later(int frames, Action action)
        {
            if (!runner)
            {
                GameObject go = new GameObject("~GoogleMobileAds");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<AdFrames>();
            }
            runner.StartCoroutine(Wait(frames, action));
        }

        static IEnumerator Wait(int frames, Action action)
        {
            for (int i = 0; i < frames; i++) yield return null;
            action();
        }

        internal static void Raise(EventHandler<EventArgs> handler, object sender)
        {
            if (handler != null) handler(sender, EventArgs.Empty);
        }
    }
}

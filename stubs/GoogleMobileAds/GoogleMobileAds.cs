// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): no ad service here. Loads succeed while
// MobileAds.fill is on; a shown ad opens, rewards and closes at once; what shows is printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Ad loads report success or failure inside the call, from MobileAds.fill, where the real SDK
    /// answers later over the network; a loaded ad's Show then raises its opening, reward and
    /// closing events at once, with no wait for the user.
    /// </summary>
    public static class MobileAds
    {
        /// <summary>
        /// Whether Google has ads to serve; the Player and tests set it.
        /// </summary>
        public static bool fill = true;

        public static void Initialize(string appId) => Debug.Log("google init " + appId);

        internal static void Load(object ad, string what, out bool loaded, EventHandler<EventArgs> onLoaded, EventHandler<EventArgs> onFailed)
        {
            loaded = fill;
            Debug.Log($"google {what} {(fill ? "loaded" : "failed to load")}");
            (fill ? onLoaded : onFailed)?.Invoke(ad, EventArgs.Empty);
        }

        /// <summary>
        /// Shows a loaded ad once: raises its events in order.
        /// </summary>
        internal static void Show(object ad, string what, ref bool loaded, params EventHandler<EventArgs>[] events)
        {
            if (loaded)
            {
                loaded = false;
                Debug.Log($"google {what} shows");
                Array.ForEach(events, e => e?.Invoke(ad, EventArgs.Empty));
            }
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        /// <summary>
        /// Both sizes are one plain object here, and BannerView ignores the size it gets, unlike
        /// the real SDK, where they differ in dimensions.
        /// </summary>
        public static readonly AdSize Banner = new AdSize(), MediumRectangle = new AdSize();
    }

    public enum AdPosition
    {
        Bottom,
        Center,
    }

    public class BannerView
    {
        private readonly string m_AdUnitId;
        private readonly AdPosition m_Position;

        public BannerView(string adUnitId, AdSize size, AdPosition position) => (m_AdUnitId, m_Position) = (adUnitId, position);

        public event EventHandler<EventArgs> OnAdLoaded, OnAdFailedToLoad;

        /// <summary>
        /// The banners that show now; the host clears it when the app starts anew.
        /// </summary>
        public static readonly List<BannerView> showing = new List<BannerView>();

        public void LoadAd(AdRequest request) => MobileAds.Load(this, "banner " + this, out _, OnAdLoaded, OnAdFailedToLoad);

        public void Show()
        {
            if (!showing.Contains(this))
            {
                showing.Add(this);
                Debug.Log($"google banner {this} shows");
            }
        }

        public void Hide()
        {
            if (showing.Remove(this))
            {
                Debug.Log($"google banner {this} hides");
            }
        }

        public void Destroy() => Hide();
        public override string ToString() => $"{m_AdUnitId} ({m_Position})";
    }

    public class InterstitialAd
    {
        private readonly string m_AdUnitId;
        private bool m_Loaded;

        public InterstitialAd(string adUnitId) => m_AdUnitId = adUnitId;

        public event EventHandler<EventArgs> OnAdOpening, OnAdClosed, OnAdFailedToLoad, OnAdLoaded;

        public void LoadAd(AdRequest request) => MobileAds.Load(this, "interstitial " + m_AdUnitId, out m_Loaded, OnAdLoaded, OnAdFailedToLoad);
        public bool IsLoaded() => m_Loaded;
        public void Show() => MobileAds.Show(this, "interstitial " + m_AdUnitId, ref m_Loaded, OnAdOpening, OnAdClosed);
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd s_Instance;
        private string m_AdUnitId;
        private bool m_Loaded;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance => s_Instance ??= new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdStarted, OnAdClosed, OnAdRewarded, OnAdFailedToLoad, OnAdLoaded;

        public void LoadAd(AdRequest request, string adUnitId) => MobileAds.Load(this, "rewarded video " + (m_AdUnitId = adUnitId), out m_Loaded, OnAdLoaded, OnAdFailedToLoad);
        public bool IsLoaded() => m_Loaded;
        public void Show() => MobileAds.Show(this, "rewarded video " + m_AdUnitId, ref m_Loaded, OnAdStarted, OnAdRewarded, OnAdClosed);
    }
}

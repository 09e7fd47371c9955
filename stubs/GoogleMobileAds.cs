// Stand-in for the ad network's client (GoogleMobileAds.Api). There is no ad network here:
// LoadAd makes the ad ready at once; Show of a ready rewarded video plays it to the end and raises
// OnAdRewarded; Show of an interstitial uses it up.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        bool m_Loaded;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => m_Loaded = true;
        public bool IsLoaded() => m_Loaded;

        public void Show()
        {
            if (!m_Loaded) return;
            m_Loaded = false;
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
        }
    }

    public class InterstitialAd
    {
        bool m_Loaded;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => m_Loaded = true;
        public bool IsLoaded() => m_Loaded;
        public void Show() => m_Loaded = false;
    }
}

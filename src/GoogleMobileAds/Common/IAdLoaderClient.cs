#if UNITY_ANDROID || UNITY_IPHONE

using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Interface abstracting callbacks from AdLoader.
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs>
            OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}

#endif // UNITY_ANDROID || UNITY_IPHONE

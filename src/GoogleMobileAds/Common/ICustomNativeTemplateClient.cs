using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Interface used to communicate with a CustomNativeTemplateAd.
    public interface ICustomNativeTemplateClient
    {
        // Returns the id of the template used to build the the ad as defined
        // in the UI on the AdMob website.
        string GetTemplateId();

        // Returns the asset represented by the given key in byte[] format. The
        // key is defined when creating the template ad on the AdMob website.
        byte[] GetImageByteArray(string key);

        // Returns the asset names of all available assets.
        List<string> GetAvailableAssetNames();

        // Returns the string asset represented by the given key. The key is
        // defined when creating the template ad on the AdMob website.
        string GetText(string key);

        // Call this method when the user clicks one of the ad's assets (for
        // example when the user clicks the main image of the ad).
        void PerformClick(string assetName);

        // Call this method when an ad impression is detected.
        void RecordImpression();
    }
}; // namespace GoogleMobileAds.Common

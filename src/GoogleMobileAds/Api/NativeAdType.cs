using UnityEngine;

namespace GoogleMobileAds.Api
{
    // Describes native ad types.
    public enum NativeAdType
    {
        /// <summary>
        /// The only native ad type defined, so custom template ads are the sole kind.
        /// </summary>
        CustomTemplate
    }
}; // namespace GoogleMobileAds.Api

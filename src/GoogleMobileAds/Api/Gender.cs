#if UNITY_ANDROID || UNITY_IPHONE

namespace GoogleMobileAds.Api
{
    // Enum for specifying gender.
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}

#endif // UNITY_ANDROID || UNITY_IPHONE

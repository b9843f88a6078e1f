/*
 * Shows a bottom banner and a rewarded video through the Google Mobile Ads plugin, and exposes
 * outcome flags that other code can poll. Start initializes the SDK, attaches the rewarded-video
 * event handlers and then requests both ads. ShowRewardVideo clears the flags and either plays a
 * loaded video or marks the attempt finished and reloads. The handlers then set isRewardSuccess
 * and isRewardComplete and reload after a close. faildRewardLoad counts consecutive failed loads
 * and caps the automatic retries.
 */
using UnityEngine;
using System;

using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;
using Firebase.Analytics;


/// <summary>
/// Marker attribute whose constructor discards its type argument and keeps no state.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type) { }
}

public class BannerLoader : MonoBehaviour
{

    RewardBasedVideoAd rewardBasedVideo;
    BannerView bannerView;

    public bool isRewardSuccess;
    public bool isRewardStart;
    public bool isRewardComplete;
    /// <summary>
    /// Counts consecutive failed rewarded loads; it is zeroed on a successful load, on a reward, on
    /// leaving the app and on each ShowRewardVideo call.
    /// </summary>
    public int faildRewardLoad;

    void Start()
    {
        string appId = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appId);

        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

        // The first rewarded load is requested only after every handler is attached, so its result
        // reaches them.
        this.RequestRewardedVideo();
        this.RequestBanner();

    }

    private void RequestBanner()
    {
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        this.bannerView.LoadAd(request);
    }

    private void RequestRewardedVideo()
    {
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";

        AdRequest request = new AdRequest.Builder().Build();
        this.rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public void ShowRewardVideo()
    {
        // The flags are cleared so a caller polling isRewardComplete sees this attempt's outcome
        // rather than the previous one.
        this.isRewardSuccess = false;
        this.isRewardComplete = false;

        this.faildRewardLoad = 0;
        Debug.Log("Start reward video");

        
        if (this.rewardBasedVideo.IsLoaded())
        {
            Debug.Log("Revard video loaded");
            this.rewardBasedVideo.Show();
        } else
        {
            Debug.Log("Revard video not loaded!!!");
            // Nothing plays, so the show is finished but not earned, and the fresh budget gets a
            // new load.
            this.isRewardComplete = true;
            this.RequestRewardedVideo();
        }
    }

    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
        faildRewardLoad = 0;
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);

        // The check comes before the increment, so the initial request plus eight retries are
        // made. The failure seen with the count at 7 still retries and leaves the count at 8. The
        // next failure stops, until something zeroes the count.
        if(faildRewardLoad < 8) {
            this.RequestRewardedVideo();
        }
        
        this.faildRewardLoad++;

        MonoBehaviour.print("Failed Count: " + faildRewardLoad);
    }

    
    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");

        Debug.Log("HandleRewardBasedVideoOpened event received");
    }

    
    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");

        Debug.Log("HandleRewardBasedVideoStarted event received");
    }
    
    
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
        
        Debug.Log("HandleRewardBasedVideoClosed event received");
        
        // Closed before the reward: finished but not earned.
        if (!isRewardSuccess) {
            isRewardComplete = true;
        }

        // A reload is requested after every close, so a new ad can be ready for the next
        // ShowRewardVideo.
        this.RequestRewardedVideo();
    }
    
    
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {

        this.faildRewardLoad = 0;

        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print(
            "HandleRewardBasedVideoRewarded event received for "
                        + amount.ToString() + " " + type);

        Debug.Log(
            "HandleRewardBasedVideoRewarded event received for "
            + amount.ToString() + " " + type);

        // isRewardSuccess is set here, so a later OnAdClosed leaves both flags as they are.
        isRewardSuccess = true;
        isRewardComplete = true;
    }

    

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        this.faildRewardLoad = 0;
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
        Debug.Log("HandleRewardBasedVideoLeftApplication event received");
        // Leaving the app counts as finished without a reward. If this fires after OnAdRewarded,
        // it turns isRewardSuccess back to false.
        isRewardSuccess = false;
        isRewardComplete = true;
    }

    #endregion
}

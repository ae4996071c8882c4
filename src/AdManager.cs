/*
 * A single persistent MonoBehaviour wraps Google Mobile Ads. It initializes the SDK with the app
 * ID for the current platform, then loads and shows a banner, an interstitial and a reward-based
 * video, choosing the Android or iOS ID fields. Each load creates or fetches the ad object, calls
 * AddEvents to attach the shared handlers, and sends a new AdRequest. The show methods start a
 * load when nothing is ready. The rewarded flow stores the caller's callbacks and a rewardGiven
 * flag, which the rewarded and closed handlers read to decide which callback runs.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdManager : MonoBehaviour
{
    [Header("App ID")]
    public string appID;

    // Ad Mob
    [Header("Ad Mob Codes")]
    [Header("Android")]
    public string androidAdMobID;
    public string androidBanner;
    public string androidInterstitial;
    public string androidRewardedVideo;

    [Header("iOS")]
    public string iOSAdMobID;
    public string iOSBanner;
    public string iOSInterstitial;
    public string iOSRewardedVideo;

    //DELEGATES
    bool bannerEventsAdded;
    /// <summary>
    /// Each flag records that handlers are attached to the current ad object. The load methods
    /// reset it when they replace the object, so AddEvents subscribes the new one, and leaving it
    /// true keeps one event from reaching a handler twice.
    /// </summary>
    bool interstitialEventsAdded;
    bool rewardEventsAdded;

    static bool logAdMessages = true;

    //ADMOB
    BannerView banner;
    InterstitialAd interstitial;
    RewardBasedVideoAd rewardedVideo;

    /// <summary>
    /// Set by the first AdManager to wake; any later copy destroys its own GameObject in Awake.
    /// </summary>
    public static AdManager Instance;
    /// <summary>
    /// Overwritten on every ShowRewardedVideo call, so only the most recent caller's callbacks are
    /// invoked.
    /// </summary>
    Action<Reward> rewardedSuccess;
    Action rewardedFailed;
    /// <summary>
    /// Cleared by LoadRewardedVideo and set by RewardedVideoCompleted; RewardedVideoClosed reads it
    /// to report failure only when no reward arrived since the last load.
    /// </summary>
    bool rewardGiven;

    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        MobileAds.Initialize(PlatformID(androidAdMobID, iOSAdMobID));

        // AddEvents only subscribes ad objects that already exist; each load method calls it again
        // for the object it creates.
        AddEvents();
    }

    void AddEvents()
    {
        // Add events

        // Add banner events
        if (banner != null && bannerEventsAdded == false)
        {
            // Banner and interstitial share these handlers, so the handlers cannot tell which ad
            // raised an event and check the fields instead.
            banner.OnAdLoaded += OnAdLoaded;
            banner.OnAdFailedToLoad += OnAdFailedToLoad;
            banner.OnAdOpening += OnAdOpened;
            banner.OnAdClosed += OnAdClosed;
            banner.OnAdLeavingApplication += OnAdLeavingApplication;
            bannerEventsAdded = true;
        }

        // Add interstitial events
        if (interstitial != null && interstitialEventsAdded == false)
        {
            interstitial.OnAdLoaded += OnAdLoaded;
            interstitial.OnAdFailedToLoad += OnAdFailedToLoad;
            interstitial.OnAdOpening += OnAdOpened;
            interstitial.OnAdClosed += OnAdClosed;
            interstitial.OnAdLeavingApplication += OnAdLeavingApplication;
            interstitialEventsAdded = true;
        }

        // Add rewarded video events
        if (rewardedVideo != null && rewardEventsAdded == false)
        {
            // add reward-based video ad events
            rewardedVideo.OnAdLoaded += OnAdLoaded;
            // Rewarded video takes its own closed handler and OnAdRewarded in place of the shared
            // OnAdClosed.
            rewardedVideo.OnAdFailedToLoad += OnAdFailedToLoad;
            rewardedVideo.OnAdOpening += OnAdOpened;
            rewardedVideo.OnAdLeavingApplication += OnAdLeavingApplication;
            rewardedVideo.OnAdRewarded += RewardedVideoCompleted;
            rewardedVideo.OnAdClosed += RewardedVideoClosed;

            rewardEventsAdded = true;
        }

    }


    //the ID for the platform the game runs on
    string PlatformID(string android, string iOS)
    {
        // Every platform other than the iPhone player, including the editor, gets the Android ID.
        return Application.platform == RuntimePlatform.IPhonePlayer ? iOS : android;
    }


    #region BANNER METHODS

    internal void ShowBanner()
    {
        ShowBanner(AdSize.Banner, AdPosition.Bottom);
    }

    internal void ShowBanner(AdSize size, AdPosition position)
    {
        // A new BannerView is made on each call, and resetting the flag lets AddEvents attach
        // handlers to it.
        banner = new BannerView(PlatformID(androidBanner, iOSBanner), size, position);
        bannerEventsAdded = false;
        AddEvents();
        AdRequest request = new AdRequest.Builder().Build();
        banner.LoadAd(request);
    }

    internal void HideBanner()
    {
        if (banner != null)
        {
            // Destroy releases the native banner but leaves the field set, so later null checks
            // still see it.
            banner.Destroy();
        }
    }

    internal void LoadInterstitial()
    {
        string id = PlatformID(androidInterstitial, iOSInterstitial);

        //a replaced interstitial is released, and the new one takes the events
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(id);
        interstitialEventsAdded = false;
        AddEvents();
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    internal void ShowInterstitial(Action onComplete = null)
    {
        // onComplete runs right after Show is called, not when the ad closes.
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();

            //if a callback was given then call it after ad is shown
            if (onComplete != null)
            {
                onComplete();
            }
        }
        else
        {
            LoadInterstitial();

            // The ad was only just requested, so Show runs here only if the new object already
            // reports loaded.
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
            }

            //the caller goes on even when no ad could be shown yet
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    /// <summary>
    /// Returns false when no interstitial was ever created; otherwise an unloaded one is replaced
    /// by a fresh load first, and the result is that new object's IsLoaded.
    /// </summary>
    internal bool IsInterstitialAvailable(bool loadIfNot = true)
    {
        // Attempt to load if instantiated but not loaded
        if (loadIfNot && interstitial != null && interstitial.IsLoaded() == false)
        {
            LoadInterstitial();
        }

        if (interstitial == null)
        {
            return false;
        }
        else
        {
            return interstitial.IsLoaded();
        }
    }

    #endregion

    #region REWARDED AD METHODS

    internal void LoadRewardedVideo()
    {
        string id = PlatformID(androidRewardedVideo, iOSRewardedVideo);

        AdRequest request = new AdRequest.Builder().Build();
        // Instance is one shared object, so AddEvents subscribes it on the first load only; later
        // loads find rewardEventsAdded already true.
        rewardedVideo = RewardBasedVideoAd.Instance;
        AddEvents();
        rewardedVideo.LoadAd(request, id);

        rewardGiven = false;
    }

    internal void ShowRewardedVideo(Action<Reward> onSuccess = null, Action onFail = null)
    {
        rewardedSuccess = onSuccess;
        rewardedFailed = onFail;

        if (rewardedVideo != null && rewardedVideo.IsLoaded())
        {
            rewardedVideo.Show();
        }
        else
        {
            LoadRewardedVideo();

            if (rewardedVideo.IsLoaded())
            {
                rewardedVideo.Show();
            }
            //not loaded yet, so the caller is told it failed
            else if (rewardedFailed != null)
            {
                rewardedFailed();
            }
        }
    }

    internal bool IsRewardedVideoLoaded(bool loadIfNot = true)
    {
        // Attempt to load if instantiated but not loaded
        if (loadIfNot && rewardedVideo != null && rewardedVideo.IsLoaded() == false)
        {
            LoadRewardedVideo();
        }

        if (rewardedVideo == null)
        {
            return false;
        }
        else
        {
            return rewardedVideo.IsLoaded();
        }
    }


    #endregion


    #region BANNER CALLBACK HANDLERS
    public void OnAdLoaded(object sender, EventArgs args)
    {

        if (banner != null)
        {
            // A stored "premium" value of 1 removes the banner as soon as any ad using this
            // handler loads, provided a banner exists.
            if (PlayerPrefs.GetInt("premium", 0) == 1)
            {
                HideBanner();
            }
        }

        print("AdLoaded event received");
    }

    public void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("FailedToReceiveAd: " + args.Message);
    }

    public void OnAdOpened(object sender, EventArgs args)
    {
        if (banner != null)
        {
            if (PlayerPrefs.GetInt("premium", 0) == 1)
            {
                HideBanner();
            }
        }

        print("AdOpened event received");
    }

    public void OnAdClosed(object sender, EventArgs args)
    {
        print("AdClosed event received");

        // Closing any ad that uses this handler, banner included, destroys the interstitial, so
        // the next show goes through LoadInterstitial.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
    }

    public void OnAdLeavingApplication(object sender, EventArgs args)
    {
        print("AdLeavingApplication");
    }

    private void RewardedVideoClosed(object sender, EventArgs e)
    {
        Debug.Log("RewardedVideo Canceled");

        // Example: the user closes the video early, so rewardGiven is false and onFail runs; after
        // OnAdRewarded it is true and only onSuccess has run.
        if (rewardedFailed != null && rewardGiven == false)
        {
            rewardedFailed();
        }

        // Reloading readies the next show and also clears rewardGiven for it.
        LoadRewardedVideo();
    }

    private void RewardedVideoCompleted(object sender, Reward e)
    {

        Debug.Log("RewardedVideo Success");

        if (rewardedSuccess != null)
        {
            rewardedSuccess(e);
        }
        // Set after the callback, and read later when the video closes.
        rewardGiven = true;

    }

    #endregion

}

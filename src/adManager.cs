using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TapjoyUnity;

// Unity, Admob, Vungle
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using System;

public class AdManager : MonoBehaviour
{

    // tapjoy
    TJPlacement p;
    bool startTapJoy;

    // Vungle
    private bool isVungleAvailable;

    private int ad;

    [SerializeField]
    private string iosGameIdUnity;
    [SerializeField]
    private string androidGameIdUnity;

    [SerializeField]
    private string androidIdVungle;
    [SerializeField]
    private string iosIdVungle;
    [SerializeField]
    private string windowsIdVungle;

    [SerializeField]
    private bool enableTestMode;

    [SerializeField]
    private string androidZoneIdAdcolony;

    [SerializeField]
    private string iosZoneIdAdcolony;

    [SerializeField]
    private string androidAppIdAdcolony;

    [SerializeField]
    private string iosAppIdAdcolony;

    [SerializeField]
    private string androidInterstitialId;
    [SerializeField]
    private string iOSInterstitialId;

    [SerializeField]
    private string androidBannerId;
    [SerializeField]
    private string iOSBannerId;

    [SerializeField]
    private string androidAdmobRewardedVideoId;
    [SerializeField]
    private string iOSAdmobRewardedVideoId;

    RewardBasedVideoAd rewardBasedVideo;
    InterstitialAd interstitial;
    BannerView bannerView;

    [SerializeField]
    private bool isMain;

    private bool isBannerLoaded;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
	
	// Use this for initialization
	void Start ()
    {
        this.RequestInterstitial();
        this.RequestBanner(isMain);
        this.RequestRewardBasedVideo();

        this.setUnity();
        this.setVungle();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void showAds()
    {
        //Unity        
        if (isUnityEnabled())
        {
            showUnity();
        }
        else if (isVungleReady())
        {
            //Vungle
            showVungle();
        }
    }


    #region Vungle
    public void setVungle()
    {
        Vungle.init(androidIdVungle, iosIdVungle, windowsIdVungle);
        Vungle.adPlayableEvent += (bool isAdAvailable) =>
        {
            if (isAdAvailable)
            {
                isVungleAvailable = true;
            }
            else
            {
                isVungleAvailable = false;
            }
        };
    }

    public bool isVungleReady()
    {
        return isVungleAvailable;
    }

    public void showVungle()
    {
        Dictionary<string, object> options = new Dictionary<string, object>();
        options["incentivized"] = false;
        Vungle.playAdWithOptions(options);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            Vungle.onPause();
        else
            Vungle.onResume();
    }

    #endregion

    #region TapJoy
    public void setTapJoy()
    {
        p = TJPlacement.CreatePlacement("play_video");
        TJPlacement.OnRequestSuccess += PlacementRequestSuccess;
        TJPlacement.OnRequestFailure += PlacementRequestFailure;
        TJPlacement.OnContentShow += PlacementContentShow;
        TJPlacement.OnContentDismiss += PlacementContentDismiss;
        p.RequestContent();
        startTapJoy = true;
    }

    public void OnConnectSuccessHandler()
    {
    }
    #endregion

    #region Unity
    public void setUnity()
    {

        string _gameId = null;

        _gameId = androidGameIdUnity;

        if (string.IsNullOrEmpty(_gameId))
        {
            Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
        }
        else if (!Advertisement.isSupported)
        {
            Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
        }
        else if (Advertisement.isInitialized)
        {
            Debug.Log("Unity Ads is already initialized.");
        }
        else
        {
            Debug.Log(string.Format("Initialize Unity Ads using Game ID {0} with Test Mode {1}.", _gameId, (enableTestMode ? "enabled" : "disabled")));
            Advertisement.Initialize(_gameId, false);
        }

    }

    public void showUnity()
    {
        Advertisement.Show();
    }

    public bool isUnityEnabled()
    {
        if (Advertisement.IsReady())
        {
            return true;
        }
        return false;
    }
    #endregion

    #region TapJoy 주석.
    public bool isTapJoyStarted()
    {
        return startTapJoy;
    }

    public bool isTapJoyConnected()
    {
        if (Tapjoy.IsConnected)
        {
            return true;
        }
        return false;
    }

    public bool isTapJoyContentsReady()
    {
        if (p.IsContentReady())
        {
            return true;
        }
        return false;
    }

    public void showTapJoy()
    {
        p.ShowContent();
    }

    public void PlacementRequestSuccess(TJPlacement placement)
    {
        p.RequestContent();
    }

    public void PlacementRequestFailure(TJPlacement placement, string error)
    {
        p = TJPlacement.CreatePlacement("play_video");
    }

    public void PlacementContentShow(TJPlacement placement)
    {
    }
    public void PlacementContentDismiss(TJPlacement placement)
    {
        p.RequestContent();
    }
    #endregion

    #region Admob Rewarded Video

    private void RequestRewardBasedVideo()
    {
        #if UNITY_ANDROID
            string adUnitId = androidAdmobRewardedVideoId;
        #elif UNITY_IOS
            string adUnitId = iOSAdmobRewardedVideoId;
        #else
            string adUnitId = "unexpected_platform";
        #endif
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request failed to load.
        this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;

        // Called when the ad is closed.
        this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;


        // load AD
        AdRequest request = new AdRequest.Builder().Build();

        this.rewardBasedVideo.LoadAd(request, adUnitId);
    }
    
    
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }
    

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        AdRequest request = new AdRequest.Builder().Build();

        #if UNITY_ANDROID
            string adUnitId = androidAdmobRewardedVideoId;
        #elif UNITY_IOS
            string adUnitId = iOSAdmobRewardedVideoId;
        #else
            string adUnitId = "unexpected_platform";
        #endif

        this.rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        AdRequest request = new AdRequest.Builder().Build();

        #if UNITY_ANDROID
            string adUnitId = androidAdmobRewardedVideoId;
        #elif UNITY_IOS
            string adUnitId = iOSAdmobRewardedVideoId;
        #else
            string adUnitId = "unexpected_platform";
        #endif

        this.rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public void showRewardedVideo()
    {
        if (this.rewardBasedVideo.IsLoaded())
        {
            this.rewardBasedVideo.Show();
        }
    }

    #endregion
    #region Admob Banner
    public void RequestBanner(bool isTop)
    {
        #if UNITY_ANDROID
            string adUnitId = androidBannerId;
        #elif UNITY_IOS
            string adUnitId = iOSBannerId;
        #else
            string adUnitId = "unexpected_platform";
        #endif

        if (isTop)
        {
            this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
        }
        else
        {
            this.bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        }


        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        this.bannerView.OnAdFailedToLoad += this.HandleOnAdFailedToLoadBanner;
        this.bannerView.OnAdLoaded += this.HandleOnAdLoaded;

        // Load the banner with the request.
        this.bannerView.LoadAd(request);
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        isBannerLoaded = true;
    }

    public void HandleOnAdFailedToLoadBanner(object sender, AdFailedToLoadEventArgs args)
    {
        this.bannerView.Destroy();
        RequestBanner(false);
    }

    public void setBannerViewInvisible(bool val)
    {
        if (val)
        {
            bannerView.Hide();
        }
        else
        {
            bannerView.Show();
        }
    }

    public void destroyBanner()
    {
        bannerView.Destroy();
    }
    #endregion


    #region Admob 전면 팝업
    // Loads an interstitial ad and stores it in the interstitial
    // variable. This variable should only store one interstitial ad at a time.
    public void RequestInterstitial()
    {
        #if UNITY_ANDROID
            string adUnitId = androidInterstitialId;
        #elif UNITY_IOS
            string adUnitId = iOSInterstitialId;
        # else
            string adUnitId = "unexpected_platform";
        #endif

        this.interstitial = new InterstitialAd(adUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the interstitial with the request.
        this.interstitial.OnAdClosed += this.HandleOnAdClosed;
        this.interstitial.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;

        this.interstitial.LoadAd(request);
    }

    // 광고가 준비되었는지 boolean 으로 알려줌
    public bool isInterstitialLoaded()
    {
        return this.interstitial.IsLoaded();
    }

    public void showInterstitial()
    {
        if (isInterstitialLoaded())
        {
            this.interstitial.Show();
        }
    }

    // load 실패시 다시 request
    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "Interstitial Failed to load: " + args.Message);

        this.interstitial.Destroy();
        this.RequestInterstitial();
    }

    // 광고를 보고 나면 새로 요청하기
    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("OnAdLoaded event received.");
        this.interstitial.Destroy();
        this.RequestInterstitial();
    }

    public void destroyInterstitial()
    {
        interstitial.Destroy();
    }
    #endregion
}

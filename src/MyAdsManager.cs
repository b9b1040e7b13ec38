/*
 * Drives several mobile ad networks (AdMob, Vungle, Chartboost, AdColony and Fyber) from one Unity
 * component. Start sets up each network, registers its callbacks and asks each one for a first ad.
 * Play and show methods check whether a network has an ad ready, and after playing they or the
 * network's callbacks request the next one. Two selection paths try networks in a fixed order, one
 * for ads between screens and one for rewarded videos, and counters give AdMob a turn only every
 * showAdmobInterstitialEvery attempts. Rewards pass through shared fields: a rewarded request sets
 * rewardUser, and a network's completion callback turns that into alreadyRewarded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;
using GoogleMobileAds.Api;
using FyberPlugin;

/// <summary>
/// Start must run before any play, show or availability method, because admobRewardBasedVideo and
/// admobInterstitial are only assigned there and those methods dereference them.
/// </summary>
public class MyAdsManager : MonoBehaviour {

	private RewardBasedVideoAd admobRewardBasedVideo;
	private InterstitialAd admobInterstitial;
	/// <summary>
	/// Filled by the OnRequestInterstitial callback. Null means no AdColony ad is ready, and
	/// PlayAdcolonyVideo clears it after showing.
	/// </summary>
	private AdColony.InterstitialAd adcolonyVideo;
	/// <summary>
	/// Set by OnAdAvailable for the rewarded-video format and cleared by OnAdNotAvailable or after
	/// playing. The selection methods treat any non-null value as ready.
	/// </summary>
	private Ad fyberRewardedVideoAd;
	private RewardedVideoRequester fyberRewardedVideoRequester;
    [HeaderAttribute("Use Production ads")]
    public bool useProductionAds=false;
    [HeaderAttribute("Admob Android App Id")]
    public string admobAppId;
    [HeaderAttribute("Show Admob Interstitial every * clicks")]
    public int showAdmobInterstitialEvery = 4;
    
    static private BannerView admobBanner=null;
    private string admobAndroidAppIdTest = "ca-app-pub-3940256099942544~3347511713";
	private string admobAndroidBannerIdTest = "ca-app-pub-3940256099942544/6300978111";
	private string admobAndroidInterstitialIdTest = "ca-app-pub-3940256099942544/1033173712";
	private string admobAndroidVideoIdTest = "ca-app-pub-3940256099942544/5224354917";
	private string admobIosAppIdTest = "ca-app-pub-3940256099942544~1458002511";
	private string admobIosBannerIdTest = "ca-app-pub-3940256099942544/2934735716";
	private string admobIosInterstitialIdTest = "ca-app-pub-3940256099942544/4411468910";
	private string admobIosVideoIdTest = "ca-app-pub-3940256099942544/1712485313";
    
    [HeaderAttribute("Admob Android Video Id")]
    public string admobAndroidVideoId;
    [HeaderAttribute("Admob Android Interstitial Id")]
    public string admobAndroidInterstitialId;
    [HeaderAttribute("Admob Android Banner Id")]
    public string admobAndroidBannerId;
    [HeaderAttribute("Admob Ios App Id")]
    public string admobIosAppId;
    [HeaderAttribute("Admob Ios Video Id")]
    public string admobIosVideoId;
    [HeaderAttribute("Admob Ios Interstitial Id")]
    public string admobIosInterstitialId;
    [HeaderAttribute("Admob Ios Banner Id")]
    public string admobIosBannerId;
    [HeaderAttribute("Vungle Android App Id")]
    public string vungleAndroidAppId;
    [HeaderAttribute("Vungle Ios App Id")]
    public string vungleIosAppId;
    [HeaderAttribute("Vungle Placement Id")]
    public string vunglePlacementId;
    [HeaderAttribute("Adcolony App Id")]
    public string adcolonyAppId;
    [HeaderAttribute("Adcolony Zone Id")]
    public string adcolonyZoneId;
    [HeaderAttribute("Fyber App Id")]
    public string fyberAppId;
    [HeaderAttribute("Fyber Client Security Token")]
    public string fyberClientSecurityToken;

	/// <summary>
	/// Set to 1 when a rewarded video is requested. Each reward callback checks it, sets
	/// alreadyRewarded and resets it to 0, so one request raises the flag at most once.
	/// </summary>
	int rewardUser=0;
	/// <summary>
	/// This class only ever sets it to 1.
	/// </summary>
	public int alreadyRewarded=0;
    /// <summary>
    /// Counts calls to playAdBetweenInterfaces, and only even values try to show an ad. It is
    /// static, so every instance shares it.
    /// </summary>
    static public int showAds=0;
	/// <summary>
	/// AdMob reports the reward and the close as separate events. This flag carries the reward from
	/// OnAdRewarded to the close handler.
	/// </summary>
	int rewardAdmob=0;
    /// <summary>
    /// Both counters are static and advance once per selection attempt, and the AdMob turn is
    /// decided from them by modulo.
    /// </summary>
    static int interstitialShowCount = 0;
    static int videoShowCount = 0;
    
	void Start() {
        string appId = string.Empty;
        if (useProductionAds)
        {
            appId = admobAppId;
        }
        else
        {
            // In test mode the Android test app id is used on every platform.
            appId = admobAndroidAppIdTest;
        }
        MobileAds.Initialize(appId);
    
        //ADMOB VIDEO
        admobRewardBasedVideo = RewardBasedVideoAd.Instance;
        // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
        admobRewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		admobRewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		admobRewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		admobRewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		admobRewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		admobRewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		admobRewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
		
        // First load. The failed-load, rewarded and closed handlers each start the next one.
        RequestAdmobRewardBasedVideo();
    
        //ADMOB INTERSTITIAL
        InitAdmobInterstitial();
    
        //VUNGLE
        string vungleAppId = vungleAndroidAppId;
    Dictionary<string, bool> placements = new Dictionary<string, bool>
            {
                { this.vunglePlacementId, false }
            };
            // Vungle.init takes an array, so the single placement id is copied out of the
            // dictionary keys.
            string[] placementIDs = new string[placements.Keys.Count];
            placements.Keys.CopyTo(placementIDs, 0);
    
            Vungle.init(vungleAppId, placementIDs);
            Vungle.adPlayableEvent += (string vunglePlacementId, bool adPlayable) =>
            {
            };
        initializeVungleEventHandlers();
    
        //CHARTBOOST
        Chartboost.cacheRewardedVideo(CBLocation.Default);
        //ADCOLONY
        AdColony.AppOptions appOptions = new AdColony.AppOptions ();
        appOptions.UserId = "foo";
        appOptions.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll;
        string[] zoneIds = new string[] {adcolonyZoneId};
        AdColony.Ads.Configure(adcolonyAppId, appOptions, zoneIds);
        // The callbacks are registered before the first request so that OnRequestInterstitial can
        // store the result in adcolonyVideo.
        RegisterAdcolonyAdsCallbacks();
        RequestAdcolonyAd();
    
        //FYBER
        User.SetGdprConsent(true);
        Fyber.With(fyberAppId)
             .WithSecurityToken(fyberClientSecurityToken)
             .Start();
        // These handlers set and clear fyberRewardedVideoAd. The requester kept in the field is
        // reused by OnAdFinished to ask again.
        FyberCallback.AdAvailable += OnAdAvailable;
        FyberCallback.AdNotAvailable += OnAdNotAvailable;
        FyberCallback.RequestFail += OnRequestFail;
        FyberCallback.AdFinished += OnAdFinished;
        fyberRewardedVideoRequester = RewardedVideoRequester.Create();
        fyberRewardedVideoRequester.Request ();
	}
    
    void Update() {
        
    }
    
    /*********************** ADMOB **************************/
    /*********************** VIDEO **************************/
	void RequestAdmobRewardBasedVideo() {
        string videoAppId = string.Empty;
        if (useProductionAds)
        {
            videoAppId = admobAndroidVideoId;
        }
        else
        {
            videoAppId = admobAndroidVideoIdTest;
        }
        AdRequest requestAdmobRewardBasedVideo = new AdRequest.Builder().Build();
        admobRewardBasedVideo.LoadAd(requestAdmobRewardBasedVideo, videoAppId);
    }
    
    /*********************** ADMOB **************************/
    /*********************** BANNER **************************/
	public void LoadAdmobBanner(string position) {
        string bannerAppId = string.Empty;
        if (useProductionAds)
        {
            bannerAppId = admobAndroidBannerId;
        }
        else
        {
            bannerAppId = admobAndroidBannerIdTest;
        }
        AdPosition bannerPosition = AdPosition.Top;
        if (position.Equals("bottom"))
        {
            bannerPosition = AdPosition.Bottom;
        }
        // admobBanner is static, so all instances share one banner reference, and each call
        // destroys the shown view and replaces it with a new one.
        hideAdmobBanner();
        admobBanner = new BannerView(bannerAppId, AdSize.Banner, bannerPosition);
        AdRequest requestAdmobBanner = new AdRequest.Builder().Build();
        admobBanner.LoadAd(requestAdmobBanner);
    }
    
    /*********************** ADMOB **************************/
    /*********************** INTERSTITIAL ********************/
    void InitAdmobInterstitial() {
        string interstitialAppId = string.Empty;
        if (useProductionAds)
        {
            interstitialAppId = admobAndroidInterstitialId;
        }
        else
        {
            interstitialAppId = admobAndroidInterstitialIdTest;
        }
        admobInterstitial = new InterstitialAd(interstitialAppId);
        // Every failed load starts another request, as for the rewarded video.
        admobInterstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        loadAdmobInterstitial();
    }
    void loadAdmobInterstitial() {
        AdRequest request = new AdRequest.Builder().Build();
        // Removing before adding keeps a single handler. This method runs again after every close,
        // failed load and failed show, so adding alone would stack handlers and start several loads
        // per close.
        admobInterstitial.OnAdClosed -= HandleOnAdClosed;
        admobInterstitial.OnAdClosed += HandleOnAdClosed;
        admobInterstitial.LoadAd(request);
    }
    /*********************** ADCOLONY **************************/
    public void RequestAdcolonyAd() {
        AdColony.AdOptions ad_options = new AdColony.AdOptions ();
        ad_options.ShowPrePopup = true;
        ad_options.ShowPostPopup = true;
        AdColony.Ads.RequestInterstitialAd(adcolonyZoneId, ad_options);
    }
    
    /// <summary>
    /// Always places the banner at the top.
    /// </summary>
    public void showAdmobBanner () {
        Debug.Log("Show Banner");
        LoadAdmobBanner("top");
    }
    
    /// <summary>
    /// Does nothing when no banner is shown.
    /// </summary>
    public void hideAdmobBanner () {
        if(admobBanner!=null) {
            admobBanner.Destroy();
            admobBanner=null;
        }
    }
    
    /// <summary>
    /// The reference is cleared right after ShowAd so the same ad cannot be shown twice, then a
    /// replacement is requested. Any reward arrives through OnRewardGranted.
    /// </summary>
    public void PlayAdcolonyVideo () {
        if(adcolonyVideo!=null) {
            AdColony.Ads.ShowAd(adcolonyVideo);
            adcolonyVideo=null;
            RequestAdcolonyAd();
            Debug.Log("Myads : Playing Adcolony Video");
        }
        else {
            Debug.Log("Myads : Can't play Adcolony Video");
        }
    }
    
    public void PlayVungleVideo () {
        if(Vungle.isAdvertAvailable(vunglePlacementId)) {
            Vungle.playAd(vunglePlacementId);
            Debug.Log("Myads : Playing Vungle Video");
        }
        else {
            Debug.Log("Myads : Can't play Vungle Video");
        }
    }
    
    public bool isVungleAvailable() {
        if (Vungle.isAdvertAvailable (vunglePlacementId)) {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// No new video is requested here; the rewarded and closed handlers do that.
    /// </summary>
    public void PlayAdmobVideo () {
        if(admobRewardBasedVideo.IsLoaded()) {
            admobRewardBasedVideo.Show();
            Debug.Log("Myads : Playing Admob Video");
        }
        else {
            Debug.Log("Myads : Can't play Admob Video");
        }
    }
    
    /// <summary>
    /// When nothing is loaded this starts a load instead of showing, so a later call may succeed.
    /// </summary>
    public void ShowAdmobInterstitial () {
        if(admobInterstitial.IsLoaded()) {
            admobInterstitial.Show();
        }
        else {
            loadAdmobInterstitial();
        }
    }
    
    /// <summary>
    /// When no video is cached this requests one and shows nothing on this call.
    /// </summary>
    public void PlayChartboostVideo () {
        if(Chartboost.hasRewardedVideo(CBLocation.Default)) {
            Chartboost.showRewardedVideo(CBLocation.Default);
            Debug.Log("Myads : Playing Chartboost Video");
        }
        else {
            Chartboost.cacheRewardedVideo(CBLocation.Default);
            Debug.Log("Myads : Can't play Chartboost Video");
        }
    }
    
    /// <summary>
    /// Starts the stored Fyber ad, clears the reference and sends a new request. Availability comes
    /// back through OnAdAvailable.
    /// </summary>
    public void PlayFyberInterstitial () {
        if(fyberRewardedVideoAd!=null) {
            fyberRewardedVideoAd.Start();
            fyberRewardedVideoAd=null;
            RewardedVideoRequester fyberRewardedVideoRequester = RewardedVideoRequester.Create();
            fyberRewardedVideoRequester.Request ();
            Debug.Log("Playing Fyber Video");
        }
        else {
            Debug.Log("Can't Play Fyber Video");
        }
    }
    
		public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
    }
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        MonoBehaviour.print(
            "HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);
        RequestAdmobRewardBasedVideo();
    }
    public void HandleRewardBasedVideoOpened(object sender, EventArgs args) {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
    }
    public void HandleRewardBasedVideoStarted(object sender, EventArgs args) {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
    }
    /// <summary>
    /// The reward is applied only when OnAdRewarded fired (rewardAdmob) and a rewarded request is
    /// pending (rewardUser). For example, rewardAdmob 1 with rewardUser 0 just clears rewardAdmob
    /// and grants nothing.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
		if (rewardAdmob == 1)
		{
			if (rewardUser == 1)
			{
				alreadyRewarded = 1;
				rewardUser = 0;
				Debug.Log("Admob rewarded");
			}
			rewardAdmob = 0;
		}

        MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
        RequestAdmobRewardBasedVideo();
    }
    /// <summary>
    /// Only marks the reward, which HandleRewardBasedVideoClosed then applies.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
		rewardAdmob = 1;
		RequestAdmobRewardBasedVideo();
    }
    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args) {
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
    }

    /// <summary>
    /// Each close loads the next interstitial into the same object.
    /// </summary>
    public void HandleOnAdClosed(object sender, EventArgs args) {
        loadAdmobInterstitial();
    }
    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        loadAdmobInterstitial();
    }
    
    /// <summary>
    /// Only rewarded-video ads are kept; other formats are just logged.
    /// </summary>
    void OnAdAvailable(Ad ad) {
        if(ad.AdFormat == AdFormat.REWARDED_VIDEO) {
            fyberRewardedVideoAd=ad;
        }
        Debug.Log("OnAdAvailable : "+ad.AdFormat);
    }
    
    void OnAdNotAvailable(AdFormat adFormat) {
        if(adFormat == AdFormat.REWARDED_VIDEO) {
            fyberRewardedVideoAd=null;
        }
        Debug.Log("OnAdNotAvailable : "+adFormat);
    }
    void OnRequestFail(RequestError error) {
        Debug.Log("OnRequestError: " + error.Description);
    }
    /// <summary>
    /// Only the "CLOSE_FINISHED" message counts as a finished view for the reward. Every result,
    /// whatever its message, sends another request through the stored requester.
    /// </summary>
    public void OnAdFinished(AdResult result) {
        if (result.Message == "CLOSE_FINISHED")
        {
            if (rewardUser == 1)
            {
                alreadyRewarded = 1;
                rewardUser = 0;
                Debug.Log("Fyber Rewarded");
            }
        }
        fyberRewardedVideoRequester.Request ();
    }
    
    /**************************************** VUNGLE *************************/
    private void initializeVungleEventHandlers() {
        Vungle.onAdStartedEvent += (placementID) => {
        };
    
        Vungle.onAdFinishedEvent += (placementID, args) => {
            // whether the ad was successfully viewed.
            if (args.IsCompletedView)
            {
                // whether the user should be rewarded.
                if(rewardUser==1) {
                    alreadyRewarded = 1;
                    rewardUser = 0;
                    Debug.Log("Vungle Rewarded");
                }
            }
        };
    
        Vungle.adPlayableEvent += (placementId, adPlayable) =>
        {
        };
    
        Vungle.onInitializeEvent += () =>
        {
        };
    }
    
    /******************************** ADCOLONY *************************/
    void RegisterAdcolonyAdsCallbacks () {
        // Stores the delivered ad, which marks AdColony as ready for the selection methods.
        AdColony.Ads.OnRequestInterstitial += (AdColony.InterstitialAd ad) =>
        {
            adcolonyVideo = ad;
        };
    
        AdColony.Ads.OnExpiring += (AdColony.InterstitialAd ad) =>
        {
            // request a new ad if ad is expiring
            RequestAdcolonyAd();
        };
        // A new ad is requested after every grant callback, whether it succeeded or not.
        AdColony.Ads.OnRewardGranted += (string zoneId, bool success, string name, int amount) =>
        {
            if (success)
            {
                if(rewardUser==1) {
                    alreadyRewarded=1;
                    rewardUser = 0;
                    Debug.Log("Adcolony rewarded");
                }
            }
            RequestAdcolonyAd();
        };
    }
    
    /**************************************** AD BETWEEN INTERFACE *************************/
	public bool playAdBetweenInterfaces () {
		bool isPlayed = false;
        if(showAds%2==0) {
            // Clears any pending reward so that an ad shown here cannot set alreadyRewarded.
            rewardUser=0;
            isPlayed=true;
            if(admobInterstitial.IsLoaded() && interstitialShowCount%showAdmobInterstitialEvery==0) {
                ShowAdmobInterstitial();
            }
            else if(fyberRewardedVideoAd!=null) {
                PlayFyberInterstitial();
            }
            else if(adcolonyVideo!=null) {
                PlayAdcolonyVideo();
            }
            else if(isVungleAvailable()) {
                PlayVungleVideo();
            }
            else {
                isPlayed=false;
            }
            // Advances even when nothing played or AdMob was passed over. If the count is 4 but
            // AdMob is not loaded, the count becomes 5 and AdMob's next turn is at 8.
            interstitialShowCount++;
        }
        Debug.Log("Myads : playAdBetweenInterfaces");
        showAds++;
        return isPlayed;
	}
    
    /// <summary>
    /// Like the non-AdMob branch above but with Vungle first. It changes no counters and returns
    /// nothing.
    /// </summary>
    public void playAdsNoAdmob() {
        rewardUser=0;
        if(isVungleAvailable()) {
            PlayVungleVideo();
        }
        else if(fyberRewardedVideoAd!=null) {
            PlayFyberInterstitial();
        }
        else if(adcolonyVideo!=null) {
            PlayAdcolonyVideo();
        }
    }
    
    /**************************************** REWARDED VIDEO *************************/
    public void playRewardedVdeo () {
        rewardUser=1;
        // AdMob gets a turn only when videoShowCount is a multiple of showAdmobInterstitialEvery.
        // Otherwise the order is Vungle, Fyber, then AdColony.
        if(admobRewardBasedVideo.IsLoaded() && videoShowCount%showAdmobInterstitialEvery==0) {
            PlayAdmobVideo();
        }
        else if(isVungleAvailable()) {
            PlayVungleVideo();
        }
        else if(fyberRewardedVideoAd!=null) {
            PlayFyberInterstitial();
        }
        else if(adcolonyVideo!=null) {
            PlayAdcolonyVideo();
        }
        // Advances on every call, even when nothing played, and in that case rewardUser stays 1.
        videoShowCount++;
    }

    /// <summary>
    /// Same order without AdMob, and videoShowCount is not touched.
    /// </summary>
    public void playRewardedVdeo2 () {
        rewardUser = 1;
        if (isVungleAvailable()) {
            PlayVungleVideo();
        }
        else if (fyberRewardedVideoAd != null) {
            PlayFyberInterstitial();
        }
        else if (adcolonyVideo != null) {
            PlayAdcolonyVideo();
        }
    }
    
    /// <summary>
    /// Uses the same conditions as playRewardedVdeo, so true means that call would play something
    /// if no state changes in between.
    /// </summary>
    public bool isRewardedVideoAvailable () {
        bool isAvailable = false;
        if (admobRewardBasedVideo.IsLoaded() && videoShowCount%showAdmobInterstitialEvery==0) {
            isAvailable=true;
        }
        else if(isVungleAvailable()) {
           isAvailable = true;
        }
        else if(fyberRewardedVideoAd!=null) {
			isAvailable = true;
		}
        else if(adcolonyVideo!=null) {
            isAvailable = true;
        }
        return isAvailable;
    }

    /// <summary>
    /// Uses the same conditions as playRewardedVdeo2.
    /// </summary>
    public bool isRewardedVideoAvailable2 () {
        bool isAvailable = false;
        if (isVungleAvailable()) {
            isAvailable = true;
        }
        else if (fyberRewardedVideoAd != null) {
            isAvailable = true;
        }
        else if (adcolonyVideo != null) {
            isAvailable = true;
        }
        return isAvailable;
    }
}

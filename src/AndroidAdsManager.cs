/*
 * Drives the Android ads: AdMob banners and interstitials, optional Facebook interstitials, and
 * AdColony, Unity Ads and Vungle rewarded videos. The constructor preloads an AdMob interstitial
 * and banner, registers AdColony callbacks and initializes Unity Ads. Vungle is set up only when
 * initVungle is called. Whichever network plays a rewarded video, its start and completion events
 * are forwarded to MysteryOpeningPrepare's onStart and reward. ShowInterstitial picks a network
 * from a view counter and from the network used last time.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AndroidAdsManager {

	private static AndroidAdsManager instance = null;
	public static AndroidAdsManager getInstance(){
		if(instance == null)
			instance = new AndroidAdsManager();
		return instance;
	}

	private BannerView bannerView;
	private InterstitialAd interstitial;
	/// <summary>
	/// Holds the network that served the previous interstitial when Facebook is enabled, so AdMob
	/// and Facebook take turns.
	/// </summary>
	private AdNetwork lastAdType;

	private readonly string adcolonyAppID = "YOUR_ADCOLONY_APP_ID";
	private readonly string adcolonyZoneID = "YOUR_ADCOLONY_ZONE_ID";

	/// <summary>
	/// Starting at 2 sends the 4th interstitial call (viewed 5) to Unity Ads, then every fifth call
	/// after it (10, 15, ...).
	/// </summary>
	private int viewed = 2;

	public AndroidAdsManager(){
		Debug.Log("Initializing Android Ads Manager");
		RequestInterstitial();
		RequestBanner();
		AdColony.Configure ("version:1.0", adcolonyAppID, new string[] { adcolonyZoneID }); // configure AdColony with our appID && zoneID
		// register a ad-availability-change-handler so our code gets notified
		AdColony.OnAdAvailabilityChange = adcolonyAdAvailabilityChange; 
		AdColony.OnVideoStarted = OnVideoStarted;
		AdColony.OnV4VCResult = OnV4VCResult;

		if(UnityEngine.Advertisements.Advertisement.isSupported){
			UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
		}else{
			Debug.Log("Platform not supported");
		}
	}

	public void initVungle()
	{
		Debug.Log("Initializing Vungle");
		Vungle.init("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID", string.Empty);
		// Each call to initVungle adds another set of handlers, so it should run once. A reward is
		// granted only for a completed view.
		Vungle.onAdStartedEvent += ()=>{
			MysteryOpeningPrepare.getInstance().onStart();
		};
		Vungle.onAdFinishedEvent += (args) => {

			Debug.Log(string.Format("Ad finished - watched time:{0}, total duration:{1}, was call to action clicked:{2}, is completed view:{3}", args.TimeWatched, args.TotalDuration, args.WasCallToActionClicked, args.IsCompletedView));
			
			if(args.IsCompletedView){
				MysteryOpeningPrepare.getInstance().reward();
			}

		};
		Vungle.adPlayableEvent += (adPlayable) => {
			Debug.Log("Ad's playable state has been changed! Now: " + adPlayable);
		};		
		Vungle.onLogEvent += (log) => {
			Debug.Log("Log: " + log);
		};
	}

	private void RequestBanner(){
		// In test mode no banner is created, so showBanner and hideBanner find bannerView null and
		// do nothing.
		if(AppSettings.testMode) return;
		bannerView = new BannerView("YOUR_ADMOB_BANNER_UNIT_ID", AdSize.SmartBanner, AdPosition.Top);
		bannerView.LoadAd(createAdRequest());
	}

	private void RequestInterstitial(){
		interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		interstitial.LoadAd(createAdRequest());
	}

	private AdRequest createAdRequest(){
		return new AdRequest.Builder()
			.AddKeyword("game")
			.AddKeyword("csgo")
			.AddKeyword("skins")
			.AddKeyword("counter strike").Build();
	}


	public void ShowInterstitial(){

		if(viewed % 5 == 0){
			showUnityAdsNormal();
		}else{
			if(AppSettings.fbNetwork){
				// If Facebook has no ad, AdMob is shown instead, but lastAdType still becomes
				// FACEBOOK, so the next call goes to AdMob.
				if(lastAdType == AdNetwork.ADMOB){
					if(FacebookAdsWrapper.getInstance().ShowInterstitial()){
						Debug.Log("Showing FB ad");
					}else{
						ShowAdMobInterstitial();
					}
					lastAdType = AdNetwork.FACEBOOK;
				}else{
					ShowAdMobInterstitial();
					lastAdType = AdNetwork.ADMOB;
				}
			}else{
				ShowAdMobInterstitial();
			}
		}

		// The counter advances on every call, even when Unity Ads was not ready and nothing was
		// shown.
		viewed++;

	}

	public void ShowAdMobInterstitial(){
		Debug.Log("[AdsManager] Showing interstital ad");
		// A new interstitial is requested in both branches: after Show, so the next one is
		// preloaded, or as a retry when the load failed.
		if (interstitial.IsLoaded()) {
			interstitial.Show();
			RequestInterstitial();
		}else{
			Debug.LogWarning("Admob interstitial is not loaded.");
			RequestInterstitial();
		}
	}

	public void showBanner(){
		if(AppSettings.testMode) return;
		if(bannerView != null){
			bannerView.Show();
		}
	}

	public void hideBanner(){
		if(bannerView != null){
			bannerView.Hide();
		}
	}

	public void showRewardedVideo(){
		// The integer Random.Range excludes its upper bound, so ran is 1, 2 or 3 with equal odds.
		// Each branch tries a primary network, falls back to a second one, and shows a toast if
		// neither has an ad.
		int ran = Random.Range(1, 4);
		// Restarts the interstitial timer so an interstitial does not follow the rewarded video
		// right away.
		AdHub.getInstance().resetAdTime();
		if(ran == 1){
			if(AdColony.IsV4VCAvailable(adcolonyZoneID)){
				showAdColonyVideo();
			}else{
				Debug.Log("[AdColony] V4VC Ad Not Available");
				if(UnityEngine.Advertisements.Advertisement.IsReady()){
					showUnityAdVideo();
				}else{
					Debug.Log("[UnityAds] Ad Not Available");
					InfoToast.showToast("No ads available right now", 2f);
				}
			}
		}else if(ran == 2){
			if(AppSettings.vungle && Vungle.isAdvertAvailable()){
				var adConfig = new System.Collections.Generic.Dictionary<string, object>();
                adConfig["incentivized"] = true;

                Vungle.playAdWithOptions(adConfig);
			}else{
				Debug.Log("[Vungle] Vungle Ad Not Available");
				if(UnityEngine.Advertisements.Advertisement.IsReady()){
					showUnityAdVideo();
				}else{
					Debug.Log("[UnityAds] Ad Not Available");
					InfoToast.showToast("No ads available right now", 2f);
				}
			}
		}else{
			if(UnityEngine.Advertisements.Advertisement.IsReady()){
				showUnityAdVideo();
			}else{
				Debug.Log("[UnityAds] Ad Not Available");
				if(AdColony.IsV4VCAvailable(adcolonyZoneID)){
					showAdColonyVideo();
				}else{
					Debug.Log("[AdColony] V4VC Ad Not Available");
					InfoToast.showToast("No ads available right now", 2f);
				}
			}
		}
		// The panel is closed whether or not an ad was actually shown.
		MysteryOpeningPrepare.getInstance().closePanel();
	}

	public void showAdColonyVideo(){
		if (AdColony.IsV4VCAvailable (adcolonyZoneID)) { 
			Debug.Log("Showing AdColony ad.");
			AdColony.ShowV4VC (true, adcolonyZoneID);
		}
	}

	public void showUnityAdVideo(){
		if(UnityEngine.Advertisements.Advertisement.IsReady()){
			Debug.Log ("Showing UnityAds ad.");
			// A reward is granted only when the result is Finished. Skipped or failed views only
			// log.
			UnityEngine.Advertisements.Advertisement.Show("rewardedVideoZone", new UnityEngine.Advertisements.ShowOptions{resultCallback = result => {
				Debug.Log("result:" + result.ToString());
				if(result == UnityEngine.Advertisements.ShowResult.Finished){
					MysteryOpeningPrepare.getInstance().reward();
				}
			}});
			// onStart is called right after Show returns, not from an ad event.
			MysteryOpeningPrepare.getInstance().onStart();
		}
	}

	public void showUnityAdsNormal(){
		if(UnityEngine.Advertisements.Advertisement.IsReady()){
			Debug.Log("Showing UnityAds ad.");
			// This non-rewarded zone serves interstitials, so the result is only logged.
			UnityEngine.Advertisements.Advertisement.Show("defaultZone", new UnityEngine.Advertisements.ShowOptions{resultCallback = result => {
				Debug.Log("result:" + result.ToString());
			}});
		}
		
	}



	/*** Ad registration and event-handling functions ***/
	
	public void adcolonyAdAvailabilityChange (bool available, string zoneIdChanged)
	{
		// called with the ID of our zone when its V4VC-ad availability changes
		if (available == true && adcolonyZoneID == zoneIdChanged) {
			Debug.Log("adcolony is now available");
		}
		else {
			// Availability changes for other zones also end up here.
			Debug.Log("adcolony isn't now available");
		}
	}
	
	public void OnVideoStarted () {
		Debug.Log ("Reward Video started");
		MysteryOpeningPrepare.getInstance().onStart();
	}
	
	/// <summary>
	/// The currency name and amount are ignored. A successful view grants the reward.
	/// </summary>
	public void OnV4VCResult(bool success, string currencyName, int currencyAwarded)	{
		Debug.Log("OnV4VCResult WAS JUST TRIGGERED.");
		if (success) {
			MysteryOpeningPrepare.getInstance().reward();
		}
	}
}

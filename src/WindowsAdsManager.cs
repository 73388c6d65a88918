/*
 * Wraps one Reign banner and one Reign interstitial as a lazily created singleton. The constructor
 * describes the banner for the editor, WinRT and WP8 and creates it. It then describes the
 * interstitial for WP8 AdMob, creating it only when ads are enabled. Once the interstitial is
 * created, createdCallback asks it to cache. Load events set or clear the cached flag, and
 * showInterstital requires that flag.
 */
using UnityEngine;
using MiniJSON;

public class WindowsAdsManager  {
	/// <summary>
	/// Static, so every constructor run replaces the shared banner and interstitial.
	/// </summary>
	private static Reign.Ad banner;
	private static Reign.InterstitialAd ad;

	public WindowsAdsManager(){
		Debug.Log ("Initializing Windows Ads Manager");

		// banner
		var adDesc = new Reign.AdDesc();
		// initial visibility
		adDesc.Visible = true;
		// event callback method
		adDesc.EventCallback = new Reign.AdEventCallbackMethod(adEvent);

		// Editor
		adDesc.Editor_AdAPI = Reign.AdAPIs.Editor_Fake;
		adDesc.Editor_AdGravity = Reign.AdGravity.TopCenter;
		
		adDesc.WinRT_AdAPI = Reign.AdAPIs.MicrosoftAdvertising;
		adDesc.WinRT_MicrosoftAdvertising_ApplicationID = "YOUR_MICROSOFT_ADVERTISING_APP_ID";
		adDesc.WinRT_MicrosoftAdvertising_UnitID = "YOUR_MICROSOFT_ADVERTISING_UNIT_ID";
		adDesc.WinRT_MicrosoftAdvertising_AdGravity = Reign.AdGravity.BottomCenter;
		adDesc.WinRT_MicrosoftAdvertising_AdSize = Reign.WinRT_MicrosoftAdvertising_AdSize._90x768;
		
		adDesc.WP8_AdAPI = Reign.AdAPIs.MicrosoftAdvertising;
		adDesc.WP8_MicrosoftAdvertising_ApplicationID = "YOUR_MICROSOFT_ADVERTISING_APP_ID";
		adDesc.WP8_MicrosoftAdvertising_UnitID = "YOUR_MICROSOFT_ADVERTISING_UNIT_ID";
		adDesc.WP8_MicrosoftAdvertising_AdGravity = Reign.AdGravity.BottomCenter;
		adDesc.WP8_MicrosoftAdvertising_AdSize = Reign.WP8_MicrosoftAdvertising_AdSize.Size90x768;
		banner = Reign.AdManager.CreateAd(adDesc, new Reign.AdCreatedCallbackMethod(adCreatedCallback));

		loadInterstital ();
		var interstitialAdDesc = new Reign.InterstitialAdDesc();
		interstitialAdDesc.EventCallback = new Reign.InterstitialAdEventCallbackMethod(eventCallback);
		
		interstitialAdDesc.WP8_AdAPI = Reign.InterstitialAdAPIs.WP8_AdMob;
		interstitialAdDesc.WP8_AdMob_UnitID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
		// With ads disabled, ad stays null and cached stays false, so showInterstital never calls
		// Show.
		if(AppSettings.showAds){
			ad = Reign.InterstitialAdManager.CreateAd(interstitialAdDesc, new Reign.InterstitialAdCreatedCallbackMethod(createdCallback));
		}

	}

		private static WindowsAdsManager instance = null;

		public static WindowsAdsManager getInstance(){
			if(instance == null){
				instance = new WindowsAdsManager();
			}
			return instance;
		}
	
	/// <summary>
	/// Only LoadFailed and Cached change the flag; other events are just logged.
	/// </summary>
	void eventCallback(Reign.InterstitialAdEvents adEvent, string eventMessage)
	{
		Debug.Log(adEvent);

		if (adEvent == Reign.InterstitialAdEvents.LoadFailed)
		{
			Debug.LogError(eventMessage);
			cached = false;
		}
		if (adEvent == Reign.InterstitialAdEvents.Cached)
		{
			cached = true;
		}
	}
	
	/// <summary>
	/// Requests caching right after creation, so that a later Cached event can set cached.
	/// </summary>
	void createdCallback(bool success)
	{
		Debug.Log(success);
		if (!success)
		{
			Debug.LogError("Failed to create InterstitialAd!");
		}

		// cache it immediately   
		ad.Cache();
	}

	private bool cached = false;
	void adCreatedCallback(bool succeeded)
	{
		string status = succeeded ? "Ads Succeded" : "Ads Failed";
		Debug.Log ("Windows Banner: " + status);
	}

	/// <summary>
	/// Events other than these three are logged with an empty message.
	/// </summary>
	void adEvent(Reign.AdEvents adEvent, string eventMessage)
	{
		string message = string.Empty;
		switch (adEvent)
		{
		case Reign.AdEvents.Refreshed:
			message = "Refreshed";
			break;
		case Reign.AdEvents.Clicked:
			message = "Clicked";
			break;
		case Reign.AdEvents.Error:
			message = "Error: " + eventMessage;
			break;
		}
		Debug.Log ("Ad: " + message);
	}  

	public void showBanner(){
		// Shows the banner only outside test mode, after creation, and with ads enabled.
		if(!AppSettings.testMode && banner != null && AppSettings.showAds){
		banner.Visible = true;
		}
	}

	/// <summary>
	/// Hides and refreshes the banner regardless of settings.
	/// </summary>
	public void hideBanner(){
		if(banner != null){
		banner.Visible = false;
		banner.Refresh();
		}
	}

	public void showInterstital(){
		if(AppSettings.showAds && cached){
		ad.Show();
		}
	}
	
	public void loadInterstital(){
	}

}

/*
 * Decides when an interstitial may be shown and passes banner and interstitial requests to either
 * the Android or the Windows ads manager, based on the running platform. The single shared
 * instance is created on the first getInstance call, and its constructor fetches only the manager
 * for the current platform. reportInterstitalPlace enforces a minimum gap between interstitials
 * through lastAdTime. resetAdTime lets rewarded videos push that gap forward.
 */
using UnityEngine;

public class AdHub {

	private static AdHub instance = null;
	public static AdHub getInstance(){
		if(instance == null)
			instance = new AdHub();
		return instance;
	}

	private AndroidAdsManager androidAdsManager;
	private WindowsAdsManager windowsAdsManager;
	/// <summary>
	/// Starting 10 s in the past means that, with the default 80 s delay, the first interstitial is
	/// allowed about 70 s after construction.
	/// </summary>
	private float lastAdTime = Time.time - 10f;
	private float adSecondsDelay = 80f;

	public AdHub(){
		if(Application.platform == RuntimePlatform.Android){
			androidAdsManager = AndroidAdsManager.getInstance();
		}else if(PlatformUtils.isWindows()){
			windowsAdsManager = WindowsAdsManager.getInstance();
		}
	}

	public void showBanner(bool b){
		if(Application.platform == RuntimePlatform.Android){
			if(b)
				androidAdsManager.showBanner();
			else
				androidAdsManager.hideBanner();
		}else if(PlatformUtils.isWindows()){
			if(b)
				windowsAdsManager.showBanner();
			else
				windowsAdsManager.hideBanner();
		}
	}

	public void setAdDelay(float delay){
		Debug.Log("Setting new adDelay: " + delay);
		adSecondsDelay = delay;
	}

	public void reportInterstitalPlace(float extraDelay){
		// No interstitial is shown while an object named "MSG(Clone)" exists, and the timer is
		// left untouched in that case.
		if(GameObject.Find("MSG(Clone)") != null)	return;
		// Example: with an 80 s delay and extraDelay 20, more than 100 s must pass since
		// lastAdTime.
		if(Time.time - lastAdTime > adSecondsDelay + extraDelay){
			Debug.Log("Time for interstital");
			if(Application.platform == RuntimePlatform.Android){
				androidAdsManager.ShowInterstitial();
			}else if(PlatformUtils.isWindows()){
				windowsAdsManager.showInterstital();
			}
			lastAdTime = Time.time;
		}
	}
	public void reportInterstitalPlace(){
		reportInterstitalPlace(0f);
	}
	public void resetAdTime(){
		lastAdTime = Time.time;
	}
}

/*
 * Sends analytics by runtime platform: on iPhone and Android, design events go to the
 * GameAnalytics SDK, while on Windows store players or in the editor, events and purchase
 * transactions become Google Analytics hits. On other platforms, init removes the GameAnalytics
 * scene object through the AppManager on the GameManager object. Purchases are logged only on the
 * Windows or editor path.
 */
using UnityEngine;

public class AnalyticsWrapper {

	public static void init() {
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {

		} else {
			GameObject go = GameObject.Find("GameAnalytics");
			if(go != null)
				GameObject.Find("GameManager").GetComponent<AppManager>().destoryGameObject(go);
		}
	}

	/// <summary>
	/// Each Google Analytics hit is built on the shared client in order: CreateHit starts it, the
	/// setters fill it, and Send dispatches it. The event name fills the category, action and label
	/// alike.
	/// </summary>
	public static void logEvent(string eventName, float eventValue) {
		Debug.Log ("LogEvent");
		
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent (eventName, eventValue);
		} else if(PlatformUtils.isWindows() || Application.isEditor) {
			GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
			GoogleAnalytics.Client.SetEventCategory(eventName);
			GoogleAnalytics.Client.SetEventAction(eventName);
			GoogleAnalytics.Client.SetEventLabel(eventName);
			// The float value is rounded to a whole number, so 2.6 is sent as 3.
			GoogleAnalytics.Client.SetEventValue((int)Mathf.Round(eventValue));
			GoogleAnalytics.Client.Send ();
		}
	}
	
	public static void logEvent(string eventName) {
		Debug.Log ("LogEvent");
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent (eventName);
		} else if(PlatformUtils.isWindows() || Application.isEditor) {
			GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
			GoogleAnalytics.Client.SetEventCategory(eventName);
			GoogleAnalytics.Client.SetEventAction(eventName);
			GoogleAnalytics.Client.SetEventLabel(eventName);
			GoogleAnalytics.Client.Send ();
		}
		 
	}

	/// <summary>
	/// Revenue is converted from decimal to float, and the affiliation string is fixed for every
	/// transaction.
	/// </summary>
	public static void logPurchase(string id, decimal price, string currency, string receipt) {
		if(PlatformUtils.isWindows() || Application.isEditor) {
			GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.TRANSACTION);
			GoogleAnalytics.Client.SetTransactionID(id);
			GoogleAnalytics.Client.SetTransactionAffiliation("CaseOpener");
			GoogleAnalytics.Client.SetTransactionRevenue((float)price);
			GoogleAnalytics.Client.SetCurrencyCode(currency);
			GoogleAnalytics.Client.Send ();
		}
	}
}

/*
 * Interstitial hook on the GameManager object: Start calls LoadInterstitial only on Android, and
 * ShowInterstitial always reports false.
 */
using UnityEngine;
using System.Xml.Serialization; 
using Ucss;


public class FacebookAdsWrapper : MonoBehaviour {

	private bool isLoaded;

	/// <summary>
	/// Looks up GameManager by name on every call.
	/// </summary>
	public static FacebookAdsWrapper getInstance(){
		return GameObject.Find("GameManager").GetComponent<FacebookAdsWrapper>();
	}

	void Start(){
		if(Application.platform == RuntimePlatform.Android){
			LoadInterstitial();
			
		}
	}
	
	public void LoadInterstitial () {
	}
	
	public bool ShowInterstitial () {
		return false;
	}
}

/*
 * Chooses what fills the banner slot: a custom campaign image or the AdHub banner as a fallback.
 * analyzeAds parses a JSON "ads" list and looks for entries whose date and language match the
 * device. For each match, and only while ads are enabled, it downloads that entry's image. A
 * downloaded image goes to setImage, which shows it and hides the AdHub banner. No match, a bad
 * campaign ID or a failed download goes through setReady(false), which shows the AdHub banner. The
 * customBanner and queryReady flags tell OnEnable whether to show the AdHub banner again when the
 * object is re-enabled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ucss;
using MiniJSON;
using UnityEngine.UI;

public class BannerOperator : MonoBehaviour {
	
	/// <summary>
	/// Opened by customAdClick; analyzeAds overwrites it with the "url" of each matching campaign.
	/// </summary>
	private string customAdURL = string.Empty;
	/// <summary>
	/// Becomes true only through setReady(true), after a custom image has been applied.
	/// </summary>
	private bool customBanner;
	private bool queryReady;
	private int customAdCampaignID;
	private AdHub adhub;

	#region Getters
	
	/// <summary>
	/// GameObject.Find only finds active objects, so this needs an active object named "bannerAd"
	/// that carries this component.
	/// </summary>
	public static BannerOperator getInstance(){
		return GameObject.Find("bannerAd").GetComponent<BannerOperator>();
	}
	#endregion
	
	#region evenets

	/// <summary>
	/// Before any query has finished, queryReady is false and nothing is shown here; afterwards the
	/// AdHub banner comes back only when no custom image was loaded.
	/// </summary>
	void OnEnable(){
		if(adhub == null){
			adhub = AdHub.getInstance ();
		}
		print ("CUSTOM BANNER INFO: " + customBanner + " " + queryReady);
		if(!customBanner && queryReady){
			adhub.showBanner(true);
		}
	}
	
	void Start () {
	}

	/// <summary>
	/// Relies on adhub having been set by OnEnable, which Unity runs before any OnDisable.
	/// </summary>
	void OnDisable() {
		adhub.showBanner (false);
	}
	#endregion

	#region private
	
	public void customAdClick(){
		print ("Custom ad clicked");
		AnalyticsWrapper.logEvent("customAdClick", customAdCampaignID);
		Application.OpenURL(customAdURL);
	}
	
	/// <summary>
	/// Null or empty text returns without calling setReady, so the flags keep their previous
	/// values.
	/// </summary>
	public void analyzeAds(string text){
		if (!this.gameObject.activeSelf) {
			print ("GAMEOBJECT NIE JEST AKTYWNY");
		}
		if(text == null || text == string.Empty){
			return;
		}

		var dict = Json.Deserialize(text) as Dictionary<string, object>;
		if(dict == null || !dict.ContainsKey("ads")){
			setReady(false);
			return;
		}
		
		
		
		List<object> list = (List<object>)dict["ads"];

		// Local date as day/month, for example 5 March gives "05/03"; an entry's "date" must match
		// this exactly.
		string actualDate = System.DateTime.Now.ToString ("dd/MM");
		bool anyCampaignFound = false;
		for(int i = 0;i<list.Count;i++){
						var cast = (Dictionary<string, object>)list[i];
			string campaignID = (string)cast["campaignID"];
			string date = (string)cast["date"];
			string lang = (string)cast["lang"];
			string imgURL = (string)cast["img_url"];
			if(actualDate == date){
				// The SystemLanguage enum name is lowercased, so SystemLanguage.Polish must match
				// "polish"; an entry with "all" matches any language.
				if(Application.systemLanguage.ToString().ToLower () == lang || lang == "all"){
					anyCampaignFound = true;
					print ("Matching campaign found!");
					// A non-numeric ID falls back to the AdHub banner and stops the loop, so later
					// entries are not examined.
					if(int.TryParse(campaignID,out customAdCampaignID)){
						print("Custom banner customAdCampaignID: " + customAdCampaignID);
					}else{
						Debug.LogWarning("Could not convert string to int in adCampaignID");
						setReady(false);
						return;
					}
					// With several matches, the URL and ID kept are those of the last match, and
					// each match starts its own download.
					customAdURL = (string)cast["url"];
					print("Preparing customAd image...");
					if(AppSettings.showAds){
						WebQuery.getInstance().downloadSprite(imgURL,setImage,queryFailed,false);
						
					}
				}
			}
		}
		if(!anyCampaignFound){
			print("[Custom ads] No matching campaign found!");
			setReady(false);
		}
	}

	
	/// <summary>
	/// Called back by downloadSprite. Setting the color to opaque white makes the image visible.
	/// Nothing happens when ads are disabled.
	/// </summary>
	public void setImage(Sprite image){
		if(AppSettings.showAds){
			this.GetComponent<Image>().sprite = image;
			this.GetComponent<Image>().color = new Color(1,1,1,1);
			adhub.showBanner(false);
			setReady(true);
			
		}
	}
	
	public void queryFailed(string text){
		setReady(false);
	}
	
	/// <summary>
	/// Does nothing unless ads are enabled. On the fallback path the AdHub banner is shown only
	/// while this object is active; otherwise OnEnable shows it later, because queryReady is set
	/// here.
	/// </summary>
	public void setReady(bool custom){
		if(AppSettings.showAds){
			if(custom){
				print("Custom ad successfully loaded.");
				customBanner = true;
				
			}else{
				if(this.gameObject.activeSelf){
					if(adhub == null){
						adhub = AdHub.getInstance();
					}
					adhub.showBanner(true);
				}
			}
			queryReady = true;
		}
	}

	#endregion


}

/*
 * Fetches cross-promotion text once in Start through UCSS.HTTP and passes non-empty responses to
 * parseJSON. Errors are logged, and timed-out transactions are removed. It also holds an active
 * flag, set through setCampaignActive, and a stored marketing sprite.
 */
using UnityEngine;
using System;
using System.Text;
using System.Xml.Serialization; 
using Ucss;
using MiniJSON;
using UnityEngine.UI;

public class CrossPromotionManager : MonoBehaviour {
	
	private readonly string url = string.Empty;
	
	private bool initialized;
	
	private string marketingTitle;
	private string packageID;
	private Sprite image;
	private bool active;

void Start () {
	initialized = true;
	UCSS.HTTP.GetString (url, OnTextDownloaded, OnHTTPError, OnHTTPTimeOut, 10);
}



private  void OnTextDownloaded(string text, string transactionId) {
	if (!String.IsNullOrEmpty (text)) {
		parseJSON(text);
	}				
}

private  void OnHTTPError(string error, string transactionId) {
	Debug.LogError("[OnHTTPError] error = " + error + " (transaction [" + transactionId + "])");
}

private void OnHTTPTimeOut (string transactionId){
		UCSS.HTTP.RemoveTransaction (transactionId);
	}
	public Sprite getMarketingImage(){
		return image;
	}	
public void parseJSON(string text){}




public void setCampaignActive(){
		 active = true;
	}	
	
	
	public bool isActive(){
		return active;
	}

/// <summary>
/// Reads the action of the MarketingCampaign component on the object named "AdManager" and only
/// prints it; that object must exist.
/// </summary>
public void refreshAd(){
int action = GameObject.Find("AdManager").GetComponent<MarketingCampaign>().action;
print (action);
print(this.gameObject.name + " reported value: " + action);
}
}

/*
 * Downloads campaign JSON once in Start through UCSS.HTTP and turns each entry into a
 * MarketingCampaign appended to the public campaigns list. HTTP errors are logged, and timed-out
 * transactions are removed.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using System.Xml.Serialization; 
using Ucss;
using MiniJSON;


public class MarketingCampaignManager : MonoBehaviour {
/// <summary>
/// Stays empty until a non-empty response has been parsed.
/// </summary>
public List<MarketingCampaign> campaigns = new List<MarketingCampaign>();
private readonly string url = string.Empty;



void Start () {
		UCSS.HTTP.GetString (url, OnTextDownloaded, OnHTTPError, OnHTTPTimeOut, 10);
	}

private  void OnTextDownloaded(string text, string transactionId) {
		if (!string.IsNullOrEmpty (text)) {
			parseJSON(text);
		}				
	}
	
	private void OnHTTPError (string error, string transactionId){
		Debug.LogError ("[OnHTTPError] error = " + error + " (transaction [" + transactionId + "])");
	}
	
	private void OnHTTPTimeOut (string transactionId){
		UCSS.HTTP.RemoveTransaction (transactionId);
	}

/// <summary>
/// Expects a "campaigns" array whose elements map campaign names to field objects; one element with
/// several keys yields several campaigns. Non-object text changes nothing, while a missing
/// "campaigns" key throws. Each call appends, so parsing twice duplicates entries. JsonHelper reads
/// each field.
/// </summary>
public void parseJSON(string text){
		var dict = Json.Deserialize(text) as Dictionary<string, object>;
		if (dict != null){
			List<object> list = (List<object>)dict["campaigns"];
			for(int i = 0;i<list.Count;i++){
				var cast = (Dictionary<string, object>)list[i];
				foreach(KeyValuePair<string, object> entry in cast){
					MarketingCampaign campaign = new MarketingCampaign();
					campaign.name = entry.Key;
					var values = (Dictionary<string, object>)entry.Value;
					campaign.platform = JsonHelper.fetchInt(values, "platform");
					campaign.buttonText = JsonHelper.fetchString(values, "buttonText");
					campaign.targetURL = JsonHelper.fetchString(values, "targetURL");
					campaign.imageURL = JsonHelper.fetchString(values, "imageURL");
					campaign.cases = JsonHelper.fetchInt(values, "cases");
					campaign.action = JsonHelper.fetchInt(values, "action");
					campaign.appPackage = JsonHelper.fetchString(values, "appPackage");
					campaigns.Add(campaign);
				}
			}
		}
	}
}

/*
 * Plain data holder for one campaign's texts, links, image, platform, case count and action code,
 * with no behaviour.
 */
using UnityEngine;

public class MarketingCampaign{

	public string name;
	public int platform;
	public string buttonText;
	public string targetURL;
	public string imageURL;
	public Sprite image;
	public int cases;
	public int action;
	public string checkURL;
	public string appPackage;
}

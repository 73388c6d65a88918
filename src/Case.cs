/*
 * Holds one case's display data and, once createList has run, the skins parsed from its JSON text
 * asset. createList fills the skin list, registers each skin ID with the CaseManager, and builds a
 * rarity-keyed index. getSkinByRarity draws from that index at random, so createList must run
 * before it. getSkinByID scans the list linearly and returns null when no ID matches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Case
{
	public string name;
	public string shortName;
	/// <summary>
	/// When true, createList asks the SkinDownloader on the scene object named TestingObject to
	/// fetch each entry's imgsrc image under the skin's ID.
	/// </summary>
	public bool DOWNLOAD_IMAGES = false;

	public Sprite image;
	public Sprite keyImage;
	public TextAsset skinsRawInfo;
	public float keyPrice;
	public KnifeType knifeType = KnifeType.NORMAL;
	public bool souvenir;
	private List<Skin> skins = new List<Skin>();

	private Dictionary<SkinRarity, List<Skin>> sorted;
	
	public Case(string name, string shortName, Sprite image, Sprite keyImage, TextAsset skinsInfo, float keyPrice, KnifeType knifeType = KnifeType.NORMAL, bool souvenir = false, bool download = false)
	{
		this.name = name;
		this.shortName = shortName;
		this.image = image;
		this.keyImage = keyImage;
		this.skinsRawInfo = skinsInfo;
		this.keyPrice = keyPrice;
		this.knifeType = knifeType;
		this.souvenir = souvenir;
		this.DOWNLOAD_IMAGES = download;
		manager = CaseManager.getInstance();
	}

	private CaseManager manager;

	public void createList()
	{
		string results = string.Empty;
		
		// A non-empty list means parsing already happened, so repeated calls neither duplicate
		// skins nor register them with the manager again.
		if (this.skins.Count == 0)
		{
			Dictionary<string, object> thing = MiniJSON.Json.Deserialize(this.skinsRawInfo.text) as Dictionary<string, object>;
			List<object> skins = (List<object>) thing["weapons"];

			for (int i = 0; i < skins.Count; i++)
			{
				Dictionary<string, object> weapon = (Dictionary<string, object>) skins[i];
				
				string wepname = (string) weapon["weapon"];
				string skinName = (string) weapon["skin"];
				// The JSON parser boxes integers as long, and a boxed long must be unboxed as long
				// before it can be narrowed to int.
				int rarity = (int) (long) weapon["rarity"];
				
				Skin skin = new Skin(wepname, skinName, rarity, this);

				this.skins.Add(skin);
				manager.addSkinToGlobalList(skin.getID(), this);
				
				if (DOWNLOAD_IMAGES)
					GameObject.Find("TestingObject").GetComponent<SkinDownloader>().download((string)weapon["imgsrc"], skin.getID());

				if (AppSettings.testMode)
				{
					if (skin.getSkinRarity() >= SkinRarity.RED)
					{
						skin.setCondition(WeaponUtils.getRandomCondition());
						results += skin.getQueryURL() + "\n";
					}
				}
				
				//sortedSkins begin
				
				Dictionary<SkinRarity, List<Skin>> localsorted = new Dictionary<SkinRarity, List<Skin>>();

				foreach (SkinRarity rarityVal in System.Enum.GetValues(typeof(SkinRarity)))
				{
					localsorted.Add(rarityVal, new List<Skin>());
				}
				
				foreach (Skin skinPool in this.skins)
				{
					localsorted[skinPool.getSkinRarity()].Add(skinPool);
				}
				
				// The index is rebuilt from every skin parsed so far on each pass. After the last
				// entry it covers the whole list, with a key for every rarity, even one whose list
				// is empty.
				sorted = localsorted;
				
				//sortedSkins end
			}
			
			if (AppSettings.testMode)
				Debug.Log(results);
		}
	}

	public List<Skin> getSkins()
	{
		return this.skins;
	}

	public Skin getSkinByID(string id)
	{
		for (int i = 0; i < skins.Count; i++)
		{
			if (skins[i].getID().Equals(id))
			{
				return skins[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns null for a rarity with no skins. Otherwise Random.Range's exclusive upper bound lets
	/// any index from 0 to Count - 1 be picked with equal chance.
	/// </summary>
	public Skin getSkinByRarity(SkinRarity r)
	{
		if (!sorted.ContainsKey(r) || sorted[r].Count == 0)
			return null;
		
		//get random skin on skin set
		
		int rnd = UnityEngine.Random.Range(0, sorted[r].Count);
		
		return sorted[r][rnd];
	}
	/// <summary>
	/// Example: "My Case" becomes "mycase"; only spaces are removed.
	/// </summary>
	public string getNameFormat()
	{
		return this.name.Replace(" ", string.Empty).ToLower();
	}
}

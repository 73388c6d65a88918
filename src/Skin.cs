/*
 * Describes one item: weapon, skin name, rarity, wear condition, StatTrak and Souvenir flags,
 * price and origin. It is binary-serializable for the inventory save. It derives a base ID from
 * weapon and skin name and a unique ID by adding a timestamp to it, and it builds a display title,
 * a Resources sprite path and market URLs from these fields. setCondition applies wear rules for
 * certain skin names and locks once a rule fires.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class Skin
{

	/// <summary>
	/// No constructor here sets it; IDs come from getID instead.
	/// </summary>
	public string id;

	public string weapon;
	public string skinName;
	public SkinRarity rarity = SkinRarity.BLUE;

	public SkinCondition con = SkinCondition.FIELD_TESTED;

	public bool stattrak = false;
	public bool souvenir = false;

	public string caseName = string.Empty;
	public string dropDate = string.Empty;
	public float price;
	public string timestamp = string.Empty;

	/// <summary>
	/// Latch: once a name rule has fixed the condition, setCondition ignores all later calls.
	/// </summary>
	public bool conditionChanged = false;
	public bool jackpot = false;
	public bool fromJackpot = false;
	public bool isNew;
	public bool shouldBeRemoved;

	public Skin() {
		isNew = false;
	}

	/// <summary>
	/// Leaves the date and timestamp unset; getTimestamp fills in a random number the first time it
	/// is called.
	/// </summary>
	public Skin(string weapon, string skinName, SkinRarity rarity) {
		this.weapon = weapon;
		this.skinName = skinName;
		this.rarity = rarity;
	}

	public Skin(string weapon, string skinName) {
		this.weapon = weapon;
		this.skinName = skinName;
		setDate ();
		setTimestamp ();
	}

	public Skin(string weapon, string skinName, SkinRarity rarity, Case cs) {
		this.weapon = weapon;
		this.skinName = skinName;
		this.rarity = rarity;
		caseName = cs.shortName;
	}

	/// <summary>
	/// The numeric rarity goes through resolveRarity, which turns any value outside 0–6 into BLUE.
	/// </summary>
	public Skin(string weapon, string skinName, int rarity, Case cs) {
		this.weapon = weapon;
		this.skinName = skinName;
		caseName = cs.shortName;

		resolveRarity (rarity);
	}

	public Skin(string weapon, string skinName, SkinRarity rarity, SkinCondition condition, 
		bool stattrak, bool souvenir, string caseName, float price) {
		
		this.weapon = weapon;
		this.skinName = skinName;
		this.rarity = rarity;
		this.con = condition;
		this.stattrak = stattrak;
		this.souvenir = souvenir;
		this.caseName = caseName;
		this.price = price;
		setDate ();
		setTimestamp ();
		
	}

	/// <summary>
	/// Copies item data and ownership flags but not isNew, conditionChanged or the timestamp; the
	/// new date and timestamp give the copy a different unique ID.
	/// </summary>
	public Skin(Skin skin) {
		weapon = skin.getWeapon();
		skinName = skin.getSkinName();
		rarity = skin.getSkinRarity ();
		caseName = skin.getCaseName ();
		price = skin.getPrice ();
		con = skin.getCondition ();
		stattrak = skin.isStatTrak ();
		souvenir = skin.isSouvenir ();
		jackpot = skin.isBotOwnership ();
		fromJackpot = skin.isFromJackpot ();
		setDate ();
		setTimestamp ();
	}

	private void setTimestamp(){

		DateTime d = DateTime.Now;
		string s = string.Empty;
		string chars = "ABCDEFGHIJKLMNOQPRSTUWVXYZabcdefghijklmnoqprstuwvxyz1234567890";
		// Result looks like yyyyMMddHHmmssffff/ followed by 14 random characters; the int Range
		// excludes its upper bound, so every index is valid.
		for (int i = 0; i < 14; i++) {
			s += chars [UnityEngine.Random.Range (0,  chars.Length)];
		}

		timestamp = d.ToString ("yyyyMMddHHmmssffff") + "/" + s;

	}

	public string getTimestamp() {

		if (string.IsNullOrEmpty(timestamp) || timestamp == string.Empty) {

			// Assigns a random number from 0 to 999999 once and keeps it, so the unique ID stays
			// the same after its first use.
			timestamp = UnityEngine.Random.Range(0, 1000000).ToString();
		}

		return timestamp;
	}

	public string getID() {
		// For example, weapon "AK-47" with skin "Rust Coat" gives "ak47_rustcoat".
		string weaponString = weapon.Replace (" ", string.Empty).Replace ("-", string.Empty).ToLower();
		string skinString = skinName.Replace (" ", string.Empty).Replace ("-", string.Empty).ToLower();
		return (weaponString + "_" + skinString);
	}

	public string getUniqueID() {
		// Base ID, then an underscore, then the timestamp; Inventory's toRemove list is keyed on
		// this value.
		return getID () + "_" + getTimestamp ();
	}

	public string getWeapon() {
		return weapon;
	}

	public string getSkinName() {
		return skinName;
	}

	/// <summary>
	/// Prices at or below zero are returned as 0.
	/// </summary>
	public float getPrice() {
		if (price > 0f && price.GetType() == typeof(float)) {
			return price;
		}

		return 0.0f;
	}

	public void setPrice(float price) {
		this.price = price;
	}

	public string getDropDate() {
		return dropDate;
	}

	public void setBotOwnership(bool b) {
		jackpot = b;
	}

	public bool isBotOwnership() {
		return jackpot;
	}

	public void setFromJackpot(bool b) {
		fromJackpot = b;
	}

	public bool isFromJackpot() {
		return fromJackpot;
	}

	public void setDate() {
		DateTime d = DateTime.Now;
		// "d MMM yyyy" uses the current culture's month abbreviations.
		dropDate = d.ToString ("d MMM yyyy");
	}

	public string getFormattedTitle() {
		string result = string.Empty;
        // For a GOLD StatTrak skin on weapon W this gives "★ StatTrak™ W"; the skin name is not
        // part of the title.
        if (rarity == SkinRarity.GOLD)
        {
            result = "★ ";
        }

        if (stattrak) {
			result = result + "StatTrak™ ";
        }
        if (souvenir) {
			result = result + "Souvenir ";
		}
        result = result + weapon;
        return result;
    }

	public SkinRarity getSkinRarity() {
		return rarity;
	}

	public void setSkinRarity(SkinRarity r) {
		rarity = r;
	}

	public string getCaseName() {
		return caseName;
	}

	public void setCaseName(string name) {
		caseName = name;
	}

	public void setCondition(SkinCondition condition) {

		if (conditionChanged)
			return;
		// Blue Titanium always becomes Factory New, whatever condition was requested.
		if (skinName == "Blue Titanium") {
			UnityEngine.Debug.Log ("Zamiana condition na factory new");
			con = SkinCondition.FACTORY_NEW;
			conditionChanged = true;
		} else if (skinName == "Doppler" ||
			skinName == "Marble Fade" ||
			skinName == "Tiger Tooth" ||
			skinName == "Fade" ||
			skinName == "Lightning Strike" ||
			skinName == "Golden Koi" ||
			skinName == "Hypnotic" ||
			skinName == "Wings" ||
			skinName == "Blue Titanium" ||
			skinName == "Blaze" ||
			skinName == "Hot Rod" ||
			skinName == "Icarus Fell" ||
			skinName == "Chalice" ||
			skinName == "Knight" ||
			skinName == "Dragon Tattoo" || 
			skinName ==  "Graphite" ||
			skinName == "Cold Blooded" ||
			skinName == "Silver" ||
			skinName == "Ocean Foam" ||
			skinName == "Gamma Doppler") {
			// The int Range excludes 3, so r is 1 or 2, giving even odds of Factory New or Minimal
			// Wear.
			int r = UnityEngine.Random.Range (1, 3);
			if (r == 1) {
				UnityEngine.Debug.Log ("Zamiana condition na factory new");
				con = SkinCondition.FACTORY_NEW;
			} else {
				UnityEngine.Debug.Log("Zamiana condition na minimal wear");
				con = SkinCondition.MINIMAL_WEAR;
			}
			conditionChanged = true;

		} else if ((skinName == "Asiimov" || skinName == "Chatterbox") &&
			(condition == SkinCondition.FACTORY_NEW || condition == SkinCondition.MINIMAL_WEAR)) {
			// Asiimov and Chatterbox requested as Factory New or Minimal Wear become Field-Tested;
			// any other requested condition for them falls through to the last branch.
			UnityEngine.Debug.Log ("Zamiana condition na field tested");
			con = SkinCondition.FIELD_TESTED;
			conditionChanged = true;
		} else if (skinName == "Rust Coat" || skinName == "Fubar") {
			UnityEngine.Debug.Log ("Zamiana condition na battlescarred");
			// Rust Coat and Fubar always become Battle-Scarred.
			con = SkinCondition.BATTLE_SCARRED;
			conditionChanged = true;
		} else {
			// No rule applies: the requested value is taken without locking, so later calls can
			// still change it.
			con = condition;
		}
	}

	public SkinCondition getCondition() {
		return con;
	}

	public void setStatTrak(bool b) {
		stattrak = b;
	}

	public bool isStatTrak() {
		return stattrak;
	}

	public void setSouvenir(bool b) {
		souvenir = b;
	}

	public bool isSouvenir() {
		return souvenir;
	}
	
	public string toInfoString() {
		return weapon + " | " + skinName + " | " + rarity.ToString() + " | " + con.ToString() + " | st:" + stattrak;
	}

	public Sprite getImage() {
		// The path uses getID, so every skin with the same weapon and name shares one sprite; if
		// the sprite is missing, null is returned after a log line.
		Sprite s = Resources.Load<Sprite> ("SkinData/skins/" + getID ());
		if (s == null) {
			Debug.Log ("sprite to null");
		}
		return s;
	}

	public string getQueryURL() {
		return getQueryURL (con);
	}

	public string getQueryURL(SkinCondition skincondition) {
		// Market price endpoint with fixed query parameters; the encoded item name is added to its
		// end.
		string steamListingEndpoint = "http://steamcommunity.com/market/priceoverview/?appid=730&currency=3&market_hash_name=";
		return getQueryURL (steamListingEndpoint, skincondition);
	}

	public string getQueryURL(string url) {
		return getQueryURL (url, getCondition ());
	}

	public string getQueryURL(string url, SkinCondition skincondition) {
		
		// FIELD_TESTED becomes "FIELD-TESTED" and FACTORY_NEW becomes "FACTORY%20NEW"; the URL is
		// the base, then title, " | ", name and "(condition)", all percent-encoded.
		string skinConditionString = skincondition.ToString().Replace("_", "-");
		if (skincondition == SkinCondition.FACTORY_NEW || skincondition == SkinCondition.MINIMAL_WEAR) {
			skinConditionString = skinConditionString.Replace ("-", "%20");
		}
		string skinNameEscaped = UnityEngine.WWW.EscapeURL(getFormattedTitle());
		url = url + skinNameEscaped + "%20|%20" + getSkinName ().Replace (" ", "%20") + "%20%28" + skinConditionString + "%29";
		return url;
	}

	public string getMarketURL() {
		string steamListingEndpoint = "http://steamcommunity.com/market/search?appid=730&q=";
		string skinNameEscaped = UnityEngine.WWW.EscapeURL(getFormattedTitle());

		// The search query holds only the title and the skin name, with no condition.
		string url = steamListingEndpoint + skinNameEscaped + "%20|%20" + UnityEngine.WWW.EscapeURL(getSkinName());

		return url;
	}
	
	private void resolveRarity(int r) {
		// Maps 0 to WHITE and so on up to 6 for GOLD; any other value, such as 7 or -1, becomes
		// BLUE.
		switch (r) {
		case 0:
			rarity = SkinRarity.WHITE;
			break;
		case 1:
			rarity = SkinRarity.LIGHT_BLUE;
			break;
		case 2:
			rarity = SkinRarity.BLUE;
			break;
		case 3:
			rarity = SkinRarity.VIOLET;
			break;
		case 4:
			rarity = SkinRarity.PINK;
			break;
		case 5:
			rarity = SkinRarity.RED;
			break;
		case 6:
			rarity = SkinRarity.GOLD;
			break;
		default:
			rarity = SkinRarity.BLUE;
			break;
		}
	}
}

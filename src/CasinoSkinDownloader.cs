/*
 * Keeps the skin pool used for casino and jackpot picks, created lazily as a singleton and seeded
 * with RareSkins.jackpotExpensiveSkins. downloadList requests cheap and expensive skins; the
 * number of expensive ones scales with the inventory value. parseSkins feeds each listed market
 * name through convertSkin, which builds a Skin object. addToList places each result into this
 * pool and into JackpotItemsQuery's item and reserve lists. When the pool stays small after a
 * response or an error, checkDownloadError fills it locally. getSkinsSet then picks skins from the
 * price-sorted pool to fit a coin budget.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization; 
using Ucss;
using System.Linq;
using MiniJSON;

public class CasinoSkinDownloader {
/// <summary>
/// Set by errorHandler and cleared by parseSkins; checkDownloadError uses it, together with
/// lastRespond, to tell that a download attempt has ended.
/// </summary>
public bool gotError = false;
/// <summary>
/// Raw text of the last response; it stays empty until parseSkins first runs.
/// </summary>
public string lastRespond = string.Empty;
/// <summary>
/// Ends with "expensive_count=", so downloadList appends the count.
/// </summary>
private readonly string url ="http://jackpot.example:8000/cheap_expensive?limit=30&expensive_treshold=35&expensive_count=";
private CaseManager caseManager;
private List<Skin> items = new List<Skin>();


		/// <summary>
		/// The seed skins go straight into items, not through addToList, so they do not enter the
		/// JackpotItemsQuery lists.
		/// </summary>
		public CasinoSkinDownloader(){
			caseManager = CaseManager.getInstance();
			Debug.Log ("POBIERANIE DROGICH SKINOW DO CASINODOWNLOADERA");
			foreach(Skin skin in RareSkins.jackpotExpensiveSkins){
				items.Add (skin);
			}
		}
		private static CasinoSkinDownloader instance = null;
		public static CasinoSkinDownloader getInstance(){
			if(instance == null){
				instance = new CasinoSkinDownloader();
			}
			return instance;
		}

		public void downloadList(){
			Debug.Log ("Downloading new pool! Items count: " + items.Count);
			// For example, an inventory worth 2000 gives 2000/300 ≈ 6.67, which rounds to 7
			// expensive skins.
			float totalValue = Inventory.getInstance().getInventoryValue();
			int expCount = Mathf.RoundToInt(totalValue/300.0f);
			if(expCount == 0 && totalValue>250){
				expCount = 1;
			}


			// Caps the count, so a value of 9000 (30) asks for 23.
			if(expCount>23){
				expCount = 23;
			}


			string query = url + expCount;
			WebQuery.getInstance().sendQuery(query,parseSkins,errorHandler,false);
		}
public void errorHandler(string info){
	gotError = true;
}
		
/// <summary>
/// Acts only while the pool holds fewer than 15 skins, the device reports some network
/// reachability, and a response or an error has been recorded.
/// </summary>
public void checkDownloadError(){
	if(items.Count < 15 && Application.internetReachability != NetworkReachability.NotReachable){
		if(lastRespond != string.Empty || gotError){
			Debug.LogError ("JACKPOT ERROR DETECTED - CREATING LOCAL LIST");
			List<Skin> invSkins = Inventory.getInstance().getSkins();
			// With more than 24 inventory skins it adds 25 random picks, which may repeat;
			// otherwise it adds a fixed list of 27 skins, some of them listed twice.
			if(invSkins.Count > 24){
				for(int i = 0;i<25;i++){
				addToList(invSkins[UnityEngine.Random.Range(0,invSkins.Count)]);
			}}else{
			addToList(new Skin("AK-47","Elite Build",SkinRarity.BLUE,SkinCondition.FACTORY_NEW,false,false,"chroma2",1.6f));
			addToList(new Skin("AK-47","Redline",SkinRarity.PINK,SkinCondition.MINIMAL_WEAR,false,false,"phoenix",4.8f));
			addToList(new Skin("AK-47","Vulcan",SkinRarity.RED,SkinCondition.FIELD_TESTED,false,false,"huntsman",23.0f));
			addToList(new Skin("AWP","Worm God",SkinRarity.VIOLET,SkinCondition.MINIMAL_WEAR,false,false,"falchion",1.0f));
			addToList(new Skin("AWP","Corticera",SkinRarity.PINK,SkinCondition.MINIMAL_WEAR,false,false,"esports2014",5.6f));
			addToList(new Skin("AWP","Redline",SkinRarity.PINK,SkinCondition.MINIMAL_WEAR,false,false,"winterOffensive",11.7f));
			addToList(new Skin("Five-SeveN","Monkey Business",SkinRarity.PINK,SkinCondition.FIELD_TESTED,false,false,"chroma2",1.5f));
			addToList(new Skin("FAMAS","Pulse",SkinRarity.VIOLET,SkinCondition.FACTORY_NEW,true,false,"winterOffensive",5.0f));
			addToList(new Skin("MAC-10","Neon Rider",SkinRarity.RED,SkinCondition.MINIMAL_WEAR,false,false,"chroma2",3.7f));
			addToList(new Skin("M4A1-S","Guardian",SkinRarity.PINK,SkinCondition.MINIMAL_WEAR,false,false,"winterOffensive",6.0f));
			addToList(new Skin("P90","Asiimov",SkinRarity.RED,SkinCondition.MINIMAL_WEAR,false,false,"breakout",10.33f));
			addToList(new Skin("Galil AR","Eco",SkinRarity.PINK,SkinCondition.MINIMAL_WEAR,false,false,"chroma2",4.5f));
			addToList(new Skin("Galil AR","Chatterbox",SkinRarity.RED,SkinCondition.WELL_WORN,false,false,"chroma",2.5f));
			addToList(new Skin("SCAR-20","Cardiac",SkinRarity.PINK,SkinCondition.MINIMAL_WEAR,false,false,"vanguard",2.75f));
			addToList(new Skin("Desert Eagle","Hypnotic",SkinRarity.PINK,SkinCondition.FACTORY_NEW,false,false,"weaponcase1",6.5f));
			addToList(new Skin("M4A1-S","Bright Water",SkinRarity.VIOLET,SkinCondition.MINIMAL_WEAR,false,false,"bravo",3.0f));
			addToList(new Skin("M4A4","Asiimov",SkinRarity.RED,SkinCondition.WELL_WORN,false,false,"winterOffensive",28.0f));
			addToList(new Skin("MAC-10","Graven",SkinRarity.VIOLET,SkinCondition.MINIMAL_WEAR,false,false,"bravo",4.0f));

			addToList(new Skin("AK-47","Elite Build",SkinRarity.BLUE,SkinCondition.FACTORY_NEW,false,false,"chroma2",1.6f));
			addToList(new Skin("AK-47","Redline",SkinRarity.PINK,SkinCondition.MINIMAL_WEAR,false,false,"phoenix",4.8f));
			addToList(new Skin("AK-47","Vulcan",SkinRarity.RED,SkinCondition.FIELD_TESTED,false,false,"huntsman",23.0f));
			addToList(new Skin("AWP","Worm God",SkinRarity.VIOLET,SkinCondition.MINIMAL_WEAR,false,false,"falchion",1.0f));
			addToList(new Skin("AWP","Corticera",SkinRarity.PINK,SkinCondition.MINIMAL_WEAR,false,false,"esports2014",5.6f));
			addToList(new Skin("AWP","Redline",SkinRarity.PINK,SkinCondition.MINIMAL_WEAR,false,false,"winterOffensive",11.7f));
			addToList(new Skin("Five-SeveN","Monkey Business",SkinRarity.PINK,SkinCondition.FIELD_TESTED,false,false,"chroma2",1.5f));
			
			addToList(new Skin("R8 Revolver","Fade",SkinRarity.RED,SkinCondition.FIELD_TESTED,false,false,"revolver",13.8f));
			addToList(new Skin("PP-Bizon","Fuel Rod",SkinRarity.VIOLET,SkinCondition.MINIMAL_WEAR,false,false,"revolver",1.9f));
			}
			}
		}
	}

		/// <summary>
		/// Non-object JSON leaves the pool unchanged. An object must hold both a "cheap" and an
		/// "expensive" array, because processSkinList indexes them directly.
		/// </summary>
		public void parseSkins(string text){
			lastRespond = text;
			gotError = false;
			var dict = Json.Deserialize(text) as Dictionary<string, object>;
			if (dict != null){
			processSkinList(dict,"cheap");
			processSkinList(dict,"expensive");
			}
			Debug.Log("Casino items pool size: " + items.Count);
			writeList();
		}

		public void processSkinList(Dictionary<string, object> json, string listName){
			List<object> list = (List<object>)json[listName];
			for(int i = 0;i<list.Count;i++){
				var cast = (Dictionary<string, object>)list[i];
				foreach(KeyValuePair<string, object> dict in cast){
					string market_name = dict.Key;
					float price = 0;
					var castValue = (Dictionary<string, object>)dict.Value;
					
					if(castValue.ContainsKey("value")){
						double val = Convert.ToDouble(castValue["value"]);
						price = (float)val;
					}
					price = CurrencyManager.dollarToEuro(price);
					convertSkin(market_name,price);						
				}
			}

		}

		/// <summary>
		/// Parses "Weapon | Skin (Condition)". For example, "StatTrak AK-47 | Redline
		/// (Field-Tested)" sets StatTrak, leaves "AK-47 | Redline (Field-Tested)", splits off
		/// weapon "AK-47" and skin "Redline", and leaves " (Field-Tested)" for the condition check.
		/// </summary>
		public void convertSkin(string code, float price){
			bool knife = false;
			bool statTrak = false;
			if(code.Contains("StatTrak")){
				statTrak = true;
				code = code.Replace(" StatTrak ", string.Empty).Replace("StatTrak ", string.Empty).Replace("StatTrak ", string.Empty).Replace("StatTrak",string.Empty);
			}
			string weapon = code.Split(new string[]{" | "},StringSplitOptions.None)[0];
			code = code.Replace(weapon,string.Empty).Replace(" | ",string.Empty);
			weapon = weapon.Replace("+"," ");
			// Entries that WeaponUtils types as "Weapon" are dropped; "Knife" entries skip the
			// case lookup and get GOLD rarity with no case name.
			if(WeaponUtils.getWeaponType(weapon) == "Weapon"){
				return;
			}
			if(WeaponUtils.getWeaponType(weapon) == "Knife"){
				knife=true;
			}
			string skinName = code.Split(new string[]{" ("},StringSplitOptions.None)[0];
			code = code.Replace(skinName,string.Empty);
			skinName = skinName.Replace("+"," ");
			Skin item = new Skin(weapon,skinName);
			item.setStatTrak(statTrak);
			string id = item.getID();
			if(knife){
				item.setCaseName(string.Empty);
				item.setSkinRarity(SkinRarity.GOLD);
			}else{
				// Other weapons need a case that contains this skin ID; rarity comes from that
				// case's copy of the skin, and otherwise the entry is dropped.
				Case itemsCase = caseManager.getCaseBySkinID(id);
				if(itemsCase == null){
					Debug.Log("Case to null");
					return;
				}
				item.setCaseName(itemsCase.shortName);
				item.setSkinRarity(itemsCase.getSkinByID(id).getSkinRarity());
			}
			item.setPrice(price);

			// If none of these condition names appears, the condition stays as the Skin
			// constructor set it.
			if(code.Contains("Factory New")){
				item.setCondition(SkinCondition.FACTORY_NEW);
					}else if(code.Contains("Minimal Wear")){
					item.setCondition(SkinCondition.MINIMAL_WEAR);
					}else if(code.Contains("Field-Tested")){
					item.setCondition(SkinCondition.FIELD_TESTED);
					}else if(code.Contains("Well-Worn")){
					item.setCondition(SkinCondition.WELL_WORN);
					}else if(code.Contains("Battle-Scarred")){
					item.setCondition(SkinCondition.BATTLE_SCARRED);
			}
			
			addToList(item);
		}

		private void addToList(Skin skin){
			// Prices strictly between 9 and 30 also go to the reserve list: 9.5 qualifies, 9.0
			// does not.
			if(skin.getPrice() > 9 && skin.getPrice() < 30){
				JackpotItemsQuery.reserveSkins.Add(skin);
			}
			JackpotItemsQuery.items.Add (skin);
			items.Add(skin);
		}

		/// <summary>
		/// Converts coins to euros (1000 coins at 100 per euro gives 10) and walks the pool from
		/// most to least expensive, taking each skin that still fits. With prices 12, 7, 5 and 3 it
		/// skips 12, takes 7, skips 5 and takes 3, for a total of 10. It returns null when the pool
		/// holds 5 or fewer skins, and the list may be empty.
		/// </summary>
		public List<Skin> getSkinsSet(float value){
			sortByPrice();
			value= value/AppSettings.coinsInOneEuro;
			if(items != null && items.Count > 5){
				float itemsValue = 0;
				List<Skin> resultList = new List<Skin>();

				foreach(Skin skin in items){
					if(itemsValue + skin.getPrice() > value){
						continue;
					}
					resultList.Add(skin);
					itemsValue = itemsValue + skin.getPrice();
				}



				return resultList;
			}else{
				return null;
			}
		}

		public int getListSize(){
			return items.Count;
		}

		public void writeList(){
			sortByPrice();
			foreach(Skin skin in items){
			}
		}

		/// <summary>
		/// Sorts ascending by price, then reverses, so items ends up most expensive first;
		/// List.Sort is not stable, so skins with equal prices may swap places.
		/// </summary>
		public void sortByPrice(){
			Debug.Log("sorting");
			List<KeyValuePair<Skin,float>> myList = new List<KeyValuePair<Skin,float>>();
			foreach(Skin skin in items){
				myList.Add (new KeyValuePair<Skin,float>(skin,skin.getPrice()));
			}
			
			myList.Sort(delegate(KeyValuePair<Skin,float> firstPair,
			                     KeyValuePair<Skin,float> nextPair)
			            {
						return firstPair.Value.CompareTo(nextPair.Value);
					});
			
			
			items.Clear();
			foreach (KeyValuePair<Skin, float> pair in myList) {
				items.Add (pair.Key);
			}
			items.Reverse(); //lista posortowana
		}

}

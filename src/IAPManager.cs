/*
 * A lazily created singleton registers four products with the Reign purchase manager: a
 * non-consumable remove-ads product and three consumable mystery-case packs. It keeps the store's
 * price list once that arrives. The constructor initializes the manager, derives the ad flag,
 * awards interrupted purchases and runs a one-time reset. Every grant, whether new or awarded,
 * passes through buyCallback, which redeems cases or removes ads and then logs the transaction. Ad
 * removal counts if either the store's purchased state or a PlayerPrefs marker says so.
 */
using UnityEngine;
using System;
using Reign;

public class IAPManager {
	
	#region SINGLETON
	
	static IAPManager instance;
	public static IAPManager getInstance() {
		if(instance == null) {
			instance = new IAPManager();
		}
		return instance;
	}
	
	#endregion
	/// <summary>
	/// These tags must equal the IDs that buyProduct(IAPType) and IAPLabel derive from enum names.
	/// </summary>
	private readonly string mystery10Tag = "mystery10";
	private readonly string mystery30Tag = "mystery30";
	private readonly string mystery100Tag = "mystery100";
	private readonly string removeAdsTag = "removeAds";
	/// <summary>
	/// This is a PlayerPrefs key, and isAdsRemoved accepts only the value 654 that removeAds writes
	/// under it.
	/// </summary>
	private readonly string adsIAPtag = "RA_TAG";
	
	public InAppPurchaseInfo[] productList;
	
	public IAPManager() {
		// The same four IDs, prices and types serve the editor, WinRT and WP8 stores.
		InAppPurchaseID[] purchaseIDs = {
			new InAppPurchaseID(removeAdsTag, 1.99m, "$", InAppPurchaseTypes.NonConsumable),
			new InAppPurchaseID(mystery10Tag, 0.99m, "$", InAppPurchaseTypes.Consumable),
			new InAppPurchaseID(mystery30Tag, 2.49m, "$", InAppPurchaseTypes.Consumable),
			new InAppPurchaseID(mystery100Tag, 6.49m, "$", InAppPurchaseTypes.Consumable)
		};
		InAppPurchaseDesc purchaseDesc = new InAppPurchaseDesc();
		purchaseDesc.Testing = false;
		purchaseDesc.Editor_InAppIDs = purchaseIDs;
		purchaseDesc.WinRT_InAppPurchaseAPI = InAppPurchaseAPIs.MicrosoftStore;
		purchaseDesc.WinRT_MicrosoftStore_InAppIDs = purchaseIDs;
		purchaseDesc.WP8_InAppPurchaseAPI = InAppPurchaseAPIs.MicrosoftStore;
		purchaseDesc.WP8_MicrosoftStore_InAppIDs = purchaseIDs;
		// createdCallback then requests product info, so productList stays null until that reply
		// succeeds.
		InAppPurchaseManager.Init(purchaseDesc, createdCallback);
		
		// This must follow Init, because isAdsRemoved queries MainInAppAPI.
		AppSettings.showAds = !isAdsRemoved();
		
		Debug.Log("Displaying ads: "+AppSettings.showAds);
		
		InAppPurchaseManager.MainInAppAPI.AwardInterruptedPurchases(awardCallback);
		
		// The reset runs only while the "fixedVersion" key is absent. It clears the ad marker,
		// sets showAds to true and resets cases, then stores the key so later launches return at
		// once.
		checkInitialBug();
	}

	public void checkInitialBug() {
		string key = "fixedVersion";

		if(PlayerPrefs.HasKey(key)) {
			return;
		}

		cancelAds();
		
	    MysteryOpeningPrepare.resetCases();
		
		Debug.LogWarning("Purchases has been restored!");
		PlayerPrefs.SetInt (key, 1);
		PlayerPrefs.Save ();


	}
	
	#region CALLBACKS
	
	void createdCallback(bool succeeded) {
		Debug.Log("InAppPurchaseManager: " + succeeded);
		InAppPurchaseManager.MainInAppAPI.GetProductInfo(productInfoCallback);
	}
	
	#endregion
	
	#region ACTIONS
	public void removeAds() {
		PlayerPrefs.SetInt(adsIAPtag, 654);
		PlayerPrefs.Save();
		AppSettings.showAds = false;
	}
	public void cancelAds() {
		PlayerPrefs.DeleteKey (adsIAPtag);
		PlayerPrefs.Save ();
		AppSettings.showAds = true;
	}
	
	/// <summary>
	/// The store's purchased state is checked first, and the PlayerPrefs marker counts only when it
	/// holds exactly 654.
	/// </summary>
	public bool isAdsRemoved() {
		if(InAppPurchaseManager.MainInAppAPI.IsPurchased(removeAdsTag)) {
			return true;
		}
		if(PlayerPrefs.HasKey(adsIAPtag)) {
			if(PlayerPrefs.GetInt(adsIAPtag) == 654) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// On failure productList keeps its previous value, so prices may stay "N/A".
	/// </summary>
	private void productInfoCallback(InAppPurchaseInfo[] priceInfos, bool succeeded) {
		if (succeeded)
		{
			foreach (InAppPurchaseInfo priceInfo in priceInfos)
			{
				Debug.Log("IAP Info:"+priceInfo.ID + "," + priceInfo.FormattedPrice);
			}
			productList = priceInfos;
		}
		else
		{
		}
	}
	
	/// <summary>
	/// Returns the first exact, case-sensitive ID match, or "N/A" when the list is missing or has
	/// no match.
	/// </summary>
	public string getFormattedPrice(string id) {
		if(productList != null) {
			foreach (InAppPurchaseInfo priceInfo in productList) {
				if(id == priceInfo.ID) {
					return priceInfo.FormattedPrice;
				}
			} 
		}
		return "N/A";
	}
	
	/// <summary>
	/// A product the store reports as purchased shows a toast instead of starting a purchase.
	/// </summary>
	public void buyProduct(string id) {
		Debug.Log ("BUY PRODUCT: "+id);
		if (InAppPurchaseManager.MainInAppAPI.IsPurchased(id)) {
			InfoToast.showToast(Translator.getInstance().getTranslation(Strings.ITEM_ALREADY_PURCHASED), 2f);
			return;
		}
		
		InAppPurchaseManager.MainInAppAPI.Buy(id, buyCallback);
	}
	
	/// <summary>
	/// The index overload skips the already-purchased check.
	/// </summary>
	public void buyProduct(int id) {
		InAppPurchaseManager.MainInAppAPI.Buy(id, buyCallback);
	}
	
	public void buyProduct(IAPType type) {
		buyProduct(type.ToString().ToLower().Replace("removeads","removeAds"));
	}
	
	/// <summary>
	/// Awarded purchases pass a fixed non-empty receipt, so they pass buyCallback's receipt check.
	/// </summary>
	void awardCallback(string inAppID, bool succeeded) {
		if (succeeded)
		{
			buyCallback(inAppID, "Award from interrupted purchase", succeeded);
		}
	}
	
	/// <summary>
	/// Failures, unknown IDs (index -1) and empty receipts show a failure toast and grant nothing.
	/// </summary>
	void buyCallback(string inAppID, string receipt, bool succeeded) {
		if (succeeded) {
			int index = InAppPurchaseManager.MainInAppAPI.GetAppIndexForAppID(inAppID);
			if(index != -1) {
				Debug.Log("Buy Status: " + inAppID + ": " + succeeded + " Index: " + index);
				if (String.IsNullOrEmpty(receipt)) {
					Debug.LogError("Receipt is null");
					InfoToast.showToast(Translator.getInstance().getTranslation(Strings.PURCHASE_FAILED), 2f);
					return;
				} else {
					Debug.Log("Receipt: " + receipt);
				}
				
				// An ID containing "mystery" that matches none of the three tags grants nothing
				// but is still logged below.
				if(inAppID.Contains("mystery")) {
					MysteryOpeningPrepare prep = MysteryOpeningPrepare.getInstance();
					if(inAppID == mystery10Tag) {
						prep.casesReedem(10);
					} else if(inAppID == mystery30Tag) {
						prep.casesReedem(30);
					} else if(inAppID == mystery100Tag) {
						prep.casesReedem(100);
					}
				} else if(inAppID == removeAdsTag) {
					removeAds();
					InfoToast.showToast(Translator.getInstance().getTranslation(Strings.ITEM_BOUGHT), 2f);
					SoundPlayer.getInstance().playResult(true);
				}
				// Price and symbol come from the registered IDs, not the store's list, and an
				// empty symbol defaults to "$".
				decimal price = InAppPurchaseManager.MainInAppAPI.GetAppID(inAppID).Price;
				string currency = InAppPurchaseManager.MainInAppAPI.GetAppID(inAppID).CurrencySymbol;
				if(String.IsNullOrEmpty(currency)) {
					currency = "$";
				}
				AnalyticsWrapper.logPurchase(inAppID,price,currency,receipt);
			} else {
				InfoToast.showToast(Translator.getInstance().getTranslation(Strings.PURCHASE_FAILED), 2f);
			} 
		} else {
			InfoToast.showToast(Translator.getInstance().getTranslation(Strings.PURCHASE_FAILED), 2f);
		}
	}
	
	#endregion
}

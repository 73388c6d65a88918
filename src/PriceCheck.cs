/*
 * Fetches a skin's market price over HTTP, one query at a time. Successful raw answers are cached
 * by query URL, and rarity-based estimates serve as a fallback. asyncCheck stores the shared
 * queryInfo and starts the checkPrice coroutine. The load, error and timeout handlers all read
 * that same queryInfo and usually finish with resetQuery, which clears it and the running flag.
 * Errors may retry with a field-tested URL or with another provider from PriceProvider. Results
 * reach the caller through the price and condition callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class PriceCheck : MonoBehaviour {
	
	/// <summary>
	/// This guards against overlapping HTTP queries and is set only after a cache miss.
	/// </summary>
	private bool running = false;
	private PriceProvider priceProvider;
	public PriceQueryInfo queryInfo;
	
	private Dictionary<string, string> cache = new Dictionary<string, string> ();

	// Use this for initialization
	void Start () {
		priceProvider = PriceProvider.getInstance();
	}
	
	public static PriceCheck getInstance() {
		return GameObject.Find("GameManager").GetComponent<PriceCheck>();
	}
	
	public bool isRunning() {
		return running;
	}

	/// <summary>
	/// While a query runs, the caller immediately gets the skin's current price instead.
	/// </summary>
	public void asyncCheck(Skin skin, Action<float> pricecallback, Action<SkinCondition> conditionCallback) {
		if(running) {
			Debug.Log ("Query task is already running!");
			pricecallback(skin.getPrice());
			return;
		}
		
		queryInfo = new PriceQueryInfo(skin,pricecallback,conditionCallback, false);
		StartCoroutine (checkPrice (queryInfo));
	}

	IEnumerator checkPrice(PriceQueryInfo queryInfo) {

		if(queryInfo == null || queryInfo.skin == null) {
			yield break;
		}
		
		// A cache hit is answered at once without setting running, using the default-condition URL
		// as the key.
		if(cache.ContainsKey (queryInfo.skin.getQueryURL (priceProvider.getProvider ()))) {
			string cached = cache[queryInfo.skin.getQueryURL (priceProvider.getProvider ())];
			print ("Returing cached value: "+cached);
			
			analyseAnswer(cached);

			yield break;
		}
		
		running = true;
		
		queryInfo.skin.setCondition(queryInfo.skin.getCondition());
		
		yield return new WaitForSeconds(0.2f);

		int timeout = 7;
		string transactionID = string.Empty;

		if (Application.internetReachability != NetworkReachability.NotReachable) {
			string query;
			if (queryInfo.changedCondition) {
				query = queryInfo.skin.getQueryURL (priceProvider.getProvider (), SkinCondition.FIELD_TESTED);
			} else {
				query = queryInfo.skin.getQueryURL (priceProvider.getProvider ());
			}
			queryInfo.queryURL = query;

			print (query);

			// GetString returns a transaction ID at once, and the handlers are called later.
			transactionID = Ucss.UCSS.HTTP.GetString (
				query, 
				new Ucss.EventHandlerHTTPString (OnPriceLoad), 
				new Ucss.EventHandlerServiceError (OnPriceError), 
				new Ucss.EventHandlerServiceTimeOut (OnPriceTimeout), 
				timeout
			);
			queryInfo.transactionID = transactionID;
		} else {
			Debug.Log ("Query fail. Internet is not available.");
			InfoToast.showToast (Translator.getInstance ().getTranslation (Strings.NO_CONNECTION), 2f);
			queryInfo.pricecallback (queryInfo.skin.getPrice ());
		}

		// The coroutine waits the full timeout whether or not an answer has arrived.
		yield return new WaitForSeconds (timeout);
		
		print ("timed out");
		
		// This acts only if the same query is still active. A finished query has nulled queryInfo,
		// and a retry has stored a new transaction ID. A price still at 0 is treated as a timeout.
		if (this.queryInfo != null && this.queryInfo.transactionID == transactionID) {
			if (queryInfo.skin.getPrice() == 0) {
				OnPriceTimeout(transactionID); //Handle timeout error by myself
			}
			resetQuery();
		}
	}

	void OnPriceLoad(string text, string transactionId) {
		
		// Empty text is only logged, and it is still passed on for parsing.
		if(string.IsNullOrEmpty(text)) {
			Debug.LogError("[PriceCheck] Passed price string is null!");
		}
		
		Debug.Log ("Query info: "+text);
		
		analyseAnswer(text);
	}
	
	void OnPriceError(string error, string transactionId) {
		// A "500" or "NotFound" error retries once with the field-tested URL, and a second such
		// error returns the current price.
		if(error.Contains ("500") || error.Contains("NotFound")) { //Safe error
			Debug.Log("Safe error");
			if(!queryInfo.changedCondition) {
				queryInfo.changedCondition = true;
				StartCoroutine(checkPrice(queryInfo));
				return;
			} else {
				queryInfo.pricecallback(queryInfo.skin.getPrice());
				resetQuery();
				return;
			}
		}
		
		Debug.LogError("Price query fail: "+error);

		// Other errors first try another provider if PriceProvider allows it.
		if(repeatQuery()) return;

		queryInfo.pricecallback(queryInfo.skin.getPrice());
		
		resetQuery();
	}
	
	/// <summary>
	/// Once retries run out, the rare-skin fallback runs with fromError true, so an already priced
	/// skin keeps its price rather than being reported as 0.
	/// </summary>
	void OnPriceTimeout(string transactionId) {

		if(repeatQuery()) return;

		if(queryInfo != null) {
			checkForRare(queryInfo.skin, queryInfo.pricecallback, true);
		}
		
		resetQuery();
	}
	
	/// <summary>
	/// changeProvider runs before the check, so every call advances the provider even when no
	/// repeat follows.
	/// </summary>
	public bool repeatQuery() {
		priceProvider.changeProvider();
		if(priceProvider.canRepeatQuery()) {
			print("Repeating query");
			StartCoroutine(checkPrice(queryInfo));
			return true;
		}
		return false;
	}
	
	public void resetQuery() {
		if(queryInfo != null) {
			print("Reseting query..");
			queryInfo = null;
			running = false;
		}
	}

	/// <summary>
	/// This reads the active queryInfo, so calling it after resetQuery throws a
	/// NullReferenceException.
	/// </summary>
	public void analyseAnswer(string text) {
		analyseAnswer(text, queryInfo.skin, queryInfo.pricecallback, queryInfo.conditionCallback, queryInfo.changedCondition);
	}

	public void analyseAnswer(string text, Skin skin, Action<float> pricecallback, Action<SkinCondition> conditionCallback, bool changedCondition) {
		Dictionary<string, object> dict = Json.Deserialize(text) as Dictionary<string, object>;
		if (dict != null && dict.ContainsKey("median_price")) {
			// Only answers with a median price are cached, keyed by the field queryInfo.queryURL
			// rather than by the skin parameter.
			if (queryInfo.queryURL != null && queryInfo.queryURL != String.Empty && !cache.ContainsKey(queryInfo.queryURL)) {
				cache.Add (queryInfo.queryURL, text);
			}
			string priceStr = (string) dict["median_price"];
			
			// The HTML euro entity is replaced before the string is parsed as a number.
			priceStr = priceStr.Replace ("&#8364;", "€");
			
			float price = StringUtils.priceToFloat (priceStr);

			// The callback fires only when the price changes. For example, a player-owned skin at
			// 0 that gets 3.5 adds 3.5 to money earned, stores 3.5 and reports it.
			if(skin.getPrice() != price) {
				if(!skin.isBotOwnership() && skin.getPrice() == 0) {
					StatsManager.getInstance().addMoneyEarned(price);
				}

				skin.setPrice(price);
				if(pricecallback != null) {
					pricecallback (price);
				}
			}

			// The condition callback fires when the answer came from the field-tested query.
			if(changedCondition) {
				if(conditionCallback != null) {
					conditionCallback(SkinCondition.FIELD_TESTED);
				}
			}
		} else {
			checkForRare(skin, pricecallback, false);
		}
		resetQuery();
	}
	
	// Check for rare skins
	void checkForRare(Skin skin, Action<float> pricecallback, bool fromError) {
		// A known rare price above 1 wins. Skins priced under 0.1 get a rarity estimate: gold or
		// red 400, pink 50, violet 5, blue, light blue or white 0.1, and any other rarity keeps
		// its price. Already priced skins keep their price if bot-owned or after an error.
		// Otherwise the player sees an "expensive skin" toast and 0 is reported.
		float rare = RareSkins.tryToGetPrice(skin);
		
		if(rare > 1) {
			updatePrice(skin, pricecallback, rare);
		} else {
			if(skin.getPrice() < 0.1f) {
				if(skin.getSkinRarity() == SkinRarity.GOLD || skin.getSkinRarity() == SkinRarity.RED) {
					rare = 400;
				} else if(skin.getSkinRarity() == SkinRarity.PINK) {
					rare = 50;
				} else if(skin.getSkinRarity() == SkinRarity.VIOLET) {
					rare = 5;
				} else if(skin.getSkinRarity() == SkinRarity.BLUE || skin.getSkinRarity() == SkinRarity.LIGHT_BLUE || skin.getSkinRarity() == SkinRarity.WHITE) {
					rare = 0.1f;
				} else {
					rare = skin.getPrice ();
				}
				updatePrice (skin, pricecallback, rare);
			} else if(skin.isBotOwnership() || fromError) {
				pricecallback (skin.getPrice());
			} else {
				InfoToast.showToast(Translator.getInstance().getTranslation(Strings.EXPENSIVE_SKIN), 3f);
				pricecallback (0f);
			}
		}
		
	}
	
	/// <summary>
	/// A null skin or a null callback is each skipped on its own.
	/// </summary>
	public void updatePrice(Skin skin, Action<float> pricecallback, float price) {
		if(skin != null) skin.setPrice (price);
		if (pricecallback != null)
			pricecallback (price);
	}
	
	void test(float p) {
		print("liczba to "+p);
	}

	// Getters & setters	
	public bool queryInfochangedCondition { get; set; }

}

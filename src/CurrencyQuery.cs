/*
 * Initialises CurrencyManager, waits half a second, then requests the latest rates and hands the
 * response text to analyzeRates, which overwrites the USD, GBP and RUB entries while leaving EURO
 * at its initial 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CurrencyQuery : MonoBehaviour {
	private readonly string url = "http://api.fixer.io/latest";

	IEnumerator Start () {
		CurrencyManager.init();
		yield return new WaitForSeconds(0.5f);
		WebQuery.getInstance().sendQuery(url, analyzeRates, null, false);
	}

	public void analyzeRates( string text ) {
		if (text == null || text == string.Empty) return;
		var dict = MiniJSON.Json.Deserialize( text ) as Dictionary<string, object>;
		if (dict == null || !dict.ContainsKey("rates")) return;
		var rates = (Dictionary<string, object> )dict[ "rates" ];
		// Each of the three keys must exist under "rates"; a missing one throws before the later
		// currencies are updated.
		var usd = System.Convert.ToDouble(rates[ "USD" ]);
		print("USD: " + usd );
		CurrencyManager.updateCurrency( Currency.USD, usd );

		var gbp = System.Convert.ToDouble(rates[ "GBP" ]);
		print("GBP: " + gbp );
		CurrencyManager.updateCurrency( Currency.GBP, gbp ) ;

		var rub = System.Convert.ToDouble(rates["RUB"]);
		print("RUB: " + rub);
		CurrencyManager.updateCurrency( Currency.RUB, rub ) ;

	}
}

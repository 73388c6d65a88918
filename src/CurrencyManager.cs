/*
 * Holds per-currency multipliers relative to EURO at 1, the selected currency and its persisted
 * choice, and converts prices with them. init fills the default table once and restores the saved
 * selection, updateCurrency overwrites entries later, and getPrice and getSign read the shared
 * static state.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurrencyManager  {
	public static Dictionary<Currency, float> rates = new Dictionary<Currency, float>();
	public static Currency cur = Currency.EURO;
	private static readonly string label = "currency";
	private static bool initialized = false;

	public static void init( ) {
		// The flag stops a second call from re-adding keys, which Dictionary.Add would reject with
		// an exception.
		if ( !initialized ) {
			Debug.Log( "INITIALAZING CURRENCY MANAGER" );
			rates.Add( Currency.EURO, 1f );
			rates.Add( Currency.USD, 1.1380f );
			rates.Add( Currency.GBP, 0.797f );
			rates.Add( Currency.RUB, 77.15350f );
			initialized = true;

			if (PlayerPrefs.HasKey(label)) {
				// The stored value is the enum name written by setCurrency; a stored "EURO"
				// matches no branch there and falls to the default, which is still EURO.
				setCurrency ( PlayerPrefs.GetString( label ) );
			}
		}
	}

	public static float getPrice( float price) {
		if ( !rates.ContainsKey( cur ) ) return 0;
		// Converts and rounds to cents: 10 in USD at 1.138 gives round(1138)/100 = 11.38; a
		// missing rate or a non-positive result returns 0.
		float v = Mathf.Round( price * rates[ cur ]  * 100)  / 100 ;
		if ( v > 0  && v.GetType() == typeof( float ) ) {
			return v;
		}
		return 0;
	}

	public static float dollarToEuro(float dollars) {
		// Indexes the table directly, so init must run first; 11.38 at 1.138 gives back 10.
		float rate = rates[ Currency.USD ];
		if ( rate <= 0 )  {
			rate = 1.0893f;
		}
		float v = Mathf.Round( dollars / rate   * 100)  / 100 ;
		if ( v > 0  && v.GetType() == typeof( float ) ) {
			return v;
		}
		return 0;
	}

	public static void setCurrency(string str) {
		if ( str.Contains( "(EUR)" ) || str == "EUR" ) {
			cur = Currency.EURO;
		} else if ( str.Contains( "(USD)" ) || str == "USD") {
			cur = Currency.USD;
		} else if ( str.Contains( "(GBP)" ) || str == "GBP") {
			cur = Currency.GBP;
		} else if ( str.Contains( "(RUB)" ) ||  str == "RUB") {
			cur = Currency.RUB;
		} else {
			cur = Currency.EURO;
		}
		PlayerPrefs.SetString( label, cur.ToString() );
		PlayerPrefs.Save( );
		Debug.Log( "Currency " + cur.ToString() + " set" );
	}

	public static void updateCurrency(Currency currency, double rate ) {
		rates[currency] = (float)rate;
	}

	public static string getSign() {
		if ( cur == Currency.EURO) {
			return "€";
		} else if ( cur == Currency.USD) {
			return "$";
		} else if ( cur == Currency.GBP) {
			return "£";
		} else if ( cur == Currency.RUB) {
			return "pуб.";
		}

		return "€";
	}
}

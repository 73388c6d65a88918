/*
 * On each enable, writes the exchange rate between euros, the current display currency and coins
 * into the attached Text.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class RouletteExchangeInfo : MonoBehaviour {

    
	// Use this for initialization
	void OnEnable () {
        string currency = string.Empty;
        // In euro mode the text reads "1€ = N coins". Otherwise, one euro's converted price is
        // inserted between the two.
        if (CurrencyManager.cur == Currency.EURO)
        {
            currency = "1€";
        }
        else {
            currency = "1€ = " + CurrencyManager.getPrice(1)+CurrencyManager.getSign();
        }
        GetComponent<Text>().text = currency + " = " + AppSettings.coinsInOneEuro + " " + Translator.getInstance().getTranslation(Strings.COINS);
	}
}

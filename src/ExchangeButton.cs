/*
 * Labels a button with a translated string and recolors its ">>" markers. When the object is named
 * "DepositToCoins", it also shows how many coins the current jackpot deposit is worth. That figure
 * is refreshed on each re-enable once Start has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangeButton : MonoBehaviour
{

    private GameObject text;
    public Strings localizedString;

    /// <summary>
    /// Set only at the end of Start, so OnEnable does not refresh before text has been assigned.
    /// </summary>
    private bool ready = false;

    // Use this for initialization
    void Start () {
        text = transform.GetChild(0).gameObject;
        Text[] texts = GetComponentsInChildren<Text>();
        foreach (Text t in texts)
        {
            t.text = Translator.getInstance().getTranslation(localizedString);
            t.text = t.text.Replace(">>", "<color=#e8ebf0>>></color>");
        }
        ready = true;
        refreshCount();
	}

    private void refreshCount() {
        if (gameObject.name == "DepositToCoins")
        {
            // The deposit value is converted to coins and rounded. For example, a 2.5 deposit at
            // 100 coins per euro gives "+250" followed by the translated coins word.
            string result = "+" + Mathf.RoundToInt(Inventory.getInstance().getJackpotDepositValue() * AppSettings.coinsInOneEuro) + " " + Translator.getInstance().getTranslation(Strings.COINS);
            text.GetComponent<Text>().text = result;
        }
    }

    void OnEnable()
    {
        if (ready) {
            refreshCount();
        }
    }

}

/*
 * Fills an in-app purchase button's labels each time it is enabled: the mystery-case caption,
 * whose count comes from the enum name, and the store price looked up by product ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPLabel : MonoBehaviour {
	
	public IAPType type;
	
	void OnEnable () {
		if(type.ToString().Contains("MYSTERY")) {
			// For a type named MYSTERY10, the text "10" replaces the % in the translated caption.
			string str = type.ToString().Replace("MYSTERY",string.Empty);
			transform.GetChild(0).GetComponent<Text>().text = Translator.getInstance().getTranslation(Strings.BUY_MYSTERY_CASES).Replace("%", str);
		}
		// Lowercasing the enum name and then restoring "removeAds" gives the IDs IAPManager
		// registers, such as "mystery30". A price that has not loaded shows "N/A".
		transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = IAPManager.getInstance().getFormattedPrice(type.ToString().ToLower().Replace("removeads","removeAds"));
	}
}

/*
 * Sets its Text to the translation of the chosen key each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class FilterReset : MonoBehaviour {

	public Strings text;

	private void OnEnable() {
		GetComponent<Text>().text = Translator.getInstance().getTranslation(text);
	}
}

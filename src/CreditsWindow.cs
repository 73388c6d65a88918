/*
 * Hides the credits overlay at start and toggles its two top-level children on demand. Each time
 * the overlay is shown, the placeholder headings Artist, Assistance and Translators in the credits
 * text are replaced with their translations.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsWindow : MonoBehaviour {

	Translator translator;
	
	void Start(){
		
		translator = Translator.getInstance ();
		show (false);
		
	}
	
	public void show(bool b) {

		this.transform.GetChild (0).gameObject.SetActive (b);
		this.transform.GetChild (1).gameObject.SetActive (b);

		if (b) {
		
			Text text = this.transform.GetChild (1).GetChild(1).GetChild (1).GetComponent<Text> ();
			text.text = text.text.Replace ("Artist", translator.getTranslation (Strings.CREDITS_ARTIST)).Replace("Assistance", translator.getTranslation (Strings.CREDITS_ASSISTANCE)).Replace ("Translators", translator.getTranslation (Strings.CREDITS_TRANSLATORS));
			
		}
		
	}
	
}

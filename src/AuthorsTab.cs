/*
 * Fills an about panel with the app version and translated credit headings, and offers two
 * actions: opening the privacy page in a browser and composing a support email. sendMail gathers
 * device, app, inventory and jackpot statistics from several singletons into a fixed-format body.
 * It tags that body with a time-based identifier and hands it to the Reign mail composer.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AuthorsTab : MonoBehaviour {

	Translator translator;
	
	void Start(){

		translator = Translator.getInstance ();

		// Appends the translated version label and Application.version to whatever heading text
		// the first child already holds.
		this.transform.GetChild (0).GetComponent<Text> ().text = this.transform.GetChild (0).GetComponent<Text> ().text + " " + translator.getTranslation (Strings.VERSION) + " " + Application.version;
		
		Text text = this.transform.GetChild (1).GetChild (1).GetComponent<Text> ();
		// The English words Artist, Assistance and Translators in the credits text act as
		// placeholders and are swapped for their translations.
		text.text = text.text.Replace ("Artist", translator.getTranslation (Strings.CREDITS_ARTIST)).Replace ("Assistance", translator.getTranslation(Strings.CREDITS_ASSISTANCE)).Replace("Translators", translator.getTranslation(Strings.CREDITS_TRANSLATORS));

	}
	
	public void openPrivacy(){
	
		Application.OpenURL ("http://studio.example/privacy.html");
	
	}

	public void sendMail(){

		string chars = "ABCDEFGHIJKLMNOPRSTUWXYZQV";

		DateTime now = TimeManager.getInstance().getTime();

		// The identifier is the current time as day, month abbreviation and 12-hour clock down to
		// hundredths, followed by three letters from the 26-character set. Random.Range with ints
		// excludes the upper bound, so each index is 0 to 25.
		string ticketId = now.ToString ("ddMMM-hh.mm.ss.ff-") + chars [UnityEngine.Random.Range (0, 26)] + chars [UnityEngine.Random.Range (0, 26)] + chars [UnityEngine.Random.Range (0, 26)];

		string msg = string.Empty;
		msg += "---------------------------------\n";
		msg += "Ticket Informations. Don't remove or edit this part.\n ";
		msg += "Ticket ID: " + ticketId + " . ";
		msg += "App version: " + Application.version + " . ";
		msg += "Device: " + SystemInfo.deviceModel + " . ";
		msg += "System: " + SystemInfo.operatingSystem + " . ";
		msg += "Internet: " + Application.internetReachability + " . ";
		msg += "Language: " + Application.systemLanguage + " . ";
		msg += "Skins amount: " + Inventory.getInstance().getSkins().Count + " . ";
		msg += "Cases opened: " + StatsManager.getInstance().getTotalCasesDropped() + " . ";

		// Managed heap size in bytes is converted to megabytes and shown beside
		// SystemInfo.systemMemorySize, which Unity reports in megabytes.
		float totalMegs = GC.GetTotalMemory(false) / 1024f / 1024f;
		msg += "Memory: " + totalMegs + "/" + SystemInfo.systemMemorySize;
		StatsManager sm = StatsManager.getInstance ();
		// The bracket holds the jackpot lose streak, jackpots won and jackpots played, in that
		// order.
		msg += "[" + JackpotManager.loseStreak + "/" + sm.getInt (sm.jackpotsWon) + "/" + sm.getInt (sm.jackpotsPlayed) + "]";

		msg += "---------------------------------\n";

		msg += "Describe your problem here:";

		Reign.EmailManager.Send ("contact@studio.example","Case Opener Support. Ticket ID: " + ticketId, msg);



	}


}

/*
 * Drives the mystery case tab, where a stored count of mystery cases is earned through rewarded
 * ads or bought in packs, then spent one per opening. The count lives in PlayerPrefs under a
 * base-encoded key with an encrypted value, and every change is a read-modify-write through
 * getCasesCount. A second encrypted entry holds the time an ad was last started; countCooldown
 * compares it with TimeManager's clock to enforce a 15-minute gap and sets canWatch, which showAd
 * and reward check. setupTab must run before the other instance methods, since it assigns cs,
 * translator and iapManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using PoqXert.MessageBox;

public class MysteryOpeningPrepare : MonoBehaviour {
	
	public Case cs;
	
	private int opened;

	/// <summary>
	/// Passed through SecuredData.toBase before being used as the count key.
	/// </summary>
	private static readonly string countTag = "mysteryBoxes";

	public Translator translator;

	public GameObject canWatchContent;
	public GameObject cantWatchContent;

	public PreviewSupplier previewSupplier;

	public IAPManager iapManager;

	public static readonly int cooldownInMinutes = 15;

	private bool canWatch = true;

	public static readonly int casesInReward = 1;

	public static readonly int freeMysteryDelay = 150;

	private readonly string timeTag = "watchTime";

	public static MysteryOpeningPrepare getInstance(){

		return GameObject.Find ("MysteryOpeningPrepare").GetComponent<MysteryOpeningPrepare>();

	}

	public  void setupTab(Case cs){
		
		this.cs = cs;
		
		cs.createList();

		translator = Translator.getInstance ();

		iapManager = IAPManager.getInstance ();

		// A count stored under the plain, unencoded key is moved into the encoded count, and the
		// plain key is deleted. Values over 10 are dropped to 0 before being added.
		if (PlayerPrefs.HasKey ("mysteryBoxes")) {

			int old = PlayerPrefs.GetInt("mysteryBoxes");

			if(old > 10){
				old = 0;
			}
			
			getCasesCount ();
			addCases(old);
			
			PlayerPrefs.DeleteKey("mysteryBoxes");
			PlayerPrefs.Save ();

		}

		this.transform.GetChild(0).gameObject.GetComponent<Text>().text = Translator.getInstance().getTranslation(Strings.INSPECTING) + " <color=#e8ebf0><i>" + cs.name + "</i></color>";
		this.transform.GetChild(5).GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = cs.keyPrice + "€";
		this.transform.GetChild(5).GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = StatsManager.getInstance().getCaseOpened(cs).ToString();

		updateCount ();

		if (Inventory.getInstance ().getSkins ().Count >= Inventory.limit) {

			MsgBox.Show(0, Translator.getInstance().getTranslation(Strings.SKINS_LIMIT), Translator.getInstance().getTranslation(Strings.WARNING), click);

		}

		countCooldown ();

		// Progress toward a free mystery case is the running total of dropped cases modulo 150;
		// for example, 320 drops show 20/150.
		int total = StatsManager.getInstance ().getTotalCasesDropped () % freeMysteryDelay;

		String freeText = translator.getTranslation (Strings.FREE_MYSTERY_CASE);
		
		this.transform.GetChild (7).GetChild (1).GetChild (0).GetChild (1).GetComponent<Text> ().text = freeText.Replace ("%", freeMysteryDelay.ToString ()) + "\n" + translator.getTranslation (Strings.PROGRESS) + ": " + total + "/" + freeMysteryDelay;

	}

	void click(int id, DialogResult btn){
		
		MsgBox.Close ();
		
	}

	void countCooldown(){

		DateTime now = TimeManager.getInstance ().getTime ();

		if (PlayerPrefs.HasKey (timeTag)) {
		
			string dataString = SecuredData.simpleDecrypt(PlayerPrefs.GetString(timeTag));

			DateTime old;

			// If the stored date cannot be read, the method returns and leaves both panels and
			// canWatch as they were.
			if(!System.DateTime.TryParse(dataString, out old)){

				Debug.LogError("Failed to parse date");
				return;

			}

			TimeSpan diff = now.Subtract(old);

			if(diff.TotalMinutes < cooldownInMinutes){

				cantWatchContent.SetActive(true);

				// The remaining wait is the last stamp plus 15 minutes, minus now. A stamp at
				// 10:00 read at 10:04 shows 00:11.
				diff = (old.AddMinutes(cooldownInMinutes)).Subtract(now);

				cantWatchContent.transform.GetChild(0).GetComponent<Text>().text = translator.getTranslation(Strings.COOLDOWN) + " " + diff.Hours.ToString("00") + ":" + diff.Minutes.ToString("00");

				canWatchContent.SetActive(false);

				canWatch = false;

			}

			else{

				cantWatchContent.SetActive(false);
				canWatchContent.SetActive(true);
				canWatch = true;

			}

		}

		else{
		
			cantWatchContent.SetActive(false);
			canWatchContent.SetActive(true);
			canWatch = true;
		
		}
		
	}

	public void previewSkins(){
	
		TabManager.getInstance().openTab(TabManager.SKINS_PREVIEW);
		previewSupplier.showCase(cs);

	}

	public void setDate(){
	
		PlayerPrefs.SetString(timeTag, SecuredData.simpleEncrypt(TimeManager.getInstance().getTime().ToString()));
		PlayerPrefs.Save ();
	
	}

	/// <summary>
	/// A missing key is seeded with casesInReward, so a first visit starts with one case. Stored
	/// values above 500000 read as 0.
	/// </summary>
	public static int getCasesCount(){

		string encodedTag = SecuredData.toBase (countTag);

		if (PlayerPrefs.HasKey (encodedTag)) {
		
			string dataString = SecuredData.simpleDecrypt(PlayerPrefs.GetString(encodedTag));

			int value = StringUtils.parseInt(dataString);

			if(value > 500000){
			
				return 0;
			
			}
		
			return value;
		
		}
		else {
		
			PlayerPrefs.SetString(encodedTag, SecuredData.simpleEncrypt (casesInReward.ToString()));
			PlayerPrefs.Save();
			return casesInReward;
			
		}

	}

	public static void addCases(int c){

		string encodedTag = SecuredData.toBase (countTag);

		// Goes through getCasesCount, which seeds the key if it is missing, before c is added.
		PlayerPrefs.SetString (encodedTag, SecuredData.simpleEncrypt ((getCasesCount () + c).ToString ()));
		PlayerPrefs.Save ();

	}

	public void removeCase(){
		
		string encodedTag = SecuredData.toBase (countTag);
		
		// Decrements by one; startOpening calls this only after seeing a positive count.
		PlayerPrefs.SetString (encodedTag, SecuredData.simpleEncrypt ((getCasesCount () - 1).ToString ()));
		PlayerPrefs.Save ();
		
	}

	public static void resetCases(){

		string encodedTag = SecuredData.toBase (countTag);

		// Overwrites the count with 2 regardless of its current value.
		PlayerPrefs.SetString (encodedTag, SecuredData.simpleEncrypt ("2"));
		PlayerPrefs.Save ();

	}

	/// <summary>
	/// Stamps the cooldown start time before the panel closes; reward relies on canWatch not yet
	/// reflecting this stamp.
	/// </summary>
	public void onStart(){
	
		setDate ();
		closePanel ();
	
	}

	public void reward(){
	
		// canWatch is tested before countCooldown refreshes it. If setDate has just stored the
		// current time, refreshing first would set canWatch false and refuse the reward.
		if (canWatch) {

			countCooldown ();

			addCases (casesInReward);

			updateCount ();

			StatsManager.getInstance ().checkNotification ();
			
			showNotification();
		
		}
		else{
		
			InfoToast.showToast(translator.getTranslation(Strings.COOLDOWN), 2f);
		
		}
		
	}

	public static void addAdditionalCase(){
	
		addCases (1);
		InfoToast.showToast (Translator.getInstance ().getTranslation (Strings.MYSTERY_ADDED), 2f);
	
	}

	public void casesReedem(int count){

		addCases (count);
		updateCount ();
		closePanel ();

		SoundPlayer.getInstance ().playResult (true);
		
		InfoToast.showToast (translator.getTranslation (Strings.ITEM_BOUGHT), 2f);
	
	}
	
	public void showNotification(){
	
		if (StatsManager.getInstance ().notifications) {
		
			print ("Showing notification");
			
			// Uses notification id 1 and fires after cooldownInMinutes*60 = 900 seconds, the same
			// length as the ad cooldown.
			LocalAndroidNotification.SendNotification(1, cooldownInMinutes * 60, translator.getTranslation(Strings.NOTIFICATION_TITLE), translator.getTranslation(Strings.NOTIFICATION_TEXT), new Color32(98,166,191,255), true); 
		
		}
		else{

			print ("Notifications disabled");

		}
		
	}

	public void showAd(){
	
		if (canWatch) {
		
			AndroidAdsManager.getInstance().showRewardedVideo();
			
		}
		else{
		
			InfoToast.showToast(translator.getTranslation(Strings.COOLDOWN), 2f);
		
		}
	
	}
	
	public void openPanel(){

		this.transform.GetChild (7).GetChild (0).gameObject.SetActive (true);
		this.transform.GetChild (7).GetChild (1).gameObject.SetActive (true);

		countCooldown ();

		// The cooldown is recomputed each time the panel opens, so the watch and cooldown panels
		// match the current clock.
		this.transform.GetChild (7).GetChild (1).GetChild (1).gameObject.SetActive (true);

	}

	public void closePanel(){

		this.transform.GetChild (7).GetChild (0).gameObject.SetActive (false);
		this.transform.GetChild (7).GetChild (1).gameObject.SetActive (false);

	}

	public void updateCount(){

		// The % in the translated info text is replaced with the current count.
		this.transform.GetChild (6).GetComponent<Text> ().text = translator.getTranslation (Strings.MYSTERY_INFO).Replace ("%","<color=#e8ebf0>" + getCasesCount ().ToString () + "</color>");

	}

	public void startOpening(){

		// A case is consumed only when the count is positive, and the decrement comes after the
		// stats update and the roller start.
		if (getCasesCount () > 0) {

			StatsManager.getInstance ().addCaseOpened (cs);

			TabManager.getInstance ().openTab (TabManager.OPENING);
			GameObject.Find ("roller").GetComponent<OpeningManager> ().startOpening (cs);
			opened++;

			removeCase ();

		}
		else{
		
			InfoToast.showToast(translator.getTranslation(Strings.NO_CASES), 3f);
		
		}

	}

	public void buyProduct(int count){

		// Only packs of 10, 30 and 100 are accepted. The product ID is "mystery" plus the count,
		// for example mystery30.
		if (count != 10 && count != 30 && count != 100) {
		
			print ("Cases count not valid!");
			return;
		
		}

		iapManager.buyProduct("mystery" + count);

	}

}

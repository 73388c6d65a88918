/*
 * Prepares the tab shown before a regular or souvenir case is opened. It fills the case, key and
 * stats labels, rewires the open button, and warns when the inventory has reached its limit.
 * startOpening records the opening, switches to the opening tab and starts the roller. When the
 * static lastRarity holds GOLD, the next setup asks RateUs to check for a rating prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PoqXert.MessageBox;

public class OpeningPrepare : MonoBehaviour {
	
	public static SkinRarity lastRarity = SkinRarity.BLUE;
	
	public Case cs;
	
	private int opened;

	public PreviewSupplier previewSupplier;
	
	public void setupTab(Case cs){
		
		this.cs = cs;
		
		cs.createList ();

		Translator translator = Translator.getInstance ();

		this.transform.GetChild(0).gameObject.GetComponent<Text>().text = translator.getTranslation(Strings.INSPECTING) + " <color=#e8ebf0><i>" + cs.name + "</i></color>";
		this.transform.GetChild(1).GetChild(0).gameObject.GetComponent<ItemFrame>().setIcon(cs.keyImage);

		// Souvenir packages have no key, so the frame shows the case name alone; other cases
		// append " Key".
		if(cs.souvenir){
		
			this.transform.GetChild(1).GetChild(0).gameObject.GetComponent<ItemFrame>().setName(cs.name);
		
		}
		else{
		
			this.transform.GetChild(1).GetChild(0).gameObject.GetComponent<ItemFrame>().setName(cs.name + " Key");
		
		}

		this.transform.GetChild(2).GetChild(0).gameObject.GetComponent<ItemFrame>().setIcon(cs.image);
		this.transform.GetChild(2).GetChild(0).gameObject.GetComponent<ItemFrame>().setName(cs.name);



		this.transform.GetChild(5).GetChild(2).GetChild(0).gameObject.GetComponent<Text>().text = cs.keyPrice + "€";
		this.transform.GetChild(5).GetChild(1).GetChild(0).gameObject.GetComponent<Text>().text = StatsManager.getInstance().getCaseOpened(cs).ToString();

		// Listeners are cleared first because setupTab runs for every case shown. Without this,
		// each setup would add another handler and one click would start several openings.
		this.transform.GetChild(3).gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
		this.transform.GetChild(3).gameObject.GetComponent<Button>().onClick.AddListener( () => { startOpening(); });

		if(cs.souvenir){

			this.transform.GetChild(3).GetChild(0).gameObject.GetComponent<Text>().text = translator.getTranslation(Strings.OPEN_PACKAGE);

		}
		else{

			this.transform.GetChild(3).GetChild(0).gameObject.GetComponent<Text>().text = translator.getTranslation(Strings.USE_KEY);

		}

		// Without raw skin info, the inventory warning and the rate check are skipped.
		if (cs.skinsRawInfo == null)
			return;
		
		if (Inventory.getInstance ().getSkins ().Count >= Inventory.limit) {
			
			MsgBox.Show(0, Translator.getInstance().getTranslation(Strings.SKINS_LIMIT), Translator.getInstance().getTranslation(Strings.WARNING), click);
			
		}

		if (lastRarity == SkinRarity.GOLD) {

			RateUs.getInstance().checkForRate();

			// Reset to BLUE so one gold result leads to a single rate check.
			lastRarity = SkinRarity.BLUE;

		}

	}

	public void previewSkins(){

		TabManager.getInstance().openTab(TabManager.SKINS_PREVIEW);
		previewSupplier.showCase(cs);

	}
	
	public void click (int id, DialogResult btn) {
		MsgBox.Close ();
	}
	
	public void startOpening(){
		
		StatsManager.getInstance().addCaseOpened(cs);
		
		TabManager.getInstance().openTab(TabManager.OPENING);
		
		GameObject.Find ("roller").GetComponent<OpeningManager>().startOpening(cs);
		
		opened++;
		
	}
	
	
}

/*
 * Runs the inspection window for one inventory skin. inspect fills the window from the clicked
 * SkinButton and stores it in inspected, and the button handlers for tradeup, jackpot, removal and
 * price check all act on that button. Price checks run asynchronously through PriceCheck, and
 * priceChecked remembers the button that started the request, so a late callback updates the label
 * only if that skin is still shown. FixedUpdate polls about once per second so the price button
 * stays disabled while any check is running.
 */
using UnityEngine;
using UnityEngine.UI;
using PoqXert.MessageBox;
using System;

public class WeaponInspect : MonoBehaviour {

	public GameObject window;
	public GameObject background;
	public GameObject loadingCircle;

	SoundPlayer player;
	Translator translator;
	Inventory inventory;
	PriceCheck priceCheck;
	SkinButton inspected;
	SkinButton priceChecked;
	Button priceButton;
	float delay;
	// Use this for initialization
	void Start () {
		player = SoundPlayer.getInstance();
		translator = Translator.getInstance();
		inventory = Inventory.getInstance();
		priceCheck = PriceCheck.getInstance();
		// The price button is found by its child path. Start must run before inspect or
		// checkPrices use it.
		priceButton = window.transform.GetChild(3).GetChild(1).GetComponent<Button>();
	}
	void FixedUpdate(){
		// Inside FixedUpdate, Time.deltaTime returns the fixed step, so delay adds up to roughly
		// one second between checks.
		delay += Time.deltaTime;
		if(delay > 1f){
			if(gameObject.activeSelf){
				checkPriceButton();
			}
			delay = 0;
		}
	}
	public void inspect(SkinButton skinbutton){
		Skin skin = skinbutton.getSkin();
		inspected = skinbutton;
		window.transform.GetChild(1).GetComponent<ItemFrame>().setSkin(skin);
		window.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = WeaponUtils.getWeaponType(skin.getWeapon());
		// Any loadingCircle assigned in the inspector is replaced by this child on every inspect.
		loadingCircle = window.transform.GetChild(2).GetChild(9).GetChild(0).gameObject;
		loadingCircle.SetActive(false);
		window.transform.GetChild(2).GetChild(3).GetComponent<Text>().text = Translator.getInstance().getTranslatedCondition(skin.getCondition());
		window.transform.GetChild(2).GetChild(5).GetComponent<Text>().text = skin.getDropDate();
		window.transform.GetChild(2).GetChild(7).GetComponent<Text>().text = StringUtils.firstUpper(skin.getCaseName());

		setPrice(skin.getPrice());
		if(skinbutton.isToTradeup()){
			window.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Text>().text = translator.getTranslation(Strings.TRADEUP_REMOVE);
		}else
			window.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Text>().text = translator.getTranslation(Strings.TRADEUP_ADD);
		if(inventory.isInJackpotList(skin)){
			window.transform.GetChild(3).GetChild(3).GetChild(0).GetComponent<Text>().text = translator.getTranslation(Strings.JACKPOT_REMOVE);
		}else
			window.transform.GetChild(3).GetChild(3).GetChild(0).GetComponent<Text>().text = translator.getTranslation(Strings.JACKPOT_ADD);

		window.transform.GetChild(4).gameObject.SetActive(skin.isFromJackpot());
		checkPriceButton();
		// The window is reused, so this child is shown again for rarities other than GOLD and RED.
		if(skin.getSkinRarity() == SkinRarity.GOLD || skin.getSkinRarity() == SkinRarity.RED)
			transform.GetChild(1).GetChild(3).GetChild(0).gameObject.SetActive(false);
		else
			transform.GetChild(1).GetChild(3).GetChild(0).gameObject.SetActive(true);
		window.SetActive(true);
		background.SetActive(true);
		player.playClick();
		closeFilters();
	}
	public void checkPriceButton(){
		// The button is changed only when its state differs from the price check. Re-enabling it
		// also hides the loading circle.
		if(priceCheck.isRunning() && priceButton.interactable){
			priceButton.interactable = false;
			print("setting to false");
		}else if(!priceCheck.isRunning() && !priceButton.interactable){
			priceButton.interactable = true;
			print("setting to false");
			loadingCircle.SetActive(false);
		}
	}
	public void closeFilters(){
		GameObject filters = GameObject.Find("filters");
		if(filters != null){
			foreach(CustomDropdownList c in filters.transform.GetComponentsInChildren<CustomDropdownList>()){
				c.displayPanel(false);
			}
		}
	}

	public void addToJackpot(){

		Skin skin = inspected.getSkin();
		if(inventory.isInJackpotList(skin)){
			inspected.setJackpotRibbon(false);
			inventory.removeFromJackpotList(skin);
			close();
		}else{
			// Example: with 40 already deposited, a skin worth 15 and a maximum of 50, the total
			// of 55 is rejected.
			if(skin.getPrice() + Inventory.getInstance().getJackpotDepositValue() > JackpotManager.maximumBet){
				InfoToast.showToast(translator.getTranslation(Strings.JACKPOT_MAXIMUM_INFO) + " " + CurrencyManager.getPrice(JackpotManager.maximumBet) + CurrencyManager.getSign(), 3f);
				close();
				return;
			}
			// The skin must have a positive price and the jackpot list must hold fewer than 5
			// items. The contract selection is cleared but the filters are kept.
			if(skin.getPrice() > 0 && inventory.getJackpotList().Count < 5){
				TradeupManager.getInstance().clearAll(false);
				inventory.addToJackpotList(skin);
				InfoToast.showToast(translator.getTranslation(Strings.JACKPOT_DEPOSIT_ADDED), 2f);
				close();
				inspected.setJackpotRibbon(true);
			}else{
				// The two rejection toasts tell a worthless skin apart from a full jackpot list.
				if(skin.getPrice() <= 0){
					InfoToast.showToast(translator.getTranslation(Strings.JACKPOT_REJECT_INFO), 2f);
					close();
					return;
				}
				InfoToast.showToast(translator.getTranslation(Strings.JACKPOT_LIST_FULL), 2f);
				close();
			}
		}

	}

	public void close(){
		window.SetActive(false);
		background.SetActive(false);
	}

	public void removeSkin(){
		PoqXert.MessageBox.MsgBox.Show(0, translator.getTranslation(Strings.REMOVE_CONFIRM), translator.getTranslation(Strings.WARNING), PoqXert.MessageBox.MsgBoxButtons.YES_NO, PoqXert.MessageBox.MsgBoxStyle.Warning, new PoqXert.MessageBox.DialogResultMethod(removalConfirm), true, translator.getTranslation(Strings.REMOVE), translator.getTranslation(Strings.CANCEL), string.Empty);

	}

	public void checkPrices(){
		// Each button checks its price only once. It is marked updated right away, so repeated
		// clicks do not start another request.
		if(!inspected.isPriceUpdated()){
			priceButton.interactable = false;
			priceChecked = inspected;
			priceCheck.asyncCheck(inspected.getSkin(), priceChanged, null);
			loadingCircle.SetActive(true);
			inspected.setPriceUpdated();
		}else{
			Debug.Log("Price is up to date");
		}
	}

	public void priceChanged(float price){
		loadingCircle.SetActive(false);
		print ("Got price callback: " +price);
		priceChecked.setPriceUpdated();
		// A price of zero or less counts as no result: the label and the inventory save are both
		// skipped.
		if(price > 0){
			if(priceChecked == inspected)
				setPrice(price);
			Inventory.getInstance().saveToFile();
		}
	}

	public void setPrice(float price){
		window.transform.GetChild(2).GetChild(9).GetComponent<Text>().text = CurrencyManager.getPrice(price) + " " + CurrencyManager.getSign();
	}

	public void tradeup(){
		// A skin cannot sit in both the jackpot and the contract, so it leaves the jackpot first.
		// This also happens when addSkin then toggles it out of the contract.
		if(Inventory.getInstance().isInJackpotList(inspected.getSkin())){
			Inventory.getInstance().removeFromJackpotList(inspected.getSkin());
			inspected.setJackpotRibbon(false);
		}
		TradeupManager.getInstance().addSkin(inspected);
	}

	public void removalConfirm(int id, DialogResult btn){
		MsgBox.Close();
		// Unity's Destroy is deferred to the end of the frame, so inspected can still be removed
		// from the contract afterwards. It is cleared only after that.
		if(btn == DialogResult.YES){
			Inventory.getInstance().removeSkin(inspected.getSkin());
			Destroy(inspected.gameObject);
			TradeupManager.getInstance().removeSkin(inspected);
			inspected = null;
			close();
		}
	}
}

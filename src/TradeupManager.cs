/*
 * Collects up to ten owned skins into a tradeup contract and turns them into a single skin of the
 * next rarity. addSkin toggles a button in or out of the contract. It requires the same rarity,
 * StatTrak and souvenir flags as the first skin, and narrows the item filters so only matching
 * skins are listed. updateInfo refreshes the counter panel after each change. createContract draws
 * a higher-tier skin from the case of a randomly chosen contributor, removes all ten skins from
 * the inventory and shows the result. Each time the object is enabled, the selection and the
 * filters are cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using PoqXert.MessageBox;
using System;

public class TradeupManager : MonoBehaviour {

	SoundPlayer player;
	Inventory inv;
	Translator translator;

	/// <summary>
	/// skins[0] sets the rarity and type rules for the contract, and the list never holds more than
	/// 10 entries.
	/// </summary>
	List<SkinButton> skins = new List<SkinButton>();

	public static TradeupManager getInstance(){
		// The lookup runs on every call and finds the object named "contracts" only while it is
		// active.
		return GameObject.Find("contracts").GetComponent<TradeupManager>();
	}

	// Use this for initialization
	void Start () {
		inv = Inventory.getInstance();
		player = SoundPlayer.getInstance();
		translator = Translator.getInstance();
	}

	void OnEnable(){
		clearAll();
	}

	public void addSkin(SkinButton button){
		// Passing an already selected button removes it from the contract, so the call acts as a
		// toggle.
		if(skins.Contains(button)) {
			button.setToTradeup(false);
			button.setContractRibbon(false);
			skins.Remove(button);
			updateInfo();
			return;
		}
		if(skins.Count > 0){
			// Comparing with skins[0] is enough, because every skin added earlier already matched
			// it.
			if(skins[0].getSkin().getSkinRarity() != button.getSkin().getSkinRarity()){
				MsgBox.Show (0, "You can create contract only from skins with the same rarity.", "Wrong rarity", new DialogResultMethod (click), false, string.Empty, string.Empty, string.Empty);
				return;
			}
			if(skins[0].getSkin().isStatTrak() != button.getSkin().isStatTrak()){
				if(skins[0].getSkin().isStatTrak())
					MsgBox.Show (0, "You cant add non-stattrak skin to stattrak contract", "Wrong type", new DialogResultMethod (click), false, string.Empty, string.Empty, string.Empty);
				else 
					MsgBox.Show (0, "You cant add stattrak skin to non-stattrak contract", "Wrong type", new DialogResultMethod (click), false, string.Empty, string.Empty, string.Empty);
				return;
			}
			if(skins[0].getSkin().isSouvenir() != button.getSkin().isSouvenir()){
				if(skins[0].getSkin().isSouvenir())
					MsgBox.Show (0, "You cant add non-souvenir skin to souvenir contract", "Wrong type", new DialogResultMethod (click), false, string.Empty, string.Empty, string.Empty);
				else 
					MsgBox.Show (0, "You cant add souvenir skin to non-souvenir contract", "Wrong type", new DialogResultMethod (click), false, string.Empty, string.Empty, string.Empty);
				return;
			}
		}
		if(skins.Count >= 10){
			MsgBox.Show (0, translator.getTranslation(Strings.CONTRACT_FULL_INFO), translator.getTranslation(Strings.CONTRACT_FULL), new DialogResultMethod (click), false, string.Empty, string.Empty, string.Empty);
			return;
		}
		button.setToTradeup(true);
		// The quality filter is added only when it differs from the current one. Its value uses
		// the rarity name with underscores replaced by spaces.
		if(ItemsFilter.getInstance().getQualityFilter() != button.getSkin().getSkinRarity().ToString().ToLower()){
			ItemsFilter.getInstance().addFilter(Filter.QUALITY, button.getSkin().getSkinRarity().ToString().Replace("_", " "), false);
		}
		// StatTrak is checked before souvenir, and a skin with neither flag gets the "nost"
		// filter.
		if(button.getSkin().isStatTrak()){
			ItemsFilter.getInstance().addFilter(Filter.TYPE, "stattrak", false);
		}else if(button.getSkin().isSouvenir()){
			ItemsFilter.getInstance().addFilter(Filter.TYPE, "souvenir", false);
		}else{
			ItemsFilter.getInstance().addFilter(Filter.TYPE, "nost", false);
		}
		skins.Add(button);
		button.setContractRibbon(true);
		updateInfo();
		player.playContract(1);
	}

	public void clearAll(){
		clearAll(true);
	}

	/// <summary>
	/// WeaponInspect passes false here when it moves a skin to the jackpot, which keeps the
	/// filters. The null check skips buttons that were already destroyed.
	/// </summary>
	public void clearAll(bool clearFilters){
		foreach(SkinButton b in skins){
			if(b != null){
				b.setToTradeup(false);
				b.setContractRibbon(false);
			}
		}
		skins.Clear();
		if(clearFilters)
			ItemsFilter.getInstance().clearFilters();
		updateInfo();
	}

	/// <summary>
	/// Unlike addSkin, this does not reset the ribbon or tradeup flag, so it fits buttons that are
	/// being destroyed.
	/// </summary>
	public void removeSkin(SkinButton button){
		if(skins.Contains(button)){
			skins.Remove(button);
			updateInfo();
		}
	}

	public void removeAll(){
		foreach(SkinButton b in skins){
			inv.removeSkin(b.getSkin(), false);
			Destroy(b.gameObject);
		}
		// The inventory is saved once, after every skin has been removed.
		inv.saveToFile();
		skins.Clear();
		ItemsFilter.getInstance().clearFilters();
		updateInfo();
	}

	public void updateInfo(){
		// Depends on the child layout: child 0 is the info panel, its child 0 holds the counter
		// text, and that text's child 1 appears only when the contract holds exactly 10 skins.
		GameObject info = transform.GetChild(0).gameObject;
		GameObject money = transform.GetChild(0).GetChild(0).gameObject;
		if(skins.Count > 0) {
			info.SetActive(true);
			money.GetComponent<Text>().text = translator.getTranslation(Strings.CONTRACT) + ": " + skins.Count + "/10 " + translator.getTranslation(Strings.ITEMS);
		}
		else
			info.SetActive(false);

		if(skins.Count == 10 ) {
			money.transform.GetChild(1).gameObject.SetActive(true);
		}else{
			money.transform.GetChild(1).gameObject.SetActive(false);
		}
	}

	public void createContract(){
		if(skins.Count == 10) {
			// The integer Random.Range returns 0 to 9, so each of the ten skins is equally likely
			// to be the model.
			int ran = UnityEngine.Random.Range(0, 10);
			Skin skin = skins[ran].getSkin();
			
			// The target rarity is the model's enum value plus one. For example, value 2 gives 3.
			print("Creating " + (SkinRarity)((int)skin.getSkinRarity()+1) + " contract. Model is " + skin.toInfoString());
			Case cs = CaseManager.getInstance().getCaseByName(skin.getCaseName());
			cs.createList();
			Skin newSkin = cs.getSkinByRarity((SkinRarity)((int)skin.getSkinRarity()+1));
			// If the case has no higher tier, nothing is removed and the selection stays as it is.
			if(newSkin == null){
				MsgBox.Show (0, translator.getTranslation(Strings.NO_HIGHER_TIER), translator.getTranslation(Strings.ERROR), new DialogResultMethod (click), false, string.Empty, string.Empty, string.Empty);
				return;
			}
			// The copy gives the setters below a separate Skin instance rather than the one
			// returned by the case.
			newSkin = new Skin(newSkin);
			newSkin.setCondition(getNewCondition(skin.getCondition()));
			newSkin.setStatTrak(skin.isStatTrak());
			newSkin.setSouvenir(skin.isSouvenir());
			print("new contracted skin: " + newSkin.toInfoString());
			// The contributors are removed only after the new skin has been built, and before the
			// result is shown.
			removeAll();
			CaseManager.getInstance().showResult(newSkin, null);
			player.playContract(3);
			
			AchievementsManager.getInstance().reportContract( (SkinRarity)((int)skin.getSkinRarity()+1), skin.isStatTrak());
			StatsManager.getInstance().reportContract( (SkinRarity)((int)skin.getSkinRarity()+1));
		}else{
			clearAll();
			MsgBox.Show (0, "There aren't 10 items for tradeup.", "Error", new DialogResultMethod (click), false, string.Empty, string.Empty, string.Empty);
		}
	}

	public void click(int id, DialogResult btn){
		MsgBox.Close();
	}

	/// <summary>
	/// Repeated entries act as weights. From BATTLE_SCARRED the odds are 2/4 BATTLE_SCARRED, 1/4
	/// WELL_WORN and 1/4 FIELD_TESTED. FACTORY_NEW gives a 50/50 split between MINIMAL_WEAR and
	/// FACTORY_NEW. Any other condition gives FIELD_TESTED.
	/// </summary>
	SkinCondition getNewCondition(SkinCondition c){
		List<SkinCondition> list = new List<SkinCondition>();
		if(c == SkinCondition.BATTLE_SCARRED){
			list.Add(SkinCondition.BATTLE_SCARRED);
			list.Add(SkinCondition.BATTLE_SCARRED);
			list.Add(SkinCondition.WELL_WORN);
			list.Add(SkinCondition.FIELD_TESTED);
		}else if(c == SkinCondition.WELL_WORN){
			list.Add(SkinCondition.BATTLE_SCARRED);
			list.Add(SkinCondition.WELL_WORN);
			list.Add(SkinCondition.WELL_WORN);
			list.Add(SkinCondition.FIELD_TESTED);
		}else if(c == SkinCondition.FIELD_TESTED){
			list.Add(SkinCondition.FIELD_TESTED);
			list.Add(SkinCondition.FIELD_TESTED);
			list.Add(SkinCondition.MINIMAL_WEAR);
		}else if(c == SkinCondition.MINIMAL_WEAR){
			list.Add(SkinCondition.FIELD_TESTED);
			list.Add(SkinCondition.MINIMAL_WEAR);
			list.Add(SkinCondition.MINIMAL_WEAR);
			list.Add(SkinCondition.FACTORY_NEW);
		}else if(c == SkinCondition.FACTORY_NEW){
			list.Add(SkinCondition.MINIMAL_WEAR);
			list.Add(SkinCondition.FACTORY_NEW);
		}else{
			list.Add(SkinCondition.FIELD_TESTED);
		}
		int ran = UnityEngine.Random.Range(0, list.Count);
		return list[ran];

	}
	
}

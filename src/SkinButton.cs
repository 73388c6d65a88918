/*
 * An inventory button for one skin holds trade-up, jackpot and price-updated flags and shows
 * matching ribbon children. Clicking opens the WeaponInspect view for the skin, or destroys the
 * button if the inventory no longer contains the skin.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinButton : MonoBehaviour {
	
	private Skin skin;
	private bool toTradeup, updatedPrice, toJackpot;

	public void registerClick() {
		// Each call adds another listener, so the button relies on being registered once.
		GetComponent<Button>().onClick.AddListener (delegate {
			inspect();
		});
	}

	public void inspect() {
		if(Inventory.getInstance().containsSkin(skin)) {
			// The button's scale is reset and its tweens are cancelled before the inspect view
			// opens, and the tutorial is marked completed.
			gameObject.transform.localScale = Vector3.one;
			LeanTween.cancel(gameObject);
			gameObject.transform.GetChild(3).gameObject.SetActive(false);
			StatsManager.getInstance().setTutorialCompleted();
			GameObject.Find("SkinInspect").GetComponent<WeaponInspect>().inspect(this);
			setNewRibbon(false);
			print ("Jackpot: "+toJackpot+", contract: "+toTradeup);
		} else {
			print("Tego skina nie ma w inventory.");
			Destroy(this.gameObject);
		}
	}

	// SETTERS & GETTERS

	public void setSkin(Skin s) {
		skin = s;
	}
	public Skin getSkin() {
		return skin;
	}
	public void setPriceUpdated() {
		updatedPrice = true;
	}
	public bool isPriceUpdated() {
		return updatedPrice;
	}
	public void setToTradeup(bool b) {
		// Moving a skin to trade-up clears the jackpot flag and ribbon first. setToJackpot does
		// not clear the trade-up flag.
		if(toJackpot) {
			setToJackpot(false);
			setJackpotRibbon(false);
		}
		toTradeup = b;
	}
	public bool isToTradeup() {
		return toTradeup;
	}

	public void setToJackpot(bool b) {
		toJackpot = b;
	}
	public bool isToJackpot() {
		return toJackpot;
	}

	public void setContractRibbon(bool b) {
		// The ribbon setters also set their flags and expect children 0, 1 and 2 under child 1.
		toTradeup = b;
		transform.GetChild(1).GetChild(0).gameObject.SetActive(b);
	}

	public void setJackpotRibbon(bool b) {
		toJackpot = b;
		transform.GetChild(1).GetChild(1).gameObject.SetActive(b);
	}

	public void setNewRibbon(bool b) {
		// This writes to the skin, so setSkin must have been called first.
		skin.isNew = b;
		transform.GetChild(1).GetChild(2).gameObject.SetActive(b);
	}

}

/*
 * Each click cycles the inventory sort through date, price, quality and name and back to date,
 * updating the icon and calling the matching sort on the supplier.
 */
using UnityEngine;
using UnityEngine.UI;

public class SortButton : MonoBehaviour {
	
	public InventorySupplier eqSupplier;
	public Sprite dateIcon, priceIcon, qualityIcon, nameIcon;
	/// <summary>
	/// The order starts at SortType's default value, and the icon is first set on the first click.
	/// </summary>
	private SortType sort;
	private float lasttimeClicked;

	void OnEnable() {
	}

	public void clicked() {
		// A click within 0.5 seconds of the last accepted click is ignored.
		if(Time.time - lasttimeClicked < 0.5f) return;
		lasttimeClicked = Time.time;
		if(sort == SortType.DATE) {
			setIcon(priceIcon);
			sort = SortType.PRICE;
			eqSupplier.sortByPrice();
		} else if(sort == SortType.PRICE) {
			setIcon(qualityIcon);
			sort = SortType.QUALITY;
			eqSupplier.sortByQuality();
		} else if(sort == SortType.QUALITY) {
			setIcon(nameIcon);
			sort = SortType.NAME;
			eqSupplier.sortByName();
		} else if(sort == SortType.NAME) {
			setIcon(dateIcon);
			sort = SortType.DATE;
			eqSupplier.sortByDate();
		}
	}
	
	public void setIcon(Sprite i) {
		transform.GetChild(0).GetComponent<Image>().sprite = i;
	}
}

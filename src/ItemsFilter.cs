using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows or hides the skin buttons under this object using three lowercase string filters (type,
/// weapon and quality), each "all" by default. addFilter stores a value and re-runs sort. sort
/// toggles each child, can scroll the parent ScrollRect to the top, and resizes the content when
/// the visible count changes. Filters reset on start and on each later enable.
/// </summary>
public class ItemsFilter : MonoBehaviour {

	private string typeFilter = "all";
	private string weaponFilter = "all";
	private string qualityFilter = "all";

	public static ItemsFilter getInstance() {
		return GameObject.Find("skinPanel").GetComponent<ItemsFilter>();
	}

    private bool ready;
    private int lastShowed = 0;

	void Start () {
		clearFilters();
        ready = true;
	}

	private void OnEnable() {
        // OnEnable runs before Start on first activation, so ready holds the reset back until
        // Start has done it.
        if (ready) {
			clearFilters ();
		}
	}
	
	public void addFilter(Filter filter, string value, bool updatePosition) {
	
		if (filter == Filter.TYPE) {
			typeFilter = value.ToLower ();
		} else if (filter == Filter.WEAPON) {
			weaponFilter = value.ToLower();
			// Turns the plural menu label into the weapon type name, so "Knives" becomes "knife".
			weaponFilter = weaponFilter.Replace("knives", "knife");
		} else if (filter == Filter.QUALITY) {
			qualityFilter = value.ToLower ();
			// Maps "purple" in the menu to the VIOLET rarity name.
			qualityFilter = qualityFilter.Replace ("purple", "violet");
		}
		sort (updatePosition);
	} 

	public void addFilter(Filter filter, string value) {
		addFilter (filter, value, true);
	}

	public string getQualityFilter() {
		return qualityFilter;
	}

	public void clearFilters() {
		typeFilter = "all";
		weaponFilter = "all";
		qualityFilter = "all";
		sort (true);
	}
	
	public void sort(bool updatePosition) {

		int shown = 0;

        for (int i = 0; i < transform.childCount; i++) {

            // Each child is expected to carry a SkinButton.
            SkinButton skb = transform.GetChild(i).gameObject.GetComponent<SkinButton>();

			bool isShown = true;

			// type filter
			if (typeFilter.Contains ("stattrak") && !skb.getSkin ().isStatTrak ()) {
				isShown = false;
			}
			// "nost" hides StatTrak and Souvenir items and keeps plain ones.
			if (typeFilter.Contains ("nost")) {
				if (skb.getSkin ().isStatTrak () || skb.getSkin ().isSouvenir ()) {
					isShown = false;
				}
			}
			if (typeFilter.Contains ("souvenir") && !skb.getSkin ().isSouvenir ()) {
				isShown = false;
			}
			
			// weapon filter
			if (!weaponFilter.Contains ("all")) {
                string weapon = WeaponUtils.getWeaponType(skb.getSkin().getWeapon()).ToLower();

				// Substring test: a filter of "rifles" contains "rifle", so plural labels match
				// singular type names.
				if(!weaponFilter.Contains(weapon)) {
					isShown = false;
				}
				// "sniper rifles" also contains "rifle", so plain rifles have to be excluded here.
				if(weaponFilter == "sniper rifles" && weapon == "rifle") {
					isShown = false;
				}
            }

			// quality filter
			if (!qualityFilter.Contains ("all")) {
				// For example, LIGHT_BLUE becomes "light blue".
				string quality = skb.getSkin().getSkinRarity().ToString().Replace("_", " ").ToLower();
                
                if(!qualityFilter.Contains(quality))
                {
					isShown = false;
				}
				// "light blue" contains "blue", so BLUE items have to be excluded here.
				if (qualityFilter == "light blue" && skb.getSkin ().getSkinRarity () == SkinRarity.BLUE) {
					isShown = false;
				}
			}
			
			if (isShown) {
				shown++;
			}

			skb.gameObject.SetActive (isShown);
		}

		if (updatePosition) {
			transform.parent.GetComponent<ScrollRect> ().verticalNormalizedPosition = 1.0f;
		}
        
		// Height is only recalculated when the count changes; lastShowed starts at 0, so a first
		// sort that shows nothing leaves the height as it was.
		if (lastShowed != shown) {
			updateHeight (shown);
			lastShowed = shown;
		}
    }

    public void updateHeight(int items) {
        // For 10 items, ceil((10-4)/4) gives 2 rows and offsetMin.y = -(2*205)+120 = -290; for 4
        // items it gives 0 rows and 120.
        int rows = Mathf.CeilToInt((items - 4) / 4f);
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        rect.offsetMax = new Vector2(rect.offsetMax.x, 0);
        rect.offsetMin = new Vector2(rect.offsetMin.x, -(rows * 205) + 120);
    }
}

/*
 * Builds a dropdown at start by cloning a template row under the third child once per configured
 * item, then destroying the template and hiding the panel. Clicking a row closes the panel, copies
 * the item's title into the label under the first child, and hands that title to one consumer
 * chosen by the flags: the item filter, the translator or the currency setter. Outside code can
 * show, hide or toggle the panel, and the panel is hidden whenever the component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class CustomDropdownList : MonoBehaviour {

    public ListItem[] items;
	[Space(12)]
	[Header("Dropdown function")]
	public bool filter;
	public bool lang;
	public bool currency;
	/// <summary>
	/// Filter category passed along with the title when filter is set.
	/// </summary>
	public Filter filterType;


	private GameObject panel;
    
    void Start () {

		// Child 2 is the panel, and the panel's first child is the row template that gets cloned.
		panel = transform.GetChild(2).gameObject;
		GameObject template = panel.transform.GetChild(0).gameObject;

		// create list items

		int i = 0;
		foreach (ListItem item in items){

			GameObject obj = Instantiate(template);
			obj.transform.SetParent(transform.GetChild(2));

			obj.transform.GetChild(0).GetComponent<Text>().text = item.title;
			obj.transform.localScale = Vector3.one;

			// Each listener needs its own copy of the index, because a lambda that captured i
			// directly would give every row the final count.
			int a = i;
			EventTrigger trigger = obj.GetComponent<EventTrigger>();
			// Removes listeners copied from the template before this row's own click handler is
			// added.
			trigger.delegates [0].callback.RemoveAllListeners ();
			trigger.delegates[0].callback.AddListener((eventdata) => OnItemClicked(a));

			i++;
			
		}

		// hide template item

		Destroy(template);

		// hide panel
		displayPanel(false);

	}

	private void OnDisable() {

		// panel is only set in Start, so a disable that happens before Start skips the hide.
		if (panel != null) {
			displayPanel (false);
		}
	}

    public void displayPanel(bool b) {
		panel.SetActive(b);
    }

	public void displayPanel() {
		print ("button clicked");
		if (panel.activeSelf) {
			panel.SetActive(false);
		} else {
			panel.SetActive(true);
		}

    }

    void OnItemClicked(int i) {

		Debug.Log ("item " + i + " clicked");
		displayPanel(false);

		transform.GetChild(0).GetChild(0).GetComponent<Text>().text = items[i].title;

		if (filter) {
			ItemsFilter.getInstance().addFilter(filterType, items[i].title);
		} else if (lang) {
			Translator.getInstance().setLanguage (items[i].title);
		} else if (currency) {
			CurrencyManager.setCurrency(items[i].title);
		}
    }
}

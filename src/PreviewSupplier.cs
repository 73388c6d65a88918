/*
 * Rebuilds a grid of item frames listing every skin of a case, preceded by a hidden-knife tile
 * when the case has knives, and resizes the panel to fit. back returns to the mystery tab or the
 * regular preparation tab, depending on which case was shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreviewSupplier : MonoBehaviour {

	public GameObject skinPrefab;

	private Case cs;

	// Use this for initialization
	void Start () {
	
	}
	
	public void showCase(Case cs){

		this.cs = cs;

		List<Skin> list = new List<Skin> (cs.getSkins ());

		list.Reverse ();

		// Destroy is deferred until the frame ends, so the loop sees a stable childCount while
		// removing the old tiles.
		for (int i = 0 ; i < this.transform.childCount ; i++) {
		
			Destroy(this.transform.GetChild(i).gameObject);
		
		}
		
		if(cs.knifeType != KnifeType.NO_KNIVES){

			GameObject result = Instantiate(skinPrefab);
			result.transform.SetParent(this.gameObject.transform);
			result.name = "knife";

			ItemFrame resultFrame = result.GetComponent<ItemFrame>();
			resultFrame.setIcon(KnivesManager.getInstance().getHiddenIcon(cs.knifeType));
			resultFrame.setName(KnivesManager.getInstance().getHiddenName(cs.knifeType));
			resultFrame.setLore(string.Empty);
			
			resultFrame.setHolder(CaseManager.getInstance().getHolder(SkinRarity.GOLD));

			result.transform.localScale = Vector3.one;
			result.SetActive(true);

		}
		foreach(Skin s in cs.getSkins()){

			GameObject result = Instantiate(skinPrefab);
			result.transform.SetParent(this.gameObject.transform);
			result.name = "skin_" + s.getID();
			
			ItemFrame resultFrame = result.GetComponent<ItemFrame>();
			resultFrame.setIcon(s.getImage());
			resultFrame.setName(s.getFormattedTitle());
			resultFrame.setLore(s.getSkinName());
			
			resultFrame.setHolder(CaseManager.getInstance().getHolder(s.getSkinRarity()));
			
			result.transform.localScale = Vector3.one;
			result.SetActive(true);
		
		}

		// The count adds one tile beyond the skins and lays out four per row. For example, 12
		// skins give ceil(9/4)=3, so offsetMin.y = -3*205+200 = -415.
		int additional = Mathf.CeilToInt( (list.Count + 1- 4) / 4f );

		print (additional);
		
		RectTransform rt = this.GetComponent<RectTransform>();
		rt.offsetMax = new Vector2(rt.offsetMax.x, 0);
		rt.offsetMin = new Vector2(rt.offsetMin.x, -additional*205 + 200); 

	
	}

	public void back(){

		// Mystery case previews go back to the mystery tab; all others go to the regular
		// preparation tab.
		if (cs.shortName == "mysteryCase") {
			TabManager.getInstance().openTab(TabManager.MYSTERY);
		}
		else{
		
			TabManager.getInstance().openTab(TabManager.OPENING_PREPARE);
		
		}
		
	}
	
}

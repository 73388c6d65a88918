/*
 * Builds one menu button per case by cloning the first child as a template, then removes the
 * template and stretches the panel's height to fit the rows.
 */
using UnityEngine;

public class CaseSupplier : MonoBehaviour {

	public GameObject specialBadge;

	// Use this for initialization
	void Start () {

		Case[] cases = CaseManager.getInstance().cases.ToArray();

		GameObject toInstantiate = this.gameObject.transform.GetChild(0).gameObject;

		for(int i = 0; i < cases.Length ; i++){
		
			GameObject caseObject = Instantiate(toInstantiate);
			caseObject.transform.SetParent(this.gameObject.transform);
			caseObject.name = "case_" + cases[i].name;
			
			ItemFrame caseFrame = caseObject.GetComponent<ItemFrame>();
			caseFrame.setIcon(cases[i].image);
			caseFrame.setName(cases[i].name);

			// The ID is the case's index in CaseManager's case list.
			caseObject.GetComponent<MenuCaseButton>().setID(i);

			caseObject.transform.localScale = Vector3.one;

			// The mystery case gets its badge child shown and a gold frame.
			if(cases[i].shortName == "mysteryCase"){

				caseObject.transform.GetChild(3).gameObject.SetActive(true);

				caseFrame.setHolder(CaseManager.getInstance().getHolder(SkinRarity.GOLD));

			}

		}

		Destroy(toInstantiate);

		// Buttons sit four per row, and the first row fits without extra height. With 10 cases
		// this gives ceil(6/4)=2, so offsetMin.y = -2*205+250 = -160. With three cases it gives
		// ceil(-0.25)=0, so offsetMin.y is 250.
		int additional = Mathf.CeilToInt( (cases.Length - 4) / 4f );
		
		RectTransform rt = this.GetComponent<RectTransform>();
		rt.offsetMax = new Vector2(rt.offsetMax.x, 0);
		rt.offsetMin = new Vector2(rt.offsetMin.x, -additional*205 +250);

	}
	

}

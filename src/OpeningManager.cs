/*
 * Fills the horizontal roller with 35 cloned item frames, each showing a randomly drawn skin, and
 * records slot 31 as the actual drop. It then tweens the strip so it decelerates to a stop. The
 * draw table depends on the case: souvenir maps use per-map tables, the mystery case has its own,
 * and ordinary cases mix a knife roll, four rarities and a 9% StatTrak chance. Ten seconds after
 * the start, end destroys the clones and passes the drop to CaseManager.showResult.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpeningManager : MonoBehaviour {
	
	public GameObject pattern;
	
	private Skin dropped;
	
	private Case selectedCase;
	
	KnivesManager knivesManager;
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void startOpening(Case cs){
		
		knivesManager = KnivesManager.getInstance ();
		
		selectedCase = cs;
		
		pattern.SetActive(true);
		
		for(int i = 0 ; i < 35 ; i++){
			
			Skin toDrop = null;
			
			bool stattrack = false;
			
			if(cs.souvenir){

				// dust2 reuses the overpass table and nuke reuses the mirage table.
				if(cs.shortName == "cobblestone"){

					toDrop = randomCobblestone(cs);

				}
				else if(cs.shortName == "overpass"){

					toDrop = randomOverpass(cs);
					
				}
				else if(cs.shortName == "cache"){
					
					toDrop = randomCache(cs);
					
				}
				else if(cs.shortName == "mirage"){
					
					toDrop = randomMirage(cs);
					
				}
				else if(cs.shortName == "dust2"){

					toDrop = randomOverpass(cs);

				}
				else if(cs.shortName == "nuke"){

					toDrop = randomMirage(cs);

				}
				
			}
			else if(cs.shortName == "mysteryCase"){

				toDrop = randomMystery(cs);

			}
			else{
				
				float typeResult = UnityEngine.Random.value * 100f;
				
				// Knives may appear only in slots 0 to 19 and in drop slot 31; in other slots a
				// roll under 0.55 falls through to red. For slot 31 the odds are knife 0.55%, red
				// 1.1%, pink 3.3%, violet 18.7% and blue 76.35%.
				if(typeResult < 0.55f && (i < 20 || i == 31)){
					
					toDrop = knivesManager.getRandomKnifeByType(cs.knifeType);
					
				}
				else{
					
					if(typeResult < 1.65f){

						toDrop = cs.getSkinByRarity(SkinRarity.RED);

					}
					else if(typeResult < 4.95f){

						toDrop = cs.getSkinByRarity(SkinRarity.PINK);

					}
					else if(typeResult < 23.65f){

						toDrop = cs.getSkinByRarity(SkinRarity.VIOLET);

					}
					else{

						toDrop = cs.getSkinByRarity(SkinRarity.BLUE);

					}
					
				}
				
				float stattrakResult = UnityEngine.Random.value * 100f;
				
				if(stattrakResult < 9f){
					
					stattrack = true;
					
				}
				
			}

			GameObject copy = Instantiate(pattern);
			copy.transform.SetParent(transform.GetChild(0).GetChild(0));
			copy.name = "skin_" + i;
			
			ItemFrame f = copy.GetComponent<ItemFrame>();
			
			// Gold items show the case's hidden knife name and icon instead of the real skin.
			if(toDrop.getSkinRarity() == SkinRarity.GOLD){
				
				f.setName(knivesManager.getHiddenName(cs.knifeType));
				f.setLore(string.Empty);
				f.setIcon(knivesManager.getHiddenIcon(cs.knifeType));
				
			}
			else{
				
				string text = toDrop.getWeapon();
				
				if(stattrack){
					text = "StatTrak™ " + text;
				}
				
				f.setName(text);
				f.setLore(toDrop.getSkinName());
				f.setIcon(toDrop.getImage());
				
			}
			
			f.setHolder(CaseManager.getInstance().getHolder(toDrop.getSkinRarity()));
			copy.transform.localScale = Vector3.one;
			
			// Slot 31 becomes the real result: a copy of the drawn skin with a random condition,
			// the StatTrak flag and the case's souvenir flag.
			if(i == 31){
				
				dropped = new Skin(toDrop);
				dropped.setCondition(getRandomCondition());
				dropped.setStatTrak(stattrack);
				dropped.setSouvenir(cs.souvenir);
				
				if(cs.souvenir){
					
					f.setName("Souvenir " + toDrop.getWeapon());
					
				}
				
			}
			
			// Shadows are switched off on slots 0 to 27.
			if(i < 28){
				
				foreach (Shadow shadow in f.GetComponentsInChildren<Shadow>(true)) {
					shadow.enabled = false;
				}
				
			}
			
		}
		
		print("dropped: " + dropped.toInfoString());
		
		pattern.SetActive(false);
		
		int range = Random.Range(-1100, -1300);
		
		RectTransform rt = transform.GetChild(0).GetChild(0).gameObject.GetComponent<RectTransform>();
		
		// The strip starts at x=5250 and moves left over 9 seconds with quadratic ease-out; end is
		// called one second after it stops.
		rt.anchoredPosition = new Vector2(5250, 0);
		
		SoundPlayer.getInstance().playOpening();
		
		LeanTween.move(rt, new Vector3(range, 0, 0), 9)
			.setEase(LeanTweenType.easeOutQuad);

		LeanTween.delayedCall (10f, end);
		
	}
	
	void end(){
		
		Transform o = transform.GetChild(0).GetChild(0);
		
		// Starts at index 1, so the container's first child survives. Destroy is deferred to the
		// frame end, so childCount does not shrink during the loop.
		for(int i = 1 ; i < o.childCount ; i++){
			Destroy(o.GetChild(i).gameObject);
		}
		
		CaseManager.getInstance().showResult(dropped, selectedCase);
	}
	
	SkinCondition getRandomCondition(){
		
		// Condition odds are factory new 12%, battle-scarred 12%, well-worn 18%, minimal wear 24%
		// and field-tested 34%.
		float value = UnityEngine.Random.value * 100f;
		
		if (value < 12)
			return SkinCondition.FACTORY_NEW;
		else if (value < 24)
			return SkinCondition.BATTLE_SCARRED;
		else if (value < 42)
			return SkinCondition.WELL_WORN;
		else if (value < 66)
			return SkinCondition.MINIMAL_WEAR;
		
		return SkinCondition.FIELD_TESTED;
		
	}
	
	Skin randomCobblestone(Case cs){
		
		float result = UnityEngine.Random.value * 100f;
		
		Skin toDrop = null;
		
		// Odds are red 0.15%, pink 0.85%, violet 4%, blue 5.1%, light blue 12.6% and white 77.3%.
		if(result < 0.15f){
			
			toDrop = cs.getSkinByRarity(SkinRarity.RED);
			
		}
		else if(result < 1){
			
			toDrop = cs.getSkinByRarity(SkinRarity.PINK);
			
		}
		else if(result < 5){
			
			toDrop = cs.getSkinByRarity(SkinRarity.VIOLET);
			
		}
		else if(result < 10.1f){
			
			toDrop = cs.getSkinByRarity(SkinRarity.BLUE);
			
		}
		else if(result < 22.7f){
			
			toDrop = cs.getSkinByRarity(SkinRarity.LIGHT_BLUE);
			
		}
		else{
			
			toDrop = cs.getSkinByRarity(SkinRarity.WHITE);
			
		}
		
		toDrop.setSouvenir(true);
		
		return toDrop;
		
	}
	
	Skin randomOverpass(Case cs){
		
		float result = UnityEngine.Random.value * 100f;
		
		Skin toDrop = null;
		
		// Odds are pink 1.3%, violet 4.1%, blue 4.7%, light blue 12.6% and white 77.3%; there is
		// no red tier.
		if(result < 1.3f){
			
			toDrop = cs.getSkinByRarity(SkinRarity.PINK);
			
		}
		else if(result < 5.4f){
			
			toDrop = cs.getSkinByRarity(SkinRarity.VIOLET);
			
		}
		else if(result < 10.1f){
			
			toDrop = cs.getSkinByRarity(SkinRarity.BLUE);
			
		}
		else if(result < 22.7f){
			
			toDrop = cs.getSkinByRarity(SkinRarity.LIGHT_BLUE);
			
		}
		else{
			
			toDrop = cs.getSkinByRarity(SkinRarity.WHITE);
			
		}
		
		toDrop.setSouvenir(true);
		
		return toDrop;
		
	}

	Skin randomCache(Case cs){

		float result = UnityEngine.Random.value * 100f;

		Skin toDrop = null;

		// Odds are violet 4%, blue 20% and light blue 76%; there is no white tier.
		if(result < 4f){

			toDrop = cs.getSkinByRarity(SkinRarity.VIOLET);

		}
		else if(result < 24){

			toDrop = cs.getSkinByRarity(SkinRarity.BLUE);

		}
		else{

			toDrop = cs.getSkinByRarity(SkinRarity.LIGHT_BLUE);

		}

		toDrop.setSouvenir(true);

		return toDrop;

	}

	Skin randomMirage(Case cs){

		float result = UnityEngine.Random.value * 100f;

		Skin toDrop = null;

		// Odds are violet 4%, blue 6%, light blue 13% and white 77%.
		if(result < 4f){

			toDrop = cs.getSkinByRarity(SkinRarity.VIOLET);

		}
		else if(result < 10){

			toDrop = cs.getSkinByRarity(SkinRarity.BLUE);

		}
		else if(result < 23f){

			toDrop = cs.getSkinByRarity(SkinRarity.LIGHT_BLUE);

		}
		else{

			toDrop = cs.getSkinByRarity(SkinRarity.WHITE);

		}

		toDrop.setSouvenir(true);

		return toDrop;

	}

	Skin randomMystery(Case cs){
		
		float result = UnityEngine.Random.value * 100f;
		
		Skin toDrop = null;

		// Odds are knife 0.7%, red 1.4%, pink 3.9%, violet 20%, light blue 18% and blue 56%.
		// Unlike the souvenir tables, the result is not marked as a souvenir.
		if(result < 0.7f){
			
			toDrop = knivesManager.getRandomKnifeByType(cs.knifeType);
			
		}
		else if(result < 2.1f){
			
			toDrop = cs.getSkinByRarity(SkinRarity.RED);
			
		}
		else if(result < 6){
			
			toDrop = cs.getSkinByRarity(SkinRarity.PINK);
			
		}
		else if(result < 26){
			
			toDrop = cs.getSkinByRarity(SkinRarity.VIOLET);
			
		}
		else if(result < 44){
			
			toDrop = cs.getSkinByRarity(SkinRarity.LIGHT_BLUE);
			
		}
		else{
			
			toDrop = cs.getSkinByRarity(SkinRarity.BLUE);
			
		}

		return toDrop;
		
	}
	
}

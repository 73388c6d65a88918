/*
 * Shows lock icons on the achievements and leaderboards buttons while GooglePlayWrapper reports no
 * authenticated player, checked each time this menu is enabled. The static tabActive flag follows
 * OnEnable and OnDisable, and the static loginMenu hides the locks only while that flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour{

	public static bool tabActive;

	public static SkinRarity lastRarity = SkinRarity.BLUE;

	// Use this for initialization
	void Start(){

	}

	public static void loginMenu(){

		if (tabActive) {
		
			showLocks (false);
		
		}

	}

	void OnEnable(){
	
		tabActive = true;

		if (GooglePlayWrapper.getInstance ().authenticated) {
		
			showLocks(false);
		
		}
		else{
		
			showLocks(true);
		
		}
	
	}

	void OnDisable(){
	
		tabActive = false;
	
	}

	static void showLocks(bool b){
	
		GameObject.Find ("AchievementsButton").transform.GetChild (1).gameObject.SetActive (b);
		GameObject.Find ("LeaderboardsButton").transform.GetChild (1).gameObject.SetActive (b);

	}

}

/*
 * Clicking plays a sound and asks the CaseManager on GameManager to set up opening for the ID
 * passed to setID.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCaseButton : MonoBehaviour {
	/// <summary>
	/// The ID stays 0 until setID is called.
	/// </summary>
	private int id;
	
	void Start () {
		GetComponent<Button>().onClick.AddListener (delegate {
			prepareOpening();
		});
	}
	
	public void prepareOpening() {
		SoundPlayer.getInstance().playClick();
		GameObject.Find("GameManager").GetComponent<CaseManager>().setupOpening(id);
	}

	public void setID(int i) {
		id = i;
	}
}

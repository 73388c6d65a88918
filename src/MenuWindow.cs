/*
 * Opens or closes a window by toggling all of its direct children. isOpened reads only the first
 * child, so the window needs at least one.
 */
using UnityEngine;

public class MenuWindow : MonoBehaviour {

	public void close() {
		for(int i = 0; i < this.transform.childCount; i++) {
			this.transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	public void open() {
		for(int i = 0; i < this.transform.childCount; i++) {
			this.transform.GetChild(i).gameObject.SetActive(true);
		}
		SoundPlayer.getInstance().playClick();
	}

	public bool isOpened() {
		return this.transform.GetChild(0).gameObject.activeSelf;
	}

}

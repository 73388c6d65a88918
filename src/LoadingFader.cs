/*
 * Fades a loading screen's background, logo and text together to transparent over half a second,
 * then deactivates the object. Start caches each element and its original color, so fadeOut needs
 * Start to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingFader : MonoBehaviour {

	private Image logo;
	private RawImage background;
	private Text text;

	private Color c1, c2, c3;
	
	void Start () {
		background = GetComponent<RawImage>();
		c1 = background.color;
		logo = transform.GetChild(0).GetComponent<Image>();
		c2 = logo.color;
		text = transform.GetChild(1).GetComponent<Text>();
		c3 = text.color;
	}

	public void fadeOut() {
		// Only alpha is tweened from 1 to 0, and the cached RGB values are kept.
		LeanTween.value (gameObject, 1, 0, .5f).setOnUpdate (delegate(float a) {
			background.color = new Color(c1.r,c1.g,c1.b,a);
			logo.color = new Color(c2.r,c2.g,c2.b,a);
			text.color = new Color(c3.r,c3.g,c3.b,a);
		}).setOnComplete (delegate {
			gameObject.SetActive(false);
		});
	}

}

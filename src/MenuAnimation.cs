/*
 * Plays one-second LeanTween scale effects on a UI object's RectTransform, a punch for bounce
 * (default strength 0.25) and a shake for shake.
 */
using UnityEngine;

public class MenuAnimation  {
	public MenuAnimation( ) {}

	public static void bounce(GameObject go) {
		bounce(go, 0.25f);
	}

	public static void bounce(GameObject go, float power) {
		var rt = go.GetComponent<RectTransform>();
		// Skipped while the object is already tweening, so rapid repeated calls don't stack
		// effects.
		if (!LeanTween.isTweening(go)) {
			LeanTween.scale(rt, new Vector2(power, power), 1f).setEase(LeanTweenType.punch);
		}
	}

	public static void shake(GameObject go, float power) {
		var rt = go.GetComponent<RectTransform>();
		if (!LeanTween.isTweening(go)) {
			LeanTween.scale(rt, new Vector2(power, power), 1f).setEase(LeanTweenType.easeShake);
		}
	}
}

/*
 * Pulses the alpha of either its CanvasGroup or its Image, chosen once in Start by groupFlash. The
 * alpha rises in 0.01 steps until it reaches 0.9, then falls until it reaches 0.05, and then
 * reverses again.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashingElement : MonoBehaviour {

	public bool groupFlash;
	private float timeLeft = 0.0f;
	private Image img;
	private CanvasGroup group;
	private bool isFadeIn = true;

	void Start () {

		if (groupFlash) {
			group = GetComponent<CanvasGroup> ();
		} else {
			img = GetComponent<Image> ();
		}
		
	}

    void Update()
    {

        // Skips frames before Start has run and frames where the expected component is missing.
        if (img == null && group == null)
        {
            return;
        }
            

        float alpha = 0.0f;
		if (groupFlash) {
			alpha = group.alpha;
		} else {
			alpha = img.color.a;
		}

		// At 60 fps one frame adds about 2.7, which passes 1, so the alpha moves one 0.01 step per
		// frame at common frame rates.
		timeLeft += Time.deltaTime * 160;
		
		if (timeLeft > 1.0f) {
			timeLeft = 0;
			
			if(isFadeIn) {
				
				if(alpha >= 0.9f) {
					isFadeIn = false;
				} else {
					setA(alpha + 0.01f);
				}
			} else {
				
				if(alpha <= 0.05f) {
					isFadeIn = true;
				} else {
					setA(alpha - 0.01f);
				}
				
			} 
			
		}
		
	}

	private void setA(float a) {
        if (this.gameObject.activeSelf)
        {
            if (groupFlash)
            {
                group.alpha = a;
            }
            else
            {
                img.color = new Color(img.color.r, img.color.g, img.color.b, a);
            }
        }
	}
}

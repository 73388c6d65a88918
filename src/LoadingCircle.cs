/*
 * Turns its RectTransform 5 degrees clockwise on each physics step, so the speed follows the fixed
 * timestep and not the frame rate.
 */
using UnityEngine;

public class LoadingCircle : MonoBehaviour {

    private RectTransform rect;
	void Start () {
        rect = gameObject.GetComponent<RectTransform>();
	}

    void FixedUpdate() {
        if (gameObject.activeSelf)
        {
            Vector3 rot = rect.eulerAngles;
            rect.rotation = Quaternion.Euler(0, 0, rot.z - 5f);
        }
    }
}

/*
 * At Start, leftPadding and rightPadding spaces are added around the Text content once, so 2 and 1
 * turn "Hi" into "  Hi ". Zero or negative counts add nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextPadding : MonoBehaviour {

	public int leftPadding, rightPadding;

	// Use this for initialization
	void Start () {
		string lP = string.Empty, rP = string.Empty;
		for(int i = 0; i < leftPadding; i++) {
			lP += " ";
		}
		for(int i = 0; i < rightPadding; i++) {
			rP += " ";
		}
		GetComponent<Text>().text = lP + GetComponent<Text>().text + rP;
	}
}

/*
 * At Start, the object deactivates itself unless it runs on the chosen platform, in the editor
 * with allowEditor set, or on a Windows store player with forUniversalWindows set. The check
 * happens only once.
 */
using UnityEngine;

public class SinglePlatfromObject : MonoBehaviour {

	public RuntimePlatform platform = RuntimePlatform.Android;
	public bool forUniversalWindows;
	public bool allowEditor = true;

	// Use this for initialization
	void Start () {
		if(Application.platform == platform || (Application.isEditor && allowEditor) || (forUniversalWindows && PlatformUtils.isWindows())) {

		} else {
			this.gameObject.SetActive(false);
		}
	}
	
	void OnEnable() {
	}
}

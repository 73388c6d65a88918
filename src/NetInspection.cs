/*
 * Two seconds after start, checks the reachability verifier's status, logs an error when it
 * disagrees with Unity's own reachability flag, and shows a two-second no-connection toast when
 * the network is not verified.
 */
using UnityEngine;
using System.Collections;

public class NetInspection : MonoBehaviour {
	// Use this for initialization
	void Start () {
		StartCoroutine(delayedCheck());
	}

	IEnumerator delayedCheck() {
		yield return new WaitForSeconds(2f);

		var status = InternetReachabilityVerifier.Instance.status;
		print("NetStatus: " + status.ToString());
		if (status != InternetReachabilityVerifier.Status.NetVerified && Application.internetReachability != NetworkReachability.NotReachable) {
			Debug.LogError("Error: Application.internetReachability gives wrong response");
		}

		if (status != InternetReachabilityVerifier.Status.NetVerified) {
			InfoToast.showToast(Translator.getInstance().getTranslation(Strings.NO_CONNECTION), 2f);
		}
	}
}

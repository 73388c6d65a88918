/*
 * Starts the downloadImage coroutine only when running in the editor; the coroutine yields one
 * frame and returns, and elsewhere download does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SkinDownloader : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void download( string url, string name ) {
		if ( Application.isEditor ) {
			print( "Downloading images has been started");
			StartCoroutine( downloadImage(url, name ) );
		}
	}

	IEnumerator downloadImage(string url, string name) {
		yield return null;
	}
}

/*
 * isWindows is true on any Metro, Windows Phone 8 or WSA player architecture, and isIOS only on
 * the iPhone player. The editor counts as neither, so callers test Application.isEditor
 * separately.
 */
using UnityEngine;

public class PlatformUtils {

	public static bool isWindows() {
		if(Application.platform == RuntimePlatform.MetroPlayerX86
	    || Application.platform == RuntimePlatform.MetroPlayerX64
	    || Application.platform == RuntimePlatform.MetroPlayerARM
		|| Application.platform == RuntimePlatform.WP8Player
		|| Application.platform == RuntimePlatform.WSAPlayerX86
		|| Application.platform == RuntimePlatform.WSAPlayerX64
		|| Application.platform == RuntimePlatform.WSAPlayerARM) return true;
		return false;
	}

	public static bool isIOS() {
		if(Application.platform == RuntimePlatform.IPhonePlayer) return true;
		return false;
	}

}

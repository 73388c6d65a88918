/*
 * String helpers for capitalising the first letter and parsing ints and price strings, with parse
 * failures logged and turned into 0.
 */
using UnityEngine;
using System;
using System.Globalization;

public class StringUtils {

	public StringUtils() {}

	public static string firstUpper(string s) {
		if (string.IsNullOrEmpty(s)) {
			return s;
		}
		return char.ToUpper(s[0]) + s.Substring(1);
	}

	public static int parseInt( string str ) {
		if ( str == null || str.Length == 0 ) {
			return 0;
		}
		Int32 result = 0;
		try  {
			result = Int32.Parse(str);
		}
		catch (Exception e) {
			Debug.LogWarning(e.Message);
			return 0;
		}
		return result;
	}

	public static float priceToFloat(string s) {
		// Normalises a displayed price for invariant parsing: "12,--€" becomes "12.00" and parses
		// as 12.
		s = s.Replace("€", string.Empty);
		s = s.Replace("--", "00");
		s = s.Replace(",", ".");
		s = s.Replace("€", string.Empty);

		try {
			return float.Parse(s, CultureInfo.InvariantCulture);
		} catch (Exception e) {
			Debug.LogError("Exception: " + e.Message);
		}

		return 0;
	}
}

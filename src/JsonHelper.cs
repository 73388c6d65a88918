/*
 * Reads typed values from a deserialized JSON object, returning a caller-given or zero-like
 * default when the key is absent.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class JsonHelper {
	public JsonHelper () {}

	public static string fetchString(Dictionary<string, object> values, string field) {
		return fetchString(values, field, string.Empty);
	}

	public static string fetchString(Dictionary<string, object> values, string field, string def) {
		var result = def;
		if (values.ContainsKey(field)) {
			// A key present with a null value returns null here rather than the default; a
			// non-string value throws on the cast.
			result = (string)values[field];
		}
		return result;
	}

	public static int fetchInt(Dictionary<string, object> values, string field) {
		return fetchInt(values, field, 0);
	}

	public static int fetchInt(Dictionary<string, object> values, string field, int def) {
		var result = def;
		if (values.ContainsKey(field)) {
			// Requires the value boxed as Int64; a double or string throws, and values outside
			// Int32 range overflow in Convert.ToInt32.
			var param = (Int64)values[field];
			result = Convert.ToInt32(param);
		}
		return result;
	}

	public static float fetchFloat(Dictionary<string, object> values, string field) {
		return fetchFloat(values, field, 0f);
	}

	public static float fetchFloat(Dictionary<string, object> values, string field, float def) {
		var result = def;
		if (values.ContainsKey(field)) {
			result = Convert.ToSingle(values[field]);
		}
		return result;
	}

	public static bool fetchBool(Dictionary<string, object> values, string field) {
		if (values.ContainsKey(field)) {
			var param = (Int64)values[field];
			// Any positive integer counts as true; zero, negatives and a missing key give false.
			if ( param > 0.001f ) {
				return true;
			}
		}
		return false;
	}
}

// Replaces PlayerPrefsX, the PlayerPrefs add-on that SaveManager uses for bools and float arrays.
// A plain stand-in written from that caller, not the add-on's own code: a bool is stored as the
// int 1 or 0, a float array as one string of numbers separated by "|".
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetBool(string name, bool value)
	{
		PlayerPrefs.SetInt(name, value ? 1 : 0);
	}

	public static bool GetBool(string name)
	{
		return PlayerPrefs.GetInt(name, 0) == 1;
	}

	public static void SetFloatArray(string key, float[] floatArray)
	{
		if (floatArray == null) floatArray = new float[0];
		string[] parts = new string[floatArray.Length];
		for (int i = 0; i < floatArray.Length; i++)
			parts[i] = floatArray[i].ToString("R", CultureInfo.InvariantCulture);
		PlayerPrefs.SetString(key, string.Join("|", parts));
	}

	// A missing key (or an unreadable value) gives an empty array.
	public static float[] GetFloatArray(string key)
	{
		string stored = PlayerPrefs.GetString(key, "");
		if (stored == "") return new float[0];
		string[] parts = stored.Split('|');
		float[] values = new float[parts.Length];
		for (int i = 0; i < parts.Length; i++)
			if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
				return new float[0];
		return values;
	}
}

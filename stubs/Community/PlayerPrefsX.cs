// Stand-in for the community PlayerPrefsX script (not the original code): int and Vector3 arrays kept in PlayerPrefs as numbers separated by '|'.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetIntArray(string key, int[] intArray)
	{
		// Values are saved as plain text here, where the community script saves Base64 bytes and
		// returns false if saving throws; this method always returns true.
		PlayerPrefs.SetString(key, string.Join("|", (intArray ?? new int[0]).Select(i => i.ToString(CultureInfo.InvariantCulture))));
		return true;
	}

	public static int[] GetIntArray(string key)
	{
		return Numbers(key).Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray();
	}

	public static bool SetVector3Array(string key, Vector3[] vector3Array)
	{
		PlayerPrefs.SetString(key, string.Join("|", (vector3Array ?? new Vector3[0]).Select(v => F(v.x) + "|" + F(v.y) + "|" + F(v.z))));
		return true;
	}

	public static Vector3[] GetVector3Array(string key)
	{
		float[] f = Numbers(key).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
		Vector3[] result = new Vector3[f.Length / 3];
		for (int i = 0; i < result.Length; i++) result[i] = new Vector3(f[3 * i], f[3 * i + 1], f[3 * i + 2]);
		return result;
	}

	static string[] Numbers(string key)
	{
		if (!PlayerPrefs.HasKey(key)) return new string[0];
		return PlayerPrefs.GetString(key).Split('|', StringSplitOptions.RemoveEmptyEntries);
	}

	static string F(float value)
	{
		return value.ToString("R", CultureInfo.InvariantCulture);
	}
}

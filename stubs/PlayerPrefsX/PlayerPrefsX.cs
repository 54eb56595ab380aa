// Small working replacement for the PlayerPrefsX helper (own code, only the calls the game's
// scripts make): arrays kept as comma-separated text in PlayerPrefs. A stored array comes back as
// stored; with none stored, pSize entries of the default.
using System;
using UnityEngine;

public static class PlayerPrefsX
{
	public static int[] GetIntArray(string pKey, int pDefault, int pSize)
	{
		string stored = PlayerPrefs.GetString(pKey, null);
		if (stored == null)
		{
			int[] values = new int[pSize];
			for (int i = 0; i < pSize; i++)
			{
				values[i] = pDefault;
			}
			return values;
		}
		return stored.Length == 0 ? new int[0] : Array.ConvertAll(stored.Split(','), int.Parse);
	}

	public static void SetIntArray(string pKey, int[] pValues)
	{
		PlayerPrefs.SetString(pKey, string.Join(",", pValues));
	}

	public static bool[] GetBoolArray(string pKey, bool pDefault, int pSize)
	{
		int[] values = GetIntArray(pKey, pDefault ? 1 : 0, pSize);
		return Array.ConvertAll(values, v => v != 0);
	}

	public static void SetBoolArray(string pKey, bool[] pValues)
	{
		SetIntArray(pKey, Array.ConvertAll(pValues, v => v ? 1 : 0));
	}
}

// Working replacement for PlayerPrefsX, the array extension of PlayerPrefs: an int array kept as
// one comma-separated string under the same key, so PlayerPrefs.HasKey finds it.
using System;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool SetIntArray(string key, int[] intArray)
	{
		PlayerPrefs.SetString(key, string.Join(",", intArray));
		return true;
	}

	public static int[] GetIntArray(string key)
	{
		string value = PlayerPrefs.GetString(key);
		return value == string.Empty ? new int[0] : value.Split(',').Select(int.Parse).ToArray();
	}
}

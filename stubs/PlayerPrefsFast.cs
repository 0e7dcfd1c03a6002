// Stands in for the PlayerPrefsFast plug-in: writes through to PlayerPrefs (a bool as 1 or 0).
using UnityEngine;

public static class PlayerPrefsFast
{
	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static void Flush()
	{
		PlayerPrefs.Save();
	}
}

// Stand-in for the community script EncryptedPlayerPrefs: keeps its values in PlayerPrefs, unencrypted.
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static bool HasKey (string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static int GetInt (string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	public static string GetString (string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static void SetInt (string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static void SetString (string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static void DeleteKey (string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public static void Save ()
	{
		PlayerPrefs.Save();
	}
}

/*
 * Persists the player's resAccount in encrypted prefs under "resAccount", stored as Base64 text of
 * its binary serialization and read back the same way.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class myRes
{
	public static myRes instance;
	public resAccount mRes = new resAccount();

	public void GetMyResource()
	{
		// Without a saved key, mRes stays the freshly constructed default object.
		if (EncryptedPlayerPrefs.HasKey("resAccount"))
		{
			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream(Convert.FromBase64String(EncryptedPlayerPrefs.GetString("resAccount")));
			mRes = (resAccount)formatter.Deserialize(stream);
		}
	}

	public void SaveMyResource()
	{
		BinaryFormatter formatter = new BinaryFormatter();
		MemoryStream stream = new MemoryStream();
		formatter.Serialize(stream, mRes);
		EncryptedPlayerPrefs.SetString("resAccount", Convert.ToBase64String(stream.ToArray()));
		EncryptedPlayerPrefs.Save();
	}
}

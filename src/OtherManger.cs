/*
 * Persists the otherAccount object in encrypted prefs under "otherAccount": saving
 * binary-serializes it and stores the bytes as Base64 text, and loading reverses both steps.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class OtherManger
{
	public static OtherManger instance;
	public otherAccount other = new otherAccount();

	public void GetOtherInfo()
	{
		// Without the key, other keeps its freshly constructed default object.
		if (EncryptedPlayerPrefs.HasKey("otherAccount"))
		{
			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream(Convert.FromBase64String(EncryptedPlayerPrefs.GetString("otherAccount")));
			other = (otherAccount)formatter.Deserialize(stream);
		}
	}

	public void saveOtherInfo()
	{
		BinaryFormatter formatter = new BinaryFormatter();
		MemoryStream stream = new MemoryStream();
		formatter.Serialize(stream, other);
		EncryptedPlayerPrefs.SetString("otherAccount", Convert.ToBase64String(stream.ToArray()));
		EncryptedPlayerPrefs.Save();
	}
}

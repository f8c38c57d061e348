/*
 * Stores a pvpAccount in EncryptedPlayerPrefs under "mpvpAccount" as Base64 text of its
 * BinaryFormatter bytes. GetPVPInfo writes a newly initialized account when the key is missing,
 * then reads it back. saveOtherInfo serializes the current account, writes it and saves the prefs.
 * Both work on the static instance, which must be assigned before either is called.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

public class PVPmgr : MonoBehaviour {
	public static PVPmgr instance;
	public pvpAccount pvp = new pvpAccount();

	public void GetPVPInfo() {
		// On first run the default account is written, so the load below finds data.
		if( !EncryptedPlayerPrefs.HasKey( "mpvpAccount" ) )
		{
			instance.pvp.Initialize();

			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream ms = new MemoryStream();
			bf.Serialize( ms, instance.pvp );
			EncryptedPlayerPrefs.SetString( "mpvpAccount", Convert.ToBase64String( ms.GetBuffer() ) );
		}
		
		string savedAccount = EncryptedPlayerPrefs.GetString("mpvpAccount");
		
		// An empty stored string leaves the current account unchanged.
		if( !string.IsNullOrEmpty( savedAccount ) )
		{
			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream ms = new MemoryStream( Convert.FromBase64String( savedAccount ) );
			instance.pvp = ( pvpAccount ) bf.Deserialize( ms );
		}
	}

	public void saveOtherInfo()
	{
		saveValue();
		BinaryFormatter bf = new BinaryFormatter();
		MemoryStream ms = new MemoryStream();
		bf.Serialize(ms, instance.pvp);
		EncryptedPlayerPrefs.SetString("mpvpAccount", Convert.ToBase64String(ms.GetBuffer()));
		EncryptedPlayerPrefs.Save();
	}

	private void saveValue()
	{

	}

}

/*
 * Keeps a player's account state on disk. Account holds the serializable save data, and myAccount
 * reads and writes it through EncryptedPlayerPrefs under the "Account" key as BinaryFormatter
 * output encoded in Base64. On first load a fresh Account is initialized and stored. The stored
 * string is then deserialized into the static instance, and its number and track fields are copied
 * into GV. Saving runs the other way, copying GV values back before serializing. Both paths use
 * myAccount.instance, so it must be assigned first.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;

[Serializable]
public class Account
{
	public myDeviceInfo mydeviceinfo;
	public OptionSetting opt;

	public myInfo mInfo;

	public long	lastViewAdTime;
	public long	lastViewAdTimeDollar;
    public long lastViewAdTimeExp;
    public long lastViewAd1Time;
    public long lastViewAd2Time;

    public long lastViewAd1ItemTime;
    public long lastViewAd2ItemTime;
    public long lastConnectTime;
    public long lastSaveTime;

    public bool bTrackClear;

    public long materialRefreshTime;
	public double currentTrackAudiance;

	public Account()
	{	
	}

	/// <summary>
	/// Sets creationTime from UnbiasedTime, dayCheckTime to today's midnight and weeklyCheckTime to
	/// midnight of the latest Monday, then zeroes every ad, connect and save timestamp.
	/// </summary>
	public void Initialize()
	{
       
		mInfo = new myInfo();

        DateTime	nn = UnbiasedTime.Instance.Now();

		mInfo.creationTime = nn.Ticks;

		mInfo.dayCheckTime = new DateTime( nn.Year, nn.Month, nn.Day, 0, 0, 0 ).Ticks;

		if(nn.DayOfWeek == DayOfWeek.Monday)
			mInfo.weeklyCheckTime = new DateTime(nn.Year, nn.Month, nn.Day, 0, 0, 0).Ticks;
		else
		{
			DateTime tmp;
			// DayOfWeek numbers Sunday as 0, so Sunday steps back 6 days; Wednesday (3) steps back
			// 3 to Sunday, then forward 1 to Monday.
			int day = ((int)nn.DayOfWeek);
			if(day == 0)	//일요일
			{
				tmp = nn.AddDays(-6);
			}
			else
			{
				tmp = nn.AddDays(-day);
				tmp = tmp.AddDays(1);
			}

			mInfo.weeklyCheckTime = new DateTime(tmp.Year, tmp.Month, tmp.Day, 0, 0, 0).Ticks;
		}
			
		mydeviceinfo = new myDeviceInfo();
        mydeviceinfo.Init();

		// mInfo.Init gets 0 inside the editor and 1 in a built player.
		if (Application.isEditor)
		{
			mInfo.Init(0);
		}
		else
		{
			mInfo.Init(1);
		}

		opt = new OptionSetting();
		opt.Init();

        bTrackClear = false;

		lastViewAdTime = 0;
        lastConnectTime = 0;
        lastSaveTime = 0;
		lastViewAdTimeDollar = 0;
		currentTrackAudiance = 0;
        lastViewAdTimeExp = 0;

        materialRefreshTime = 0;

        lastViewAd1Time = 0;
        lastViewAd2Time = 0;

        lastViewAd1ItemTime = 0;
        lastViewAd2ItemTime = 0;
    }
}

public class myAccount
{
	public static myAccount	instance;
    public Account	account = new Account();

    public myAccount()
	{
	}


    public void	GetAccountInfo()
	{
		if (EncryptedPlayerPrefs.HasKey("Account")==false )
		{
			instance.account.Initialize();

			BinaryFormatter	formatter = new BinaryFormatter();
			MemoryStream	stream = new MemoryStream();
			formatter.Serialize(stream, instance.account); 

			EncryptedPlayerPrefs.SetString("Account", Convert.ToBase64String(stream.GetBuffer()));
		}

        string	data = EncryptedPlayerPrefs.GetString("Account");

        // When the stored string is empty, instance.account keeps its current object.
        if (!string.IsNullOrEmpty(data))
		{
			BinaryFormatter	formatter = new BinaryFormatter();
			MemoryStream	stream = new MemoryStream(Convert.FromBase64String(data));

			instance.account = (Account)formatter.Deserialize(stream);
		}

		// bigExp and bigDollar are kept as decimal strings; saveValue writes them back with
		// ToString.
		GV.bigExp = System.Numerics.BigInteger.Parse(instance.account.mInfo.bigExp);
		GV.bigDollar = System.Numerics.BigInteger.Parse(instance.account.mInfo.bigDollar);

        GV.gCurrentTrackId = instance.account.mInfo.currentTrack;
    }

	#region SAVE

	public void SaveAccountInfo()
	{
		saveValue();

		BinaryFormatter	formatter = new BinaryFormatter();
		MemoryStream	stream = new MemoryStream();
		formatter.Serialize(stream, instance.account);
		EncryptedPlayerPrefs.SetString("Account", Convert.ToBase64String(stream.GetBuffer()));

		// Writes the pending key changes to storage.
		EncryptedPlayerPrefs.Save();
	}

	private void saveValue()
	{

		// Stored with ToBinary, unlike the Ticks used by Initialize, so it is read back with
		// DateTime.FromBinary.
		instance.account.lastConnectTime = UnbiasedTime.Instance.Now().ToBinary();
		instance.account.mInfo.gTrackCount = GV.gTrackCount;
		instance.account.mInfo.gPitCount = GV.gPitCount;
		instance.account.mInfo.currentTrack = GV.gCurrentTrackId;

		instance.account.mInfo.bigExp = GV.bigExp.ToString();
		instance.account.mInfo.bigDollar = GV.bigDollar.ToString();

    }

    #endregion
}

[Serializable]
public class AchieveClass
{
	public AchieveClass()
	{
	}
}

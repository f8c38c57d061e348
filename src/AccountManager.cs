/*
 * Drives the account side of the game. startInit creates and loads the account, resource and
 * other-info singletons, then applies the stored sound setting. Every scene-load method wraps its
 * callback in a coroutine that clears GV.gEntireLoad, waits one frame, runs the callback and sets
 * the flag again. Saving writes each singleton to EncryptedPlayerPrefs and uploads the saveKeys
 * entries; loadCloud writes the server's entries back and rebuilds the singletons. The remaining
 * methods forward to the sign-in, billing, ad, analytics and game-server services, keyed by
 * SignInService.userId.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public class AccountManager : MonoSingleton<AccountManager>
{
	public SoundManager _audio;

	public Texture getMyTexture;

	public GameObject pvpLobby;

	int rankSetting;

	/// <summary>
	/// The EncryptedPlayerPrefs keys that SaveProgress uploads; loadCloud writes back whatever keys
	/// the server returns, not only these.
	/// </summary>
	static readonly string[] saveKeys = { "Account", "resAccount", "otherAccount", "mpvpAccount" };

	public string GetChinaCode
	{
		// Lowercased two-letter ISO code of the current region, e.g. "KR" becomes "kr".
		get { return RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLower(); }
	}

	/// <summary>
	/// Order matters: OnSoundSetting reads myAccount.instance.account.opt, so the account must
	/// already be loaded.
	/// </summary>
	public void startInit()
	{
		myAccount.instance = new myAccount();
		myAccount.instance.GetAccountInfo();

		myRes.instance = new myRes();
		myRes.instance.GetMyResource();

		OtherManger.instance = new OtherManger();
		OtherManger.instance.GetOtherInfo();

		OnSoundSetting();
	}

	public void StartLogin()
	{
		SignInService.Authenticate(b => { });
	}

	/// <summary>
	/// Starts sign-in and yields one frame at a time until its callback fires; the result flag is
	/// not looked at.
	/// </summary>
	IEnumerator GoogleServiceLogin()
	{
		bool done = false;
		SignInService.Authenticate(b => { done = true; });
		while (!done)
			yield return null;
	}

	IEnumerator gameCenterLogin()
	{
		bool done = false;
		SignInService.Authenticate(b => { done = true; });
		while (!done)
			yield return null;
	}

	public void AnalyticsLogin()
	{
		AnalyticsService.Login(SignInService.userId);
	}

	public void tapCurrencyCheck()
	{
		// Only a positive balance is credited to the player's coins; zero leaves them as they are.
		int coins = AdService.SpendOfferwallCoins();
		if (coins > 0)
			MonoSingleton<GameManager>.instance.gameUi.plusCoinNoCounting(coins);
	}

	#region SCENE

	/// <summary>
	/// GV.gEntireLoad stays false from the call until the callback has returned one frame later;
	/// GameScene.ToLobby waits on this flag.
	/// </summary>
	IEnumerator sceneLoad(Action callback)
	{
		GV.gEntireLoad = false;
		yield return null;
		callback();
		GV.gEntireLoad = true;
	}

	public void LobbySceneLoad(Action callback)
	{
		StartCoroutine(sceneLoad(callback));
	}

	public void BackSceneLoad(Action callback)
	{
		StartCoroutine(sceneLoad(callback));
	}

	public void RaceSceneLoad(Action callback)
	{
		StartCoroutine(sceneLoad(callback));
	}

	public void EventSceneLoad(Action callback)
	{
		StartCoroutine(sceneLoad(callback));
	}

	public void PVPLobbySceneLoad(Action callback)
	{
		// The PVP lobby object's animation, driver, car, camera modifier and chief go to the PVP
		// manager before the caller's callback runs, so that callback sees the elevator already
		// set.
		StartCoroutine(sceneLoad(() =>
		{
			Transform lobby = pvpLobby.transform;
			MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.setEelevator(lobby.GetComponent<Animation>(), lobby.Find("Driver"), lobby.Find("Car"), lobby.GetComponent<RTSCamModifiy>(), lobby.Find("Chief"));
			callback();
		}));
	}

	public void PVPSceneLoad(Action callback)
	{
		StartCoroutine(sceneLoad(callback));
	}

	#endregion

	public DateTime converterTimeStamp(long trackTime)
	{
		// trackTime is decoded with DateTime.FromBinary, the 64-bit form that DateTime.ToBinary
		// produces.
		return DateTime.FromBinary(trackTime);
	}

	public void OnSoundSetting()
	{
		// The first run seeds the pref from the account's option; from then on the pref decides.
		if (!EncryptedPlayerPrefs.HasKey("mSound"))
			EncryptedPlayerPrefs.SetInt("mSound", myAccount.instance.account.opt.bSound ? 1 : 0);

		// Any stored value other than 1 means sound off.
		_audio.bSound = EncryptedPlayerPrefs.GetInt("mSound") == 1;
		_audio.setBGMSound();
	}

	#region SAVE

	public void SaveGameDatas()
	{
		myAccount.instance.SaveAccountInfo();
		myRes.instance.SaveMyResource();
		OtherManger.instance.saveOtherInfo();
		PVPmgr.instance.saveOtherInfo();
	}

	void OnApplicationQuit()
	{
		SaveGameDatas();
	}

	public void SaveProgress(Action<bool> callback)
	{
		// The local save runs first, so the strings read back and uploaded are the ones just
		// written; the callback is always given true.
		SaveGameDatas();

		Dictionary<string, string> data = new Dictionary<string, string>();
		foreach (string key in saveKeys)
			data[key] = EncryptedPlayerPrefs.GetString(key);

		GameServer.SaveCloud(SignInService.userId, data);
		callback(true);
	}

	public void checkCloud(Action<string> callback)
	{
		// Gives the callback the user id when the server holds cloud data for it, null when it
		// does not.
		callback(GameServer.LoadCloud(SignInService.userId) == null ? null : SignInService.userId);
	}

	public void loadCloud(Action<bool> callback)
	{
		Dictionary<string, string> data = GameServer.LoadCloud(SignInService.userId);
		// Null from the server means there is no cloud save: the callback gets false and the local
		// prefs are untouched.
		if (data == null)
		{
			callback(false);
			return;
		}

		foreach (KeyValuePair<string, string> pair in data)
			EncryptedPlayerPrefs.SetString(pair.Key, pair.Value);
		EncryptedPlayerPrefs.Save();

		// After the prefs are overwritten the singletons are rebuilt from them, and PVP info is
		// reloaded as well, which startInit does not do.
		startInit();
		PVPmgr.instance.GetPVPInfo();
		callback(true);
	}

	#endregion

	#region SHOP

	public void googleCashPurchase(Action<bool> callback, string productId)
	{
		BillingService.Purchase(productId, callback);
	}

	public void googleCashSponsor(Action<bool> callback, string strItem)
	{
		BillingService.Purchase(strItem, callback);
	}

	public void ViewAdResult(Action<bool> callback)
	{
		AdService.ShowRewarded(callback);
	}

	#endregion

	#region ANALYTICS

	public void firebaseLogEvent(string name, string parameter, double evtid)
	{
		AnalyticsService.LogEvent(name, parameter, evtid);
	}

	public void plusAchieveRevealing(string id)
	{
		AnalyticsService.RevealAchievement(id);
	}

	public void plusAchieveUnLock(string id)
	{
		AnalyticsService.UnlockAchievement(id);
	}

	#endregion

	#region SERVER

	public void getRankSetting(int idx)
	{
		rankSetting = idx;
	}

	public void getRankList(Action<bool, string> callback)
	{
		string flag = null;
		// Setting 0 sends the player's own flag; any other setting sends a null flag.
		if (rankSetting == 0)
			flag = PVPmgr.instance.pvp.userFlag;

		callback(true, GameServer.RankList(SignInService.userId, flag));
	}

	public void setPlayerFlag(string flag)
	{
		GameServer.SetFlag(SignInService.userId, flag);
	}

	public void PreParedRaceData(string s, string command, string score, Action<bool, string> callback)
	{
		callback(true, GameServer.PrepareRace(SignInService.userId, s, command, score));
	}

	public void ResultRaceData(string s, string strRace, string tData, string score, string data, Action<bool> callback)
	{
		GameServer.ResultRace(SignInService.userId, s, strRace, tData, score, data);
		callback(true);
	}

	#endregion

	#region IMAGE

	public Texture loadUserImage(string imageName)
	{
		string path = Path.Combine(Application.persistentDataPath, imageName);
		// Without a saved file, AI picture index 8 stands in, the last of the nine that
		// GameScene.AiProfiles fills.
		if (!File.Exists(path))
			return MonoSingleton<GameManager>.instance.aiProfile[8];

		Texture2D tex = new Texture2D(2, 2);
		tex.LoadImage(File.ReadAllBytes(path));
		return tex;
	}

	public void getUserImage(string url, Action<bool, Texture2D> callback)
	{
		StartCoroutine(downloadImage(url, callback));
	}

	IEnumerator downloadImage(string url, Action<bool, Texture2D> callback)
	{
		WWW www = new WWW(url);
		yield return www;

		// An empty error string means the download worked; the WWW is disposed after the callback
		// either way.
		if (string.IsNullOrEmpty(www.error))
			callback(true, www.texture);
		else
			callback(false, null);

		www.Dispose();
	}

	#endregion
}

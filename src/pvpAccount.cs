/*
 * Holds the player's serializable PVP profile and car list; Initialize resets every field to its
 * start values, such as race id 8000 and flag "us".
 */
using System;
using System.Collections.Generic;

[Serializable]
public class pvpAccount
{
	public string userNick;
	public string userFlag;
	public string userImageName;

	public int pvpRaceId;
	public int pvpRaceScore;
	public int accomulateThropy;

	public int mBadgeCount;
	public int mEvoCubeCount;

	public bool bFirst;

	public List<PVPCarInfo> mListPVP;
	public int pvpMainCarIndex;

	public void Initialize()
	{
		userNick = null;
		userFlag = "us";
		userImageName = null;

		pvpRaceId = 8000;
		pvpRaceScore = 0;
		accomulateThropy = 0;

		mBadgeCount = 0;
		mEvoCubeCount = 0;

		bFirst = false;

		mListPVP = new List<PVPCarInfo>();
		pvpMainCarIndex = 0;
	}

	public string generateNick()
	{
		// Integer Range excludes its max, so nicks run from Racer10000 to Racer99999, always five
		// digits.
		return "Racer" + UnityEngine.Random.Range(10000, 100000);
	}
}

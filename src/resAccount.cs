/*
 * Serializable save of the player's currencies, progress counters and item lists; field
 * initializers and the constructor give a fresh account its start values and fixed-size lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class resAccount
{
	public double myCoin;
	public int prestigeCount;
	public int rewardAdDollar;
	public int totalBuyCoin;
	public int TotalFirstCount;
	public float TotalExciseTime;

	/// <summary>
	/// A fresh account starts each of these track ids at 9000 and has three inventory slots.
	/// </summary>
	public int currentCity_id = 9000;
	public int currentDrag_id1 = 9000;
	public int currentDrag_id2 = 9000;

	public int mPlayCity;
	public int mPlayDrag1;
	public int mPlayDrag2;
	public int mTotalCity;
	public int mTotalDrag1;
	public int mTotalDrag2;
	public long lastPlayTimeCity;
	public long lastPlayTimeDrag1;
	public long lastPlayTimeDrag2;

	public string BNutsCountBig = "0";
	public string SNutsCountBig = "0";
	public string GNutsCountBig = "0";

	public int currentInvenCount = 3;
	public int invenLevel;
	public List<MatInfo> listMat = new List<MatInfo>();

	public List<coinItemInfo> listCoinItem = new List<coinItemInfo>();
	public List<EpicInfo> listEpicSet1 = new List<EpicInfo>();
	public List<EpicInfo> listEpicSet2 = new List<EpicInfo>();

	public AchieveInfo mAchieve = new AchieveInfo();

	/// <summary>
	/// Seven blank coin items, then eight epics with ids 4000 to 4007 in set 1 and five with ids
	/// 4050 to 4054 in set 2.
	/// </summary>
	public resAccount()
	{
		for (int i = 0; i < 7; i++)
		{
			listCoinItem.Add(new coinItemInfo());
		}
		for (int i = 0; i < 8; i++)
		{
			EpicInfo info = new EpicInfo();
			info.epicId = 4000 + i;
			listEpicSet1.Add(info);
		}
		for (int i = 0; i < 5; i++)
		{
			EpicInfo info = new EpicInfo();
			info.epicId = 4050 + i;
			listEpicSet2.Add(info);
		}
	}
}

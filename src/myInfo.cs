/*
 * Serializable account state: timestamps, current selections, race counters, exp and dollars kept
 * as digit strings, and the lists of owned cars and crews. Init fills in a starting account whose
 * selected car and crew are also the first entries of their lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class myInfo
{
	public long creationTime;
	public long dayCheckTime;
	public long weeklyCheckTime;
	public long lastConnectTime;
	public long lastContractTime;
	public long[] lastItemTime;

	public int currentTrack;
	public int currentCarId;
	public int currentClassId;
	public string strClass;
	public int ClassUp;
	public int currentCrewId;
	public int currentSponId;

	public int raceRank;
	public int gTrackCount;
	public int gPitCount;
	public int TrainingCount;

	public int mDrag01;
	public int mDrag02;
	public int mDrag03;

	public string bigExp;
	public string bigDollar;

	public CarInfo mCarInfo;
	public List<CarInfo> mCarList;

	public CrewInfo mCrewInfo;
	public List<CrewInfo> mCrewList;

	/// <summary>
	/// Init leaves creationTime, dayCheckTime and weeklyCheckTime untouched, so on a new object
	/// they stay zero.
	/// </summary>
	public void Init(int mode)
	{
		currentTrack = 1000;
		currentCarId = 3000;
		currentClassId = 3100;
		strClass = "D";
		ClassUp = 0;
		currentCrewId = 2000;
		currentSponId = 5000;
		lastContractTime = 0;
		lastConnectTime = 0;
		lastItemTime = new long[4];

		raceRank = 0;
		gTrackCount = 0;
		gPitCount = 0;
		TrainingCount = 0;

		mDrag01 = 9000;
		mDrag02 = 9000;
		mDrag03 = 9000;

		bigExp = "0";
		bigDollar = "0";

		// mCarInfo and the first entry of mCarList are the same object, so a change made through
		// either one shows in both; the same holds for mCrewInfo and mCrewList.
		mCarInfo = new CarInfo();
		mCarInfo.carId = currentCarId;
		mCarInfo.partInit();
		mCarInfo.ClassUp = ClassUp;
		mCarInfo.carClass = currentClassId;
		mCarInfo.strClass = strClass;
		mCarList = new List<CarInfo>();
		mCarList.Add(mCarInfo);

		mCrewInfo = new CrewInfo();
		mCrewInfo.crewID = currentCrewId;
		mCrewInfo.init();
		mCrewList = new List<CrewInfo>();
		mCrewList.Add(mCrewInfo);
	}
}

/*
 * Race-side singleton that survives scene loads. It loads the prefab for the current track and
 * hands out pooled cars, crews and textures by name. It turns material and epic levels into
 * bonuses from the data tables, routes event and PVP race messages to the active EventRace, and
 * times races and the PVP finish order. It also advances achievements, refreshes timed shop items
 * and plays race and pit audio. enterEventRace or enterEventRacePVP has to run before any event
 * message or boost call, because those calls use mEventRace.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Numerics;
using Vector3 = UnityEngine.Vector3;

public class GameManager : MonoSingleton<GameManager>
{
	public enum GAMESTATE
	{
		TRAININGRACE,
		RACE,
		PITIN,
		OFFICERESULT,
		EVENTRACE
	}

	public GameUI gameUi;
	[NonSerialized]
	public EventTrackMgr mTrackMgr;
	[NonSerialized]
	public Transform selfmTr;
	public GAMESTATE mGameState;

	public Action OnBack;
	public Action moneyCallback;
	/// <summary>
	/// The last exp that Update saw; it starts at 0, so the first frame with nonzero exp fires
	/// moneyCallback.
	/// </summary>
	BigInteger lastExp;

	public bool bClear;
	public bool fastFlag;
	public bool bpvpTime;

	public float _AniSpeed;
	public float mAniTime;
	public float aAniTime;

	public float raceTime;
	public float pvpACar;
	public float pvpMCar;
	public int pvpRank;
	public int mPVPFinish;
	bool bTimeCheck;

	public GameObject camChangeBTN;
	public GameObject cityObj;
	public GameObject drag1Obj;
	public GameObject drag2Obj;
	public GameObject drag3Obj;
	GameObject mEventObj;
	EventRace mEventRace;

	public Texture2D[] aiProfile;

	public List<GameObject> pollCar = new List<GameObject>();
	public List<GameObject> pollCrew = new List<GameObject>();
	public List<GameObject> pollCarClass = new List<GameObject>();
	public List<Texture> pollTexture = new List<Texture>();

	public AudioSource raceSound;
	public AudioSource pitSound;

	protected override void Awake()
	{
		base.Awake();
		selfmTr = transform;
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if (GV.bigExp != lastExp)
		{
			lastExp = GV.bigExp;
			if (moneyCallback != null)
				moneyCallback();
		}
		if (bTimeCheck)
		{
			raceTime += Time.deltaTime;
			// Shows minutes and seconds with milliseconds, e.g. 75.25 s gives "01:15.250".
			gameUi.evtLabel.text = string.Format("{0:00}:{1:00.000}", Mathf.Floor(raceTime / 60f), raceTime % 60f);
		}
	}

	#region Track

	public void InitTrackManager(int trackId)
	{
		// Any earlier track is torn down first, so only one track instance exists at a time.
		destoryTrackManager();
		// The prefab is named by the table's Track_ID for trackId, not by trackId itself.
		GameObject obj = Resources.Load("Prefabs/Track/" + trackStorage.Get(trackId).Track_ID, typeof(GameObject)) as GameObject;
		obj = Instantiate(obj);
		mTrackMgr = obj.GetComponent<EventTrackMgr>();
		// Only training mode sets TRAININGRACE; every other mode sets RACE.
		if (GV.mRaceMode == raceMode.trainingRace)
		{
			mGameState = GAMESTATE.TRAININGRACE;
		}
		else
		{
			mGameState = GAMESTATE.RACE;
		}
	}

	public void destoryTrackManager()
	{
		if (mTrackMgr == null)
			return;
		mTrackMgr.DiappearCar();
		mTrackMgr.DiappearCrews();
		Destroy(mTrackMgr.gameObject);
		mTrackMgr = null;
	}

	#endregion

	#region Pool

	public GameObject findPollCar(string creName)
	{
		return findPoll(pollCar, creName);
	}

	public GameObject findPollCrew(string crewName)
	{
		return findPoll(pollCrew, crewName);
	}

	public GameObject findPollCarClass(string classPath)
	{
		// Class pool entries go by the last path segment, e.g. "a/b/S" gives "S"; with no slash,
		// LastIndexOf returns -1 and the whole string is used.
		return findPoll(pollCarClass, classPath.Substring(classPath.LastIndexOf('/') + 1));
	}

	/// <summary>
	/// Removes and returns the first object with exactly that name, so the caller now owns it;
	/// duplicates are handed out one per call, and null means none is left.
	/// </summary>
	GameObject findPoll(List<GameObject> poll, string objName)
	{
		for (int i = 0; i < poll.Count; i++)
		{
			if (poll[i].name.Equals(objName))
			{
				GameObject obj = poll[i];
				poll.RemoveAt(i);
				return obj;
			}
		}
		return null;
	}

	/// <summary>
	/// Textures, unlike objects, stay in the pool and are shared by every caller.
	/// </summary>
	public Texture findPollTexture(string _oName)
	{
		for (int i = 0; i < pollTexture.Count; i++)
		{
			if (pollTexture[i].name.Equals(_oName))
			{
				return pollTexture[i];
			}
		}
		return null;
	}

	#endregion

	#region Ability

	/// <summary>
	/// Sums every owned material (level above 0) whose id falls in id to id+4, with the level
	/// capped at Up_Max. E.g. Stat_Default 2, Up_Stat 0.5, level 3 gives 2 + 2 × 0.5 = 3, returned
	/// as 0.03.
	/// </summary>
	public float getMaterialAbility(int id)
	{
		float stat = 0f;
		foreach (MatInfo mat in myRes.instance.mRes.listMat)
		{
			if (mat.MatID < id || mat.MatID >= id + 5 || mat.MatLv == 0)
				continue;
			stat += mat.Stat_Default + (Mathf.Min(mat.MatLv, mat.Up_Max) - 1) * mat.Up_Stat;
		}
		return stat * 0.01f;
	}

	public float getEpicSet1Ability(int id)
	{
		return getEpicSet1Ability(id, true);
	}

	public float getEpicSet1Ability(int id, bool bRate)
	{
		// The id must be present in the set, since Find's result is read directly.
		return getEpicAbility(myRes.instance.mRes.listEpicSet1.Find(e => e.epicId == id), bRate);
	}

	public float getEpicSet2Ability(int id, bool bRate)
	{
		return getEpicAbility(myRes.instance.mRes.listEpicSet2.Find(e => e.epicId == id), bRate);
	}

	float getEpicAbility(EpicInfo info, bool bRate)
	{
		if (info.epiclv == 0)
			return 0f;
		epicStorage.Item item = epicStorage.Get(info.epicId);
		// E.g. default 10, Up_Stat 2, level 4 with Up_Limit 3 gives 10 + 2 × 2 = 14, which is 0.14
		// as a rate.
		float stat = item.Stat_Default + item.Up_Stat * (Mathf.Min(info.epiclv, item.Up_Limit) - 1);
		if (bRate)
			return stat * 0.01f;
		return stat;
	}

	public BigInteger getEpicMinusAbility(BigInteger bigBuy, int id)
	{
		EpicInfo info = myRes.instance.mRes.listEpicSet1.Find(e => e.epicId == id);
		if (info.epiclv == 0)
			return bigBuy;
		// The discount comes from the AmountStorage row at the capped level: id 4005 reads D_4005,
		// any other id reads D_4006.
		AmountStorage.Item row = AmountStorage.Get(Mathf.Min(info.epiclv, epicStorage.Get(id).Up_Limit));
		if (id == 4005)
			return getMinusValue(bigBuy, row.D_4005);
		return getMinusValue(bigBuy, row.D_4006);
	}

	public BigInteger getMaterialMinusAbility4135(BigInteger mExp, int id)
	{
		return getMinusValue(mExp, getMaterialMinusPercent(id));
	}

	public BigInteger getMaterialMinusAbility4140(BigInteger mExp, int id)
	{
		return getMinusValue(mExp, getMaterialMinusPercent(id));
	}

	public BigInteger getMaterialMinusAbility4145(BigInteger bigBuy, int id)
	{
		return getMinusValue(bigBuy, getMaterialMinusPercent(id));
	}

	public BigInteger getMaterialMinusAbility4150(BigInteger crewbuyDollar, int id)
	{
		return getMinusValue(crewbuyDollar, getMaterialMinusPercent(id));
	}

	/// <summary>
	/// Adds, for each owned material with an id from id to id+4, that material's own column in the
	/// AmountStorage row for its capped level; ids outside 4135 to 4154 add nothing.
	/// </summary>
	float getMaterialMinusPercent(int id)
	{
		float per = 0f;
		foreach (MatInfo mat in myRes.instance.mRes.listMat)
		{
			if (mat.MatID < id || mat.MatID >= id + 5 || mat.MatLv == 0)
				continue;
			AmountStorage.Item row = AmountStorage.Get(Mathf.Min(mat.MatLv, mat.Up_Max));
			switch (mat.MatID)
			{
			case 4135: per += row.M_4135; break;
			case 4136: per += row.M_4136; break;
			case 4137: per += row.M_4137; break;
			case 4138: per += row.M_4138; break;
			case 4139: per += row.M_4139; break;
			case 4140: per += row.M_4140; break;
			case 4141: per += row.M_4141; break;
			case 4142: per += row.M_4142; break;
			case 4143: per += row.M_4143; break;
			case 4144: per += row.M_4144; break;
			case 4145: per += row.M_4145; break;
			case 4146: per += row.M_4146; break;
			case 4147: per += row.M_4147; break;
			case 4148: per += row.M_4148; break;
			case 4149: per += row.M_4149; break;
			case 4150: per += row.M_4150; break;
			case 4151: per += row.M_4151; break;
			case 4152: per += row.M_4152; break;
			case 4153: per += row.M_4153; break;
			case 4154: per += row.M_4154; break;
			}
		}
		return per;
	}

	BigInteger getMinusValue(BigInteger value, float per)
	{
		// per is a percent, scaled by 100 and truncated so integer math keeps two decimals: 12.5%
		// of 1000 gives 1000 − 1000 × 1250 / 10000 = 875.
		return value - value * (int)(per * 100f) / 10000;
	}

	public PVPCarInfo getCurrentCarInfo(DataFromType from)
	{
		// With no PVP cars, a freshly initialised car is returned; otherwise pvpMainCarIndex has
		// to be a valid index.
		if (PVPmgr.instance.pvp.mListPVP.Count == 0)
		{
			PVPCarInfo car = new PVPCarInfo();
			car.init();
			return car;
		}
		return PVPmgr.instance.pvp.mListPVP[PVPmgr.instance.pvp.pvpMainCarIndex];
	}

	public string converterStrClasstoClassId(int nId)
	{
		switch (nId)
		{
		case 3100: return "D";
		case 3101: return "C";
		case 3102: return "B";
		case 3103: return "A";
		case 3104: return "S";
		case 3105: return "SS";
		}
		// Ids outside 3100 to 3105 give an empty string.
		return string.Empty;
	}

	#endregion

	#region EventRace

	public void enterEventRace(int index)
	{
		// Any index other than 0 to 3 leaves GV.mRaceType and mEventObj as they were.
		switch (index)
		{
		case 0:
			GV.mRaceType = raceType.DragRace;
			mEventObj = drag1Obj;
			break;
		case 1:
			GV.mRaceType = raceType.DragRace2;
			mEventObj = drag2Obj;
			break;
		case 2:
			GV.mRaceType = raceType.CityRace;
			mEventObj = cityObj;
			break;
		case 3:
			GV.mRaceType = raceType.DragRace3;
			mEventObj = drag3Obj;
			break;
		}
		setEventRace();
	}

	public void enterEventRacePVP(int index)
	{
		// Uses the city set for PVPCity and the first drag set for any other race type, so
		// GV.mRaceType has to be set beforehand.
		if (GV.mRaceType == raceType.PVPCity)
		{
			mEventObj = cityObj;
		}
		else
		{
			mEventObj = drag1Obj;
		}
		setEventRace();
	}

	void setEventRace()
	{
		mEventObj.SetActive(true);
		mEventRace = mEventObj.GetComponent<EventRace>();
		mGameState = GAMESTATE.EVENTRACE;
	}

	public void sendEventRaceMessage(int a0)
	{
		// 0 sets up the track; any other value finishes the race objects.
		if (a0 == 0)
		{
			mEventRace.InitTrackSetting();
		}
		else
		{
			mEventRace.raceObjectFinish();
		}
	}

	public void sendEventRaceMessagePVP(int a0)
	{
		if (a0 == 0)
		{
			// Both times are cleared before setup so that RaceTimeRecord treats both cars as not
			// yet finished.
			pvpMCar = 0f;
			pvpACar = 0f;
			raceTime = 0f;
			mEventRace.InitTrackSetting();
		}
		else
		{
			mEventRace.raceObjectFinish();
		}
	}

	public void exitEventRace()
	{
		mEventObj.SetActive(false);
		mEventObj = null;
		mEventRace = null;
		mGameState = GAMESTATE.TRAININGRACE;
	}

	public void skipReady()
	{
		mEventRace._camArr.skipReady();
	}

	public void Race2_FinishRace()
	{
		mEventRace.RaceFinish();
		gameUi.ExitEventRace();
	}

	public void startTimeCheck()
	{
		raceTime = 0f;
		bTimeCheck = true;
	}

	public void stopTimeCheck()
	{
		bTimeCheck = false;
	}

	public void RaceTimeRecord(bool bMyCar)
	{
		// A time of 0 means not yet finished, so each car's time is taken once and mPVPFinish
		// counts each car once; a repeated call is ignored.
		if (bMyCar)
		{
			if (pvpMCar != 0f)
				return;
			pvpMCar = raceTime;
		}
		else
		{
			if (pvpACar != 0f)
				return;
			pvpACar = raceTime;
		}
		mPVPFinish++;
	}

	public bool competitionRace()
	{
		// Returns false until the player's car has a time. Rank 1 goes to the player when the
		// rival has no time or the player's time is not greater (a tie counts as a win); e.g. 31.2
		// against 30.8 gives rank 2.
		if (pvpMCar == 0f)
			return false;
		if (pvpACar == 0f || pvpMCar <= pvpACar)
		{
			pvpRank = 1;
		}
		else
		{
			pvpRank = 2;
		}
		return true;
	}

	public void EvtBoostEffect(bool b, float x)
	{
		boostEffect(mEventRace.mCarPos, b);
	}

	public void OtherEvtBoostEffect(bool b)
	{
		boostEffect(mEventRace.aCarPos, b);
	}

	public void TouchEvtBoostEffect(bool b)
	{
		boostEffect(mEventRace.mCarPos, b);
	}

	void boostEffect(GameObject carPos, bool b)
	{
		Transform[] boosts = carPos.GetComponentInChildren<CarType>().boosts;
		for (int i = 0; i < boosts.Length; i++)
		{
			// Each boost point gets its "Boost" effect the first time, placed at the point's
			// origin, and reuses it afterwards; b turns every one on or off.
			Transform fx = boosts[i].Find("Boost");
			if (fx == null)
			{
				GameObject obj = Instantiate(Resources.Load("Prefabs/Effect/Boost", typeof(GameObject)) as GameObject);
				obj.name = "Boost";
				fx = obj.transform;
				fx.parent = boosts[i];
				fx.localPosition = Vector3.zero;
				fx.localScale = Vector3.one;
				fx.localEulerAngles = Vector3.zero;
			}
			fx.gameObject.SetActive(b);
		}
	}

	#endregion

	#region Achievement

	public void increaseAchievement(int mType, int a1)
	{
		// Each call adds exactly 1 to the matching achievements.
		increaseSubAchieve(mType, 1, true);
	}

	public void increaseNutsAchievement(int mType, decimal nuts)
	{
		increaseSubAchieve(mType, (double)nuts, true);
	}

	public void increaseOtherAchievement(int mType, int mCarId)
	{
		// This variant keeps the larger of the stored count and the value instead of adding to it.
		increaseSubAchieve(mType, mCarId, false);
	}

	void increaseSubAchieve(int mType, double value, bool bAdd)
	{
		// For each unrewarded slot whose table row has this mission type: add or raise the count,
		// mark it changed, and reward it once the count reaches the target.
		List<subAchieveInfo> listSub = myRes.instance.mRes.mAchieve.listSub;
		for (int i = 0; i < listSub.Count; i++)
		{
			subAchieveInfo info = listSub[i];
			if (info.breward)
				continue;
			AchieveStorage.Item item = AchieveStorage.Get(info.currentid);
			if (item.Mission_Type != mType)
				continue;
			if (bAdd)
			{
				info.mCount += value;
			}
			else if (value > info.mCount)
			{
				info.mCount = value;
			}
			info.bChange = true;
			if (info.mCount >= info.mTarget)
			{
				setAchieveReward(info, item);
			}
			listSub[i] = info;
		}
		checkMissionNotices();
	}

	void setAchieveReward(subAchieveInfo info, AchieveStorage.Item item)
	{
		info.breward = true;
		info.bChange = true;
		// Achievements are revealed only on Android and iPhone, using each store's own id; on
		// other platforms only the flags change.
		if (Application.platform == RuntimePlatform.Android)
		{
			MonoSingleton<AccountManager>.instance.plusAchieveRevealing(item.ID_Google);
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			MonoSingleton<AccountManager>.instance.plusAchieveRevealing(item.ID_Apple);
		}
	}

	public void missiongListCheck()
	{
		List<subAchieveInfo> listSub = myRes.instance.mRes.mAchieve.listSub;
		for (int i = 0; i < listSub.Count; i++)
		{
			subAchieveInfo info = listSub[i];
			// Rewards slots that already reached their target without going through
			// increaseSubAchieve.
			if (info.breward || info.mCount < info.mTarget)
				continue;
			setAchieveReward(info, AchieveStorage.Get(info.currentid));
			listSub[i] = info;
		}
	}

	public void checkMissionNotices()
	{
		foreach (subAchieveInfo info in myRes.instance.mRes.mAchieve.listSub)
		{
			// Notifies the UI once, at the first slot that is rewarded but not completed.
			if (info.breward && !info.bComplete)
			{
				gameUi.missionNoticCheck();
				return;
			}
		}
	}

	public void checkItemTime(bool b)
	{
		long[] lastItemTime = myAccount.instance.account.mInfo.lastItemTime;
		for (int i = 0; i < lastItemTime.Length; i++)
		{
			// 0 means the item was never bought or has already expired.
			if (lastItemTime[i] == 0L)
			{
				GV.buyedItem[i] = 0f;
				continue;
			}
			TimeSpan cTime = MonoSingleton<AccountManager>.instance.converterTimeStamp(lastItemTime[i]) - UnbiasedTime.Instance.Now();
			// The timer is cleared when its end time has passed or lies more than an hour ahead;
			// otherwise the bonus is that shop row's Item_Stat as a fraction, and b also marks the
			// item as active in the UI.
			if (cTime.TotalSeconds <= 0 || cTime.TotalSeconds > 3600)
			{
				lastItemTime[i] = 0L;
				GV.buyedItem[i] = 0f;
			}
			else
			{
				GV.buyedItem[i] = (float)shopStorage.Get(6000 + i).Item_Stat * 0.01f;
				if (b)
					gameUi.setItemClear(i);
			}
		}
	}

	#endregion

	#region Sound

	public AudioSource getAudioSource
	{
		get
		{
			return raceSound;
		}
	}

	public void ChangeSoundPosition(Transform tr, bool bRace)
	{
		// bRace chooses which source moves under tr, placed at its origin.
		AudioSource source = bRace ? raceSound : pitSound;
		source.transform.parent = tr;
		source.transform.localPosition = Vector3.zero;
	}

	public void raceSoundStart(int a0)
	{
		raceSound.Play();
	}

	public void raceSoundStop()
	{
		raceSound.Stop();
	}

	public void pauseRaceSound()
	{
		raceSound.Pause();
		pitSound.Pause();
	}

	public void resumeRaceSound()
	{
		raceSound.UnPause();
		pitSound.UnPause();
	}

	public void pitSoundStart()
	{
		pitSound.Play();
	}

	public void pitSoundStop()
	{
		pitSound.Stop();
	}

	#endregion

	#region UI

	public void ChangeUILocalization(Transform mTr, int ind)
	{
		// The integer itself is the localization key, e.g. 12 looks up "12".
		mTr.GetComponent<UILabel>().text = Localization.Get(ind.ToString());
	}

	public void ChangeObjectStatus(GameObject obj, bool b)
	{
		// SetActive is called only when the state actually changes.
		if (obj.activeSelf != b)
			obj.SetActive(b);
	}

	#endregion
}

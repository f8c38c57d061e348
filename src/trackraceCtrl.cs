/*
 * Drives the track-race panel: a grid of trackraceItem cells, each covering five consecutive track
 * ids from 1000 up, a row of 21 progress dots indexed by (track - 1000) / 5, difficulty icons, and
 * a gauge rating the current car against the selected track. Awake, or setTrackSlot on first use,
 * wires the buttons and grid cells. setSelect, fed by item clicks, tracks the highlighted id in
 * selectRace and selectOldRace and updates the Next and Skip buttons. The buy* methods open a
 * confirmation child and temporarily replace GameManager.OnBack, restoring the saved handler 0.1 s
 * after it fires. resetStatus, OnPrestigeEnable and setTrackSlot together rebuild the grid after a
 * prestige.
 */
using System;
using UnityEngine;
using System.Numerics;
using Vector3 = UnityEngine.Vector3;

public class trackraceCtrl : MonoBehaviour 
{
	public GameObject trackValue;
	public GameObject tDifficult;
	public GameObject mGrid;
	public GameObject dots;

	GameObject NextBtn;

	GameObject skipBtn;

	/// <summary>
	/// The five difficulty icons, children 0-4 of tDifficult; setSelect hides them all and
	/// changeFillAmount turns one of indices 1-4 back on.
	/// </summary>
	GameObject[] trackDiff;
	UISprite trackFill;
	UILabel lbtrackFill;
	UILabel lbTime;
	GameObject clearObj;
	GameObject nextObj;
	GameObject sp;

	/// <summary>
	/// When false, the next setTrackSlot call fully resets every grid cell and the dots instead of
	/// only reselecting the current track.
	/// </summary>
	bool bSetItem = true;

	/// <summary>
	/// Set by resetStatus so that the next OnPrestigeEnable schedules resetTrackStatus exactly
	/// once.
	/// </summary>
	bool bPrestiage = false;

	/// <summary>
	/// Deactivating every direct child means the buy panels and event window start hidden when the
	/// panel is shown again; setTrackSlot reactivates child 5.
	/// </summary>
	void OnDisable()
	{
		for(int mCt = transform.childCount, i = 0; i < mCt; i++) 
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	void OnNext()
	{
		// selectRace is "0" after a previous OnNext, so repeated clicks do nothing until setSelect
		// stores a new id.
		if(selectRace.Equals("0")) return;

		GV.gRaceTrackID = int.Parse(selectRace);
		selectRace = "0";

		MonoSingleton<GameManager>.instance.raceSoundStop();
		MonoSingleton<GameManager>.instance.gameUi.NextTrack();

		NextBtn.SetActive(false);

		// OnBack is fired at most once and then cleared, so a handler installed by the buy*
		// methods cannot run twice from here.
		if(MonoSingleton<GameManager>.instance.OnBack != null)
		{
			MonoSingleton<GameManager>.instance.OnBack();
			MonoSingleton<GameManager>.instance.OnBack = null;
		}
		MonoSingleton<AccountManager>.instance.firebaseLogEvent("officalRace", "race", GV.gRaceTrackID);
	}

	void OnSkip()
	{
		// The button stays disabled while the skip window is open; the callback hides it on a
		// confirmed skip or re-enables it otherwise.
		skipBtn.GetComponent<UIButton>().isEnabled = false;
		MonoSingleton<GameManager>.instance.gameUi.OnSkipWindow((b1) =>
		{
			if(b1)
			{
				skipBtn.SetActive(false);
			} else {
				skipBtn.GetComponent<UIButton>().isEnabled = true;
			}
		}, selectRace);
	}

	void Awake()
	{
		// setTrackSlot calls Awake directly when NextBtn is unset, so this guard keeps the button
		// delegates and grid wiring from being added twice.
		if(NextBtn != null) return;

		NextBtn = transform.GetChild(5).Find("BTN_Next").gameObject;
		// NGUI resolves these delegates by method name, so renaming OnNext or OnSkip breaks the
		// buttons without a compile error.
		NextBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnNext"));

		skipBtn = transform.GetChild(5).Find("BTN_Skip").gameObject;
		skipBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnSkip"));

		int mCount = mGrid.transform.childCount;
		for(int i = 0; i < mCount; i++)
		{
			trackraceItem item = mGrid.transform.GetChild(i).GetComponent<trackraceItem>();
			if(item == null)
				item = mGrid.transform.GetChild(i).gameObject.AddComponent<trackraceItem>();

			// setSlot names the cell and its five items by track id (slot 2 gets 1010-1014) and
			// routes their clicks to setSelect.
			item.setSlot(i, this.gameObject);
		}

		if(trackDiff == null)
		{
			trackDiff = new GameObject[5];
			for(int i = 0; i < 5; i++)
			{
				trackDiff[i] = tDifficult.transform.GetChild(i).gameObject;
			}
		}

		if(clearObj == null)
		{
			clearObj = this.transform.GetChild(5).Find("Track_Status").Find("Track_Clear").gameObject;

			nextObj = this.transform.GetChild(5).Find("Track_Status").Find("Track_Next").gameObject;
			trackFill = nextObj.transform.Find("Gage").Find("Up").GetComponent<UISprite>();
			lbtrackFill = nextObj.transform.Find("Gage").Find("Label_2").GetComponent<UILabel>();
		}

		// Clearing selectOldRace makes setSelect treat the current track as a fresh selection
		// rather than just refreshing the gauge.
		selectOldRace = null;
		selectRace = myAccount.instance.account.mInfo.currentTrack.ToString();
		setSelect(selectRace);

		// Dot index is the five-track group: currentTrack 1012 gives (1012 - 1000) / 5 = 2, so dot
		// 2 gets its marker (child 2) and dots 1 and 3 lose theirs.
		int sValue = myAccount.instance.account.mInfo.currentTrack - 1000;
		sValue /= 5;
		if(sValue == 0)
		{
			dots.transform.GetChild(sValue).GetChild(2).gameObject.SetActive(true);
		} else if(sValue == 20) {
			if(!myAccount.instance.account.bTrackClear) {
				dots.transform.GetChild(sValue - 1).GetChild(2).gameObject.SetActive(false);
				dots.transform.GetChild(sValue).GetChild(2).gameObject.SetActive(true);
			} else {
				dots.transform.GetChild(sValue - 1).GetChild(2).gameObject.SetActive(false);
				dots.transform.GetChild(sValue).GetChild(2).gameObject.SetActive(false);
			}
		} else {
			dots.transform.GetChild(sValue - 1).GetChild(2).gameObject.SetActive(false);
			dots.transform.GetChild(sValue).GetChild(2).gameObject.SetActive(true);
			dots.transform.GetChild(sValue + 1).GetChild(2).gameObject.SetActive(false);
		}
	}

	public bool setItemStatus 
	{
		get {return bSetItem; }
		set { bSetItem = value; }
	}

	/// <summary>
	/// Refreshes the grid when the panel is shown: a full rebuild after resetStatus, otherwise just
	/// reselecting the current track, then centres the scroll view on the current group.
	/// </summary>
	public void setTrackSlot()
	{
		if(NextBtn == null)
		{
			Awake();
		}

		if(!bSetItem)
		{
			int mCount = mGrid.transform.childCount;
			for(int i = 0; i < mCount; i++)
			{
				trackraceItem item = mGrid.transform.GetChild(i).GetComponent<trackraceItem>();
				item.ResetTrackRaceItem(i);
			}
			bSetItem = true;

			if(trackDiff == null)
			{
				trackDiff = new GameObject[5];
				for(int i = 0; i < 5; i++)
				{
					trackDiff[i] = tDifficult.transform.GetChild(i).gameObject;
				}
			}

			selectOldRace = null;
			selectRace = myAccount.instance.account.mInfo.currentTrack.ToString();
			setSelect(selectRace);

			int sValue = myAccount.instance.account.mInfo.currentTrack - 1000;
			sValue /= 5;
			if(sValue == 0)
			{
				dots.transform.GetChild(sValue).GetChild(2).gameObject.SetActive(true);
			} else if(sValue == 20) {
				if(!myAccount.instance.account.bTrackClear) {
					dots.transform.GetChild(sValue).GetChild(2).gameObject.SetActive(true);
				} else {
					dots.transform.GetChild(sValue).GetChild(2).gameObject.SetActive(false);
				}
			} else {
				dots.transform.GetChild(sValue - 1).GetChild(2).gameObject.SetActive(false);
				dots.transform.GetChild(sValue).GetChild(2).gameObject.SetActive(true);
			}
		} else {
			// selectOldRace is kept here, so if it already equals the current track setSelect only
			// recomputes the gauge.
			selectRace = myAccount.instance.account.mInfo.currentTrack.ToString();
			setSelect(selectRace);
		}

		transform.GetChild(5).gameObject.SetActive(true);

		if(sp == null)
		{
			sp = mGrid.transform.parent.gameObject;
		}

		// Invoked by name after 0.3 s, so centerOnSlot must keep its name and sp must be set
		// before the call runs.
		Invoke("centerOnSlot", 0.3f);
	}

	void centerOnSlot()
	{
		int sValue = myAccount.instance.account.mInfo.currentTrack;
		sValue -= 1000;
		sValue /= 5;

		var loc = sp.GetComponent<SpringPanel>().target;

		float xx = 0f;
		// Each group is 318.78 units wide; currentTrack 1012 gives group 2 and a target x of
		// -637.56, reached with spring strength 16.
		float stackX = (-318.78f * sValue);
		float distance = (loc.x - stackX);
		float thArea = -318.78f;

		SpringPanel.Begin(mGrid.transform.parent.gameObject, new Vector3(stackX, loc.y, loc.z), 16f);
	}

	/// <summary>
	/// Only matches a cell whose name equals id, and setSlot names cells by their group's first
	/// track (1000, 1005, ...), so id must be such a start id.
	/// </summary>
	public void setTrackColor(bool b, int id)
	{
		int count = mGrid.transform.childCount;
		for (int i = 0; i < count; i++) {
			Transform child = mGrid.transform.GetChild(i);
			if(child.name.Equals(id.ToString()))
			{
				if(b) {
					child.Find("Main_BG").GetComponent<UISprite>().color = new Color32(0x89, 0x01, 0x2f, 255);
				} else {
					child.Find("Main_BG").GetComponent<UISprite>().color = new Color32(0x2F, 0x2F, 0x2F, 255);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Child 4 holds the event window; it is initialised before being shown.
	/// </summary>
	public void setEventWin()
	{
		transform.GetChild(4).GetComponent<EventWinCtrl>().initWindow();
		transform.GetChild(4).gameObject.SetActive(true);
	}

	/// <summary>
	/// Only sets flags: the grid rebuild waits for setTrackSlot and the dot reset waits for
	/// OnPrestigeEnable.
	/// </summary>
	public void resetStatus()
	{
		bPrestiage = true;
		bSetItem = false;
	}

	public void resetTrackValue()
	{
		int mCount = mGrid.transform.childCount;
		for(int i = 0; i < mCount; i++)
		{
			trackraceItem item = mGrid.transform.GetChild(i).GetComponent<trackraceItem>();
			item.ResetTrackRewardItem(i);
		}
	}

	public void OnPrestigeEnable()
	{
		if(bPrestiage)
		{
			bPrestiage = false;
			Invoke("resetTrackStatus", 0.1f);
		}
	}

	/// <summary>
	/// buyBack is the caller's result callback; backCallback holds the GameManager.OnBack handler
	/// that was active before a buy panel took it over.
	/// </summary>
	Action<bool> buyBack;
	Action backCallback;
	/// <summary>
	/// Shows child 1 with the current car's icon, localized name (car id + 8000) and class; here
	/// the back action reports true to buyCallback.
	/// </summary>
	public void buyAction(Action<bool> buyCallback)
	{
		buyBack = buyCallback;

		GameObject dObj = transform.GetChild(1).gameObject;
		dObj.SetActive(true);

		Transform tr = dObj.transform.Find("Car_Info");
		tr.Find("icon_1").GetComponent<UISprite>().spriteName = myAccount.instance.account.mInfo.currentCarId.ToString();
		MonoSingleton<GameManager>.instance.ChangeUILocalization(tr.Find("Label_Name"), myAccount.instance.account.mInfo.currentCarId + 8000);
		tr.Find("Label_Class").GetComponent<UILabel>().text = myAccount.instance.account.mInfo.strClass;


		// setActionCallback restores the saved handler 0.1 s after the back action runs; since
		// callers like OnBack null GameManager.OnBack right after invoking it, the delay lets the
		// restore land after that null.
		backCallback = MonoSingleton<GameManager>.instance.OnBack;
		MonoSingleton<GameManager>.instance.OnBack = () =>
		{
			buyBack(true);
			Invoke("setActionCallback", 0.1f);
			gameObject.SetActive(false);
		};
	}

	/// <summary>
	/// Crew variant on child 2: icon named by cwId and name localized from cwId + 10000; back
	/// reports false, while onBuyCrew reports true.
	/// </summary>
	public void buyActionCrew(Action<bool> buyCallback, int cwId)
	{
		buyBack = buyCallback;

		GameObject dObj = transform.GetChild(2).gameObject;
		dObj.SetActive(true);

		Transform tr = dObj.transform.Find("Crew_Info");
		tr.Find("icon_1").GetComponent<UISprite>().spriteName = cwId.ToString();
		MonoSingleton<GameManager>.instance.ChangeUILocalization(tr.Find("Label_Name"), cwId + 10000);


		backCallback = MonoSingleton<GameManager>.instance.OnBack;
		MonoSingleton<GameManager>.instance.OnBack = () =>
		{
			buyBack(false);
			Invoke("setActionCallback", 0.1f);
			gameObject.SetActive(false);
		};
	}

	/// <summary>
	/// Class upgrade panel on child 3: shows the coin cost with thousands separators and the car's
	/// current class beside currentClassId + 1 converted to its class string; back reports false,
	/// OnUpgrade reports true.
	/// </summary>
	public void buyActionClass(Action<bool> buyCallback, double coins)
	{
		buyBack = buyCallback;

		GameObject dObj = transform.GetChild(3).gameObject;
		dObj.SetActive(true);

		dObj.transform.Find("Btn_Upgrade").Find("Label_Num").GetComponent<UILabel>().text = coins.ToString("N0");

		int carid = myAccount.instance.account.mInfo.currentCarId;

		Transform tr = dObj.transform.Find("Car_Before");
		tr.Find("icon_1").GetComponent<UISprite>().spriteName = carid.ToString();
		tr.Find("Label_Class").GetComponent<UILabel>().text = myAccount.instance.account.mInfo.strClass;

		int nClass = myAccount.instance.account.mInfo.currentClassId + 1;
		tr = dObj.transform.Find("Car_After");
		tr.Find("icon_1").GetComponent<UISprite>().spriteName = carid.ToString();
		tr.Find("Label_Class").GetComponent<UILabel>().text = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(nClass);


		backCallback = MonoSingleton<GameManager>.instance.OnBack;
		MonoSingleton<GameManager>.instance.OnBack = () =>
		{
			buyBack(false);
			Invoke("setActionCallback", 0.1f);
			gameObject.SetActive(false);
		};
	}

	/// <summary>
	/// Confirm path with the same steps as OnUpgrade: report true, schedule the OnBack restore,
	/// hide the panel.
	/// </summary>
	public void onBuyCrew()
	{
		buyBack(true);
		Invoke("setActionCallback", 0.1f);
		gameObject.SetActive(false);
	}

	void setActionCallback()
	{
		MonoSingleton<GameManager>.instance.OnBack = backCallback;
	}

	public void OnBuyFinish()
	{
		if(MonoSingleton<GameManager>.instance.OnBack != null)
		{
			MonoSingleton<GameManager>.instance.OnBack();
			MonoSingleton<GameManager>.instance.OnBack = null;
		}
	}

	/// <summary>
	/// Prestige reset: every one of the 21 dots loses both markers (children 0 and 2) except dot 0,
	/// and each cell refreshes both status and rewards.
	/// </summary>
	public void resetTrackStatus()
	{
		for(int i = 0; i < 21; i++)
		{
			dots.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
		}
		dots.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);

		for(int i = 0; i < 21; i++)
		{
			dots.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
		}
		dots.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);

		int c = mGrid.transform.childCount;
		for(int i = 0; i < c; i++)
		{
			trackraceItem item = mGrid.transform.GetChild(i).GetComponent<trackraceItem>();
			item.ResetTrackRaceItem(i, true);
		}
	}

	void FixedUpdate()
	{
	}

  System.TimeSpan sTime;
	bool bChk;
	/// <summary>
	/// Counts down to trackTime, a timestamp converted by AccountManager, measured against
	/// UnbiasedTime; 125 s left shows "02:05".
	/// </summary>
	void raceTimeCheck()
	{
		DateTime dateValue = MonoSingleton<AccountManager>.instance.converterTimeStamp(trackTime);
		sTime = (dateValue - UnbiasedTime.Instance.Now());

		// A past deadline, or one more than an hour away, counts as expired: trackTime is cleared
		// and Next returns to its normal, enabled state.
		if(sTime.TotalSeconds <= 0 || sTime.TotalSeconds > 3600)
		{
			trackTime = 0;
			NextBtn.transform.Find("Normal").gameObject.SetActive(true);
			NextBtn.transform.Find("Wait").gameObject.SetActive(false);
			NextBtn.GetComponent<UIButton>().isEnabled = true;

			bChk = true;
		} else {
			lbTime.text = string.Format("{0:00}:{1:00}", sTime.Minutes, sTime.Seconds);
		}
	}
	long trackTime = 0;
	int trackMode;

	/// <summary>
	/// Moves the selection marker (child 0) to the dot of idx's group, so "1013" lights dot 2;
	/// non-numeric input is ignored.
	/// </summary>
	public void changeValue(string idx)
	{
		int iValue = 0;
		if(!int.TryParse(idx, out iValue)) return;

		for(int i = 0; i < 21;i++)
		{
			dots.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
		}

		int tValue = myAccount.instance.account.mInfo.currentTrack;
		int Value = iValue - 1000;
		Value /= 5;
		if(Value == 0)
		{
			dots.transform.GetChild(Value).GetChild(0).gameObject.SetActive(true);
		} else if(Value == 20) {
			dots.transform.GetChild(Value).GetChild(0).gameObject.SetActive(true);
		} else {
			dots.transform.GetChild(Value).GetChild(0).gameObject.SetActive(true);
		}
	}

	public void OnBack()
	{
		if(MonoSingleton<GameManager>.instance.OnBack != null)
		{
			MonoSingleton<GameManager>.instance.OnBack();
			MonoSingleton<GameManager>.instance.OnBack = null;
		}
	}

	public void OnUpgrade()
	{
		buyBack(true);
		Invoke("setActionCallback", 0.1f);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Id string of the track picked by setSelect and launched by OnNext; "0" means nothing
	/// pending.
	/// </summary>
	string selectRace;
	/// <summary>
	/// Previously highlighted id; null or empty means there is no highlight to clear.
	/// </summary>
	string selectOldRace;
	/// <summary>
	/// Click handler for race items, which pass their id as a string, and for setTrackSlot;
	/// highlights the track and updates the gauge and the Next and Skip buttons.
	/// </summary>
	public void setSelect(string obj)
	{
		int iValue = 0;
		if(!int.TryParse(obj, out iValue)) return;

		for(int i = 0; i < trackDiff.Length; i++)
		{
			trackDiff[i].SetActive(false);
		}

		int trackUnit = iValue / 5;
		int trackIdx = iValue % 5;

		int mCount = mGrid.transform.childCount;

		// Reselecting the same track only refreshes the gauge; all icons were just hidden, so
		// changeFillAmount turns exactly one back on.
		if(obj == selectOldRace)
		{
			changeFillAmount(int.Parse(obj));
			return;
		}

		int tid = int.Parse(obj);

		iValue = tid - 1000;
		trackUnit = iValue / 5;
		trackIdx = iValue % 5;

		// Cell index is the five-track group, so id 1017 maps to cell 3; the cell returns false
		// when its AllClear overlay is up.
		Transform child = mGrid.transform.GetChild(trackUnit);
		bool bCheck = child.GetComponent<trackraceItem>().setSelect(obj);

		if(string.IsNullOrEmpty(selectOldRace))
		{
			selectOldRace = obj;

			// Next is shown only for tracks up to currentTrack, in editor and device builds alike.
			if(tid > myAccount.instance.account.mInfo.currentTrack)
			{
				if(Application.isEditor)
				{
					NextBtn.SetActive(false);
				} else {
					NextBtn.SetActive(false);
				}
			} else {
				NextBtn.SetActive(true);

				if(skipBtn.activeSelf) skipBtn.SetActive(false);
			}
		} else {
			iValue = int.Parse(selectOldRace) - 1000;
			trackUnit = iValue / 5;
			trackIdx = iValue % 5;

			// For an all-cleared group selectOldRace is left unchanged, so the old highlight
			// stays.
			if(bCheck)
			{
				Transform child2 = mGrid.transform.GetChild(trackUnit);
				child2.GetComponent<trackraceItem>().unSelect(selectOldRace);

				selectOldRace = obj;

				if(tid > myAccount.instance.account.mInfo.currentTrack)
				{
					if(Application.isEditor)
					{
						NextBtn.SetActive(false);
					} else {
						NextBtn.SetActive(false);
					}
				} else {
					NextBtn.SetActive(true);

					if(skipBtn.activeSelf)
						skipBtn.SetActive(false);
				}
			}
		}

		// A cleared group offers no gauge; with bTrackClear the status block is hidden too.
		if(!bCheck)
		{
			if(myAccount.instance.account.bTrackClear)
			{
				for(int i = 0; i < trackDiff.Length; i++)
				{
					trackDiff[i].SetActive(false);
				}
				nextObj.SetActive(false);
			}
			return;
		}

		if(!nextObj.activeSelf)
		{
			nextObj.SetActive(true);
		} 

		selectRace = obj;
		changeFillAmount(int.Parse(selectRace));

		// Before the first prestige Skip is left in whatever state it already had.
		if(myRes.instance.mRes.prestigeCount == 0)
		{
			return;
		}

		skipBtn.SetActive(false);

		int skipId = int.Parse(selectRace);
		// Skip appears only for the current track when its id is below rewardAdDollar; cost is
		// twice Rotation_Num (15 laps cost 30), and the button is enabled only if checkCoin
		// passes.
		if(skipId < myRes.instance.mRes.rewardAdDollar && skipId == myAccount.instance.account.mInfo.currentTrack)
		{
			int sValue = trackStorage.Get(skipId).Rotation_Num * 2;
			skipBtn.transform.Find("Coin").GetChild(0).GetComponent<UILabel>().text = sValue.ToString("N0");

			if(MonoSingleton<GameManager>.instance.gameUi.checkCoin(sValue))
			{
				skipBtn.GetComponent<UIButton>().isEnabled = true;
			} else {
				skipBtn.GetComponent<UIButton>().isEnabled = false;
			}

			skipBtn.SetActive(true);
		}
	}

	/// <summary>
	/// Rates the current car against track id: fr comes from Utility.ChangeFloat of the car value
	/// and Performance_All, then picks a difficulty icon (below 0.6 index 4, below 0.9 index 3,
	/// below 1.1 index 2, else index 1) and sets the gauge fill.
	/// </summary>
	void changeFillAmount(int id)
	{
		BigInteger v1 = MonoSingleton<GameManager>.instance.gameUi.getCarChangeValue(id, true);
		double v2 = trackStorage.Get(id).Performance_All;

		float fr = Utility.ChangeFloat(v1.ToString(), v2.ToString());
		if(fr < 0.6f)
		{
			trackDiff[4].SetActive(true);
			trackFill.fillAmount = fr;
		} else if(fr < 0.7f) {
			trackDiff[3].SetActive(true);
			trackFill.fillAmount = fr;
		} else if(fr < 0.9f) {
			trackDiff[3].SetActive(true);
			if(fr >= 1.0f) {
				trackFill.fillAmount = 1.0f;
			} else {
				trackFill.fillAmount = fr;
			}
		} else if(fr < 1.1f) {
			// From 0.9 upward the gauge is pinned full.
			trackDiff[2].SetActive(true);
			trackFill.fillAmount = 1.0f;
		} else {
			trackDiff[1].SetActive(true);
			trackFill.fillAmount = 1.0f;
		}

		// fr 0.85 becomes 85 after rounding and is shown as ChangeMoney("85") followed by %.
		decimal dr = (decimal)fr * new decimal(100);
		dr = Math.Round(dr, 0);
		lbtrackFill.text = string.Format("{0:#0}%", Utility.ChangeMoney(dr.ToString()));
	}

	public void unSetSelect()
	{
	}
}

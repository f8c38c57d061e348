/*
 * Runs a two-tab panel for picking the active crew and sponsor. A choice arrives as a numeric id
 * string through changeCrewValue or changeSponValue, which store it in mCrew or mSpon and set
 * which action buttons show. The button handlers then act on that stored id, write the result to
 * myAccount and OtherManger, and tell GameManager's track manager and UI to refresh. A sponsor is
 * either owned for good (mForeverSpon) or rented for coins until an expiry (currentSponId and
 * lastContractTime), with 5000 meaning none in both, and FixedUpdate counts the rental down and
 * clears it. setInitStatus fetches the time label that FixedUpdate writes and binds the button
 * handlers.
 */
using UnityEngine;

using System.Numerics;

public class TeamChangeCtrl : MonoBehaviour
{
/// <summary>
/// Used by position: 0 crew tab, 1 sponsor tab, 2 back, 3 buy crew, 4 rent sponsor, 5 holds the
/// countdown label Label_Time, 6 use an owned crew.
/// </summary>
public GameObject []btns;
public MainWinCtrl _epicWin;
public GameObject crewTeam;
public GameObject sponTeam;
/// <summary>
/// One dot per sponsor: sponsor id minus 5001 is the child index, so 5001 to 5005 map to children 0
/// to 4; on each dot child 0 is the highlight and child 2 the in-use marker.
/// </summary>
public GameObject dots1;
/// <summary>
/// One dot per crew: crew id minus 2000 is the child index, covering 2000 to 2007, with the same
/// child 0 and child 2 roles as dots1.
/// </summary>
public GameObject dots2;
public GameObject labelUsed;
/// <summary>
/// Fetched once in setInitStatus; while it is null, that method still runs its first-time setup.
/// </summary>
private  UILabel lbTime;
public GameObject gage;
public UISprite spBar;
public UILabel lbBar;
public GameObject cashBtn;
public GameObject selectBtn;
public GameObject restoreBtn;
/// <summary>
/// Set by resetStatus; resetInitStatus consumes bpre1 to return to the crew tab, and OnSponser
/// consumes bpre2 to reset the sponsor panel, each only once per resetStatus.
/// </summary>
bool bpre1 = false;
bool bpre2 = false;
void Awake()
{

	
}

/// <summary>
/// Clears the in-use marker on every crew and sponsor dot, marks again only the current crew, and
/// arms both flags so the next resetInitStatus and OnSponser redo their one-time resets.
/// </summary>
public void resetStatus()
{
	for (int zz=0;zz < 8;zz++)
	{
		dots2.transform.GetChild (zz).GetChild (2).gameObject.SetActive (false);
	}
	for (int zz=0;zz < 5;zz++)
	{
		dots1.transform.GetChild (zz).GetChild (2).gameObject.SetActive (false);
	}
	int csid = myAccount.instance.account.mInfo.currentCrewId - 2000;
	if (csid == 0) {
		dots2.transform.GetChild (csid).GetChild (2).gameObject.SetActive (true);
	} else if (csid == 7) {
		dots2.transform.GetChild (csid - 1).GetChild (2).gameObject.SetActive (false);
	} else {
		dots2.transform.GetChild (csid).GetChild (2).gameObject.SetActive (true);
	}

	bpre1 = true;
	bpre2 = true;
}


void Start()
{
	// checkSponID gives a sponsor id; 5000 means none, so no dot is marked in that case.
	int cmid = MonoSingleton<GameManager>.instance.gameUi.checkSponID() - 5000;
	if (cmid == 0) {
	} else {
		dots1.transform.GetChild (cmid - 1).GetChild (2).gameObject.SetActive (true);
	}
}
/// <summary>
/// True while a sponsor rental is counting down; FixedUpdate returns at once otherwise.
/// </summary>
bool bTime = false;
/// <summary>
/// Expiry moment of the running rental, derived from the saved lastContractTime.
/// </summary>
System.DateTime sponTime;
System.TimeSpan cTime;

/// <summary>
/// Sponsor id last chosen through changeSponValue; it stays 0 until then, which makes the sponsor
/// handlers return early.
/// </summary>
int mSpon = 0;
/// <summary>
/// Holds the rental length in seconds only while OnContract computes the expiry, then goes back to
/// 0.
/// </summary>
int mSTime = 0;
/// <summary>
/// Crew id last chosen through changeCrewValue; 0 makes OnTeamChange return.
/// </summary>
int mCrew = 0;

public void setInitStatus()
{
	// The null check makes the binding run once; later calls only re-initialise the crew panel.
	// EventDelegate finds each handler by its method name, so renaming OnTeam, OnContract or the
	// others breaks the binding.
	if (lbTime == null)
	{
		lbTime = btns[5].transform.Find ("Label_Time").GetComponent<UILabel> ();

		btns [0].transform.GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "OnTeam"));
		btns [1].transform.GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "OnSponser"));
		btns [2].transform.GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "OnBack"));

		// Starts on the crew tab; the active tab's button is the disabled one.
		btns [0].transform.GetComponent<UIButton> ().isEnabled = false;
		btns [1].transform.GetComponent<UIButton> ().isEnabled = true;
		crewTeam.SetActive (true);
		sponTeam.SetActive (false);
		bTime = false;

		btns [3].transform.GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "OnTeamChange"));
		btns [4].transform.GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "OnContract"));
		btns [6].transform.GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "OnTeamSelect"));
		btns [4].SetActive (false);
		btns [3].SetActive (false);

		cashBtn.transform.GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "OnBuySponsor"));
		selectBtn.transform.GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "onSponsorSelect"));
		// The restore button uses the same purchase path as the cash button.
		restoreBtn.transform.GetComponent<UIButton> ().onClick.Add(new EventDelegate(this,"OnBuySponsor"));
		int csid = myAccount.instance.account.mInfo.currentCrewId - 2000;
		if (csid == 0) {
			dots2.transform.GetChild (csid).GetChild (2).gameObject.SetActive (true);
		} else if (csid == 7) {
			dots2.transform.GetChild (csid - 1).GetChild (2).gameObject.SetActive (false);
		} else {
			dots2.transform.GetChild (csid).GetChild (2).gameObject.SetActive (true);
		}
	}

	crewTeam.GetComponent<crewTeamCtrl>().setInitStatus();
}



/// <summary>
/// Buys the selected sponsor for good through the store; the product id is mgr.c followed by the
/// sponsor id, e.g. 5003 gives mgr.c5003.
/// </summary>
public void OnBuySponsor()
{
	if (mSpon == 0)
		return;
	string strItem = "mgr.c" + mSpon;
	// Hidden while the purchase is pending; a failed result shows it again.
	cashBtn.SetActive(false);
	MonoSingleton<AccountManager>.instance.googleCashSponsor(delegate (bool b){
	if(b)
	{			
	MonoSingleton<GameManager>.instance.gameUi.cashResult(true);
	// On success the sponsor joins the owned list and becomes the permanent one, and any rental
	// ends: the countdown stops and currentSponId and the expiry return to 5000 and 0.
	OtherManger.instance.other.mySponsor.Add(mSpon);
	bTime = false;
	btns[4].SetActive(false);
	btns[5].SetActive(false);
	MonoSingleton<GameManager>.instance.moneyCallback = null;
	OtherManger.instance.other.mForeverSpon = mSpon;
	myAccount.instance.account.mInfo.currentSponId = 5000;
	myAccount.instance.account.mInfo.lastContractTime = 0;
	sponTeam.GetComponent<sponTeamCtrl>().checkSponStatus();
	MonoSingleton<GameManager>.instance.mTrackMgr.changSpon();
	MonoSingleton<GameManager>.instance.gameUi.changeSpon();
	GV.changeUserFlag = true;
	int mids = mSpon - 5000;
		// All five in-use markers are cleared, then the chosen dot is set; e.g. 5005 gives mids 5
		// and marks child 4.
		for (int zz=0;zz < 5;zz++)
		{
			dots1.transform.GetChild (zz).GetChild (2).gameObject.SetActive (false);
		}
		if (mids == 1) {
			dots1.transform.GetChild (mids - 1).GetChild (2).gameObject.SetActive (true);
			dots1.transform.GetChild (mids).GetChild (2).gameObject.SetActive (false);
		} else if (mids == 5) {
			dots1.transform.GetChild (mids - 2).GetChild (2).gameObject.SetActive (false);
			dots1.transform.GetChild (mids - 1).GetChild (2).gameObject.SetActive (true);
		} else {
			dots1.transform.GetChild (mids - 2).GetChild (2).gameObject.SetActive (false);
			dots1.transform.GetChild (mids - 1).GetChild (2).gameObject.SetActive (true);
			dots1.transform.GetChild (mids).GetChild (2).gameObject.SetActive (false);
		}
	MonoSingleton<AccountManager>.instance._audio.playComplete();
	}
	else
	{
	MonoSingleton<GameManager>.instance.gameUi.cashResult(false);
	cashBtn.SetActive(true);
	
	}

}, strItem);
	
}

/// <summary>
/// Makes an already owned sponsor the permanent one without payment, with the same state changes as
/// a successful purchase except adding it to the owned list.
/// </summary>
public void onSponsorSelect()
{
	if (mSpon == 0)
		return;
	bTime = false;
	btns[4].SetActive(false);
	btns[5].SetActive(false);
	selectBtn.SetActive(false);
	MonoSingleton<GameManager>.instance.moneyCallback = null;
	OtherManger.instance.other.mForeverSpon = mSpon;
	myAccount.instance.account.mInfo.currentSponId = 5000;
	myAccount.instance.account.mInfo.lastContractTime = 0;
	sponTeam.GetComponent<sponTeamCtrl>().checkSponStatus();
	MonoSingleton<GameManager>.instance.mTrackMgr.changSpon();
	MonoSingleton<GameManager>.instance.gameUi.changeSpon();
	GV.changeUserFlag = true;
	for (int zz=0;zz < 5;zz++)
	{
		dots1.transform.GetChild (zz).GetChild (2).gameObject.SetActive (false);
	}
	int mid = mSpon - 5000;
	if (mid == 1) {
		dots1.transform.GetChild (mid - 1).GetChild (2).gameObject.SetActive (true);
		dots1.transform.GetChild (mid).GetChild (2).gameObject.SetActive (false);
	} else if (mid == 5) {
		dots1.transform.GetChild (mid - 2).GetChild (2).gameObject.SetActive (false);
		dots1.transform.GetChild (mid - 1).GetChild (2).gameObject.SetActive (true);
	} else {
		dots1.transform.GetChild (mid - 2).GetChild (2).gameObject.SetActive (false);
		dots1.transform.GetChild (mid - 1).GetChild (2).gameObject.SetActive (true);
		dots1.transform.GetChild (mid).GetChild (2).gameObject.SetActive (false);
	}
	MonoSingleton<AccountManager>.instance._audio.playComplete();
}

/// <summary>
/// Acts only once after resetStatus armed bpre1: returns to the crew tab and resets the crew panel.
/// </summary>
public void resetInitStatus()
{
	if (bpre1 == true)
	{
		bpre1 = false;
		OnTeam ();
		crewTeam.GetComponent<crewTeamCtrl> ().resetInitStatus ();
	}
}

public void setInit2Status()
{
	crewTeam.GetComponent<crewTeamCtrl>().set2InitStatus();
}

public void OnTeam()
{
	btns[0].transform.GetComponent<UIButton>().isEnabled = false;
	btns[1].transform.GetComponent<UIButton>().isEnabled = true;
	crewTeam.SetActive(true);
	sponTeam.SetActive(false);

}

/// <summary>
/// Refreshes the sponsor status on every switch, but runs the sponsor panel's reset only once after
/// resetStatus.
/// </summary>
public void OnSponser()
{
	btns[0].transform.GetComponent<UIButton>().isEnabled = true;
	btns[1].transform.GetComponent<UIButton>().isEnabled = false;
	crewTeam.SetActive(false);
	sponTeam.SetActive(true);
	sponTeam.GetComponent<sponTeamCtrl>().checkSponStatus();

	if (bpre2 == true)
	{
		bpre2 = false;
		sponTeam.GetComponent<sponTeamCtrl> ().reSetStatus ();
	}


}

public void OnBack()
{
	// GameManager.OnBack is a one-shot callback: it is invoked and then cleared, and nothing
	// happens when none is set.
	if(MonoSingleton<GameManager>.instance.OnBack != null)
	{
		MonoSingleton<GameManager>.instance.OnBack();
		MonoSingleton<GameManager>.instance.OnBack = null;
		return ;
	}
}


void FixedUpdate()
{
	if (bTime == false)
	{
		return ;
	}
	// UnbiasedTime gives the current time, the same source OnContract uses when it sets the
	// expiry.
	cTime = sponTime -  UnbiasedTime.Instance.Now();
	
	if (cTime.TotalSeconds <= 0)
	{
	// At or past expiry the rental ends: the sponsor's dot is unmarked, currentSponId and the
	// expiry go back to 5000 and 0, the rent button shows again and the track and UI are told.
	int mids = myAccount.instance.account.mInfo.currentSponId - 5000;

	dots1.transform.GetChild(mids - 1).GetChild(2).gameObject.SetActive(false);

	myAccount.instance.account.mInfo.currentSponId = 5000;
	
	myAccount.instance.account.mInfo.lastContractTime = 0;

	btns[4].SetActive(true);
	btns[5].SetActive(false);

	bTime =false;
	
	MonoSingleton<GameManager>.instance.mTrackMgr.changSpon();
	MonoSingleton<GameManager>.instance.gameUi.changeSpon();
	sponTeam.GetComponent<sponTeamCtrl>().checkSponStatus();
	}else
	{
		// Only hours and minutes are shown, as the seconds argument has no placeholder: 1 h 5 min
		// 30 s left shows 1:05. Hours is the span's hour component, so whole days are not counted
		// in it.
		lbTime.text = string.Format("{0:#0}:{1:00}",cTime.Hours ,cTime.Minutes ,cTime.Seconds);

	}	
}

/// <summary>
/// Switches to an owned crew. When mCrew is found in the crew list, the old crew is unmarked, the
/// found CrewInfo and its id become current, track and UI refresh, and the new crew is marked with
/// its upgrade gauge shown; the select button is hidden either way.
/// </summary>
public void OnTeamSelect()
{
	CrewInfo cInfo = myAccount.instance.account.mInfo.mCrewList.Find(obj => obj.crewID == mCrew);
	if (cInfo != null)
	{
		labelUsed.SetActive(true);
		int csid = myAccount.instance.account.mInfo.currentCrewId - 2000;
		if (csid == 0) {
			dots2.transform.GetChild (csid).GetChild (2).gameObject.SetActive (false);	
		} else if (csid == 7) {
			dots2.transform.GetChild (csid).GetChild (2).gameObject.SetActive (false);
		}  else {
			dots2.transform.GetChild (csid).GetChild (2).gameObject.SetActive (false);	
		}
		crewTeam.GetComponent<crewTeamCtrl>().setSelectStatus(myAccount.instance.account.mInfo.currentCrewId,false);
		myAccount.instance.account.mInfo.mCrewInfo = cInfo;
		
		myAccount.instance.account.mInfo.currentCrewId = cInfo.crewID;

		MonoSingleton<GameManager>.instance.mTrackMgr.changeCrew();
		MonoSingleton<GameManager>.instance.gameUi.changeCrew();
		MonoSingleton<GameManager>.instance.gameUi.changeCrewStorage();
		crewTeam.GetComponent<crewTeamCtrl>().setSelectStatus(mCrew,true);
		csid = mCrew - 2000;
		if (csid == 0) {
			dots2.transform.GetChild (csid).GetChild (2).gameObject.SetActive (true);	
		} else if (csid == 7) {
			dots2.transform.GetChild (csid - 1).GetChild (2).gameObject.SetActive (false);
		} else {
			dots2.transform.GetChild (csid).GetChild (2).gameObject.SetActive (true);	
		}

		MonoSingleton<AccountManager>.instance._audio.playComplete();
		float ff = changeCrewUpgradeValue(cInfo);
		spBar.fillAmount = ff;
		lbBar.text = string.Format("{0}%", Mathf.Round(ff * 100));
		if (gage.activeSelf != true)
		{
			gage.SetActive(true);
		}
	}
	btns[6].SetActive(false);
	MonoSingleton<GameManager>.instance.gameUi.btnCheckCrewExp();

}

/// <summary>
/// Rents the selected sponsor for coins. The price is Buy_Coin less the share from ability 4007,
/// rounded to two places, so Buy_Coin 100 with 0.1 costs 90. Nothing happens while GV.boostPress is
/// set or before a sponsor is chosen.
/// </summary>
public void OnContract()
{
	if (GV.boostPress == true)
		return;
	if (mSpon == 0)
		return;
	int buycoin = sponStorage.Get(mSpon).Buy_Coin;

	double tstcoin = (double)buycoin - ((double)buycoin * (double)MonoSingleton<GameManager>.instance.getEpicSet1Ability(4007,true));
	tstcoin = System.Math.Round(tstcoin, 2);

	MonoSingleton<GameManager>.instance.gameUi.OnUseCoin(delegate (bool b)
	{
		// A declined coin spend leaves all state untouched.
		if (!b)
		{
			return;
		}
		btns[4].SetActive(false);
		btns[5].SetActive(true);

		MonoSingleton<GameManager>.instance.moneyCallback = null;
		myAccount.instance.account.mInfo.currentSponId = mSpon;

		// A rental replaces any permanent sponsor, so mForeverSpon goes back to 5000.
		OtherManger.instance.other.mForeverSpon = 5000;
		mSTime = sponStorage.Get(mSpon).Contract_Period_Coin;

		sponTeam.GetComponent<sponTeamCtrl>().checkSponStatus();
		// In the editor the rental lasts 600 seconds instead of the stored period.
		if (Application.isEditor)
		{
		mSTime = 10 * 60;
		}

		// The expiry is saved as DateTime.ToBinary and sponTime is derived from that saved value,
		// not kept apart from it.
		myAccount.instance.account.mInfo.lastContractTime =
		(UnbiasedTime.Instance.Now().AddSeconds(mSTime)).ToBinary();

		mSTime = 0;

		sponTime = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.mInfo.lastContractTime);
		MonoSingleton<GameManager>.instance.mTrackMgr.changSpon();
		MonoSingleton<GameManager>.instance.gameUi.changeSpon();
		MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting(tstcoin);
		bTime = true;
		GV.changeUserFlag = true;
		int mids = mSpon - 5000;
		for (int zz=0;zz < 5;zz++)
		{
			dots1.transform.GetChild (zz).GetChild (2).gameObject.SetActive (false);
		}

		if (mids == 1) {
			dots1.transform.GetChild (mids - 1).GetChild (2).gameObject.SetActive (true);
			dots1.transform.GetChild (mids).GetChild (2).gameObject.SetActive (false);
		} else if (mids == 5) {
			dots1.transform.GetChild (mids - 2).GetChild (2).gameObject.SetActive (false);
			dots1.transform.GetChild (mids - 1).GetChild (2).gameObject.SetActive (true);
		} else {
			dots1.transform.GetChild (mids - 2).GetChild (2).gameObject.SetActive (false);
			dots1.transform.GetChild (mids - 1).GetChild (2).gameObject.SetActive (true);
			dots1.transform.GetChild (mids).GetChild (2).gameObject.SetActive (false);

		}
		MonoSingleton<AccountManager>.instance._audio.playComplete();
	}, 0);

}

/// <summary>
/// Buys the selected crew after a confirm popup. On confirm the price is deducted, the crew becomes
/// current, and a new CrewInfo for it is initialised and added to the owned list; on cancel the buy
/// button shows again. Both paths refresh the crew exp check and the buy price display.
/// </summary>
public void OnTeamChange()
{

	if (GV.boostPress == true)
		return;
	if ( mCrew == 0)
		return;

	MonoSingleton<GameManager>.instance.gameUi.buyCrewPopup(delegate (bool b){

		if (b == true)
		{
			crewStorage.Item cv = crewStorage.Get (mCrew);
			// Both table values go through ToString and BigInteger.Parse, so the product cannot
			// overflow; e.g. 5 times 1000 gives 5000 before the ability 4005 and 4150 reductions.
			BigInteger bBuy = BigInteger.Parse (cv.Buy_Dollar.ToString ());
			BigInteger bBuyX = BigInteger.Parse (cv.Buy_Dollar_X.ToString ());
			BigInteger bigBuy = bBuy * bBuyX;

			bigBuy = MonoSingleton<GameManager> .instance.getEpicMinusAbility (bigBuy, 4005);
			bigBuy =  MonoSingleton<GameManager>.instance.getMaterialMinusAbility4150(bigBuy,4150);

			MonoSingleton<GameManager>.instance.gameUi.minusBigExpCount(bigBuy);
			crewTeam.GetComponent<crewTeamCtrl>().setSelectStatus(myAccount.instance.account.mInfo.currentCrewId,false);
			int csid = myAccount.instance.account.mInfo.currentCrewId - 2000;
			if (csid == 0) {
				dots2.transform.GetChild (csid).GetChild (2).gameObject.SetActive (false);
			} else if (csid == 7) {
				dots2.transform.GetChild (csid).GetChild (2).gameObject.SetActive (false);
			} else {
				dots2.transform.GetChild (csid).GetChild (2).gameObject.SetActive (false);
			}
			myAccount.instance.account.mInfo.currentCrewId = mCrew;
			crewTeam.GetComponent<crewTeamCtrl>().setSelectStatus(myAccount.instance.account.mInfo.currentCrewId,true);

			csid = mCrew - 2000;
			if (csid == 0) {
				dots2.transform.GetChild (csid).GetChild (2).gameObject.SetActive (true);	
			} else if (csid == 7) {
				dots2.transform.GetChild (csid - 1).GetChild (2).gameObject.SetActive (false);
			} else {
				dots2.transform.GetChild (csid).GetChild (2).gameObject.SetActive (true);	
			}
			MonoSingleton<GameManager>.instance.moneyCallback = null;
			MonoSingleton<GameManager>.instance.increaseOtherAchievement(3,mCrew);
			CrewInfo tInfo = new CrewInfo();
			// mCrewInfo gets the new object before its id and init are set; being the same object,
			// it receives those changes too.
			myAccount.instance.account.mInfo.mCrewInfo = tInfo;
			tInfo.crewID = mCrew;
			tInfo.init();
			myAccount.instance.account.mInfo.mCrewList.Add(tInfo);
			setInit2Status();
			MonoSingleton<GameManager>.instance.mTrackMgr.changeCrew();
			MonoSingleton<GameManager>.instance.gameUi.changeCrew();
			MonoSingleton<GameManager>.instance.gameUi.changeCrewStorage();
			btns[3].SetActive(false);
			labelUsed.SetActive(true);
			MonoSingleton<AccountManager>.instance._audio.playComplete();
			float ff = changeCrewUpgradeValue(tInfo);
			spBar.fillAmount = ff;
			lbBar.text = string.Format("{0}%", Mathf.Round(ff * 100));
			if (gage.activeSelf != true)
			{
				gage.SetActive(true);
			}
		}
		else
		{
			btns[3].SetActive(true);
		}
		MonoSingleton<GameManager>.instance.gameUi.btnCheckCrewExp();
		MonoSingleton<GameManager>.instance.gameUi.changecrewbuyDollar();

	},mCrew);

}

/// <summary>
/// Sets the cash button's price text from one localisation key per sponsor id; any id outside 5001
/// to 5005 leaves the text null.
/// </summary>
void setSponPrice(int m)
{
	string sTmp = null;
	switch (m) {
	case 5001:
		sTmp = Localization.Get ("18506");
		break;
	case 5002:
		sTmp = Localization.Get ("18513");
		break;
	case 5003:
		sTmp = Localization.Get ("18514");
		break;
	case 5004:
		sTmp = Localization.Get ("18515");
		break;
	case 5005:
		sTmp = Localization.Get ("18508");
		break;
	}
	cashBtn.transform.Find ("Label_Cash_Num").GetComponent<UILabel> ().text =sTmp;
}

/// <summary>
/// Shows the cash button with its price when msp is not in the owned list, including when the list
/// is empty, and hides it when it is. changeSponValue then reads cashBtn.activeSelf as not owned.
/// </summary>
void checkCashButton(int msp)
{
	int mCount = OtherManger.instance.other.mySponsor.Count;

	if (mCount == 0) {
		if (cashBtn.activeSelf == false) {
			cashBtn.SetActive(true);
		}
		setSponPrice(msp);
		return;
	} else {
		bool bHave = false;
		for (int zz = 0; zz < mCount; zz++) {
			int mTmp = OtherManger.instance.other.mySponsor [zz];
			if (mTmp == msp) {
				bHave = true;
				break;
			}
		}
		if (bHave == true) {

			if (cashBtn.activeSelf == true) {
				cashBtn.SetActive(false);
			}
		} else {
			if (cashBtn.activeSelf == false) {
				cashBtn.SetActive(true);
			}
			setSponPrice(msp);
			return;
		}
	}
}

/// <summary>
/// Handles picking a sponsor by id string; a non-numeric string changes nothing. After the
/// highlight and cash button, the permanent sponsor itself shows no action buttons and is marked in
/// use, an unowned one goes to sponcheck for rental, and an owned one that is not permanent shows
/// the select button.
/// </summary>
public void changeSponValue(string str)
{
	int lbnum;
	if (int.TryParse (str, out lbnum) == false) {

		return;
	}

	mSpon = lbnum;
	MonoSingleton<GameManager>.instance.moneyCallback = null;
	int mid = mSpon - 5000;
	// Only the dots next to the new one lose their highlight here, whereas changeCrewValue clears
	// all eight first; e.g. 5003 turns children 1 and 3 off and child 2 on.
	if (mid == 1) {
		dots1.transform.GetChild (mid - 1).GetChild (0).gameObject.SetActive (true);
		dots1.transform.GetChild (mid).GetChild (0).gameObject.SetActive (false);
	} else if (mid == 5) {
		dots1.transform.GetChild (mid - 2).GetChild (0).gameObject.SetActive (false);
		dots1.transform.GetChild (mid - 1).GetChild (0).gameObject.SetActive (true);
	} else {
		dots1.transform.GetChild (mid - 2).GetChild (0).gameObject.SetActive (false);
		dots1.transform.GetChild (mid - 1).GetChild (0).gameObject.SetActive (true);
		dots1.transform.GetChild (mid).GetChild (0).gameObject.SetActive (false);
	}

	checkCashButton(mSpon);
	if (OtherManger.instance.other.mForeverSpon != 5000) {
		if (OtherManger.instance.other.mForeverSpon == mSpon) {
			if (selectBtn.activeSelf == true) {
				selectBtn.SetActive(false);
			}
			btns[4].SetActive(false);
			btns[5].SetActive(false);
			dots1.transform.GetChild (mid - 1).GetChild (2).gameObject.SetActive (true);
		} else {
			if (cashBtn.activeSelf == true) {
				if(selectBtn.activeSelf == true)
				{
					selectBtn.SetActive(false);
				}
				sponcheck(mSpon);
			} else {
				if(selectBtn.activeSelf != true)
				{
				selectBtn.SetActive(true);
				}
				if(btns[4].activeSelf == true)
				{
					btns[4].SetActive(false);
				}
				if(btns[5].activeSelf == true)
				{
					btns[5].SetActive(false);
				}
			}
		}
	}  else 
	{
		if (cashBtn.activeSelf == true) {
			sponcheck(mSpon);
			if(selectBtn.activeSelf == true)
			{
				selectBtn.SetActive(false);
			}
		} else {
			if(selectBtn.activeSelf != true)
			{
				selectBtn.SetActive(true);
			}
			if(btns[4].activeSelf == true)
			{
				btns[4].SetActive(false);
			}
			if(btns[5].activeSelf == true)
			{
				btns[5].SetActive(false);
			}
		}
	}

}

/// <summary>
/// Sets the rental buttons for an unowned sponsor. While a rental runs, the rented sponsor shows
/// the countdown, starting it from the saved expiry if it is not yet running, and any other sponsor
/// shows neither button. With no rental, the rent button shows the discounted price and is enabled
/// only when checkCoin allows it.
/// </summary>
void sponcheck(int mspon)
{
	int mid = mspon - 5000;
	if (myAccount.instance.account.mInfo.currentSponId != 5000)
	{

		if (myAccount.instance.account.mInfo.currentSponId == mSpon)
		{
			btns[4].SetActive(false);
			btns[5].SetActive(true);

			if (bTime == false)
			{

			bTime = true;
			sponTime = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.mInfo.lastContractTime); 
			
			}	
			dots1.transform.GetChild (mid - 1).GetChild (2).gameObject.SetActive (true);
		}else{
			btns[5].SetActive(false);
			btns[4].SetActive(false);
		}
	}else{
		int buycoin = sponStorage.Get(mSpon).Buy_Coin;

		double tstcoin = (double)buycoin - ((double)buycoin * (double)MonoSingleton<GameManager>.instance.getEpicSet1Ability(4007,true));
		tstcoin = System.Math.Round(tstcoin, 2);


		int sballtime = sponStorage.Get(mSpon).Contract_Period_Coin;
		bool bColor = false;
		if (btns[4].activeSelf == false)
		{
			btns[4].SetActive(true);
		}

		btns[4].transform.Find("Label_Num").GetComponent<UILabel>().text = Utility.FormatPriceValuedouble(tstcoin);
		btns[4].transform.GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkCoin(tstcoin);
		// The period is shown as hours:minutes, e.g. 5400 seconds gives 1:30; under an hour the ##
		// format prints nothing for zero, so 1800 gives :30.
		btns[4].transform.Find("Label").GetComponent<UILabel>().text = string.Format("{0:##}:{1:00}", Mathf.Floor(sballtime / 3600f), Mathf.Floor((sballtime % 3600f) / 60f));
		btns[5].SetActive(false);
	}
}

/// <summary>
/// Upgrade progress as a fraction: the five part levels summed over the five limits from
/// crewStorage. Levels totalling 10 against limits totalling 50 give 0.2, shown as 20%.
/// </summary>
float changeCrewUpgradeValue(CrewInfo mC)
{
	int cmax = 0;
	cmax = mC.chiefLv + mC.driverLv + mC.tireLv + mC.jackLv + mC.gasLv;
	crewStorage.Item cStorage = crewStorage.Get (mC.crewID);
	int cTmax = cStorage.Chief_Up_Limint + cStorage.Gas_Up_Limint + cStorage.Jack_Up_Limint + cStorage.Driver_Up_Limint + cStorage.Tire_Up_Limint;
	float fff = ((float)cmax / (float)cTmax);
	return fff;
}

/// <summary>
/// Handles picking a crew by id string; non-numeric input changes nothing. After the highlight, an
/// owned crew shows its gauge and the select button unless it is already current; an unowned crew
/// gets the buy button only when it follows the last owned entry, otherwise no button.
/// </summary>
public void changeCrewValue(string str)
{
	int lbnum;
	if (int.TryParse (str, out lbnum) == false) {
		
		return;
	}
	mCrew = lbnum;
	
	for (int zz=0;zz < 8;zz++)
	{
		dots2.transform.GetChild (zz).GetChild (0).gameObject.SetActive (false);
	}

	MonoSingleton<GameManager>.instance.moneyCallback = null;
	int mid = mCrew - 2000;
	if (mid == 0) {
		dots2.transform.GetChild (mid).GetChild (0).gameObject.SetActive (true);
	} else if (mid == 7) {
		dots2.transform.GetChild (mid).GetChild (0).gameObject.SetActive (true);
	} else {
		dots2.transform.GetChild (mid).GetChild (0).gameObject.SetActive (true);
	}

	if (mCrew == myAccount.instance.account.mInfo.currentCrewId)
	{
		dots2.transform.GetChild(mid).GetChild(2).gameObject.SetActive(true);
	}
	CrewInfo cInfo = myAccount.instance.account.mInfo.mCrewList.Find(obj => obj.crewID == mCrew);
	if (cInfo == null)
	{
		labelUsed.SetActive(false);

		int cCount = myAccount.instance.account.mInfo.mCrewList.Count;
		cInfo = myAccount.instance.account.mInfo.mCrewList[cCount - 1];
		// Only the crew right after the last entry of the owned list can be bought; with 2003
		// last, only 2004 shows a price.
		if (cInfo.crewID + 1 == mCrew)
		{
			
			crewStorage.Item cv = crewStorage.Get (mCrew);
			BigInteger bBuy = BigInteger.Parse (cv.Buy_Dollar.ToString ());
			BigInteger bBuyX = BigInteger.Parse (cv.Buy_Dollar_X.ToString ());
			BigInteger bigBuy = bBuy * bBuyX;

			bigBuy = MonoSingleton<GameManager> .instance.getEpicMinusAbility (bigBuy, 4005);
			bigBuy =  MonoSingleton<GameManager>.instance.getMaterialMinusAbility4150(bigBuy,4150);
		
			// The same refresh runs now and is stored on GameManager.moneyCallback, so the
			// button's enabled state and colour can follow later balance changes; changeSponValue,
			// changeCrewValue and the purchase and rental handlers set it back to null.
			bool bColor = false;

			// 콜백 등록
			MonoSingleton<GameManager>.instance.moneyCallback = delegate() {
				if (btns [3].activeSelf == false) {
					btns [3].SetActive (true);
				}
				bColor = MonoSingleton<GameManager>.instance.gameUi.checkBigExp (bigBuy);
				btns [3].transform.Find ("Label_Num").GetComponent<UILabel> ().text = Utility.ChangeMoney(bigBuy.ToString());
				btns [3].transform.GetComponent<UIButton> ().isEnabled = bColor; 
				crewTeam.GetComponent<crewTeamCtrl> ().setColorStatus (mCrew, bColor);
			};

			if (btns [3].activeSelf == false) {
				btns [3].SetActive (true);
			}
			bColor = MonoSingleton<GameManager>.instance.gameUi.checkBigExp (bigBuy);
			btns [3].transform.Find ("Label_Num").GetComponent<UILabel> ().text = Utility.ChangeMoney(bigBuy.ToString());
			btns [3].transform.GetComponent<UIButton> ().isEnabled = bColor; 
			crewTeam.GetComponent<crewTeamCtrl> ().setColorStatus (mCrew, bColor);

			btns[6].SetActive(false);
			gage.SetActive(false);


		}
		else{
			btns[3].SetActive(false);

			btns[6].SetActive(false);
			gage.SetActive(false);
			return;
		}
	}
	else{
		int dd = mCrew - myAccount.instance.account.mInfo.currentCrewId;
		if (dd == 0)
		{
			btns[3].SetActive(false);
			btns[6].SetActive(false);
			labelUsed.SetActive(true);
		}else{
			btns[3].SetActive(false);
			btns[6].SetActive(true);
			labelUsed.SetActive(false);
		}
		float ff = changeCrewUpgradeValue(cInfo);
		spBar.fillAmount = ff;
		lbBar.text = string.Format("{0}%", Mathf.Round(ff * 100));
		if (gage.activeSelf != true)
		{
			gage.SetActive(true);
		}
		return ;	
	}
	
}

}

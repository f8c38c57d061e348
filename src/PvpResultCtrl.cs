/*
 * Shows the result screen after a PVP race. OnResult sets the fee display for city or drag races
 * and adds the winner's reward. writeRaceTime fills in names, flags, portraits and finish times.
 * startSecondAnim then runs a loop that animates the five entry slots and moves the fee and reward
 * counters until EndAnim stops it and writes the final values. OnResult must run before the loop
 * or EndAnim, because it caches the fee labels and sets the counter step and starting values that
 * both of them read.
 */
using UnityEngine;
using System.Collections;

public class pvpResultCtrl : MonoBehaviour
{
	public GameObject refBadge;
	public GameObject refThropy;

	public UILabel lbReward;

	public UITexture meTex;
	public UITexture foeTex;

	public UILabel lbmeName,lbfoeName;
	public UILabel lbmeTime,lbfoeTime;

	public GameObject meWin;
	public GameObject foeWin;

	public GameObject meEntry;
	public GameObject foeEntry;

	public GameObject[] entryMove;

	public UISprite meFlag;
	public UISprite foeFlag;

	/// <summary>
	/// Set by OnResult: the fee each player paid, the pot made of both fees, and the step that
	/// ResourceCounting moves the counters by on each tick.
	/// </summary>
	private int mEntryFee;
	private int mEntryTotal;
	private int entryDelta;

	private Animation _anim;

	private int animCount;

	/// <summary>
	/// During the loop, dnCnt counts the reward label up from 0 and upCnt counts the fee labels
	/// down from mEntryFee.
	/// </summary>
	private int dnCnt,upCnt;

	private UILabel lbMeEntryNum;
	private UILabel lbFoeEntryNum;

	int mCallCnt;

	public void OnResult(pvpraceStatus.Item mItem,int rank)
	{
		// Resets the first five slots, so entryMove needs at least five entries. Each slot is
		// activated and both children of its two child groups are hidden, leaving SubAnimStart to
		// choose which ones to show.
		for(int i=0;i<5;++i)
		{
			if(!entryMove[i].activeSelf)
				entryMove[i].SetActive(true);

			MonoSingleton<GameManager>.instance.ChangeObjectStatus(entryMove[i].transform.GetChild(0).GetChild(0).gameObject,false);
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(entryMove[i].transform.GetChild(0).GetChild(1).gameObject,false);
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(entryMove[i].transform.GetChild(1).GetChild(0).gameObject,false);
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(entryMove[i].transform.GetChild(1).GetChild(1).gameObject,false);
		}

		// The two fee labels are looked up once and cached here, and ResourceCounting and EndAnim
		// write to them afterwards.
		if(lbMeEntryNum == null)
		{
			lbMeEntryNum = meEntry.transform.Find("Label_Num").GetComponent<UILabel>();
			lbFoeEntryNum = foeEntry.transform.Find("Label_Num").GetComponent<UILabel>();
		}

		switch(GV.mRaceType)
		{
		case raceType.PVPCity:
		{
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(refBadge,true);
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(refThropy,false);

			MonoSingleton<GameManager>.instance.ChangeObjectStatus(meEntry.transform.Find("Ref_Trophy").gameObject,false);
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(meEntry.transform.Find("Ref_Badge").gameObject,true);

			MonoSingleton<GameManager>.instance.ChangeObjectStatus(foeEntry.transform.Find("Ref_Trophy").gameObject,false);
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(foeEntry.transform.Find("Ref_Badge").gameObject,true);

			lbMeEntryNum.text = mItem.EntryFee_City.ToString("N0");
			lbFoeEntryNum.text = mItem.EntryFee_City.ToString("N0");

			// Only a first place adds the pot of both fees to the badge count; any other rank adds
			// nothing here.
			if(rank == 1){
				PVPmgr.instance.pvp.mBadgeCount += mItem.EntryFee_City * 2;
			}

			mEntryFee = mItem.EntryFee_City;
			mEntryTotal = mItem.EntryFee_City * 2;

			// Example: a fee of 15 gives a step of 1 and a fee of 50 gives 5, so the floor of 1
			// keeps small city fees moving.
			if( mEntryFee < 20){
				entryDelta = 1;
			}else{
				entryDelta = mEntryFee/10;
			}

		}
			break;

		case raceType.PVPDrag:
		{
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(refBadge,false);
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(refThropy,true);

			MonoSingleton<GameManager>.instance.ChangeObjectStatus(meEntry.transform.Find("Ref_Trophy").gameObject,true);
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(meEntry.transform.Find("Ref_Badge").gameObject,false);

			MonoSingleton<GameManager>.instance.ChangeObjectStatus(foeEntry.transform.Find("Ref_Trophy").gameObject,true);
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(foeEntry.transform.Find("Ref_Badge").gameObject,false);

			lbMeEntryNum.text = mItem.EntryFee_Drag.ToString("N0");
			lbFoeEntryNum.text = mItem.EntryFee_Drag.ToString("N0");

			if(rank == 1){
				GV.bigCube += (mItem.EntryFee_Drag * 2);
			}

			mEntryFee = mItem.EntryFee_Drag;
			mEntryTotal = mItem.EntryFee_Drag * 2;

			// The default class is recomputed from the cube total on every drag result, whether or
			// not the race was won.
			GV.gDefaultCalss = carStorage.checkCubeClass(GV.bigCube);
			// There is no floor here: a drag fee below 10 gives a step of 0, so the counters stay
			// where they are.
			entryDelta = mEntryFee/10;
		}
			break;
		}

		animCount = 0;
		dnCnt = 0;
		upCnt = mEntryFee;
		
		lbReward.text = string.Format("{0}",dnCnt);
	}

	public void writeRaceTime()
	{
		lbmeName.text = PVPmgr.instance.pvp.userNick;
		string str = MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.getPVPACarStatus.userNick;
		lbfoeName.text = str;

		str = MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.getPVPACarStatus.userFlag;
		foeFlag.spriteName = str;

		meFlag.spriteName = PVPmgr.instance.pvp.userFlag;

		meTex.mainTexture = MonoSingleton<AccountManager>.instance.getMyTexture;

		// A negative image index means the foe has its own picture; otherwise the index selects
		// one of GameManager's aiProfile textures.
		if(MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.getPVPACarStatus.userImageIndex < 0)
			foeTex.mainTexture = MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.getPVPACarStatus.userImage;
		else
			foeTex.mainTexture = MonoSingleton<GameManager>.instance.aiProfile[MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.getPVPACarStatus.userImageIndex];

		// The time in seconds is split into minutes and the remainder, so 75.5 is shown as
		// 01:15.500.
		lbmeTime.text = string.Format("{0:00}:{1:00.000}", Mathf.Floor(MonoSingleton<GameManager>.instance.pvpMCar/60f) , MonoSingleton<GameManager>.instance.pvpMCar%60f);

		// A foe time under one second counts as not yet known, so the label stays blank and
		// WaitACarTime fills it in later.
		if(MonoSingleton<GameManager>.instance.pvpACar < 1.0f)
		{
			lbfoeTime.text = string.Empty;
			StartCoroutine("WaitACarTime");
		}else{
			lbfoeTime.text = string.Format("{0:00}:{1:00.000}", Mathf.Floor(MonoSingleton<GameManager>.instance.pvpACar/60f) , MonoSingleton<GameManager>.instance.pvpACar%60f);			
		}
	}

	void OnEnable()
	{
	}

	void ResourceCounting()
	{
		upCnt-= entryDelta;
		
		if( upCnt <= 0 )
		{
			upCnt = entryDelta * 7;
		}
		
		lbFoeEntryNum.text = upCnt.ToString();
		lbMeEntryNum.text = upCnt.ToString();

		dnCnt+= (entryDelta * 2);

		// The counters wrap instead of stopping, so the figures keep cycling while the animation
		// runs. For a fee of 50 (step 5, pot 100), the reward shows 10, 20 and so on to 90, then
		// 100 is clamped back to 30. Meanwhile the fee labels drop 45, 40 and so on to 5, then 0
		// resets them to 35.
		if( dnCnt >= mEntryTotal )
		{
			dnCnt = mEntryTotal - (entryDelta * 2 *7);
			lbReward.text = string.Format("{0}",dnCnt);
		}else{
			lbReward.text = string.Format("{0}",dnCnt);

		}
	}

	IEnumerator SubAnimStart()
	{
		// For city races child 1 of each group is shown and for drag races child 0; any other race
		// type leaves all four children hidden.
		for(int i=0;i<5;++i)
		{
			if(GV.mRaceType == raceType.PVPCity)
			{
				MonoSingleton<GameManager>.instance.ChangeObjectStatus(entryMove[i].transform.GetChild(0).GetChild(0).gameObject,false);
				MonoSingleton<GameManager>.instance.ChangeObjectStatus(entryMove[i].transform.GetChild(0).GetChild(1).gameObject,true);
				MonoSingleton<GameManager>.instance.ChangeObjectStatus(entryMove[i].transform.GetChild(1).GetChild(0).gameObject,false);
				MonoSingleton<GameManager>.instance.ChangeObjectStatus(entryMove[i].transform.GetChild(1).GetChild(1).gameObject,true);
			}else
			if(GV.mRaceType == raceType.PVPDrag)
			{
				MonoSingleton<GameManager>.instance.ChangeObjectStatus(entryMove[i].transform.GetChild(0).GetChild(0).gameObject,true);
				MonoSingleton<GameManager>.instance.ChangeObjectStatus(entryMove[i].transform.GetChild(0).GetChild(1).gameObject,false);
				MonoSingleton<GameManager>.instance.ChangeObjectStatus(entryMove[i].transform.GetChild(1).GetChild(0).gameObject,true);
				MonoSingleton<GameManager>.instance.ChangeObjectStatus(entryMove[i].transform.GetChild(1).GetChild(1).gameObject,false);
			}
		}

		animCount = 0;
		
		var sec = new WaitForSeconds(0.111f);
		
		int p = 0;
		
		// Runs until EndAnim stops it. Every 0.111 s the next of the five slots (0 to 4, wrapping)
		// plays EntryFee_Move, a sound plays and ResourceCounting advances the labels.
		while(true)
		{
			_anim = entryMove[p].GetComponent<Animation>();
			_anim.Play("EntryFee_Move");

			MonoSingleton<AccountManager>.instance._audio.OnThrophy();

			ResourceCounting();

			yield return sec;
			p++;
			animCount++;
			
			if(p == 5)
				p = 0;
		}
	}

	public void startSecondAnim()
	{
		StartCoroutine("SubAnimStart");
	}

	public void EndAnim()
	{
		// Both coroutines are stopped by the same string names they were started with, and
		// stopping one that is not running has no effect.
		StopCoroutine("SubAnimStart");
		StopCoroutine("WaitACarTime");

		for(int i=0;i<5;++i)
		{
			Animation anim = entryMove[i].GetComponent<Animation>();
			if(anim.isPlaying)
				anim.Stop();

			entryMove[i].SetActive(false);
		}

		// The final values replace whatever the counting loop last showed: the fee labels go to 0
		// and the reward shows the full pot.
		lbFoeEntryNum.text = "0";
		lbMeEntryNum.text = "0";
		lbReward.text = string.Format("{0}",mEntryTotal);
	}

	IEnumerator WaitACarTime()
	{
		var sec = new WaitForSeconds(0.1f);

		// Checks every 0.1 s until the foe time reaches one second, then writes it once and ends.
		while(true)
		{
			yield return sec;
			if(MonoSingleton<GameManager>.instance.pvpACar < 1.0f)
				continue;

			lbfoeTime.text = string.Format("{0:00}:{1:00.000}", Mathf.Floor(MonoSingleton<GameManager>.instance.pvpACar/60f) , MonoSingleton<GameManager>.instance.pvpACar%60f);			

			break;
		}
	}
	public void NextSubAnim()
	{
	}
}

/*
 * Keeps the player's currency counters (experience, dollars, evolution cubes, badges) in the
 * shared GV and PVPmgr state and rewrites the matching NGUI labels whenever a value changes. It
 * also works out per-lap income: car part levels and crew levels give a base, which is then scaled
 * by track, sponsor, ability, purchased-item and trophy bonuses; the bonus, pit-stop and ad
 * rewards are multiples of that result. The gift button draws a random reward, hides itself and
 * reappears after a delay. A shared loading-animation coroutine wraps cloud save and load, the PvP
 * reload and the training-track reset, running each caller's callback once the clip has played.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using System;
using Vector3 = UnityEngine.Vector3;

public partial class GameUI : MonoBehaviour
{
	private readonly int eventTimeInterval = 600;
	private float plusBoost = 1.0f;
	private float plusTime = 1.0f;
	private float plusAuto = 1.0f;
	private List<GameObject> mListPartcle = new List<GameObject>();
	/// <summary>
	/// Set by the touch and bonus handlers before spreadEffect reads it, so the counting animation
	/// uses whichever amount was stored last.
	/// </summary>
	private BigInteger mBonusExp;
	private int mPressCnt = 10;
	private int mAdCount;
	private int mBonusCount = 0;
	private int mBonusCoin = 0;
	private BigInteger mBonusDollar;
	private BigInteger bigTempDollar;
	private int evtRank;
	private int evtMyRank;
	public bool eventPitStop;
	private DateTime[] adTime;
	private TimeSpan cTime;
	private UILabel[] lbItems;
	private int mPos = 0;
	private bool bFinish;
	private bool btrackWin;
	private bool bAIFinish;
	private bool bLastLap;
	public GameObject VictoryStand;
	private bool isCounting = false;
	private BigInteger carbuyDollar;
	private BigInteger crewbuyDollar;

	private int mRaceInfoChk = 0;
	private UISprite durabilityGage;

	// UI
	public GameObject[] mainBTN;
	public MainWinCtrl _mainWinCtrl;
	public GameObject popWin;
	public GameObject trackWin;
	public GameObject loadingWin;
	public GameObject rightBtn;
	public GameObject leftBtn;
	public GameObject eventBtn;
	public GameObject pitcrewBtn;
	public GameObject infoTrack;
	public GameObject infoRaceTrack;
	public GameObject infoEvtTrack;
	public GameObject boostBtn;
	private GameObject mainWin;
	private GameObject[] noticsBTN;
	public GameObject trackNotics;

	public UISprite spTrackValue;

	public UILabel lbBadge;
	public UILabel lbEvo;
	public UILabel lbExp;
	public UILabel lbDollar;
	public UILabel lbCoin;
	public UILabel lbCube;
	public UILabel lbTrackCount;
	public UILabel lbLapTime;
	public UILabel lbPitTime;
	public UILabel lbRank;
	public UILabel lbCrowd;
	public UILabel lbValue;
	public GameObject pitInLabel;
	public GameObject pitOutLabel;
	public GameObject labLabel;
	public GameObject officalLap;
	public GameObject dollarLap;
	public GameObject finalLap;
	public UISprite trackSP;
	public UISprite carSp;
	public UISprite crewSp;
	public UISprite sponSp;
	public UILabel carlb;
	public UILabel crewlb;
	public UIButton camBtn;
	public GameObject raceResult;
	public GameObject FlagGreen;
	public GameObject Signal;
	public GameObject RaceResultSucc;
	public GameObject upRank;
	public UILabel evtLabel;
	public GameObject citymap;
	public GameObject cityM;
	public GameObject cityA;
	public GameObject dragmap;
	public GameObject dargM;
	public GameObject dragA;
	public GameObject raceCarInfo;
	public GameObject bonusPop;
	public GameObject cutScene;
	public GameObject expSpread;
	public UnityStandardAssets.ImageEffects.ColorCorrectionCurves mCurves;
	public GameObject pvpObj;
	public GameObject chatWin;
	public GameObject chatBtn;
	public GameObject tapjoyBtn;
	private pvpmgr _pvpmgr;

	int mBikeCount = 0;
	bool bAniChk = false;

	private double trackAudience;
	/// <summary>
	/// The track, car and crew stat rows that every income formula here reads; they must be
	/// assigned before any of those methods run, or the first member access throws.
	/// </summary>
	private trackStorage.Item _trackItem;
	private carStorage.Item _carItem;
	private crewStorage.Item _crewItem;
	private float matPlus;
	private decimal totalAudienceDollar;
	private System.Action tempCallback;
	private bool bPress;
	private GameObject teamNotices;
	private int initCnt;
	private bool bChk;
	private bool bLab;
	private float timeLab;
	private int pvpEntryFee;

	/// <summary>
	/// A nonzero exp wins and strBig is ignored. Only when exp is 0 is strBig parsed, so calling
	/// with neither argument passes null to BigInteger.Parse, which throws. The amount goes into
	/// both the current and the total counter.
	/// </summary>
	public void plusBigExpCount (string strBig = null, ulong exp = 0)
	{
		if (exp != 0) {
			GV.bigExp += exp;
			GV.bigTotalExp += exp;
		} else {
			BigInteger ret3 = BigInteger.Parse (strBig);
			GV.bigExp += ret3;
			GV.bigTotalExp += ret3;
		}

		lbExp.text = Utility.ChangeMoney (GV.bigExp.ToString ());

        btnCheckNoticsExp();
	}

	/// <summary>
	/// Same as the string overload but with no parsing; the current and total counters both grow by
	/// mBig.
	/// </summary>
	public void plusBigExpCount (BigInteger mBig)
	{
		GV.bigExp = GV.bigExp + mBig;
		lbExp.text = Utility.ChangeMoney (GV.bigExp.ToString ());
		GV.bigTotalExp += mBig;
        btnCheckNoticsExp();
	}

	/// <summary>
	/// Only the current value is reduced; the total counter is left as it is. The result is clamped
	/// at zero, so 100 minus 250 shows 0.
	/// </summary>
	public void minusBigExpCount (string strBig = null, ulong exp = 0)
	{
		if (exp != 0) {
			GV.bigExp -= exp;
		} else {
			BigInteger ret3 = BigInteger.Parse (strBig);
			GV.bigExp -= ret3;
		}

		if (GV.bigExp < 0) {
			GV.bigExp = 0;
		}

		lbExp.text = Utility.ChangeMoney (GV.bigExp.ToString ());
	}

	/// <summary>
	/// Clamps at zero like the string overload, e.g. 40 minus 90 leaves 0.
	/// </summary>
	public void minusBigExpCount (BigInteger mBig)
	{
		GV.bigExp = GV.bigExp - mBig;
		if (GV.bigExp < 0) {
			GV.bigExp = 0;
		}
		lbExp.text = Utility.ChangeMoney (GV.bigExp.ToString ());
	}

	/// <summary>
	/// Same precedence as plusBigExpCount: a nonzero dollar is used, otherwise strBig is parsed and
	/// must not be null.
	/// </summary>
	public void plusBigDollarCount (string strBig = null, ulong dollar = 0)
	{
		if (dollar != 0) {
			GV.bigDollar += dollar;
			GV.bigTotalDollar += dollar;
		} else {
			BigInteger ret3 = BigInteger.Parse (strBig);
			GV.bigDollar += ret3;
			GV.bigTotalDollar += ret3;
		}

		lbDollar.text = Utility.ChangeMoney (GV.bigDollar.ToString ());
	}

	/// <summary>
	/// Adds to the current and total dollars, then runs the dollar notice check.
	/// </summary>
	public void plusBigDollarCount (BigInteger mBig)
	{
		GV.bigDollar = GV.bigDollar + mBig;
		GV.bigTotalDollar += mBig;
		lbDollar.text = Utility.ChangeMoney (GV.bigDollar.ToString ());

        btnCheckNoticsDollar();
	}

	/// <summary>
	/// Clamps at zero and leaves the total dollar counter unchanged.
	/// </summary>
	public void minusBigDollarCount (string strBig = null, ulong dollar = 0)
	{
		if (dollar != 0) {
			GV.bigDollar -= dollar;
		} else {
			BigInteger ret3 = BigInteger.Parse (strBig);
			GV.bigDollar -= ret3;
		}

		if (GV.bigDollar < 0) {
			GV.bigDollar = 0;
		}

		lbDollar.text = Utility.ChangeMoney (GV.bigDollar.ToString ());
	}

	public void minusBigDollarCount (BigInteger mBig)
	{
		GV.bigDollar = GV.bigDollar - mBig;
		if (GV.bigDollar < 0) {
			GV.bigDollar = 0;
		}

		lbDollar.text = Utility.ChangeMoney (GV.bigDollar.ToString ());
	}

	/// <summary>
	/// Rewrites both labels from the current GV values without changing them.
	/// </summary>
	public void InitResource ()
	{
		lbDollar.text = Utility.ChangeMoney (GV.bigDollar.ToString ());
		lbExp.text = Utility.ChangeMoney (GV.bigExp.ToString ());
	}

	/// <summary>
	/// Sums the ten car parts from engine through body. For each part the income is level times
	/// Income_Dollar_Percent plus that part's base income, e.g. level 3, percent 2, base 10 gives
	/// 16.
	/// </summary>
	public decimal checkCarExp ()
	{
		decimal mIncome = (decimal)_carItem.Engine_Income_Dollar;
		decimal Expo = (decimal)_carItem.Income_Dollar_Percent;
		decimal count = 0;
		int temLV;
		decimal costExpa = 0;

		temLV = myAccount.instance.account.mInfo.mCarInfo.engineLv;
		costExpa = (decimal)temLV * Expo + mIncome;
		count = count + costExpa;

		temLV = myAccount.instance.account.mInfo.mCarInfo.R_IntakeLv;
		mIncome = (decimal)_carItem.R_Intake_Income_Dollar;
		costExpa = (decimal)temLV * Expo + mIncome;
		count = count + costExpa;

		temLV = myAccount.instance.account.mInfo.mCarInfo.B_IntakeLv;
		mIncome = (decimal)_carItem.B_Intake_Income_Dollar;
		costExpa = (decimal)temLV * Expo + mIncome;
		count = count + costExpa;

		temLV = myAccount.instance.account.mInfo.mCarInfo.RollLv;
		mIncome = (decimal)_carItem.Roll_Income_Dollar;
		costExpa = (decimal)temLV * Expo + mIncome;
		count = count + costExpa;

		temLV = myAccount.instance.account.mInfo.mCarInfo.RoofLv;
		mIncome = (decimal)_carItem.Roof_Income_Dollar;
		costExpa = (decimal)temLV * Expo + mIncome;
		count = count + costExpa;

		temLV = myAccount.instance.account.mInfo.mCarInfo.TireLv;
		mIncome = (decimal)_carItem.Tire_Income_Dollar;
		costExpa = (decimal)temLV * Expo + mIncome;
		count = count + costExpa;

		temLV = myAccount.instance.account.mInfo.mCarInfo.SpoilerLv;
		mIncome = (decimal)_carItem.Spoiler_Income_Dollar;
		costExpa = (decimal)temLV * Expo + mIncome;
		count = count + costExpa;

		temLV = myAccount.instance.account.mInfo.mCarInfo.GearLv;
		mIncome = (decimal)_carItem.Gear_Income_Dollar;
		costExpa = (decimal)temLV * Expo + mIncome;
		count = count + costExpa;

		temLV = myAccount.instance.account.mInfo.mCarInfo.BoostLv;
		mIncome = (decimal)_carItem.Boost_Income_Dollar;
		costExpa = (decimal)temLV * Expo + mIncome;
		count = count + costExpa;

		temLV = myAccount.instance.account.mInfo.mCarInfo.BodyLv;
		mIncome = (decimal)_carItem.Body_Income_Dollar;
		costExpa = (decimal)temLV * Expo + mIncome;
		count = count + costExpa;

		// Decimal Math.Round with no mode uses banker's rounding: 2.5 becomes 2 and 3.5 becomes 4.
		// The rounded value has no fractional digits, so callers can parse its string as a
		// BigInteger.
		count = Math.Round (count, 0);

		return count;
	}

	/// <summary>
	/// Sums the five crew roles. Each role is percent times level plus its base income, then raised
	/// by the epic set ability 4050 used as a fraction. Example: percent 1, level 4, base 6 gives
	/// 10, and an ability of 0.2 raises it to 12.
	/// </summary>
	public decimal checkCrewExp ()
	{
		int temLV = myAccount.instance.account.mInfo.mCrewInfo.chiefLv;
		decimal Expo = 0;
		decimal count = 0;
		decimal temp = 0;
		decimal mCrew = (decimal)_crewItem.Chief_Income_Dollar;
		decimal mIncBase = (decimal)_crewItem.Income_Dollar_Percent;

		Expo = (((decimal)mIncBase * ( decimal)temLV)) + mCrew;

		temp = Expo + Expo * (decimal)MonoSingleton<GameManager>.instance.getEpicSet2Ability (4050, true);

		count = temp;

		temLV = myAccount.instance.account.mInfo.mCrewInfo.driverLv;
		mCrew = (decimal)_crewItem.Driver_Income_Dollar;

		Expo = (((decimal)mIncBase * ( decimal)temLV)) + mCrew;
		temp = Expo + Expo * (decimal)(MonoSingleton<GameManager>.instance.getEpicSet2Ability (4050, true));

		count += temp;

		temLV = myAccount.instance.account.mInfo.mCrewInfo.jackLv;
		mCrew = (decimal)_crewItem.Jack_Income_Dollar;

		Expo = (((decimal)mIncBase * ( decimal)temLV)) + mCrew;

		temp = Expo + Expo * (decimal)(MonoSingleton<GameManager>.instance.getEpicSet2Ability (4050, true));

		count += temp;

		temLV = myAccount.instance.account.mInfo.mCrewInfo.gasLv;
		mCrew = (decimal)_crewItem.Gas_Income_Dollar;

		Expo = (((decimal)mIncBase * ( decimal)temLV) + mCrew);
		temp = Expo + Expo * (decimal)(MonoSingleton<GameManager>.instance.getEpicSet2Ability (4050, true));

		count += temp;

		temLV = myAccount.instance.account.mInfo.mCrewInfo.tireLv;
		mCrew = (decimal)_crewItem.Tire_Income_Dollar;

		Expo = (((decimal)mIncBase * ( decimal)temLV) + mCrew);
		temp = Expo + Expo * (decimal)(MonoSingleton<GameManager>.instance.getEpicSet2Ability (4050, true));

		count += temp;

		count = Math.Round (count, 0);

		return count;
	}
		
	/// <summary>
	/// Builds the lap dollar base from crew plus car income, applies the sponsor multiplier, and
	/// then scales the track's LapExpBig by the result read as a percentage.
	/// </summary>
	BigInteger raceLapBonusBig ()
	{
		decimal mEvoCube = 0;

		BigInteger mLapExpLv = _trackItem.LapExpBig;
		decimal count = 0;
		decimal expLvCount = 0;
		decimal costExp = 0;

		count = checkCrewExp();
		costExp = checkCarExp ();

		expLvCount = count + costExp;
		expLvCount = Math.Round (expLvCount, 0);
		// The rounded decimal is turned into a BigInteger through its string form, because the
		// later steps use BigInteger arithmetic.
		BigInteger tmpDollar = BigInteger.Parse (expLvCount.ToString ());

		int adID = MonoSingleton<GameManager>.instance.gameUi.checkSponID ();
		// Sponsor id 5000 skips the sponsor step. Any other sponsor's dollar stat plus material
		// ability 4105 is truncated to hundredths, e.g. 1.25 becomes 125 and the base is
		// multiplied by 125/100.
		if (adID != 5000) {
			float mAdInt = sponStorage.Get (adID).C_Stat_Add_Dollar + MonoSingleton<GameManager>.instance.getMaterialAbility (4105);
			int mTempAdInt = (int)(mAdInt * 100);
			tmpDollar = (tmpDollar * (BigInteger)mTempAdInt) / (BigInteger)100;
		}

		// tmpDollar/100 is integer division, so only whole hundreds count. With LapExpBig 1000 and
		// tmpDollar 250 this gives 1000 + 1000*2 = 3000, and any tmpDollar below 100 leaves just
		// LapExpBig.
		tmpDollar = mLapExpLv + mLapExpLv * (tmpDollar / (BigInteger)100);

		return tmpDollar;
	}

	/// <summary>
	/// Each bonus compounds on the value produced by the step before it: epic set ability 4000,
	/// then material ability 4100, then the purchased item, then trophies.
	/// </summary>
	public BigInteger totalLabDollarBig ()
	{
		BigInteger temp = raceLapBonusBig ();
		temp += getPercentage (temp, MonoSingleton<GameManager> .instance.getEpicSet1Ability (4000, true), true);

		temp += getPercentage (temp, MonoSingleton<GameManager>.instance.getMaterialAbility (4100), true);

		// The purchased item multiplier is truncated to a whole percent, e.g. 0.5 gives 50 and
		// adds half of the running value.
		if (GV.buyedItem [1] != 0) {
			int mAttackPercent = (int)(GV.buyedItem [1] * 100);
			temp += ((temp * (BigInteger)mAttackPercent) / (BigInteger)100); 
		}

		BigInteger talbped = new BigInteger(PVPmgr.instance.pvp.accomulateThropy);


		BigInteger wp2=temp ;
		// Accumulated trophies act as a percent bonus: 2000 with 15 trophies gives 2000 + 300 =
		// 2300.
		wp2 = ( wp2  ) + ( wp2 * talbped / (BigInteger)100) ;
		return wp2;
	}

	/// <summary>
	/// A pit stop pays five lap dollar amounts.
	/// </summary>
	public BigInteger totalPitStopBig ()
	{
		BigInteger temp = totalLabDollarBig ();
		temp *= (BigInteger)5;
		return temp;
	}

	/// <summary>
	/// Returns only the rounded crew plus car base, without the sponsor, track or bonus scaling
	/// used by raceLapBonusBig.
	/// </summary>
	public BigInteger getLapExp ()
	{
		decimal count = 0;
		decimal expLvCount = 0;
		decimal costExp = 0;
		count = checkCrewExp ();
		costExp = checkCarExp ();

		expLvCount = count + costExp;
		expLvCount = Math.Round (expLvCount, 0);
		BigInteger tmpDollar = BigInteger.Parse (expLvCount.ToString ());
		return tmpDollar;
	}

	public void plusEvoCubeCount (int m)
	{
		PVPmgr.instance.pvp.mEvoCubeCount += m;
		lbEvo.text = "";
		lbEvo.text = string.Format ("{0}", PVPmgr.instance.pvp.mEvoCubeCount);
	}

	/// <summary>
	/// If m is larger than the current count the result is set to 0 rather than going negative,
	/// e.g. 3 minus 5 gives 0.
	/// </summary>
	public void minusEvoCubeCount (int m)
	{
		int temp = PVPmgr.instance.pvp.mEvoCubeCount;

		temp -= m;

		if (temp < 0) {
			PVPmgr.instance.pvp.mEvoCubeCount = 0;
		} else {
			PVPmgr.instance.pvp.mEvoCubeCount -= m;
		}

		lbEvo.text = "";
		lbEvo.text = string.Format ("{0}", PVPmgr.instance.pvp.mEvoCubeCount);
	}

	public void plusBagdeCount (int m)
	{
		PVPmgr.instance.pvp.mBadgeCount += m;
		lbBadge.text = "";
		lbBadge.text = string.Format ("{0}", PVPmgr.instance.pvp.mBadgeCount);
	}

	/// <summary>
	/// Clamps at zero the same way as minusEvoCubeCount.
	/// </summary>
	public void minusBagdeCount (int m)
	{
		int temp = PVPmgr.instance.pvp.mBadgeCount;

		temp -= m;

		if (temp < 0) {
			PVPmgr.instance.pvp.mBadgeCount = 0;
		} else {
			PVPmgr.instance.pvp.mBadgeCount -= m;
		}

		lbBadge.text = "";
		lbBadge.text = string.Format ("{0}", PVPmgr.instance.pvp.mBadgeCount);
	}

	/// <summary>
	/// The full amount is committed to GV first and only the label is animated, so the stored value
	/// is correct even if the coroutine is stopped. The label steps from the old value by exp/100
	/// every 0.02 seconds.
	/// </summary>
	IEnumerator plusExpBigCounting (BigInteger exp)
	{
		BigInteger mExp = GV.bigExp;
		GV.bigExp = GV.bigExp + exp;
		GV.bigTotalExp += exp;
		BigInteger tmpInt = exp / 100;
		int timeCount = 0;
		while (true) {

			mExp += tmpInt;

			timeCount++;

			// The loop ends after 80 ticks, so at most 80% is shown step by step before the jump
			// to the final value. With exp 1000 the label reaches old+790 and then jumps to
			// old+1000. With exp below 100 the step is 0 and the label holds the old value for the
			// whole wait.
			if (timeCount >= 80 || mExp > GV.bigExp) {
				lbExp.text = Utility.ChangeMoney (GV.bigExp.ToString ());
				btnCheckNoticsExp();
				yield break;
			}

			lbExp.text = Utility.ChangeMoney (mExp.ToString ());

			yield return new WaitForSeconds (0.02f);
		}
	}

	public void spreadEffect ()
	{

		// Started by name so it can be stopped by name. It uses mBonusExp as it stands when this
		// method is called.
		StartCoroutine ("plusExpBigCounting", mBonusExp);
	}

	/// <summary>
	/// Moves expSpread onto the tapped object's parent. The position is converted from the track
	/// camera's viewport into the camera drawing this UI layer, with z flattened to 0.
	/// </summary>
	public void touchBossSpread (Transform mTr)
	{
		Camera camera = NGUITools.FindCameraForLayer (gameObject.layer);
		Vector3 pos = MonoSingleton<GameManager>.instance.mTrackMgr.getCurrentCamera.WorldToViewportPoint (mTr.transform.parent.position);
		pos = camera.ViewportToWorldPoint (pos);

		pos.z = 0;

		expSpread.transform.position = pos;

		// The amount is 1000 times totalLabDollarBig in either race mode.
		mBonusExp = ((GV.mRaceMode == raceMode.PVPRace) ? ((totalLabDollarBig ()) * 1000) : (totalLabDollarBig () * 1000));
		
		expSpread.GetComponent<magnetScript> ().seExpTimeLerping (0.5f, 1f);

		expSpread.SetActive (true);

		MonoSingleton<AccountManager>.instance.firebaseLogEvent("OnBounsBoss", "TouchBoss" ,0);
    }

	/// <summary>
	/// Places and activates expSpread the same way as the boss touch, with the same 1000x amount
	/// and a different log event.
	/// </summary>
	public void touchBikeSpread (Transform mTr)
	{
		Camera camera = NGUITools.FindCameraForLayer (gameObject.layer);
		Vector3 pos = MonoSingleton<GameManager>.instance.mTrackMgr.getCurrentCamera.WorldToViewportPoint (mTr.transform.parent.position);
		pos = camera.ViewportToWorldPoint (pos);

		pos.z = 0;

		expSpread.transform.position = pos;
		mBonusExp = totalLabDollarBig () * 1000;
		expSpread.GetComponent<magnetScript> ().seExpTimeLerping (0.5f, 1f);
		expSpread.SetActive (true);

		MonoSingleton<AccountManager>.instance.firebaseLogEvent("OnBounsBike", "TouchBike", 0);
    }

	/// <summary>
	/// Starts from the track's RewardD1Big, which the sponsor step replaces with getPercentage's
	/// result rather than adding to. It then adds the reward track's dollars and the two ability
	/// percentages, and divides by 20 with integer division, e.g. 1000 gives 50.
	/// </summary>
	public BigInteger adDollarPlus ()
	{
		int tempRotation = _trackItem.Rotation_Num;
		BigInteger mAD = _trackItem.RewardD1Big;

		int adID = checkSponID ();
		float mAdInt;
		if (adID != 5000) {
			mAdInt = sponStorage.Get (adID).C_Stat_Add_Dollar + MonoSingleton<GameManager>.instance.getMaterialAbility (4105);

			mAD = getPercentage (mAD, mAdInt, true);
		} else {
			mAD = mAD;
		}

		if (myRes.instance.mRes.rewardAdDollar != 0)
			mAD += (trackStorage.Get (myRes.instance.mRes.rewardAdDollar).RewardD1Big);
		mAD += getPercentage (mAD, MonoSingleton<GameManager> .instance.getEpicSet1Ability (4004, true), true);

		mAD += getPercentage (mAD, MonoSingleton<GameManager>.instance.getMaterialAbility (4115), true);

		BigInteger lp = mAD / (BigInteger)20;

		return lp;
	}

	public BigInteger adExpPlus ()
	{
		return totalLabDollarBig () * (BigInteger)500;
	}

	/// <summary>
	/// Handles a tap on the gift button: draws a random band, hands the reward to the gift popup on
	/// mainBTN[20], or shows the exp spread in training, then hides the button for a minute.
	/// </summary>
	public void OnBonusBtnClick ()
	{
		//보너스버튼 눌렀을 때의 각종 처리

		int bonusType = 0;

		if (GV.mRaceMode == raceMode.PVPRace) {
			// In PvP nothing happens while a PvP window is open, and the button stays visible.
			if (_pvpmgr.checkOpenWindow ()) {
				return;
			}

			mainBTN [19].GetComponent<Animation> ().Stop ();

			int randNum = ( int ) Well512.Next (0, 10000);

			// PvP bands cover 2000 values each: badges, coins, exp, dollars, then every value from
			// 8000 up gives trophies.
			if (randNum < 2000) {
				bonusType = 1;
			} else if (randNum < 4000) {
				bonusType = 2;
			} else if (randNum < 6000) {
				bonusType = 3;
			} else if (randNum < 8000) {
				bonusType = 4;
			} else if (randNum < 9900) {
				bonusType = 6;
			} else {
				bonusType = 6;
			}


			switch (bonusType) {
			case 0:
				break;
			case 1:
				// Integer Random.Range excludes its upper bound, so this gives 5 to 10 badges; the
				// coin draw below gives 5 to 15.
				int badgeCount = UnityEngine.Random.Range (5, 11);
				mainBTN [20].GetComponent<popUpGift> ().bonusBadge (badgeCount);
				break;
			case 2:
				//코인
				mBonusCoin = UnityEngine.Random.Range (5, 16);
				mainBTN [20].GetComponent<popUpGift> ().bonusCoin (mBonusCoin);
				break;
			case 3:
				//엑스프
				mBonusExp = totalLabDollarBig () * (BigInteger)500;
				mainBTN [20].GetComponent<popUpGift> ().bonusExp (mBonusExp);
				break;
			case 4:
				//엑스달러
				mainBTN [20].GetComponent<popUpGift> ().bonusDollar (adDollarPlus ());
				break;
			case 5:
				break;
			case 6:
				// Integer division: an EntryFee_Drag of 23 gives 4 trophies.
				int trophyCount = pvpraceStatus.Get (PVPmgr.instance.pvp.pvpRaceId).EntryFee_Drag / 5;
				mainBTN [20].GetComponent<popUpGift> ().bonusThrophy (trophyCount);
				break;
			}

			mainBTN [19].SetActive (false);

			// Invoke counts scaled time, so the minute before the button returns stretches while
			// the game is slowed or paused.
			Invoke ("bonusButtonBTN", 60);

			return;
		}

		mainBTN [19].GetComponent<Animation> ().Stop ();

		int randNum2 = ( int ) Well512.Next (0, 10000);


		// Training bands: values below 7000 show the exp spread, 7000 to 7999 coins, 8000 to 8999
		// a 500x exp popup, and 9000 to 9999 dollars.
		if (randNum2 < 7000) {
			bonusType = 1;
		} else if (randNum2 < 8000) {
			bonusType = 2;
		} else if (randNum2 < 9000) {
			bonusType = 3;
		} else if (randNum2 < 10000) {
			bonusType = 4;
		}

		switch (bonusType) {
		case 0:
			break;
		case 1:
			//엑스프
			mBonusExp = totalLabDollarBig () * (BigInteger)120;
			expSpread.transform.localPosition = new Vector3 (-156, -210, 0);
			expSpread.GetComponent<magnetScript> ().seExpTimeLerping (1.5f, 1.5f);
			expSpread.SetActive (true);
			MonoSingleton<AccountManager>.instance.firebaseLogEvent("OnBounsEXP", "TouchExp", 0);
			break;
		case 2:
			//코인
			mBonusCoin = UnityEngine.Random.Range (5, 15);
			mainBTN [20].GetComponent<popUpGift> ().bonusCoin (mBonusCoin);
			break;
		case 3:
			//엑스프
			mBonusExp = totalLabDollarBig () * (BigInteger)500;
			mainBTN [20].GetComponent<popUpGift> ().bonusExp (mBonusExp);
			break;
		case 4:
			//엑스달러
			int tempRotation = _trackItem.Rotation_Num;
			BigInteger mAD = _trackItem.RewardD1Big;

			int adID = checkSponID ();
			float mAdInt;
			if (adID != 5000) {
				mAdInt = sponStorage.Get (adID).C_Stat_Add_Dollar + MonoSingleton<GameManager>.instance.getMaterialAbility (4105);

				mAD = getPercentage (mAD, mAdInt, true);
			} else {
				mAD = mAD;
			}

			if (myRes.instance.mRes.rewardAdDollar != 0)
				mAD += (trackStorage.Get (myRes.instance.mRes.rewardAdDollar).RewardD1Big);
			mAD += getPercentage (mAD, MonoSingleton<GameManager>.instance.getEpicSet1Ability (4004, true), true);

			mAD += getPercentage (mAD, MonoSingleton<GameManager>.instance.getMaterialAbility (4115), true);

			BigInteger tempBonus = mAD / (BigInteger)20;

			mainBTN [20].GetComponent<popUpGift> ().bonusDollar (tempBonus);
			break;
		}

		mainBTN [19].SetActive (false);

		Invoke ("bonusButtonBTN", 60);
	}

	/// <summary>
	/// While the gift popup is still open the button is not brought back, and this method does not
	/// schedule itself again.
	/// </summary>
	private void bonusButtonBTN ()
	{
		if (mainBTN [20].activeSelf) {
			return;
		}

		StartCoroutine ("bounsAnimation");
	}

	/// <summary>
	/// Plays the intro clip from its start and waits its length in real time, so it runs even when
	/// timeScale is 0, then switches to the second clip.
	/// </summary>
	IEnumerator bounsAnimation ()
	{
		Animation _ani;
		_ani = mainBTN [19].GetComponent<Animation> ();
		mainBTN [19].SetActive (true);
		_ani ["GiftButton_1"].speed = 1.0f;
		_ani ["GiftButton_1"].time = 0;
		_ani.Play ("GiftButton_1");

		yield return new WaitForSecondsRealtime (_ani ["GiftButton_1"].length);

		_ani ["GiftButton_2"].speed = 1.0f;
		_ani ["GiftButton_2"].time = 0;
		_ani.Play ("GiftButton_2");
	}

	void OnCloudFail ()
	{
	}

	/// <summary>
	/// Plays the loading clip backwards, then hides the loading window, resumes audio and opens the
	/// popup set up with 30. Closing the popup only hides it.
	/// </summary>
	public void InitResetTrainingTrack ()
	{
		StartCoroutine (loadAni (loadingWin.transform.GetChild (5).GetComponent<Animation> (), false,
			() => {

				loadingWin.SetActive (false);
				MonoSingleton<AccountManager>.instance._audio.resumeSound ();
				MonoSingleton<GameManager>.instance.resumeRaceSound ();
				MonoSingleton<AccountManager>.instance._audio.setBGMSound ();
				popWin.SetActive (true);
				popWin.GetComponent<WindowCtrl> ().setInitailze (30);
				popWin.GetComponent<WindowCtrl> ().registerCallback (delegate(bool obj) {
					popWin.SetActive (false);

				});
			})
		);


	}

	public void InitPVPSave ()
	{
		StartCoroutine (loadAni (loadingWin.transform.GetChild (5).GetComponent<Animation> (), false,
			() => {

				loadingWin.SetActive (false);

			})
		);
	}

	/// <summary>
	/// Once the reverse clip ends, returns to training mode and rebuilds class, tap bonus, item
	/// timers, performance and labels from the stored values.
	/// </summary>
	public void InitPVPLoad ()
	{
		StartCoroutine (loadAni (loadingWin.transform.GetChild (5).GetComponent<Animation> (), false,
			() => {

				GV.mRaceMode = raceMode.trainingRace;
				GV.gDefaultCalss = carStorage.checkCubeClass (GV.bigCube);

				// The tap multiplier grows 0.1 per item level: itemUp 3 gives 1.3.
				GV.gTapEpic1 = 1.0f + 1.0f * (myRes.instance.mRes.listCoinItem [1].itemUp * 0.1f);
				GV.gTapEpic2 = 0.0f ;
				MonoSingleton<GameManager>.instance.checkItemTime (true);

				GV.changeUserFlag = true;
				checkEventRaceLock (true);

				totalPerformacefill (myAccount.instance.account.mInfo.currentTrack);

				lbExp.text = string.Empty;
				lbDollar.text = string.Empty;
				lbCoin.text = string.Empty;
				lbBadge.text = string.Empty;
				lbEvo.text = string.Empty;

				lbBadge.text = string.Format ("{0}", PVPmgr.instance.pvp.mBadgeCount);
				lbEvo.text = string.Format ("{0}", PVPmgr.instance.pvp.mEvoCubeCount);
				lbExp.text = Utility.ChangeMoney (GV.bigExp.ToString ());
				lbDollar.text = Utility.ChangeMoney (GV.bigDollar.ToString ());
				// N0 formats the coin count with group separators and no decimals.
				lbCoin.text = myRes.instance.mRes.myCoin.ToString ("N0");

				_mainWinCtrl.openReset ();

				trackWin.GetComponent<trackraceCtrl> ().resetStatus ();

				this.infoTrack.GetComponent<infoTrack> ().setInit ();

				loadingWin.SetActive (false);

				_pvpmgr.OnRestartInfo ();
			})
		);
	}

	/// <summary>
	/// Resets to training mode at once without the loading clip. It tears down the current track
	/// manager before reopening the main window, then reloads the back scene.
	/// </summary>
	public void InitLoadTrainingTrack ()
	{
		//일동 초기화

		GV.mRaceMode = raceMode.trainingRace;
		GV.gDefaultCalss = carStorage.checkCubeClass (GV.bigCube);
		GV.gTapEpic1 = 1.0f + 1.0f * (myRes.instance.mRes.listCoinItem [1].itemUp * 0.1f);
		GV.gTapEpic2 = 0.0f;
		MonoSingleton<GameManager>.instance.checkItemTime (true);

		GV.changeUserFlag = true;
		raceCarInfo.SetActive (false);
		boostReset ();
		checkEventRaceLock (true);

		totalPerformacefill (myAccount.instance.account.mInfo.currentTrack);

		MonoSingleton<GameManager>.instance.destoryTrackManager ();

		_mainWinCtrl.openReset ();

		trackWin.GetComponent<trackraceCtrl> ().resetStatus ();

		timeLab = 0;
		bLab = false;
		this.infoTrack.GetComponent<infoTrack> ().setInit ();
		this.infoTrack.SetActive (true);
		infoRaceTrack.SetActive (false);
		eventBtn.SetActive (true);
		mainBTN [4].SetActive (true);
		mainBTN [28].SetActive (true);
		mainBTN [5].SetActive (false);
		mainBTN [19].SetActive (false);

		// OnBack runs at most once here and is then cleared, so a later reset does not repeat it.
		if (MonoSingleton<GameManager>.instance.OnBack != null) {
			MonoSingleton<GameManager>.instance.OnBack ();
		}
		MonoSingleton<GameManager>.instance.OnBack = null;

		// The labels are refreshed inside the scene-load callback, after the back scene has
		// loaded.
		MonoSingleton<AccountManager>.instance.BackSceneLoad (() => {

			StartCoroutine ("reAwakeBack");

			lbExp.text = string.Empty;
			lbDollar.text = string.Empty;
			lbCoin.text = string.Empty;
			lbBadge.text = string.Empty;
			lbEvo.text = string.Empty;

			lbBadge.text = string.Format ("{0}", PVPmgr.instance.pvp.mBadgeCount);
			lbEvo.text = string.Format ("{0}", PVPmgr.instance.pvp.mEvoCubeCount);
			lbExp.text = Utility.ChangeMoney (GV.bigExp.ToString ());
			lbDollar.text = Utility.ChangeMoney (GV.bigDollar.ToString ());
			lbCoin.text = myRes.instance.mRes.myCoin.ToString ("N0");
		});
	}

	public void SaveSuccess ()
	{
		StartCoroutine (loadAni (loadingWin.transform.GetChild (5).GetComponent<Animation> (), false,
			() => {

				loadingWin.SetActive (false);

			})
		);
	}

	public void CloudFail ()
	{
		StartCoroutine (loadAni (loadingWin.transform.GetChild (5).GetComponent<Animation> (), false,
			() => {

				loadingWin.SetActive (false);

			})
		);
	}

	/// <summary>
	/// Switches the loading art to the save sprite, shows the window and plays the clip forward.
	/// callback runs after the clip and must not be null.
	/// </summary>
	public void SaveAction (System.Action callback)
	{
		loadingWin.transform.GetChild (5).transform.Find ("Sprite_BG_Track").GetComponent<UISprite> ().spriteName =
			"Cloud_Save";
		loadingWin.transform.GetChild (5).gameObject.SetActive (true);
		loadingWin.SetActive (true);
		StartCoroutine (loadAni (loadingWin.transform.GetChild (5).GetComponent<Animation> (), true,
			() => {

				callback.Invoke ();

			})
		);
	}

	/// <summary>
	/// Same sequence as SaveAction with the load sprite.
	/// </summary>
	public void LoadAction (System.Action callback)
	{
		loadingWin.transform.GetChild (5).transform.Find ("Sprite_BG_Track").GetComponent<UISprite> ().spriteName =
			"Cloud_Load";
		loadingWin.transform.GetChild (5).gameObject.SetActive (true);
		loadingWin.SetActive (true);
		StartCoroutine (loadAni (loadingWin.transform.GetChild (5).GetComponent<Animation> (), true,
			() => {

				callback.Invoke ();

			})
		);
	}

	/// <summary>
	/// false plays the clip backwards from its end (speed -1) and true plays it forwards from 0.
	/// Both wait the clip length with WaitForSeconds, so with timeScale at 0 the callback is never
	/// reached.
	/// </summary>
	IEnumerator loadAni (Animation anim, bool b, System.Action callback)
	{
		float x = anim ["Loading_EventTrack"].length;

		if ( !b ) {
			anim ["Loading_EventTrack"].time = anim ["Loading_EventTrack"].length;
			anim ["Loading_EventTrack"].speed = -1;
			anim.Play ( "Loading_EventTrack" );

			yield return new WaitForSeconds ( x );

			callback.Invoke ();
		} else {
			anim ["Loading_EventTrack"].time = 0;
			anim ["Loading_EventTrack"].speed = 1;
			anim.Play ( "Loading_EventTrack" );
			yield return new WaitForSeconds ( x );
			callback.Invoke ();
		}
	}
}

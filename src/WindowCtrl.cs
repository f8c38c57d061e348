/*
 * Drives a set of popup windows kept as numbered children of one object. Each opening call shows
 * one child and fills its labels from track, class, coin and reward data. Most openers store the
 * caller's Action<bool> in thisCallback, save GameManager.instance.OnBack in backCallback, and
 * install a back handler that closes the whole window, with setActionCallback later writing the
 * saved handler back. Button handlers such as OnCoinOk or OnCashFail report true or false to the
 * stored callback, then run and clear the current back handler, so a popup has to be opened before
 * its buttons are used. openSkipPop computes skip prices into fields that OnSkip and OnTrackSkip
 * later spend.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;

using UnityEngine;


public class WindowCtrl : MonoBehaviour {
	/// <summary>
	/// Holds the back handler that was active before this window installed its own;
	/// setActionCallback assigns it back to GameManager.instance.OnBack.
	/// </summary>
	private Action backCallback; //이전 콜백 백업
	/// <summary>
	/// Receives true from confirm buttons and false from cancel and back paths; most paths set it
	/// to null right after calling it.
	/// </summary>
	private Action<bool> thisCallback;//현재 ui창에 해당되는 콜백

	bool bPress = false;
	int tempId;
	/// <summary>
	/// Kept as text and parsed with int.Parse in openSkipPop, OnSkip and OnTrackSkip, so it must
	/// hold a decimal integer.
	/// </summary>
	string selectRace; // 경기 번호
	int skipId;
	/// <summary>
	/// skipcoin, skipcount and totalskip are written by openSkipPop and keep the values of the last
	/// skip popup opened; OnSkip spends skipcoin, OnTrackSkip spends totalskip and advances by
	/// skipcount.
	/// </summary>
	int skipcoin;
	int skipcount;
	int totalskip;
	decimal mExp;
	/// <summary>
	/// Stored by setReconnectInitailzeBig so OnReConAD can take this amount back out before
	/// granting the multiplied amount.
	/// </summary>
	BigInteger mBigExp;

	void Awake() {
	}
	/// <summary>
	/// Opens child idx as the skip popup for race selectRace, shows that race's cup, and prices two
	/// choices: skipping one race and skipping a run of races on the same track.
	/// </summary>
	public void openSkipPop(int idx, Action<bool> callback, string raceNum)
	{
        transform.GetChild(idx).gameObject.SetActive(true);
		selectRace = raceNum;

		thisCallback = callback;

		//기존 콜백 백업
		backCallback = GameManager.instance.OnBack;
		//백버튼 설정
		GameManager.instance.OnBack = () =>
		{
			// A back press reports false to the caller, clears it, schedules setActionCallback 0.1
			// s later and deactivates the whole window.
			if (null != thisCallback)
				thisCallback(false);
			thisCallback = null;

			Invoke("setActionCallback", 0.1f);
			gameObject.SetActive(false);
		};

		int RaceNum = int.Parse(selectRace);
		int RewardAd = myRes.instance.mRes.rewardAdDollar;

		trackStorage.Item myItem = trackStorage.Get(RaceNum);

		Transform Trans = transform.GetChild(idx);

		Transform Trans2 = Trans.Find("CupInfo");
		// The cup sprite name is the track id with an L suffix, e.g. track 12 gives 12L; the name
		// label is emptied before localization id Track_ID + 9000 is applied.
		Trans2.Find("Sprite_cup").GetComponent<UISprite>().spriteName = myItem.Track_ID.ToString() + "L";
		Trans2.Find("Label_name").GetComponent<UILabel>().text = string.Empty;
		GameManager.instance.ChangeUILocalization(Trans2.Find("Label_name"), myItem.Track_ID + 9000);

		//순간이동
		Transform Trans3 = Trans.Find("BTN_Skip");
		Transform Trans4 = Trans.Find("BTN_SkipAll");

		// A one-race skip costs twice Rotation_Num, e.g. Rotation_Num 3 costs 6 coins; the button
		// is disabled when myCoin minus the cost is negative, so 5 coins disables it and 6 enables
		// it.
		skipcoin = myItem.Rotation_Num * 2;
		Trans3.Find("Coin").Find("Coin_num").GetComponent<UILabel>().text = skipcoin.ToString();

		if (myRes.instance.mRes.myCoin - skipcoin < 0)
		{
			Trans3.GetComponent<UIButton>().isEnabled = false;
		}
		else
		{
			Trans3.GetComponent<UIButton>().isEnabled = true;
		}


		//트랙선택
		skipcount = 0;
		totalskip = 0;

		// Scans race ids RaceNum to RaceNum+5; each one on the selected race's Track_ID adds one
		// to skipcount and its own Rotation_Num * 2 to totalskip, while ids on other tracks are
		// passed over without ending the scan. E.g. races 100 to 103 on the track with
		// Rotation_Num 2, and 104 and 105 elsewhere, give skipcount 4 and totalskip 16.
		for (int i = 0; i < 6; i++)
		{
			int NowRace = RaceNum + i;

			trackStorage.Item Race = trackStorage.Get(NowRace);
			int RaceId = Race.Track_ID;

            if (myItem.Track_ID == RaceId) {
				// 이동가능한 영역입니다.
				++skipcount;

				totalskip += trackStorage.Get(NowRace).Rotation_Num * 2;

				// Hitting the race whose id equals rewardAdDollar zeroes skipcount and stops the
				// scan, which hides the skip-all button below even when earlier races matched.
				if (NowRace == RewardAd)
				{
					// 광고 위치 입니다.
					skipcount = 0;
					break;
				}
			}

		}

		// skipcount is 0 when nothing matched or the scan stopped above; otherwise the button is
		// shown, priced at totalskip, and disabled when coins are short.
		if (skipcount == 0)
		{
			Trans4.gameObject.SetActive(false);
		}
		else
		{
			Trans4.gameObject.SetActive(true);

			if (myRes.instance.mRes.myCoin - totalskip < 0)
			{
				Trans4.GetComponent<UIButton>().isEnabled = false;
			}
			else
			{
				Trans4.GetComponent<UIButton>().isEnabled = true;
			}

			Trans4.Find("Coin").Find("Coin_num").GetComponent<UILabel>().text = totalskip.ToString();
		}
	}

	/// <summary>
	/// Shows the amount with an x prefix, e.g. currency 30 displays x30, then installs the same
	/// cancel-reports-false back handler as openSkipPop.
	/// </summary>
	public void openRewardPop(int idx, Action<bool> callback, int currency)
	{
		transform.GetChild(idx).Find("Label_Num").GetComponent<UILabel>().text = string.Format("x{0}", currency);
		transform.GetChild(idx).gameObject.SetActive(true);

		thisCallback = callback;

		//기존 콜백 백업
		backCallback = GameManager.instance.OnBack;
		//백버튼 설정
		GameManager.instance.OnBack = () =>
		{
			if (null != thisCallback)
				thisCallback(false);
			thisCallback = null;

			Invoke("setActionCallback", 0.1f);
			gameObject.SetActive(false);
		};
	}

	/// <summary>
	/// Child 29 is hidden first for any index. Index 0, 1, 3 and 4 each put a different localized
	/// text into the message popup at child 26, and index 2 opens the reward popup at child 28; any
	/// other index only hides child 29.
	/// </summary>
	public void OnCouponOk( int index, int reward ) {
		transform.GetChild(29).gameObject.SetActive(false);

		if (index == 0) {
			//실패입니다.
			var t = transform.GetChild(26);
			GameManager.instance.ChangeUILocalization(t.Find("Label_Text"), 18604);
			t.gameObject.SetActive(true);
		}
		else if (index == 1) {
			//사용완료 했습니다.
			var t = transform.GetChild(26);
			GameManager.instance.ChangeUILocalization(t.Find("Label_Text"), 18602);
			t.gameObject.SetActive(true);
		}
		else if (index == 2) {
			transform.GetChild(28).Find("Label_Num").GetComponent<UILabel>().text = string.Format("x{0}", reward );
			transform.GetChild(28).gameObject.SetActive(true);
			// Coins are granted only for rewards from 1 to 1000; a reward outside that range is
			// still displayed but not added.
			if (reward > 0 && reward < 1001) GameManager.instance.gameUi.plusCoinNoCounting(reward);
		}
		else if (index == 3) {
			//인터넷 연결하고 시도해주세요
			var t = transform.GetChild(26);
			GameManager.instance.ChangeUILocalization(t.Find("Label_Text"), 18603);
			t.gameObject.SetActive(true);
		}
		else if (index == 4) {
			//틀린 코드 입니다.
			var t = transform.GetChild(26);
			GameManager.instance.ChangeUILocalization(t.Find("Label_Text"), 18606);
			t.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Calls SetLoad on the child's couponCtrl right after activating it, before the usual back
	/// handler is installed.
	/// </summary>
	public void openCouponPop( int idx, Action<bool> callback, int currency) {
		transform.GetChild(idx).gameObject.SetActive(true);

		transform.GetChild(idx).GetComponent<couponCtrl>().SetLoad();

		thisCallback = callback;

		//기존 콜백 백업
		backCallback = GameManager.instance.OnBack;
		//백버튼 설정
		GameManager.instance.OnBack = () =>
		{
			if (null != thisCallback)
				thisCallback(false);
			thisCallback = null;

			Invoke("setActionCallback", 0.1f);
			gameObject.SetActive(false);
		};
	}

	/// <summary>
	/// Spends skipcoin, advances currentTrack by one and grants the rewards of the track just
	/// passed, then finishes through OnCoinOk like a confirm button.
	/// </summary>
	public void OnSkip()
	{
		int RaceNum = int.Parse(selectRace);

		//순간이동
		int EnableSkip = skipcoin;

		GameManager.instance.gameUi.minusCoinNoCounting(EnableSkip);

		// 경기 카운트 증가
		++myAccount.instance.account.mInfo.currentTrack;
		// Once currentTrack reaches 1105 it is set back to 1104, and GV.gCurrentTrackId is set to
		// the same value; otherwise both go up by one.
		if (1105 <= myAccount.instance.account.mInfo.currentTrack)
		{
			// 마지막 레이스 입니다.
			myAccount.instance.account.mInfo.currentTrack = 1104;
			GV.gCurrentTrackId = 1104;
		}
		else
			++GV.gCurrentTrackId;

		// Rewards come from currentTrack - 1: moving from 200 to 201 grants track 200's LapExpBig
		// and RewardD1Big, and at the clamp 1104 - 1 gives track 1103.
		BigInteger SkipExp = trackStorage.Get(myAccount.instance.account.mInfo.currentTrack - 1).LapExpBig;
		GameManager.instance.gameUi.plusBigExpCount(SkipExp);

		// 순간이동 보상 
		SkipExp = trackStorage.Get(myAccount.instance.account.mInfo.currentTrack - 1).RewardD1Big;
		GameManager.instance.gameUi.plusBigDollarCount(SkipExp);

		GameManager.instance.gameUi.SkipNextTrainingTrack();
		OnCoinOk();
	}

	/// <summary>
	/// Spends totalskip and advances currentTrack by skipcount, with the same clamp as OnSkip, then
	/// adds up the rewards of the skipped races.
	/// </summary>
	public void OnTrackSkip()
	{
		//트랙 스킵
		int EnableSkip = totalskip;

		GameManager.instance.gameUi.minusCoinNoCounting(EnableSkip);

		// 경기 카운트 증가
		myAccount.instance.account.mInfo.currentTrack = myAccount.instance.account.mInfo.currentTrack + skipcount;
		if (1105 <= myAccount.instance.account.mInfo.currentTrack)
		{
			// 마지막 레이스 입니다.
			myAccount.instance.account.mInfo.currentTrack = 1104;
			GV.gCurrentTrackId = 1104;
		}
		else
			GV.gCurrentTrackId += skipcount;

		int RaceNum = int.Parse(selectRace);
		int lastRaceNum = myAccount.instance.account.mInfo.currentTrack - 1;

		BigInteger SkipExp = 0;
		BigInteger SkipDoller = 0;

		// Adds LapExpBig and RewardD1Big for race ids from selectRace up to lastRaceNum, six ids
		// at most. E.g. selectRace 100 with currentTrack moving to 104 gives lastRaceNum 103 and
		// sums races 100 to 103.
		for (int i = 0; i < 6; i++)
		{
			int NowRace = RaceNum + i;
			if (NowRace > lastRaceNum)
				break;

			SkipExp += trackStorage.Get(NowRace).LapExpBig;
			SkipDoller += trackStorage.Get(NowRace).RewardD1Big;
		}

		// The exp total is left in setTrackSkip so that the next setTrackChange shows it instead
		// of a single lap's exp.
		GameManager.instance.gameUi.setTrackSkip = SkipExp;
		GameManager.instance.gameUi.plusBigExpCount(SkipExp);

		// 순간이동 보상 
		GameManager.instance.gameUi.plusBigDollarCount(SkipDoller);

		GameManager.instance.gameUi.SkipNextTrainingTrack();
		OnCoinOk();
	}

	/// <summary>
	/// idx 0, 1 or 2 picks the text of the message popup at child 26; any other idx keeps its
	/// current text.
	/// </summary>
	public void ServerPopUp(int idx)
	{
		Transform Trans = transform.GetChild(26);
		if (idx == 0)
			GameManager.instance.ChangeUILocalization(Trans.Find("Label_Text"), 18467);	//서버에 연결하지 못해 동기화가 실패했습니다
		else if (idx == 1)
			GameManager.instance.ChangeUILocalization(Trans.Find("Label_Text"), 18247);	//게임을 동기화하지 못했습니다 클라우드 동기화는 WIFI 환경에서만 가능합니다
		else if (idx == 2)
			GameManager.instance.ChangeUILocalization(Trans.Find("Label_Text"), 18451);	//클라우드 동기화는 선착순입니다

		//팝업이 떠있는 상황에서 이벤트 들어왔을경우 팝업이 닫히도록 강제조정
		GameManager.instance.OnBack = () =>
		{
			// This handler is installed without saving the old one into backCallback and without
			// scheduling setActionCallback; it only deactivates the window.
			gameObject.SetActive(false);
		};

		transform.GetChild(26).gameObject.SetActive(true);
	}

	/// <summary>
	/// Called by name through Invoke, including from the reverse animations, so a rename breaks
	/// those string references.
	/// </summary>
	void setActionCallback()
	{
		GameManager.instance.OnBack = backCallback;
	}

	//기본 메세지창 초기화
	public void setInitailze(int idx)
	{
		// idx 1 saves game data through AccountManager before the popup opens.
		if (1 == idx)
		{
			// 아이템 보유량 저장
			MonoSingleton<AccountManager>.instance.SaveGameDatas();
		}

		// idx 5 and 30 both open child 5 with different localized texts; 30 is remapped to 5 so
		// that the same child is activated.
		if (5 == idx || 30 == idx)
		{
			if (5 == idx)
				GameManager.instance.ChangeUILocalization(transform.GetChild(5).Find("Label_Text"), 18115);
			else if( 30 == idx)
				GameManager.instance.ChangeUILocalization(transform.GetChild(5).Find("Label_Text"), 18210);

			idx = 5;
		}

		transform.GetChild(idx).gameObject.SetActive(true);
	}

	/// <summary>
	/// Calls setLoad on the child's loadCloudScript before the child is activated.
	/// </summary>
	public void setInitailzeLoad(int idx)
	{
		transform.GetChild(idx).GetComponent<loadCloudScript>().setLoad();
		transform.GetChild(idx).gameObject.SetActive(true);
	}

	public void setInitailzeSave(int idx)
	{
		transform.GetChild(idx).gameObject.SetActive(true);
	}

	/// <summary>
	/// Child 20 must carry a classCtrl; its labels are filled before the child is shown.
	/// </summary>
	public void setClassInfo()
	{
		transform.GetChild(20).GetComponent<classCtrl>().setInit();
		transform.GetChild(20).gameObject.SetActive(true);
	}

	/// <summary>
	/// m selects the nut icon, with 1 for gold, 2 for silver and 3 for bronze; any other value
	/// keeps the current sprite.
	/// </summary>
	public void setInitailzeSellbuy( int idx, int m, decimal m1 )
	{
		Transform buyBox = transform.GetChild(idx).Find("RetureNut");

		if (m == 0) {
			// 화폐가 아닌 타입
		}
		else if (m == 1) {
			// 화폐
		}

		if (m == 1)
			buyBox.Find("icon_Nut").GetComponent<UISprite>().spriteName = "nut_gold";
		else if (m == 2)
			buyBox.Find("icon_Nut").GetComponent<UISprite>().spriteName = "nut_silver";
		else if( m == 3)
			buyBox.Find("icon_Nut").GetComponent<UISprite>().spriteName = "nut_bronze";

		// Math.Round on a decimal rounds halves to even by default, so 2.5 shows as 2 and 3.5 as 4
		// before ChangeMoney formats it.
		m1 = Math.Round(m1, 0);
		buyBox.Find("Label_Num").GetComponent<UILabel>().text = Utility.ChangeMoney(m1.ToString());

		transform.GetChild(idx).gameObject.SetActive(true);
	}

	/// <summary>
	/// Plays Reconnect_1 backwards from its end (time set to length, speed -1), schedules the
	/// handler restore, waits the clip length, and then deactivates the window, so the popup closes
	/// only after the reverse play.
	/// </summary>
	IEnumerator reconnetAni(Animation anim)
	{
		anim["Reconnect_1"].time = anim["Reconnect_1"].length;
		anim["Reconnect_1"].speed = -1;
		anim.Play("Reconnect_1");
		Invoke("setActionCallback", 0.1f);

		yield return new WaitForSeconds(anim["Reconnect_1"].length);

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Same reverse-then-close sequence as reconnetAni, for ChangeTrainigTrack_1; both are started
	/// by name from back handlers.
	/// </summary>
	IEnumerator trackChangeAnim( Animation anim ) {
		anim["ChangeTrainigTrack_1"].time = anim["ChangeTrainigTrack_1"].length;
		anim["ChangeTrainigTrack_1"].speed = -1;
		anim.Play("ChangeTrainigTrack_1");
		Invoke("setActionCallback", 0.1f);

		yield return new WaitForSeconds(anim["ChangeTrainigTrack_1"].length);

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens child 14 with mTrack's Type_img icon and an exp figure, then plays
	/// ChangeTrainigTrack_1 forward from time 0.
	/// </summary>
	public void setTrackChange( Action<bool> callback, int mTrack ) {
		var t = transform.GetChild(14);
		t.gameObject.SetActive(true);

		var trackType = trackStorage.Get(mTrack).Type_img;
		t.Find("Reward").Find("icon_Track").GetComponent<UISprite>().spriteName = trackType;

		// 고속이동 경험치
		if (0 != GameManager.instance.gameUi.setTrackSkip) {
			t.Find("Reward").Find("Label_Exp").GetComponent<UILabel>().text = string.Format("{0}", Utility.ChangeMoney(GameManager.instance.gameUi.setTrackSkip.ToString()));
			GameManager.instance.gameUi.setTrackSkip = 0;
		}
		else
			t.Find("Reward").Find("Label_Exp").GetComponent<UILabel>().text = string.Format("{0}", Utility.ChangeMoney( trackStorage.Get(mTrack).LapExpBig.ToString()));

		thisCallback = callback;

		//기존 콜백 백업
		backCallback = GameManager.instance.OnBack;
		//백버튼 설정
		GameManager.instance.OnBack = () =>
		{
			// This back handler does not call thisCallback; it only starts the reverse animation,
			// which restores the saved handler and closes the window.
			var anim = transform.GetChild(14).GetComponent<Animation>();
			StartCoroutine("trackChangeAnim", anim);
		};

		Animation anim2 = transform.GetChild(14).GetComponent<Animation>();

		anim2["ChangeTrainigTrack_1"].time = 0;
		anim2["ChangeTrainigTrack_1"].speed = 1;
		anim2.Play("ChangeTrainigTrack_1");
	}

	/// <summary>
	/// coins is cast to int for display, dropping the fraction, e.g. 12.9 shows 12; m is formatted
	/// by FormatPriceDecimalValue and kept in mExp.
	/// </summary>
	public void setReconnectInitailze(int idx, Action<bool> callback, double coins, decimal m)
	{
		mExp = m;	// 보상 경험치 저장
		transform.GetChild(idx).Find("Reward").Find("R_num").GetComponent<UILabel>().text = string.Format("{0}", (int)coins);

		transform.GetChild(idx).Find("Reward").Find("R_Exp").GetComponent<UILabel>().text = Utility.FormatPriceDecimalValue(m);

		thisCallback = callback;

		//기존 콜백 백업
		backCallback = GameManager.instance.OnBack;
		//백버튼 설정
		GameManager.instance.OnBack = () =>
		{
			// Back starts reconnetAni on the same child instead of closing at once; idx is
			// captured by the lambda.
			var anim2 = transform.GetChild(idx).GetComponent<Animation>();
			StartCoroutine("reconnetAni", anim2 );
		};

		transform.GetChild(idx).gameObject.SetActive(true);

		Animation anim = transform.GetChild(idx).GetComponent<Animation>();
		anim["Reconnect_1"].time = 0;
		anim["Reconnect_1"].speed = 1;
		anim.Play("Reconnect_1");
	}

	/// <summary>
	/// Stores m in mBigExp for OnReConAD and sets icon_Crew to the current crew id with an A
	/// suffix.
	/// </summary>
	public void setReconnectInitailzeBig(int idx, Action<bool> callback, double coins, BigInteger m){
		mBigExp = m;	// 보상 경험치 저장
		transform.GetChild(idx).Find("Reward").Find("R_num").GetComponent<UILabel>().text = string.Format("{0}", (int)coins);
		transform.GetChild(idx).Find("Reward").Find("R_Exp").GetComponent<UILabel>().text = Utility.ChangeMoney(m.ToString());
		transform.GetChild(idx).Find("icon_Crew").GetComponent<UISprite>().spriteName = ( myAccount.instance.account.mInfo.currentCrewId ).ToString() + "A";
		thisCallback = callback;

		//기존 콜백 백업
		backCallback = GameManager.instance.OnBack;
		//백버튼 설정
		GameManager.instance.OnBack = () =>
		{
			Animation anim2 = transform.GetChild(idx).GetComponent<Animation>();
			StartCoroutine("reconnetAni", anim2 );
		};

		transform.GetChild(idx).gameObject.SetActive(true);

		Animation anim = transform.GetChild(idx).GetComponent<Animation>();
		anim["Reconnect_1"].time = 0;
		anim["Reconnect_1"].speed = 1;
		anim.Play("Reconnect_1");
	}

	// Car section panel  구매 알림 창
	public void setInitailzeBuyCar(int idx)
	{
		// idx 1 opens child 10 labeled with the class for GV.gDefaultCalss; any other idx opens
		// child 9 labeled with the next class.
		if (1 == idx)
		{
			//처음
			Transform Trans = transform.GetChild(10);
			transform.GetChild(10).Find("Class").Find("Label_Class").GetComponent<UILabel>().text = GameManager.instance.converterStrClasstoClassId(GV.gDefaultCalss);
			transform.GetChild(10).gameObject.SetActive(true);
		}
		else
		{
			//다음
			Transform Trans = transform.GetChild(9);
			transform.GetChild(9).Find("Class").Find("Label_Class").GetComponent<UILabel>().text = GameManager.instance.converterStrClasstoClassId(GV.gDefaultCalss + 1);
			transform.GetChild(9).gameObject.SetActive(true);
		}
	}
	// 프레스티지 구매창
	public void setInitailzePrestiage(int idx, int buyCoin)
	{
		// The Usecoin part of child 11 is shown only when buyCoin is nonzero.
		if (buyCoin == 0)
		{
			transform.GetChild(11).Find("Usecoin").gameObject.SetActive(false);
		}
		else
		{
			transform.GetChild(11).Find("Usecoin").gameObject.SetActive(true);
		}

		transform.GetChild(11).gameObject.SetActive(true);
	}

	/// <summary>
	/// The back handler closes the window without calling thisCallback.
	/// </summary>
	public void MatInfoCallback(Action<bool> callback)
	{
		thisCallback = callback;

		//기존 콜백 백업
		backCallback = GameManager.instance.OnBack;
		//백버튼 설정
		GameManager.instance.OnBack = () =>
		{
			Invoke("setActionCallback", 0.1f);
			gameObject.SetActive(false);
		};
	}
	public void InvenCallback(Action<bool> callback, int coins)
	{
		// The expand button shows coins with thousands separators and is enabled only when
		// checkCoin(coins) is true.
		transform.GetChild(3).Find("Btn_Expend").Find("Label_Num").GetComponent<UILabel>().text = coins.ToString("N0");
		transform.GetChild(3).Find("Btn_Expend").GetComponent<UIButton>().isEnabled = GameManager.instance.gameUi.checkCoin(coins);

		thisCallback = callback;

		//기존 콜백 백업
		backCallback = GameManager.instance.OnBack;
		//백버튼 설정
		GameManager.instance.OnBack = () =>
		{
			Invoke("setActionCallback", 0.1f);
			gameObject.SetActive(false);
		};
	}

	/// <summary>
	/// 구글 플레이 버튼, 페이스북 버튼 등 뒤로가기 버튼이 선택됐을 때의 콜백 함수 등록
	/// callback = 인증 버튼이 눌렸을 때의 콜백(성공 유무 반환)
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void registerCallback(Action<bool> callback)
	{
		thisCallback = callback;

		//기존 콜백 백업
		backCallback = GameManager.instance.OnBack;
		//백버튼 설정
		GameManager.instance.OnBack = () =>
		{
			if (null != thisCallback)
				thisCallback(false);
			thisCallback = null;

			Invoke("setActionCallback", 0.1f);
			gameObject.SetActive(false);
		};
	}

	public void registerRestoreCallback( Action<bool> callback, double coin, int mode ) {
		// Opens child 24 + mode, so mode 0 is child 24 and mode 1 is child 25; the amount label is
		// written only for a nonzero coin, so coin 0 keeps the previous text.
		var t = transform.GetChild( 24 + mode );
		if (0 != coin)
		t.Find("Label_Num").GetComponent<UILabel>().text = string.Format("{0:N0}", coin);
		t.gameObject.SetActive(true);

		thisCallback = callback;

		//기존 콜백 백업
		backCallback = GameManager.instance.OnBack;
		//백버튼 설정
		GameManager.instance.OnBack = () =>
		{
			if (null != thisCallback)
				thisCallback(false);
			thisCallback = null;

			Invoke("setActionCallback", 0.1f);
			gameObject.SetActive(false);
		};
	}

	/// <summary>
	/// 구글 플레이 버튼, 페이스북 버튼 등 뒤로가기 버튼이 선택됐을 때의 콜백 함수 등록
	/// callback = 인증 버튼이 눌렸을 때의 콜백(성공 유무 반환)
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void registerCallbackRace(Action<bool> callback)
	{
		thisCallback = callback;

		//기존 콜백 백업
		backCallback = GameManager.instance.OnBack;
		//백버튼 설정
		GameManager.instance.OnBack = () =>
		{
			// Back only deactivates the window; it neither reports to thisCallback nor schedules
			// setActionCallback.
			gameObject.SetActive(false);
		};
	}

	public void registerCallback1(Action<bool> callback)
	{
		thisCallback = callback;

		//기존 콜백 백업
		backCallback = GameManager.instance.OnBack;
		//백버튼 설정
		GameManager.instance.OnBack = () =>
		{
			if (null != thisCallback)
				thisCallback(false);
			thisCallback = null;

			Invoke("setActionCallback", 0.1f);
			gameObject.SetActive(false);
		};
	}

	public void registerCallbackLoad(Action<bool> callback)
	{
		thisCallback = callback;

		//기존 콜백 백업
		backCallback = GameManager.instance.OnBack;
		//백버튼 설정
		GameManager.instance.OnBack = () =>
		{
			if (null != thisCallback)
				thisCallback(false);
			thisCallback = null;

			Invoke("setActionCallback", 0.1f);
			gameObject.SetActive(false);
		};
	}

	/// <summary>
	/// Reports false when GV.gCloudCode is null or empty and true otherwise, then runs and clears
	/// the current back handler to close the popup.
	/// </summary>
	public void OnLoadScript()
	{
		if( string.IsNullOrEmpty( GV.gCloudCode ) )
		{
			if (null != thisCallback)
				thisCallback(false);
			thisCallback = null;

			if (null != GameManager.instance.OnBack)
			{
				GameManager.instance.OnBack();
				GameManager.instance.OnBack = null;
			}
		}
		else
		{
			if (null != thisCallback)
				thisCallback(true);
			thisCallback = null;

			if (null != GameManager.instance.OnBack)
			{
				GameManager.instance.OnBack();
				GameManager.instance.OnBack = null;
			}
		}

	}

	/// <summary>
	/// Among the first three children of buyItem, shows only the one at position idx; an idx
	/// outside 0 to 2 hides all three. The price is fixed at 50 coins, and the button follows
	/// checkCoin(50).
	/// </summary>
	public void registerCallbackBuyItem(Action<bool> callback, int idx) {
		Transform tr = transform.GetChild(21);

		Transform TransForm = tr.Find("buyItem");

		for (int i = 0; i < 3; ++i) {
			if (idx == i)
				TransForm.GetChild(i).gameObject.SetActive(true);
			else
				TransForm.GetChild(i).gameObject.SetActive(false);
		}

		TransForm = tr.Find("Btn_Buy");
		TransForm.Find("Label_Num").GetComponent<UILabel>().text = "50";
		
		if (GameManager.instance.gameUi.checkCoin(50))
			TransForm.GetComponent<UIButton>().isEnabled = true;
		else
			TransForm.GetComponent<UIButton>().isEnabled = false;

		tr.gameObject.SetActive(true);

		thisCallback = callback;

		//기존 콜백 백업
		backCallback = GameManager.instance.OnBack;
		//백버튼 설정
		GameManager.instance.OnBack = () =>
		{
			if (null != thisCallback)
				thisCallback(false);
			thisCallback = null;

			Invoke("setActionCallback", 0.1f);
			gameObject.SetActive(false);
		};
	}

	/// <summary>
	/// OnAddInvenOk, OnCoinOk, OnPrestigeOk and OnCashSuccess share one sequence: report true,
	/// clear thisCallback, run the back handler that closes the window, then null OnBack until
	/// setActionCallback assigns backCallback again.
	/// </summary>
	public void OnAddInvenOk()
	{
		if (null != thisCallback)
			thisCallback(true);
		thisCallback = null;

		if (null != GameManager.instance.OnBack)
		{
			GameManager.instance.OnBack();
			GameManager.instance.OnBack = null;
		}
	}

	public void OnCoinOk()
	{
		if (null != thisCallback)
			thisCallback(true);
		thisCallback = null;

		if (null != GameManager.instance.OnBack)
		{
			GameManager.instance.OnBack();
			GameManager.instance.OnBack = null;
		}
	}

	public void OnPrestigeOk()
	{
		if (null != thisCallback)
			thisCallback(true);
		thisCallback = null;

		if (null != GameManager.instance.OnBack)
		{
			GameManager.instance.OnBack();
			GameManager.instance.OnBack = null;
		}
	}

	/// <summary>
	/// Same sequence as the confirm handlers, but it reports false, as does OnCashFail.
	/// </summary>
	public void OnCoinBack()
	{
		if (null != thisCallback)
			thisCallback(false);
		thisCallback = null;

		if (null != GameManager.instance.OnBack)
		{
			GameManager.instance.OnBack();
			GameManager.instance.OnBack = null;
		}
	}

	public void OnCashSuccess()
	{
		if (null != thisCallback)
			thisCallback(true);
		thisCallback = null;

		if (null != GameManager.instance.OnBack)
		{
			GameManager.instance.OnBack();
			GameManager.instance.OnBack = null;
		}
	}
	public void OnCashFail()
	{
		if (null != thisCallback)
			thisCallback(false);
		thisCallback = null;

		if (null != GameManager.instance.OnBack)
		{
			GameManager.instance.OnBack();
			GameManager.instance.OnBack = null;
		}
	}
	/// <summary>
	/// Deactivating the window hides every child popup, so the next opener starts with only its own
	/// child visible.
	/// </summary>
	void OnDisable()
	{
		//전체 창 닫음
		for (int i = 0, child = transform.childCount; i < child; ++i)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	public void OnSubBack()
	{
		// Runs and clears the current back handler; when none is set, nothing happens.
		if (null != GameManager.instance.OnBack)
		{
			GameManager.instance.OnBack();
			GameManager.instance.OnBack = null;
		}
		else
			return;
	}

	public void OnBack()
	{
		// Identical to OnSubBack.
		if (null != GameManager.instance.OnBack)
		{
			GameManager.instance.OnBack();
			GameManager.instance.OnBack = null;
		}
		else
			return;
	}

	public void OnExit()
	{
		// Does nothing in the editor; quits through androidClass on Android and Application.Quit
		// on iPhone, and does nothing on other platforms.
		if (Application.isEditor)
		{
		}
		else
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				androidClass.Quit();
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer )
			{
				Application.Quit();
			}
		}
		
	}

	public void OnReview()
	{
	}

	public void OnReConnect()
	{
		// Reports true and closes through the back handler; thisCallback is not cleared here.
		thisCallback(true);

		if (null != GameManager.instance.OnBack)
		{
			GameManager.instance.OnBack();
			GameManager.instance.OnBack = null;
		}
	}

	public void OnReConAD()
	{
		// After a successful ad, removes the mBigExp granted earlier and adds (mBigExp + mBigExp *
		// rate / 100) * 20 instead; any ad result reports true and closes the popup.
		MonoSingleton<AccountManager>.instance.ViewAdResult((bool b) => {
			if(b)
			{
				//광고시청 성공
				thisCallback(true);
				GameManager.instance.gameUi.minusBigExpCount(mBigExp);
				BigInteger returnExp = mBigExp;
				// rate is getMaterialAbility(4125) times 100, truncated to int. E.g. mBigExp 1000
				// and ability 0.25 give rate 25, then 1250, then 25000, a net gain of 24000.
				int rate = (int)(GameManager.instance.getMaterialAbility(4125) * 100);
				returnExp += (returnExp * rate) / 100;
				returnExp *= 20;
				GameManager.instance.gameUi.plusBigExpCount(returnExp);
				if (null != GameManager.instance.OnBack)
				{
					GameManager.instance.OnBack();
					GameManager.instance.OnBack = null;
				}
			}
			else
			{
				//광고시청 실패
				thisCallback(true);
				if (null != GameManager.instance.OnBack)
				{
					GameManager.instance.OnBack();
					GameManager.instance.OnBack = null;
				}
			}
		});
	}
}

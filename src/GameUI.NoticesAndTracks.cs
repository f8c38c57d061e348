/*
 * Part of the game's main UI class: it keeps the coin and currency labels and the notice badges up
 * to date, and moves the player between the lobby, training and race tracks. Coin changes write to
 * the saved resource first and then redraw the label, either at once or through a counting
 * coroutine. Cost checks compare BigInteger or double balances against prices, and btnDollarCheck
 * uses them to decide which noticsBTN badges to show. The next car and crew prices are cached by
 * changecarbuyDollar and changecrewbuyDollar, and badges 5 and 6 read that cache, so those methods
 * must run first. Each track change pauses audio, shows a loading window, and in the animation
 * callback saves data, destroys the track manager, resets the UI and loads the next scene, whose
 * own callback restarts a reAwake coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using System.Numerics;

public partial class GameUI: MonoBehaviour {

	/// <summary>
	/// Shows the lap bonus popup once per call. It exits early if the popup is already up or the
	/// game is in PITIN. Otherwise it adds the total lab amount through plusBigExpCount, plays
	/// LapBonus forward, waits 3 seconds, plays it in reverse and hides the popup.
	/// </summary>
	IEnumerator displayLabRewardWin(){
		if(labLabel.activeSelf == true){
			yield break;
		}

		if(MonoSingleton<GameManager>.instance.mGameState == GameManager.GAMESTATE.PITIN){
			yield break;
		}

		bigTempDollar = totalLabDollarBig();

		labLabel.GetComponent<LabBonusCtrl>().setInit(Utility.ChangeMoney(bigTempDollar.ToString()));

		labLabel.SetActive(true);

		Animation _ani = labLabel.GetComponent<Animation>();
		// Speed and time are reset because an earlier reverse play leaves speed at -1; without
		// this the popup would play backwards when shown.
		_ani["LapBonus"].speed = 1;
		_ani["LapBonus"].time = 0;
		_ani.Play("LapBonus");

		plusBigExpCount(bigTempDollar);

		yield return new WaitForSeconds(3);

		// The popup may have been hidden elsewhere during the wait. In that case nothing more is
		// done.
		if(labLabel.activeSelf == true){
			// If the clip is still running after 3 seconds, the coroutine ends and leaves the
			// popup showing.
			if(_ani.isPlaying == true)
				yield break;
			
			// Reverse playback: speed -1, starting from the clip's end, so the popup animates out
			// before it is hidden.
			_ani["LapBonus"].speed = -1;
			_ani["LapBonus"].time = _ani["LapBonus"].length;
			_ani.Play("LapBonus");

			yield return new WaitForSeconds(_ani["LapBonus"].length);

			labLabel.SetActive(false);
		}
	}

	/// <summary>
	/// Adds coin and redraws the label at once. The default of 0 only refreshes the label.
	/// </summary>
	public void plusCoinNoCounting(double coin = 0){
		myRes.instance.mRes.myCoin  += coin;
		lbCoin.text = myRes.instance.mRes.myCoin.ToString("N0");

		btnCheckNoticsCoin();
	}

	/// <summary>
	/// The stored balance changes at once, and only the label counts. Each 0.02 s tick adds 1% of
	/// coin to a display copy, for at most 100 ticks (about 2 s), and then the real balance is
	/// shown. Example: balance 1000 and coin 500 give steps of 5, so the label reads 1005, 1010 and
	/// so on up to 1500. With a negative coin, such as -500, the first step gives 995, which is
	/// already above the 500 total, so the final value shows at once.
	/// </summary>
	IEnumerator plusCoinCounting(double coin){
		double adddollar = coin;
		double mDollar =  myRes.instance.mRes.myCoin;
		myRes.instance.mRes.myCoin += adddollar;

		// One hundredth of the amount per tick, so 100 ticks add the whole amount.
		double tmpInt = coin *0.01f;
		double totalDollar = mDollar + adddollar;
		int timeCount = 0;

		while(true){
			mDollar += tmpInt;
			timeCount++;
			if(timeCount >= 100 ){
				lbCoin.text=myRes.instance.mRes.myCoin.ToString("N0");	                      
				yield break;
			}
			else if (mDollar > totalDollar){
				lbCoin.text=myRes.instance.mRes.myCoin.ToString("N0");	                      
				yield break;
			}
			else{
				
				lbCoin.text=mDollar.ToString("N0");	                      
				yield return new WaitForSeconds(0.02f);
			}
		}
	}

	/// <summary>
	/// Subtracts and clamps at zero. Taking 80 from a balance of 50 leaves 0, not -30.
	/// </summary>
	public void minusCoinNoCounting(double dollar = 0){
		myRes.instance.mRes.myCoin -= dollar;
		if(myRes.instance.mRes.myCoin<0){
			myRes.instance.mRes.myCoin = 0;
		}
		lbCoin.text = myRes.instance.mRes.myCoin.ToString("N0");
		if(myRes.instance.mRes.myCoin < 0){
			Utility.LogError("Error");
		}
	}


	/// <summary>
	/// Rounds the cost to a whole number with Math.Round's default to-even rule (2.5 becomes 2),
	/// parses it into a BigInteger and compares it with GV.bigDollar. Example: a balance of 100 and
	/// a cost of 100.4 round to 100, which returns true.
	/// </summary>
	public bool checkDollar(decimal dollar){
		dollar = Math.Round(dollar,0);
		BigInteger target = BigInteger.Parse( dollar.ToString() );
		BigInteger total = GV.bigDollar;

		BigInteger dif = total - target;

		if( dif < 0)
			return false;

		return true;
	}

	/// <summary>
	/// Returns true when GV.bigExp is at least the cost; an equal balance passes.
	/// </summary>
	public bool checkBigExp(BigInteger dollar){
		BigInteger ntotal = GV.bigExp;

		BigInteger ndif = ntotal - dollar;

		if( ndif < 0)
			return false;

		return true;
	}

	/// <summary>
	/// Returns true when GV.bigDollar is at least the cost; an equal balance passes.
	/// </summary>
	public bool checkBigDollar(BigInteger dollar){
		BigInteger ntotal = GV.bigDollar;

		BigInteger ndif = ntotal - dollar;

		if( ndif < 0)
			return false;

		return true;
	}

	/// <summary>
	/// Unlike the BigInteger checks, this needs strictly more coin than the cost. A balance of 50
	/// against a cost of 50 returns false.
	/// </summary>
	public bool checkCoin(double dollar){
		double ntotal = myRes.instance.mRes.myCoin;

		double ndif = ntotal - dollar;

		if( ndif <= 0)
			return false;

		return true;
	}

	/// <summary>
	/// Shows badge 2 if any of the first 10 car slots passes both its upgrade check and its level
	/// check. btnCheckCrewExp writes the same badge, so whichever runs last decides it;
	/// btnDollarCheck(2) combines both checks.
	/// </summary>
	public void btnCheckCarExp(){
		bool bTmp = false;
		for(int i = 0; i < 10 ; i++){
			if( carUpgradeCheck(i) && carUpgradLevelCheck(i) ){	
				bTmp = true;
				break;
			}
		}
		noticsBTN[2].SetActive(bTmp);
	}

	public void btnCheckCrewExp(){
		bool bTmp = false;
		for(int i = 0; i < 5 ; i++){
			if( crewUpgradCheck(i) && crewUpgradLevelCheck(i) ){	
				bTmp =true;
				break;
			}
		}
		noticsBTN[2].SetActive(bTmp);
	}

	/// <summary>
	/// Recomputes badges 2, 6 and 5 from btnDollarCheck.
	/// </summary>
	public void btnCheckNoticsExp(){
		noticsBTN[2].SetActive( btnDollarCheck(2) );
		noticsBTN[6].SetActive( btnDollarCheck(6) );
		noticsBTN[5].SetActive( btnDollarCheck(5) );
	}

	void btnCheckNoticsDollar(){
		noticsBTN[3].SetActive( btnDollarCheck (3) );
	}

	void btnCheckNoticsCoin(){
	}



	/// <summary>
	/// Hides the prestige button that btnCheckPretige shows.
	/// </summary>
	public void checkprestigeNotice(){
		if(mainBTN[24].activeSelf == true){
			mainBTN[24].SetActive(false);
		}
	}

    	/// <summary>
    	/// Once the current track id reaches 1015, this shows mainBTN[24]. Badge 0 appears only on
    	/// the first call, because the "1stPre" key written to EncryptedPlayerPrefs stops later
    	/// calls from showing it.
    	/// </summary>
    	void btnCheckPretige(){
		if(myAccount.instance.account.mInfo.currentTrack >= 1015){

			if (mainBTN[24].activeSelf == false) {
				mainBTN[24].SetActive (true);
			}

			if(!EncryptedPlayerPrefs.HasKey("1stPre")){
				noticsBTN[0].SetActive (true);
				EncryptedPlayerPrefs.SetInt("1stPre",1);
			}
            
		}
	}

	void btnCheckMatNotice(){
		if(noticsBTN[9].activeSelf == false){
			noticsBTN[9].SetActive(true);
		}
	}


	/// <summary>
	/// Prices the car after the last entry in mCarList (its carId + 1). The list must not be empty,
	/// since index size-1 would be -1 and throw. Ids of 3024 or more set the price to 0, which
	/// btnDollarCheck case 5 reads as "nothing left to buy". Otherwise the price is Buy_Dollar ×
	/// Buy_Dollar_X, for example 12 × 1000 = 12000, and two GameManager ability adjustments then
	/// lower it.
	/// </summary>
	public void changecarbuyDollar(){
		carStorage.Item item;

		int size = myAccount.instance.account.mInfo.mCarList.Count;
		int id = myAccount.instance.account.mInfo.mCarList[size-1].carId;

		id = id + 1;
		if( id >= 3024){
			carbuyDollar = 0;
			return;
		}

		item = carStorage.Get( id );

		// Both factors go through strings into BigInteger, so their product can exceed the range
		// of a long.
		BigInteger bTemp = BigInteger.Parse( item.Buy_Dollar.ToString() );
		BigInteger bTemp2 = BigInteger.Parse( item.Buy_Dollar_X.ToString() );
		carbuyDollar = bTemp * bTemp2;

		//다음 차의 가격 마이너스
		carbuyDollar = MonoSingleton<GameManager>.instance.getEpicMinusAbility(carbuyDollar,4006);

		carbuyDollar = MonoSingleton<GameManager>.instance.getMaterialMinusAbility4145(carbuyDollar,4145);
	}


	/// <summary>
	/// Same steps as the car price, using mCrewList and crewID, with a cap at id 2008, and stored
	/// in crewbuyDollar for badge 6.
	/// </summary>
	public void changecrewbuyDollar(){
		crewStorage.Item item;

		int size = myAccount.instance.account.mInfo.mCrewList.Count;
		int id = myAccount.instance.account.mInfo.mCrewList[size-1].crewID;

		id = id + 1;
		if( id >= 2008){
			crewbuyDollar = 0;
			return;
		}

		item = crewStorage.Get( id );

		BigInteger bTemp = BigInteger.Parse( item.Buy_Dollar.ToString() );
		BigInteger bTemp2 = BigInteger.Parse( item.Buy_Dollar_X.ToString() );
		crewbuyDollar = bTemp * bTemp2;

		crewbuyDollar = MonoSingleton<GameManager>.instance.getEpicMinusAbility(crewbuyDollar,4005);
		crewbuyDollar = MonoSingleton<GameManager>.instance.getMaterialMinusAbility4150(crewbuyDollar,4150);
	}

	/// <summary>
	/// Always shows the mission badge.
	/// </summary>
	public void missionNoticCheck(){


		noticsBTN[1].SetActive(true);

	}


	/// <summary>
	/// Decides one badge. Case 2 checks 5 crew slots and then 10 car slots. Case 3 checks 8 set1
	/// and then 5 set2 slots. Case 5 compares the cached car price with GV.bigExp. Case 6 does the
	/// same for crew, but only in training race mode. Indices 0, 1, 4 and 8, and any unlisted
	/// index, give false.
	/// </summary>
	bool btnDollarCheck(int idx){
		bool bTmp = false;

		switch(idx){
		case 0:
			break;
		case 1:
			break;
		case 2:
			// The badge stays hidden while its own window is open, as reported by checkWinStatus.
			if(_mainWinCtrl.checkWinStatus(2) == true)
				return false;

			for(int i = 0; i < 5 ; i++){
				if( crewUpgradCheck(i) && crewUpgradLevelCheck(i) ){
					bTmp = true;
					break;
				}
			}
			if(bTmp == false){
				for(int i = 0; i < 10 ; i++){
					if( carUpgradeCheck(i) && carUpgradLevelCheck(i) ){	
						bTmp =true;
						break;
					}
				}
			}
			break;
		case 3:
			if(_mainWinCtrl.checkWinStatus(3) == true)
				return false;
			
			for(int i = 0; i < 8 ; i++){
				if( set1UpgradeDollarCheck(i) && set1UpgradeLevelCheck(i) ){	
					bTmp = true;
					break;
				}
			}
			if(bTmp == false){
				for(int i = 0; i < 5 ; i++){
					if( set2UpgradeDollarCheck(i) && set2UpgradeLevelCheck(i) ){	
						bTmp =true;
						break;
					}
				}
			}
			break;
		case 4:
			break;
		case 5:
			// A price of 0 means changecarbuyDollar found no next car, so there is nothing to
			// announce.
			if(carbuyDollar == 0){
				return false;
			}

			if( checkBigExp( carbuyDollar) ){
				return true;
			}
			bTmp = false;
			break;
		case 6:

			// The crew purchase badge is limited to training races; other modes return false
			// before the price check.
			if(GV.mRaceMode != raceMode.trainingRace){
				return false;
			}

			if(crewbuyDollar == 0){
				return false;
			}

			if( checkBigExp( crewbuyDollar) ){
				return true;
			}
			bTmp = false;
			break;

		case 8:

			bTmp = false;
			break;
		default:
			break;
		}

		return bTmp;
	}

	/// <summary>
	/// When showing the panel and the pit-stop child is active, its price is recounted first. In
	/// training race mode the lobby buttons and both side panels follow b; in other modes only
	/// mainBTN[5] changes.
	/// </summary>
	void rightBTNPitCheck(bool b){

		if(b == true){
			GameObject gObj = rightBtn.transform.Find("Btns_PitStop").gameObject;

			if(true == gObj.activeSelf){
				gObj.GetComponent<PitInCtrl>().reCountPitDollar();
			}
		}

		if(GV.mRaceMode == raceMode.trainingRace){
			eventBtn.SetActive(b);
			mainBTN[4].SetActive(b);
			mainBTN[28].SetActive(b);
			rightBtn.SetActive(b);
			leftBtn.SetActive(b);

			return;
		}

		mainBTN[5].SetActive(b);

	}

	/// <summary>
	/// Toggles the parents of the five currency labels plus mainBTN[7]. NextTrack hides them for a
	/// race, and the return paths show them again.
	/// </summary>
	void topRightSetting(bool b){
		lbCoin.transform.parent.gameObject.SetActive(b);
		lbDollar.transform.parent.gameObject.SetActive(b);
		lbExp.transform.parent.gameObject.SetActive(b);
		lbBadge.transform.parent.gameObject.SetActive(b);
		lbEvo.transform.parent.gameObject.SetActive(b);

		mainBTN[7].gameObject.SetActive(b);
	}

	public int checkLobbyTrackID(){
		return myAccount.instance.account.mInfo.currentTrack;
	}

	/// <summary>
	/// Returns from a race to the training lobby. Before the loading animation it pauses audio,
	/// stops any held boost and restores currentTrack. Inside the callback it runs and clears
	/// OnBack, refills the performance gauge, saves resources and account, destroys the track
	/// manager, restores lobby buttons and badges, and then loads the lobby scene.
	/// </summary>
	void NextTrainingTrack(){

		MonoSingleton<AccountManager>.instance._audio.pauseBGMSound();
		MonoSingleton<AccountManager>.instance._audio.pauseSound();
		MonoSingleton<GameManager>.instance.pauseRaceSound();
		GV.mRaceMode = raceMode.trainingRace;

		loadingWin.transform.GetChild(1).gameObject.SetActive(true);
		loadingWin.SetActive(true);

		if(finalLap.activeSelf == true){
			finalLap.SetActive(false);
		}

		//구간 기록 첫째바퀴인지 체크 상자
		if(RaceResultSucc.activeSelf == true){
			RaceResultSucc.SetActive(false);
		}

		mainBTN[6].SetActive(false);
		// Puts back the lobby track id that NextTrack kept in GV.gCurrentTrackId before it
		// switched currentTrack to the race track.
		myAccount.instance.account.mInfo.currentTrack = GV.gCurrentTrackId;
		string btnStr = trackStorage.Get(GV.gRaceTrackID).Type_img;

		// A boost still held when leaving is stopped, along with its sound.
		if(GV.boostPress){
			MonoSingleton<GameManager>.instance.mTrackMgr.BoostStart(false);
			MonoSingleton<AccountManager>.instance._audio.playStopBoost();
		}

		StartCoroutine(loadingAnimation(loadingWin.transform.GetChild(1).GetComponent<Animation>(), true, (delegate {

			if(MonoSingleton<GameManager>.instance.OnBack != null){
				MonoSingleton<GameManager>.instance.OnBack();
			}
			mainBTN[0].SetActive(true);
			rightBtn.SetActive(true);
			mainBTN[11].SetActive(false);
			if(null != VictoryStand)
				VictoryStand.SetActive(false);

			raceCarInfo.SetActive(false);

			MonoSingleton<GameManager>.instance.OnBack = null;
			boostReset();

			totalPerformacefill( myAccount.instance.account.mInfo.currentTrack );
			GV.GVInitialize();
			myRes.instance.SaveMyResource();
			myAccount.instance.SaveAccountInfo();
			MonoSingleton<GameManager>.instance.destoryTrackManager();

			timeLab = 0;
			bLab = false;
			infoTrack.GetComponent<infoTrack>().setInit();
			infoTrack.SetActive(true);
			infoRaceTrack.SetActive(false);
			eventBtn.SetActive(true);
			mainBTN[4].SetActive(true);
			mainBTN[28].SetActive(true);
			mainBTN[5].SetActive(false);
			mainBTN[1].SetActive(true);
			mainBTN[0].SetActive(true);

			checkEventRaceLock(true);

			btnCheckPretige();
			topRightSetting(true);
			MonoSingleton<AccountManager>.instance.BackSceneLoad(delegate {
				MonoSingleton<GameManager>.instance.resumeRaceSound();
				StartCoroutine("reAwake");
			});
		})));
	}

	/// <summary>
	/// Uses the same return path as NextTrainingTrack, but also sets btrackWin, hides mainBTN[19]
	/// and clears the trackraceCtrl item status. It skips the finalLap, RaceResultSucc,
	/// VictoryStand, event-lock, prestige and top-right updates that NextTrainingTrack performs.
	/// </summary>
	public void SkipNextTrainingTrack(){
		MonoSingleton<AccountManager>.instance._audio.pauseBGMSound();
		MonoSingleton<AccountManager>.instance._audio.pauseSound();
		MonoSingleton<GameManager>.instance.pauseRaceSound();
		GV.mRaceMode = raceMode.trainingRace;
		btrackWin = true;
		loadingWin.transform.GetChild(1).gameObject.SetActive(true);
		loadingWin.SetActive(true);
		mainBTN[6].SetActive(false);
		myAccount.instance.account.mInfo.currentTrack = GV.gCurrentTrackId;

		if(GV.boostPress){
			MonoSingleton<GameManager>.instance.mTrackMgr.BoostStart(false);
			MonoSingleton<AccountManager>.instance._audio.playStopBoost();
		}

		StartCoroutine(loadingAnimation(loadingWin.transform.GetChild(1).GetComponent<Animation>(), true, (delegate {

			if(MonoSingleton<GameManager>.instance.OnBack != null){
				MonoSingleton<GameManager>.instance.OnBack();
			}
			mainBTN[0].SetActive(true);
			rightBtn.SetActive(true);

			raceCarInfo.SetActive(false);

			MonoSingleton<GameManager>.instance.OnBack = null;
			boostReset();

			totalPerformacefill( myAccount.instance.account.mInfo.currentTrack );
			GV.GVInitialize();
			myRes.instance.SaveMyResource();
			myAccount.instance.SaveAccountInfo();
			MonoSingleton<GameManager>.instance.destoryTrackManager();

			timeLab = 0;
			bLab = false;
			infoTrack.GetComponent<infoTrack>().setInit();
			infoTrack.SetActive(true);
			infoRaceTrack.SetActive(false);
			eventBtn.SetActive(true);
			mainBTN[4].SetActive(true);
			mainBTN[28].SetActive(true);
			mainBTN[5].SetActive(false);
			mainBTN[1].SetActive(true);
			mainBTN[0].SetActive(true);
			mainBTN[19].SetActive(false);
			trackWin.GetComponent<trackraceCtrl>().setItemStatus = false;
			MonoSingleton<AccountManager>.instance.BackSceneLoad(delegate {
				MonoSingleton<GameManager>.instance.resumeRaceSound();
				StartCoroutine("reAwake");
			});
		})));
	}

	/// <summary>
	/// Enters a normal race from the lobby. It clears the finish and last-lap flags and cancels a
	/// pending bonusButtonBTN invoke so it cannot fire during the new race. The callback saves,
	/// swaps the track ids, hides lobby UI, shows the race track panel and loads the race scene
	/// with race BGM.
	/// </summary>
	public void NextTrack(){
		MonoSingleton<AccountManager>.instance._audio.pauseSound();
		MonoSingleton<GameManager>.instance.pauseRaceSound();
		MonoSingleton<AccountManager>.instance._audio.pauseBGMSound();

		GV.mRaceMode = raceMode.normalRace;

		if(mainBTN[19].activeSelf == true){
			mainBTN[19].SetActive(false);
		}

		if(IsInvoking("bonusButtonBTN")){
			CancelInvoke("bonusButtonBTN");
		}

		mainBTN[12].SetActive(false);
		bFinish = false;

		bLastLap = false;
		bAIFinish = false;

		loadingWin.transform.GetChild(1).gameObject.SetActive(true);
		loadingWin.SetActive(true);
		mainBTN[6].SetActive(false);

		if(GV.boostPress){
			MonoSingleton<GameManager>.instance.mTrackMgr.BoostStart(false);
			MonoSingleton<AccountManager>.instance._audio.playStopBoost();
		}

		StartCoroutine(loadingAnimation(loadingWin.transform.GetChild(1).GetComponent<Animation>(), true, (delegate {
			raceCarInfo.SetActive(false);

			if(MonoSingleton<GameManager>.instance.OnBack != null){
				MonoSingleton<GameManager>.instance.OnBack();
			}
			MonoSingleton<GameManager>.instance.OnBack = null;

			// Audience and the material ability 4110 are read before the track manager is
			// destroyed and the ids change.
			trackAudience = myAccount.instance.account.currentTrackAudiance;
			matPlus = (float)MonoSingleton<GameManager>.instance.getMaterialAbility(4110);

			boostReset();
			// The account is saved before the swap below, so the saved currentTrack is still the
			// lobby track.
			myRes.instance.SaveMyResource();
			myAccount.instance.SaveAccountInfo();
			MonoSingleton<GameManager>.instance.destoryTrackManager();

			// A zero race track id is only logged; loading goes on.
			if(GV.gRaceTrackID == 0){
				Debug.LogError("TrackID is Zero");
			}

			// The lobby track must be copied here before currentTrack is overwritten, or
			// NextTrainingTrack would have nothing to restore.
			GV.gCurrentTrackId = myAccount.instance.account.mInfo.currentTrack;

			myAccount.instance.account.mInfo.currentTrack = GV.gRaceTrackID;

			GV.GVInitialize();
			timeLab = 0;
			bLab = false;

			infoTrack.SetActive(false);

			string btnStr = trackStorage.Get( GV.gRaceTrackID ).Track_ID.ToString();
			// The cup sprite name is the track's Track_ID followed by "L".
			infoRaceTrack.transform.Find("Sprite_Cup").GetComponent<UISprite>().spriteName = btnStr + "L";
			infoRaceTrack.SetActive(true);
			eventBtn.SetActive(false);

			mainBTN[4].SetActive(false);
			mainBTN[28].SetActive(false);
			mainBTN[1].SetActive(false);
			trackWin.GetComponent<trackraceCtrl>().setItemStatus = false;
			mainBTN[0].SetActive(false);
			if(noticsBTN[6].activeSelf == true)
				noticsBTN[6].SetActive(false);

			rightBtn.SetActive(false);

			//랩보너스 비활성화
			mainBTN[19].SetActive(false);

			topRightSetting(false);

			OnChatActivate(false);

			//구간 기록 첫째바퀴인지 체크 상자
			if(RaceResultSucc.activeSelf == true){
				RaceResultSucc.SetActive(false);
			}

			MonoSingleton<AccountManager>.instance.RaceSceneLoad(delegate {

				MonoSingleton<GameManager>.instance.resumeRaceSound();
				MonoSingleton<AccountManager>.instance._audio.StartRaceBGMSound();
				StartCoroutine("reAwake");
			});
		})));
	}


	/// <summary>
	/// Prestige reset. It keeps the dollar balance and any sponsor contract, deletes the saved
	/// "Account" key and reloads account info, and sets the starting class from GV.bigCube on the
	/// account, on mCarList[0] and on the current car. The rebirth animation callback then resets
	/// PvP and lobby UI, and the scene load callback ends the PvP lobby and starts reAwakeLobby.
	/// </summary>
	public void InitPrestigeLoad(){

		GV.mRaceMode = raceMode.normalRace;

		MonoSingleton<AccountManager>.instance._audio.pauseBGMSound();

		//달러값을 득해놓기.
		BigInteger bTmp = GV.bigDollar;

		int nTempId = 0;
		long nTime = 0;

		// A sponsor id of 5000 is not carried over. nTempId stays 0, so the restore below is
		// skipped.
		if(myAccount.instance.account.mInfo.currentSponId != 5000){
			nTempId = myAccount.instance.account.mInfo.currentSponId;
			nTime = myAccount.instance.account.mInfo.lastContractTime;
		}

		EncryptedPlayerPrefs.DeleteKey("Account");
		myAccount.instance.GetAccountInfo();

		GV.GVInitialize();

		GV.bigDollar = bTmp;
		GV.mRaceMode = raceMode.trainingRace;

		GV.gDefaultCalss = carStorage.checkCubeClass(GV.bigCube);

		if(nTempId != 0){
			myAccount.instance.account.mInfo.currentSponId = nTempId;
			myAccount.instance.account.mInfo.lastContractTime = nTime;
		}

		myAccount.instance.account.mInfo.currentClassId = GV.gDefaultCalss;
		myAccount.instance.account.mInfo.strClass = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(GV.gDefaultCalss);
		// mCarList[0] must exist in the reloaded account, because the first car receives the new
		// class.
		myAccount.instance.account.mInfo.mCarList[0].strClass = myAccount.instance.account.mInfo.strClass;
		myAccount.instance.account.mInfo.mCarList[0].carClass = myAccount.instance.account.mInfo.currentClassId;
		myAccount.instance.account.mInfo.mCarInfo.carClass = myAccount.instance.account.mInfo.currentClassId;
		myAccount.instance.account.mInfo.mCarInfo.strClass = myAccount.instance.account.mInfo.strClass;

		MonoSingleton<AccountManager>.instance.OnSoundSetting();

		loadingWin.transform.GetChild(3).gameObject.SetActive(true);
		loadingWin.SetActive(true);

		StartCoroutine(loadingRebirthAnimation(loadingWin.transform.GetChild(3).GetComponent<Animation>(), true, (delegate {


			_pvpmgr.onPresitge();

			mainBTN[0].SetActive(true);
			rightBtn.SetActive(true);
			leftBtn.SetActive(true);

			raceCarInfo.SetActive(false);

			MonoSingleton<GameManager>.instance.OnBack = null;
			boostReset();

			totalPerformacefill( myAccount.instance.account.mInfo.currentTrack );
			GV.GVInitialize();

			timeLab = 0;
			bLab = false;
			infoTrack.GetComponent<infoTrack>().setInit();

			infoTrack.SetActive(true);
			infoEvtTrack.SetActive(false);
			eventBtn.SetActive(true);
			mainBTN[4].SetActive(true);
			mainBTN[28].SetActive(true);
			mainBTN[5].SetActive(false);
			mainBTN[1].SetActive(true);
			mainBTN[0].SetActive(true);
			mainBTN[7].SetActive(true);

			//랩보너스 비활성화
			if(mainBTN[19].activeSelf == true){
				mainBTN[19].SetActive(false);
			}		

			checkEventRaceLock(true);
			GetComponent<GameUIOther>().PVPEnterCheck();

			btnCheckPretige();
			topRightSetting(true);

			MonoSingleton<AccountManager>.instance.BackSceneLoad(delegate {

				_pvpmgr.OnRestartInfo();
				_pvpmgr.finishPVPLobby();
				pvpObj.SetActive(false);

				MonoSingleton<GameManager>.instance.resumeRaceSound();
				StartCoroutine("reAwakeLobby");
			});
		})));

	}

	/// <summary>
	/// Runs the same account reset as InitPrestigeLoad but without PvP. Its callback starts lobby
	/// BGM, sets GV.gCurrentTrackId to 1000, resets boost, the main window and the track window,
	/// rebuilds car and crew storage, hides the prestige button, runs and clears OnBack last, and
	/// then starts reAwake.
	/// </summary>
	public void InitTrainingTrack(){

		GV.mRaceMode = raceMode.normalRace;

		MonoSingleton<AccountManager>.instance._audio.pauseBGMSound();

		//달러값을 득해놓기.
		BigInteger bTmp = GV.bigDollar;

		int nTempId = 0;
		long nTime = 0;

		if(myAccount.instance.account.mInfo.currentSponId != 5000){
			nTempId = myAccount.instance.account.mInfo.currentSponId;
			nTime = myAccount.instance.account.mInfo.lastContractTime;
		}

		EncryptedPlayerPrefs.DeleteKey("Account");
		myAccount.instance.GetAccountInfo();

		GV.GVInitialize();

		GV.bigDollar = bTmp;
		GV.mRaceMode = raceMode.trainingRace;

		GV.gDefaultCalss = carStorage.checkCubeClass(GV.bigCube);

		if(nTempId != 0){
			myAccount.instance.account.mInfo.currentSponId = nTempId;
			myAccount.instance.account.mInfo.lastContractTime = nTime;
		}

		myAccount.instance.account.mInfo.currentClassId = GV.gDefaultCalss;
		myAccount.instance.account.mInfo.strClass = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(GV.gDefaultCalss);
		myAccount.instance.account.mInfo.mCarList[0].strClass = myAccount.instance.account.mInfo.strClass;
		myAccount.instance.account.mInfo.mCarList[0].carClass = myAccount.instance.account.mInfo.currentClassId;
		myAccount.instance.account.mInfo.mCarInfo.carClass = myAccount.instance.account.mInfo.currentClassId;
		myAccount.instance.account.mInfo.mCarInfo.strClass = myAccount.instance.account.mInfo.strClass;

		MonoSingleton<AccountManager>.instance.OnSoundSetting();

		loadingWin.transform.GetChild(3).gameObject.SetActive(true);
		loadingWin.SetActive(true);

		StartCoroutine(loadingRebirthAnimation(loadingWin.transform.GetChild(3).GetComponent<Animation>(), true, (delegate {

			MonoSingleton<AccountManager>.instance._audio.setBGMSound();
			MonoSingleton<AccountManager>.instance._audio.StartLobbyBGMSound();


			raceCarInfo.SetActive(false);

			checkEventRaceLock(true);
			CheckEventMode();
			boostBtn.SetActive(false);
			BoostTraining();
			GV.gCurrentTrackId = 1000;
			totalPerformacefill(myAccount.instance.account.mInfo.currentTrack);

			myRes.instance.SaveMyResource();
			myAccount.instance.SaveAccountInfo();
			MonoSingleton<GameManager>.instance.destoryTrackManager();

			_mainWinCtrl.openReset();

			trackWin.GetComponent<trackraceCtrl>().resetStatus();

			timeLab = 0;
			bLab = false;
			infoTrack.GetComponent<infoTrack>().setInit();

			infoTrack.SetActive(true);
			infoRaceTrack.SetActive(false);
			eventBtn.SetActive(true);
			mainBTN[4].SetActive(true);
			mainBTN[28].SetActive(true);
			mainBTN[5].SetActive(false);

			//랩보너스 비활성화
			mainBTN[19].SetActive(false);

			changeCarStorage();
			changeCrewStorage();

			checkprestigeNotice();
			GetComponent<GameUIOther>().PVPEnterCheck();

			if(MonoSingleton<GameManager>.instance.OnBack != null){
				MonoSingleton<GameManager>.instance.OnBack();
			}
			MonoSingleton<GameManager>.instance.OnBack = null;

			MonoSingleton<AccountManager>.instance.BackSceneLoad(delegate {
				StartCoroutine("reAwake");
			});
		})));




	}

	/// <summary>
	/// The gauge is the current car's value divided by the track's Performance_All. Below 0.7 it
	/// shows that ratio, and from 0.7 up it is full. Badge 8 shows only from 0.9 up, where
	/// mRaceInfoChk also sets the sub-buttons: 0 shows them and moves to 1, 1 shows them, and 2
	/// hides them. Example: 650/1000 fills 0.65 with no badge, 800 fills completely with no badge,
	/// and 950 fills completely with the badge. A zero recommendation divides by zero into Infinity
	/// or NaN, which fails every comparison and falls into the last branch.
	/// </summary>
	public void totalPerformacefill(int id){
		//carid
		BigInteger NowCar = MonoSingleton<GameManager>.instance.gameUi.getCarChangeValue(id, false);

		double recommend = trackStorage.Get( id ).Performance_All;	
		decimal param = Decimal.Parse( NowCar.ToString() );

		float diff = (float)param / (float)recommend;
		if(diff < 0){
			diff = 0;
			if(noticsBTN[8].activeSelf == true){
				noticsBTN[8].SetActive(false);
			}
		}else if(diff < 0.6f){

			if(noticsBTN[8].activeSelf == true){
				noticsBTN[8].SetActive(false);
			}

		}else if(diff < 0.7f){
			if(noticsBTN[8].activeSelf == true){
				noticsBTN[8].SetActive(false);
			}
		}else if(diff < 0.9f){
			diff  = 1;
			if(noticsBTN[8].activeSelf == true){
				noticsBTN[8].SetActive(false);
			}
		}else if(diff < 1.1f){
			diff  = 1;
			if(noticsBTN[8].activeSelf == false){
				noticsBTN[8].SetActive(true);
			}
			if(mRaceInfoChk == 0){
				mainBTN[4].GetComponent<officalNotics>().setSubBtns(true);
				mRaceInfoChk = 1;
			}else if(mRaceInfoChk == 1){
				mainBTN[4].GetComponent<officalNotics>().setSubBtns(true);
			}else if(mRaceInfoChk == 2){
				mainBTN[4].GetComponent<officalNotics>().setSubBtns(false);
			}
		}else{
			diff  = 1;
			if(noticsBTN[8].activeSelf == false){
				noticsBTN[8].SetActive(true);
			}
			if(mRaceInfoChk == 0){
				mainBTN[4].GetComponent<officalNotics>().setSubBtns(true);
				mRaceInfoChk = 1;
			}else if(mRaceInfoChk == 1){
				mainBTN[4].GetComponent<officalNotics>().setSubBtns(true);
			}else if(mRaceInfoChk == 2){
				mainBTN[4].GetComponent<officalNotics>().setSubBtns(false);
			}
		}

		spTrackValue.fillAmount = diff;

	}


	/// <summary>
	/// Looks up the class row at currentClassId + 400 and returns 1 plus MaxSpeed_Add percent. A
	/// MaxSpeed_Add of 15 gives 1.15.
	/// </summary>
	public float classmaxSpeed(){
		int temClass = myAccount.instance.account.mInfo.currentClassId;
		float value = 0;

		value = (float)(carStorage.ClassGet(temClass+400).MaxSpeed_Add*0.01f);

		value = 1 + value;

		return value;
	}

	//해당클래스마다 줘야하는 속도 체크
	public float classAttribute(){
		int temClass = myAccount.instance.account.mInfo.currentClassId;
		float value = 0;
		switch (temClass) {
		case 3100:
			value = _carItem.Class_D_Plus;
			break;
		case 3101:
			value = _carItem.Class_C_Plus;
			break;
		case 3102:
			value = _carItem.Class_B_Plus;
			break;
		case 3103:
			value = _carItem.Class_A_Plus;
			break;
		case 3104:
			value = _carItem.Class_S_Plus;
			break;
		case 3105:
			value = _carItem.Class_SS_Plus;
			break;
		}

		return 1.0f;
	}

	/// <summary>
	/// A selecClass of 0 means the current class. Ids 3100 to 3105 map to 0, 2, 4, 6, 8 and 10, so
	/// classMaxLv(3103) returns 6. Any other id gives 0.
	/// </summary>
	public int classMaxLv(int selecClass = 0){
		int temClass = myAccount.instance.account.mInfo.currentClassId;
		if(selecClass == 0){
		}else{
			temClass = selecClass;
		}
		int value = 0;
		switch (temClass) {
		case 3100:
			value = 0;
			break;
		case 3101:
			value = 2;
			break;
		case 3102:
			value = 4;
			break;
		case 3103:
			value = 6;
			break;
		case 3104:
			value = 8;
			break;
		case 3105:
			value = 10;
			break;
		default:
			value = 0;
			break;
		}
		return value;
	}

	//해당클래스마다 줘야하는 경험치 체크
	public float classExpAttribute(){
		int temClass = myAccount.instance.account.mInfo.currentClassId;
		float value = 0;
		switch (temClass) {
		case 3100:
			value = _carItem.Class_D_Plus_Exp;
			break;
		case 3101:
			value = _carItem.Class_C_Plus_Exp;
			break;
		case 3102:
			value = _carItem.Class_B_Plus_Exp;
			break;
		case 3103:
			value = _carItem.Class_A_Plus_Exp;
			break;
		case 3104:
			value = _carItem.Class_S_Plus_Exp;
			break;
		case 3105:
			value = _carItem.Class_SS_Plus_Exp;
			break;
		}

		return 1.0f;
	}
}

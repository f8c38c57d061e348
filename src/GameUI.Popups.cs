/*
 * Drives the in-game popups, the back and Escape handling, the pause screen, sponsor expiry, the
 * start flag, the lap timer and the PVP event entry and result screen for the GameUI class.
 * GameManager.OnBack is the shared slot that ties these together: each window that opens stores
 * its own close action there, and OnBackClick, keyPressEscape and TimeCheck run it and then set it
 * to null. Most popup openers activate popWin, pass a fixed layout number to its WindowCtrl, and
 * then hand the caller's callback to WindowCtrl. Pausing sets Time.timeScale to 0, so the
 * TimeCheck coroutine polls Escape in real time until realtimeCheckStop or a long Escape press
 * ends it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public partial class GameUI : MonoBehaviour
{
    public BigInteger setTrackSkip { get; set; }

    #region custom function

    //크루,자동차, 스폰서, 트랙선택 버튼 이벤트 
    public void OnTrack()
    {
        // Runs and clears any pending close action first, so the track window never opens over
        // another window that is still registered in OnBack.
        OnBackClick();

        if (trackWin.activeSelf) return;

        MonoSingleton<GameManager>.instance.OnBack = null;

        GV.openSub = true;

        // This close action undoes exactly what OnTrackDelay does: it hides trackWin, re-enables
        // the camera button and shows the event button and mainBTN 4 and 28 again.
        MonoSingleton<GameManager>.instance.OnBack = () =>
        {
            MonoSingleton<GameManager>.instance.OnBack = null;
            trackWin.SetActive(false);
            camBtn.isEnabled = true;

            eventBtn.SetActive(true);
            mainBTN[4].SetActive(true);
            mainBTN[28].SetActive(true);
            GV.openSub = false;
        };

        // The slots are filled while trackWin is still inactive, because the window itself is only
        // shown 0.2 s later by OnTrackDelay.
        trackWin.GetComponent<trackraceCtrl>().setTrackSlot();

        // Invoke finds the method by its string name, so renaming OnTrackDelay breaks the delayed
        // opening without any compile error.
        Invoke("OnTrackDelay", 0.2f);

		// mRaceInfoChk moves from 1 to 2 here, so the sub buttons of mainBTN[4] are hidden only on
		// the first opening while it is 1.
		if (mRaceInfoChk == 1) {
			mainBTN [4].GetComponent<officalNotics> ().setSubBtns (false);
			mRaceInfoChk = 2;
		}
    }

    void OnTrackDelay()
    {
        trackWin.SetActive(true);
        
        trackWin.GetComponent<trackraceCtrl>().OnPrestigeEnable();

        camBtn.isEnabled = false;
        eventBtn.SetActive(false);
        mainBTN[4].SetActive(false);
        mainBTN[28].SetActive(false);
    }

    //카메라 회전 
    public void CameraChange()
    {
        // While GV.gWindow is set, camera switching is ignored.
        if (GV.gWindow) return;
        
        MonoSingleton<GameManager>.instance.mTrackMgr.ChangeCamera();
    }

    public void ChangeCameraNumber(int idx)
    {
        // The camera number label sits two levels below mainBTN[1], under the first child at each
        // level.
        mainBTN[1].transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = idx.ToString();
    }

    //게임 종료 버튼 테스트
    public void GameExitButtontest()
    {
        // In a Normal training race nothing happens. In any other Normal race, a set gHome flag is
        // used up and no popup opens. For race types other than Normal, the pause popup opens
        // directly.
        if (GV.mRaceType == raceType.Normal)
        {
            if (GV.mRaceMode == raceMode.trainingRace)
            {
            }
            else
            {
                if (GV.gHome == true)
                {
                    GV.gHome = false;
                    return;
                }



                // The close action is installed before realtimeCheck starts. TimeCheck invokes
                // OnBack when Escape is held, and it needs this action to hide the popup, stop
                // itself and resume both sound sources.
                MonoSingleton<GameManager>.instance.OnBack = () =>
                {
                    popWin.SetActive(false);

					realtimeCheckStop();
                    MonoSingleton<GameManager>.instance.OnBack = null;

                    MonoSingleton<AccountManager>.instance._audio.resumeSound();
                    MonoSingleton<GameManager>.instance.resumeRaceSound();
                };

                popWin.SetActive(true);
                popWin.GetComponent<WindowCtrl>().setInitailze(22);

                MonoSingleton<AccountManager>.instance._audio.pauseSound();
                MonoSingleton<GameManager>.instance.pauseRaceSound();

				// Pausing comes last, after the sounds are paused and OnBack is set, because
				// TimeCheck sets Time.timeScale to 0 as soon as it starts.
				realtimeCheck();
            }
        }
        else
        {
            MonoSingleton<GameManager>.instance.OnBack = () =>
            {
                popWin.SetActive(false);

				realtimeCheckStop();
                MonoSingleton<GameManager>.instance.OnBack = null;

                MonoSingleton<AccountManager>.instance._audio.resumeSound();
                MonoSingleton<GameManager>.instance.resumeRaceSound();
            };

            popWin.SetActive(true);
            popWin.GetComponent<WindowCtrl>().setInitailze(22);

            MonoSingleton<AccountManager>.instance._audio.pauseSound();
            MonoSingleton<GameManager>.instance.pauseRaceSound();

			realtimeCheck();
        }
    }


    //게임 종료 버튼
    public void GameExitButton()
    {
        // In a PVP race, only the Normal race type goes back through the PVP manager. Every other
        // type returns here and does nothing.
        if (GV.mRaceMode == raceMode.PVPRace)
        {            
            if (GV.mRaceType == raceType.Normal)
            {
                _pvpmgr.OnMainBack();
            }
            return;
        }
        if (GV.mRaceType == raceType.Normal)
        {
            if (GV.mRaceMode == raceMode.trainingRace)
            {
                // Only the training race opens a confirmation popup, layout 1, with openSub set.
                // Its close action clears openSub again and unpauses.
                GV.openSub = true;

                MonoSingleton<GameManager>.instance.OnBack = () =>
                {
                    popWin.SetActive(false);
                    GV.openSub = false;
					realtimeCheckStop();
                    MonoSingleton<GameManager>.instance.OnBack = null;

                    MonoSingleton<AccountManager>.instance._audio.resumeSound();
                    MonoSingleton<GameManager>.instance.resumeRaceSound();
                };

                popWin.SetActive(true);
                popWin.GetComponent<WindowCtrl>().setInitailze(1);

                MonoSingleton<AccountManager>.instance._audio.pauseSound();
                MonoSingleton<GameManager>.instance.pauseRaceSound();

				realtimeCheck();
            }
            else
            {
                OnResultOk();
            }
        }
        else if (GV.mRaceType == raceType.PVPDrag ||
            GV.mRaceType == raceType.PVPCity)
        {
            OnResultOk();
        }
        else
        {
            OnResultOk();
        }
    }

    //스킵 팝업 
    public void OnSkipWindow(Action<bool> coinUseCallback, string raceNum)
    {
        // popWin is activated before its WindowCtrl is set up. That order holds in every popWin
        // opener below, and each passes the caller's callback on to WindowCtrl.
        popWin.SetActive(true);

        popWin.GetComponent<WindowCtrl>().openSkipPop(27, coinUseCallback, raceNum);
    }

    //탭 조이 
    public void OnRewardTapJoy(Action<bool> coinUseCallback, int currency)
    {
        popWin.SetActive(true);

        popWin.GetComponent<WindowCtrl>().openRewardPop(28, coinUseCallback, currency);
    }

    //쿠폰 입력
    public void OnUseCoupon(Action<bool> coinUseCallback, int currency)
    {
        popWin.SetActive(true);

        popWin.GetComponent<WindowCtrl>().openCouponPop(29, coinUseCallback, currency);
    }

    //서버에서 받아온 팝업 노티스
    public void OnPopUpNotics(int index)
    {
        popWin.SetActive(true);
        popWin.GetComponent<WindowCtrl>().ServerPopUp(index);
    }

    //뱃지 회수
    public void OnBadgeBuy(Action<bool> coinUseCallback, double buyCoin = 0)
    {
        popWin.SetActive(true);

        // OnBadgeBuy and OnBadgeUse differ only in the last argument they pass to
        // registerRestoreCallback: 0 here and 1 in OnBadgeUse.
        popWin.GetComponent<WindowCtrl>().registerRestoreCallback(coinUseCallback, buyCoin, 0);
    }

    //뱃지 사용
    public void OnBadgeUse(Action<bool> coinUseCallback, double buyCoin = 0)
    {
        popWin.SetActive(true);

        popWin.GetComponent<WindowCtrl>().registerRestoreCallback(coinUseCallback, buyCoin, 1);
    }


    //코인으로 구입 팝업
    public void OnUseCoin(Action<bool> coinUseCallback, double buyCoin = 0)
    {
        popWin.SetActive(true);

        // The layout is set first and the callback registered afterwards. The same two-step order
        // is used by the other registerCallback openers.
        popWin.GetComponent<WindowCtrl>().setInitailze(2);

        popWin.GetComponent<WindowCtrl>().registerCallback(coinUseCallback);
    }

    //명성치로 구입 팝업
    public void OnUsePrestige(Action<bool> coinUseCallback, int buyCoin = 0)
    {
        popWin.SetActive(true);

        // The price is passed on as the second argument, next to layout 0.
        popWin.GetComponent<WindowCtrl>().setInitailzePrestiage(0, buyCoin);

        popWin.GetComponent<WindowCtrl>().registerCallback(coinUseCallback);
    }

    //자동차 코인 구매
    public void OnUseCoinCar(Action<bool> coinUseCallback, double buyCoin = 0)
    {
        popWin.SetActive(true);

        // The argument selects the purchase variant: 0 here for coins, and 1 in OnUseDollarCar for
        // dollars.
        popWin.GetComponent<WindowCtrl>().setInitailzeBuyCar(0);

        popWin.GetComponent<WindowCtrl>().registerCallback(coinUseCallback);
    }

    //자동차 달러 구매
    public void OnUseDollarCar(Action<bool> coinUseCallback, double buyCoin = 0)
    {
        popWin.SetActive(true);

        popWin.GetComponent<WindowCtrl>().setInitailzeBuyCar(1);

        popWin.GetComponent<WindowCtrl>().registerCallback(coinUseCallback);
    }

    //용품 구입
    public void OnUseMat(Action<bool> coinUseCallback, double buyCoin = 0)
    {
        popWin.SetActive(true);

        popWin.GetComponent<WindowCtrl>().setInitailze(6);

        popWin.GetComponent<WindowCtrl>().registerCallback(coinUseCallback);
    }

    public void OnUseSellMat(Action<bool> coinUseCallback, int rType, decimal nutNum)
    {
        popWin.SetActive(true);

        // The sell type and nut amount are passed on to WindowCtrl with layout 13.
        popWin.GetComponent<WindowCtrl>().setInitailzeSellbuy(13, rType, nutNum);

        popWin.GetComponent<WindowCtrl>().registerCallback(coinUseCallback);
    }

    //용품 새로고침
    public void OnMatRefresh(Action<bool> useCallback, int coin)
    {
        popWin.SetActive(true);

        popWin.GetComponent<WindowCtrl>().setInitailze(19);
        popWin.GetComponent<WindowCtrl>().registerCallback(useCallback);
    }

    //만땅 인벤 팝업
    public void OnFullInven(Action<bool> coinUseCallback, double buyCoin = 0)
    {
        popWin.SetActive(true);

        popWin.GetComponent<WindowCtrl>().setInitailze(7);

        popWin.GetComponent<WindowCtrl>().registerCallback(coinUseCallback);
    }

    public void OnAddInvenPop(Action<bool> invenCallback, int coins)
    {
        popWin.SetActive(true);

        popWin.GetComponent<WindowCtrl>().setInitailze(3);

        // The inventory popup uses its own callback registration, which also takes the coin cost.
        popWin.GetComponent<WindowCtrl>().InvenCallback(invenCallback, coins);
    }

    public void OnMatInfoClick()
    {
        popWin.SetActive(true);

        popWin.GetComponent<WindowCtrl>().setInitailze(18);

        // The callback does nothing, so this popup only shows information and the answer is
        // dropped.
        popWin.GetComponent<WindowCtrl>().MatInfoCallback((bool b) =>
        {
            return;
        });
    }

    public void OnReconnectPopUpBig(Action<bool> invenCallback, double coins, BigInteger exp)
    {
        popWin.SetActive(true);

        // The coin amount and the BigInteger experience value both go to the reconnect layout 12.
        popWin.GetComponent<WindowCtrl>().setReconnectInitailzeBig(12, invenCallback, coins, exp);
    }

    public void changeTrackPopup(int mTrack)
    {
        popWin.SetActive(true);

        // As in OnMatInfoClick, a no-op callback is registered, here together with the track
        // index.
        popWin.GetComponent<WindowCtrl>().setTrackChange((bool b) =>
        {
            return;
        }, mTrack);
    }

    public void buyCarPopup(Action<bool> buyCarCallback)
    {
        // Purchase confirmations for cars, crews and classes go through trackWin's trackraceCtrl
        // rather than popWin, and they leave OnBack untouched.
        trackWin.SetActive(true);
        trackWin.GetComponent<trackraceCtrl>().buyAction(buyCarCallback);
    }

    public void buyCrewPopup(Action<bool> buyCarCallback, int cwid)
    {
        trackWin.SetActive(true);

        trackWin.GetComponent<trackraceCtrl>().buyActionCrew(buyCarCallback, cwid);
    }

    public void cashResult(bool b)
    {
        // A successful result shows layout 4 and a failed one shows layout 5. Either way, the
        // registered callback closes popWin whatever the player answers.
        if (b)
        {
            popWin.SetActive(true);

            popWin.GetComponent<WindowCtrl>().setInitailze(4);

            popWin.GetComponent<WindowCtrl>().registerCallback((bool b1) =>
            {
                if (b1)
                {
                }

                popWin.SetActive(false);
            });
        }
        else
        {
            popWin.SetActive(true);

            popWin.GetComponent<WindowCtrl>().setInitailze(5);

            popWin.GetComponent<WindowCtrl>().registerCallback((bool b1) =>
            {
                if (b1)
                {
                }

                popWin.SetActive(false);
            });
        }
    }

    public void OnUpClass(Action<bool> coinUseCallback, double buyCoin = 0)
    {
        trackWin.SetActive(true);

        trackWin.GetComponent<trackraceCtrl>().buyActionClass(coinUseCallback, buyCoin);
    }

    public void onUseCloud(Action<bool> coinUseCallback, int mode)//0 to load, 1 to save
    {
        popWin.SetActive(true);

        // Mode 0 opens the load layout 17. Any other value, not only 1, opens the save layout 16
        // with its own callback registration.
        if (mode == 0)
        {

            popWin.GetComponent<WindowCtrl>().setInitailzeLoad(17);

            popWin.GetComponent<WindowCtrl>().registerCallbackLoad(coinUseCallback);
        }
        else
        {

            popWin.GetComponent<WindowCtrl>().setInitailzeSave(16);

            popWin.GetComponent<WindowCtrl>().registerCallback1(coinUseCallback);
        }
    }

    public void OnCloudSave()
    {
        // Saving starts only if the player confirms. SaveSuccess is called from the save
        // completion without looking at its flag.
        onUseCloud((bool b) =>
        {
            if (b)
                SaveAction(() => MonoSingleton<AccountManager>.instance.SaveProgress((bool b1) => SaveSuccess()));
        }, 1);
    }

    public void OnCloudLoad()
    {
        // After a confirmed load, a successful cloud load reloads the training track and a failed
        // one calls CloudFail.
        onUseCloud((bool b) =>
        {
            if (b)
                LoadAction(() => MonoSingleton<AccountManager>.instance.loadCloud((bool b1) =>
                {
                    if (b1) InitLoadTrainingTrack();
                    else CloudFail();
                }));
        }, 0);
    }

    public void InitBtn()
    {

    }

    /// <summary>
    /// With true, fills every bonus label of the training info window and plays its animation
    /// forward. With false, plays the same clip backwards and deactivates the window once the clip
    /// has finished.
    /// </summary>
    IEnumerator TrainAni(bool b)
    {
        Animation anim = mainBTN[17].GetComponent<Animation>();

        // The clip length is read up front because the reverse branch starts playback at this time
        // and waits exactly this long.
        float aniLength = anim["TrainInfoWindow"].length;

        if (b)
        {
            Transform temp = mainBTN[17].transform.Find("Info");
            temp.Find("Label_Exp").GetComponent<UILabel>().text = Utility.ChangeMoney(_trackItem.LapExpBig.ToString());


            // A zero trophy total is shown as the literal "+0%" and not passed through
            // ChangeMoney.
            BigInteger mTemp = new BigInteger(PVPmgr.instance.pvp.accomulateThropy);
            if (mTemp != 0) temp.Find("Label_Exp_Cube").GetComponent<UILabel>().text = string.Format("+{0}%", Utility.ChangeMoney(mTemp.ToString()));
            else temp.Find("Label_Exp_Cube").GetComponent<UILabel>().text = string.Format("+{0}%", 0);

            temp.Find("Label_Exp_Car").GetComponent<UILabel>().text = string.Format("+{0}%", Utility.ChangeMoney(checkCarExp().ToString()));
            temp.Find("Label_Exp_Crew").GetComponent<UILabel>().text = string.Format("+{0}%", Utility.ChangeMoney(checkCrewExp().ToString()));

            int mSponid = checkSponID();
            // Sponsor id 5000 means no sponsor throughout this class; checkSponTime and
            // sponTimeCheck write 5000 when a contract ends.
            if (mSponid != 5000)
            {
                // The sponsor bonus is the sponsor's dollar stat plus material ability 4105, which
                // together form one fraction for the label.
                float te = sponStorage.Get(mSponid).C_Stat_Add_Dollar + MonoSingleton<GameManager>.instance.getMaterialAbility(4105);
                // The rate is shown in percent, so 1.25 is shown as +125%.
                temp.Find("Label_Exp_Sponsor").GetComponent<UILabel>().text = string.Format("+{0}%", Utility.ChangeMoney((te * 100f).ToString()));
            }
            else temp.Find("Label_Exp_Sponsor").GetComponent<UILabel>().text = string.Format("+{0}%", 0);

            float a = MonoSingleton<GameManager>.instance.getEpicSet1Ability(4000, true);

            if (a != 0)
            {
                // Fractions are turned into whole percents, for example 0.153 × 100 = 15.3, which
                // rounds to 15 and is shown as "+15%".
                a = Mathf.Round(a * 100);
                temp.Find("Label_Exp_Epic").GetComponent<UILabel>().text = string.Format("+{0}%", Utility.ChangeMoney(a.ToString()));
            }
            else temp.Find("Label_Exp_Epic").GetComponent<UILabel>().text = string.Format("+{0}%", 0);


            a = MonoSingleton<GameManager>.instance.getMaterialAbility(4100);

            if (a != 0)
            {
                a = Mathf.Round(a * 100);
                temp.Find("Label_Exp_Mat").GetComponent<UILabel>().text = string.Format("+{0}%", Utility.ChangeMoney(a.ToString()));
            }
            else temp.Find("Label_Exp_Mat").GetComponent<UILabel>().text = string.Format("+{0}%", 0);

            // The purchased item bonus in GV.buyedItem[1] is converted the same way, so 0.5 is
            // shown as "+50%".
            if (GV.buyedItem[1] != 0)
            {
                a = GV.buyedItem[1];

                a = Mathf.Round(a * 100);
                temp.Find("Label_Exp_Item").GetComponent<UILabel>().text = string.Format("+{0}%", Utility.ChangeMoney(a.ToString()));
            }
            else temp.Find("Label_Exp_Item").GetComponent<UILabel>().text = string.Format("+{0}%", 0);

            mainBTN[17].SetActive(true);
            // Setting the speed and time rewinds the clip, so that it plays forward from the start
            // even after an earlier reverse playback.
            anim["TrainInfoWindow"].speed = 1;
            anim["TrainInfoWindow"].time = 0;
            anim.Play("TrainInfoWindow");

            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            anim.Play("TrainInfoWindow");
            // The reverse setup is applied after the first Play call, then Play is called again so
            // the clip runs from its end back toward 0.
            anim["TrainInfoWindow"].speed = -1;
            anim["TrainInfoWindow"].time = aniLength;
            anim.Play("TrainInfoWindow");

            yield return new WaitForSeconds(aniLength);
            mainBTN[17].SetActive(false);
        }
    }

    public void OnQuest()
    {
        if (mainBTN[17].activeSelf) return;//질문 창이 떠있을 경우 질문창 안열림
        OnBackClick();
        // The close action only plays the closing animation. The callers that invoke OnBack are
        // the ones that set it to null.
        MonoSingleton<GameManager>.instance.OnBack = () =>
        {
            StartCoroutine("TrainAni", false);
        };

        StartCoroutine("TrainAni", true);
    }

    public void keyPressEscapetest(int x = 0)
    {
        if (MonoSingleton<GameManager>.instance.OnBack != null)
        {
        }

        // PVP races and the PVP drag and city race types skip the exit test. Only the other races
        // reach GameExitButtontest.
        if (GV.mRaceMode == raceMode.PVPRace)
        {
            return;
        }

        if (GV.mRaceType == raceType.PVPDrag ||
            GV.mRaceType == raceType.PVPCity)
        {
            return;
        }

        GameExitButtontest();
    }

	public void keyPressEscape(int x = 0)
	{
		// FixedUpdate calls this on every physics step while Escape is held, so bChk blocks
		// further calls until resetbChk clears it 0.5 s later.
		if (bChk) return;


		Invoke("resetbChk", 0.5f);
		bChk = true;
        // initCnt keeps the argument for TimeCheck to read.
        initCnt = x;

		// A pending close action takes priority: it runs and is cleared, and the exit button logic
		// runs only when no window is registered.
		if (MonoSingleton<GameManager>.instance.OnBack != null)
		{
			MonoSingleton<GameManager>.instance.OnBack.Invoke();
			MonoSingleton<GameManager>.instance.OnBack = null;
			return;
		}
        
        GameExitButton();
    }

    void FixedUpdate()
    {
        // GetKey is true on every step while the key is held, not just once per press, so the
        // debounce in keyPressEscape is what turns it into a single action.
        if (Input.GetKey(KeyCode.Escape))
        {
            keyPressEscape();
        }

        if (Input.GetKey(KeyCode.A))
        {
        }
    }

	public void realtimeCheck()
	{
		// The coroutine is started by its string name so that realtimeCheckStop and TimeCheck
		// itself can stop it by that name.
		StartCoroutine("TimeCheck");
	}

	public void realtimeCheckStop()
	{
		// The time scale is restored here because stopping the coroutine skips its last line,
		// which would otherwise set it back to 1.
		Time.timeScale = 1f;
		StopCoroutine("TimeCheck");
	}

	//Time.timeScale을 0으로 해버리기 때문에 timeScale에 따르지 않는 realtime 진행 
	IEnumerator TimeCheck()
	{
		float delay = 1000f;
		int m = 0;
		int max = 5;
		if (initCnt != 0)max = 5;

		// At time scale 0 the physics steps stop, so FixedUpdate's Escape check does not run. This
		// loop polls Escape itself and measures time with realtimeSinceStartup.
		Time.timeScale = 0;
		float pauseEndTime = Time.realtimeSinceStartup + delay;
		// The pause window lasts up to 1000 real seconds. Each yield resumes on the next frame, so
		// the Escape check runs once per rendered frame.
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			if (Input.GetKey(KeyCode.Escape))
			{
				// m counts frames with Escape held and is never reset when the key is released.
				// With max 5, the close action fires on the sixth counted frame, and only if
				// OnBack is set.
				++m;
				if(m > max)
				if (MonoSingleton<GameManager>.instance.OnBack != null)
				{
					Time.timeScale = 1f;
					// bChk is raised for 0.3 s because the physics steps resume once the time
					// scale is back to 1. Without it, the still-held Escape would reach
					// keyPressEscape as a fresh press.
					bChk = true;
					Invoke("resetbChk", 0.3f);
					MonoSingleton<GameManager>.instance.OnBack.Invoke();
					MonoSingleton<GameManager>.instance.OnBack = null;
					StopCoroutine("TimeCheck");
					break;
				}
			}

			yield return 0;
		}

		// This is reached when the 1000 s pass without a long Escape press, and it unpauses the
		// game.
		Time.timeScale = 1;
	}

	void resetbChk()
	{
		bChk = false;
	}

    //반드시 UI는 이것을 통해서만 Back버튼 처리를 합니다.
    public void OnBackClick()
    {
        // The slot is cleared after the call. If the close action installs a new OnBack, that new
        // action is wiped here too.
        if (MonoSingleton<GameManager>.instance.OnBack != null)
        {
            MonoSingleton<GameManager>.instance.OnBack();
            MonoSingleton<GameManager>.instance.OnBack = null;
        }
    }

    #endregion

    // Use this for initialization
    void Start()
    {
    }

    //실제로는 그냥 꺼도 될텐데 한번더 확인함
    public void sideBTNActive(bool b)
    {
        // pitcrewBtn is always set opposite to b. The training race toggles three extra buttons
        // along with the event button and the left button.
        if (GV.mRaceMode == raceMode.trainingRace)
        {
            eventBtn.SetActive(b);
            leftBtn.SetActive(b);
            pitcrewBtn.SetActive(!b);
            mainBTN[0].SetActive(b);
            mainBTN[4].SetActive(b);
            mainBTN[28].SetActive(b);
        }
        else
        {
            leftBtn.SetActive(b);
            pitcrewBtn.SetActive(!b);
        }
    }

    //크루 교체 
    public void changeCrew()
    {
        //이미지 교체 
        int mCrewId = myAccount.instance.account.mInfo.currentCrewId;
        // The crew portrait sprite is named by the crew id with "A" appended, and the name label
        // uses localization key id + 10000.
        crewSp.spriteName = mCrewId.ToString() + "A";

		MonoSingleton<GameManager>.instance.ChangeUILocalization(crewlb.transform, mCrewId + 10000);

        changeCrewStorage();
    }

	//이미지 리로드 
    public void changeGameSprite()
    {
        int mCarId = myAccount.instance.account.mInfo.currentTrack;

        string aa = _trackItem.Type_img;

        int mCrewId = myAccount.instance.account.mInfo.currentCrewId;
        crewSp.spriteName = mCrewId.ToString() +"A";

		MonoSingleton<GameManager>.instance.ChangeUILocalization(crewlb.transform, mCrewId + 10000);

            // Sponsor state is refreshed on every sprite reload, and this can start the 10-second
            // expiry polling.
            checkSponTime(); //3시간 

        checkChangeClass();
    }

    //클래스/에라 전환 
    public void checkChangeClass()
    {
        int mCarId = myAccount.instance.account.mInfo.currentCarId;
        // The car sprite is named by the car id, and its label uses localization key id + 8000.
        carSp.spriteName = mCarId.ToString();
		MonoSingleton<GameManager>.instance.ChangeUILocalization(carlb.transform, mCarId + 8000);

        mCarId = myAccount.instance.account.mInfo.currentClassId;

        string mEra = string.Empty;

        mEra = myAccount.instance.account.mInfo.strClass;
        // The class label shows the account's strClass text directly.
        carSp.transform.parent.Find("Label_Class").GetComponent<UILabel>().text = mEra;
    }

    //storage 교체
    public void changeCarStorage()
    {
        _carItem = carStorage.Get(myAccount.instance.account.mInfo.currentCarId);
        // The car's level limit comes from classMaxLv(0). After that, changeUserFlag is set and
        // the track's total performance is recomputed.
        carStorage.setItemLimitLV(classMaxLv(0), myAccount.instance.account.mInfo.currentCarId);
        GV.changeUserFlag = true;
        totalPerformacefill(myAccount.instance.account.mInfo.currentTrack);
    }

    public void changeCrewStorage()
    {
        _crewItem = crewStorage.Get(myAccount.instance.account.mInfo.currentCrewId);
        GV.changeUserFlag = true;
    }

    //날짜 체크
    public void checkSponTime()
    {
        // No sponsor hides the icon. A zero contract time shows the current sponsor without a
        // deadline. Otherwise the contract end time is compared with the unbiased current time.
        int mSpId = checkSponID();
        if (mSpId == 5000)
        {
            sponSp.transform.gameObject.SetActive(false);
        }
        else if (myAccount.instance.account.mInfo.lastContractTime == 0)
        {
            int mSIDD = checkSponID();
            if (mSIDD == 5000)
            {
                myAccount.instance.account.mInfo.currentSponId = 5000;
                sponSp.transform.gameObject.SetActive(false);
            }
            else
            {
                sponSp.transform.gameObject.SetActive(true);
                sponSp.spriteName = mSIDD.ToString();
            }
        }
        else
        {
            DateTime target = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.mInfo.lastContractTime);

            TimeSpan time_diff = target - UnbiasedTime.Instance.Now();

            // A contract is ended when its end time has passed or lies more than 3 hours ahead.
            // For example, 2 hours left keeps the sponsor, while 4 hours ahead clears it to 5000
            // and zero.
            if (time_diff.TotalSeconds <= 0 || time_diff.TotalHours > 3)
            {
                myAccount.instance.account.mInfo.currentSponId = 5000;
                sponSp.transform.gameObject.SetActive(false);
                myAccount.instance.account.mInfo.lastContractTime = 0;
            }
            else
            {
                sponSp.transform.gameObject.SetActive(true);
                sponSp.spriteName = mSpId.ToString();

                // A valid contract is checked again every 10 seconds, starting after 10 seconds,
                // by sponTimeCheck.
                InvokeRepeating("sponTimeCheck", 10, 10);
            }
        }
    }

    public void changeSpon()
    {
        int temp = checkSponID();
        if (temp == 5000)
        {
            sponSp.transform.gameObject.SetActive(false);
        }
        else
        {
            sponSp.transform.gameObject.SetActive(true);
            sponSp.spriteName = temp.ToString();
        }
    }

    private void sponTimeCheck()
    {
        //스폰서 해제 
        DateTime target = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.mInfo.lastContractTime);

        TimeSpan time_diff = target - UnbiasedTime.Instance.Now();

        // Uses the same expiry rule as checkSponTime. On expiry it stops the repeating check and
        // updates both this UI and the track manager's sponsor.
        if (time_diff.TotalSeconds <= 0 || time_diff.TotalHours > 3)
        {
            myAccount.instance.account.mInfo.currentSponId = 5000;
            sponSp.transform.gameObject.SetActive(false);
            myAccount.instance.account.mInfo.lastContractTime = 0;

            CancelInvoke("sponTimeCheck");
			changeSpon();
			MonoSingleton<GameManager>.instance.mTrackMgr.changSpon();
        }
    }

    public void StartFlag()
    {
        // The flag is activated before the coroutine starts so that its Animation component can
        // play.
        if (!FlagGreen.activeSelf)
        {
            FlagGreen.SetActive(true);
        }
        StartCoroutine("FlagAnimation");

        // The air horn plays only outside the training race. StartFlag1 shows the flag with no
        // sound at all.
        if (GV.mRaceMode == raceMode.trainingRace)
        {
        }
        else
        {
            //초록 사이렌 소리
            MonoSingleton<AccountManager>.instance._audio.playAirHorn();
        }
    }

    public void StartFlag1()
    {
        if (!FlagGreen.activeSelf)
        {
            FlagGreen.SetActive(true);
        }
        StartCoroutine("FlagAnimation");
    }

    IEnumerator FlagAnimation()
    {
        Animation tm = FlagGreen.GetComponent<Animation>();
        // The clip is rewound to 0 so each start replays it in full. After it ends, the flag and
        // its first two children are hidden.
        tm["GreenFlag"].time = 0;
        tm.Play("GreenFlag");
        yield return new WaitForSeconds(tm["GreenFlag"].length);
        FlagGreen.SetActive(false);
        FlagGreen.transform.GetChild(0).gameObject.SetActive(false);
        FlagGreen.transform.GetChild(1).gameObject.SetActive(false);
    }

    public bool LabTimeStart { get { return bLab; } set { bLab = value; } }

    public float ResetLabTime { get { return timeLab; } set { timeLab = value; } }

    void LateUpdate()
    {
        // Lap time builds up only while bLab is set. It uses scaled deltaTime, so nothing is added
        // while Time.timeScale is 0.
        if (!bLab) return;

        timeLab += Time.deltaTime;
    }
    #region Event

    public void EnterEventPVP(int trackIndex, int evtId)
    {
        MonoSingleton<AccountManager>.instance._audio.pauseSound();
        MonoSingleton<GameManager>.instance.pauseRaceSound();

        // A held boost is cancelled before the event race loads.
        if (GV.boostPress)
        {
            GV.boostPress = false;
            boostReset();
        }

        EnterEventPVP();

        settingEvtRacePVP(trackIndex, evtId);

        // The finish count and rank are reset after the loading coroutine has been started, ready
        // for the new race.
        MonoSingleton<GameManager>.instance.mPVPFinish = 0;
        MonoSingleton<GameManager>.instance.pvpRank = 0;
    }

    void EnterEventPVP()
    {

        // Any open window is closed through its close action before the event race starts, and the
        // slot is then cleared.
        if (MonoSingleton<GameManager>.instance.OnBack != null)
        {
            MonoSingleton<GameManager>.instance.OnBack();
        }

        MonoSingleton<GameManager>.instance.OnBack = null;

        // The coroutine is started by name with index 0, so the index == 0 PVP info branch below
        // is taken from this call.
        StartCoroutine("eventRaceLoadStartPVP", 0);

    }

    IEnumerator eventRaceLoadStartPVP(int index)
    {
        evtRank = 0;
        evtMyRank = 0;

        raceCarInfo.SetActive(false);

        if (mainBTN[19].activeSelf) mainBTN[19].SetActive(false);

        lobbyBtnSetActive(false);

        // The pending bonus button invoke is cancelled so it cannot fire during the event race.
        if (IsInvoking("bonusButtonBTN")) CancelInvoke("bonusButtonBTN");

        enterEventButton(false);

        enterEventLoading(true);

        // The sound position is changed for the player's transform once with true and once with
        // false.
        MonoSingleton<GameManager>.instance.ChangeSoundPosition(MonoSingleton<GameManager>.instance.selfmTr, true);
        MonoSingleton<GameManager>.instance.ChangeSoundPosition(MonoSingleton<GameManager>.instance.selfmTr, false);

        StartCoroutine(eventLoadingAnimation(true));

        // The loading animation runs for 1 s of scaled time before the PVP scene load is
        // requested.
        yield return new WaitForSeconds(1f);

        // Everything inside this callback runs only once PVPSceneLoad calls it: the race sound
        // resumes, the event race is entered and its message sent, the info panel changes and the
        // loading screen closes.
        MonoSingleton<AccountManager>.instance.PVPSceneLoad(() =>
        {
            MonoSingleton<GameManager>.instance.resumeRaceSound();

            MonoSingleton<GameManager>.instance.enterEventRacePVP(index);
            MonoSingleton<GameManager>.instance.sendEventRaceMessagePVP(0);

            if (index == 0)
            {
                infoEvtTrack.transform.Find("Info_Drag").gameObject.SetActive(false);

                // For index 0 the city info panel is reused with the text "PVP\nRACE", and the
                // drag panel is hidden.
                infoEvtTrack.transform.Find("Info_City").Find("LB_CITY").GetComponent<UILabel>().text = "PVP\nRACE";

                infoEvtTrack.transform.Find("Info_City").gameObject.SetActive(true);

                cityM.transform.localPosition = Vector3.zero;
                cityA.transform.localPosition = Vector3.zero;
            }

            this.infoTrack.SetActive(false);

            infoEvtTrack.SetActive(true);

            topRightSetting(false);

            OnChatActivate(false);

            StartCoroutine(eventLoadingAnimation(false));

            MonoSingleton<AccountManager>.instance._audio.StartEventBGMSound();

            GetComponent<GameUIOther>().setSnsObj(false);
        });
    }

    void settingEvtRacePVP(int idx, int evtId)
    {
    }    
    #endregion

    IEnumerator ExitReadyResult()
    {
        // Waiting one frame puts the result setup after the rest of the current frame has run.
        yield return null;

        eventRaceMap(false);

        if (GV.boostPress)
        {
            GV.boostPress = false;

            MonoSingleton<AccountManager>.instance._audio.playBoostAutoStop();
        }

        // OnBack is cleared so that the back key cannot run a stale close action while the result
        // is shown.
        MonoSingleton<GameManager>.instance.OnBack = null;

        Transform temp = raceResult.transform.GetChild(0).Find("Reward");
        temp.Find("Label_Time").GetComponent<UILabel>().text = evtLabel.text;

        
        if (MonoSingleton<GameManager>.instance.pvpRank == 1)
        {
            decimal mTemp = new decimal(0);
            temp.Find("Sprite").GetComponent<UISprite>().spriteName = "nut_gold";

            AIStorage.Item mMyEvt;

			// With no stored event id, the reward comes from currentDrag_id1, which then moves
			// forward. At 9023 it reads 9023 and increments to 9024, then is clamped back to 9023
			// while mDrag01 is set to 9022.
			if (oldevtid == 0)
			{
				mMyEvt = AIStorage.Get(myRes.instance.mRes.currentDrag_id1);
				myRes.instance.mRes.currentDrag_id1++;
				myAccount.instance.account.mInfo.mDrag01 = myRes.instance.mRes.currentDrag_id1;
				if (myRes.instance.mRes.currentDrag_id1 > 9023)
				{
					myRes.instance.mRes.currentDrag_id1 = 9023;
					myAccount.instance.account.mInfo.mDrag01 = 9022;
				}
			}
			else
			{
				// With a stored event id, mDrag01 becomes that id + 1, capped at 9023, so an id of
				// 9023 gives 9023.
				mMyEvt = AIStorage.Get(oldevtid);
				myAccount.instance.account.mInfo.mDrag01 = oldevtid+1;
				if (myAccount.instance.account.mInfo.mDrag01 > 9023) {
					myAccount.instance.account.mInfo.mDrag01 = 9023;
				}
			}

            mTemp = (decimal)mMyEvt.R_Nut_Num;

            temp.Find("Label_Num").GetComponent<UILabel>().text = string.Format("{0}", Utility.ChangeMoney(mTemp.ToString()));

            // The material bonus is the base nuts times ability 4155, rounded with decimal
            // Math.Round's default to-even rule. For example, 10 × 0.25 = 2.5 rounds to 2, while
            // 120 × 0.25 = 30 is shown as "+30".
            decimal mTemp1 = mTemp * (decimal)MonoSingleton<GameManager>.instance.getMaterialAbility(4155);

            mTemp1 = Math.Round(mTemp1, 0);

            mTemp += mTemp1;
            mTemp = Math.Round(mTemp, 0);

            temp.Find("Label_Num_Mat").GetComponent<UILabel>().text = string.Format("+{0}", Utility.ChangeMoney(mTemp1.ToString()));
        }
        else
        {
            // A loss shows zero nuts, and the nut sprite follows the race type. Race types not
            // listed here keep whatever sprite was set before.
            temp.Find("Label_Num").GetComponent<UILabel>().text = "0";
            temp.Find("Label_Num_Mat").GetComponent<UILabel>().text = "0";

            if (GV.mRaceType == raceType.CityRace)
            {
                temp.Find("Sprite").GetComponent<UISprite>().spriteName = "nut_bronze";
            }
            else if (GV.mRaceType == raceType.DragRace)
            {
                temp.Find("Sprite").GetComponent<UISprite>().spriteName = "nut_gold";
            }
            else if (GV.mRaceType == raceType.DragRace3)
            {
                temp.Find("Sprite").GetComponent<UISprite>().spriteName = "nut_bronze";
            }
            else if (GV.mRaceType == raceType.DragRace2)
            {
                temp.Find("Sprite").GetComponent<UISprite>().spriteName = "nut_silver";
            }
        }

        temp = raceResult.transform.GetChild(0).Find("Result");
                
        // The win or lose banner and its sound depend only on pvpRank being 1.
        if (MonoSingleton<GameManager>.instance.pvpRank == 1)
        {
            temp.Find("Sprite_Win").gameObject.SetActive(true);
            temp.Find("Sprite_Lose").gameObject.SetActive(false);

            MonoSingleton<AccountManager>.instance._audio.playRaceWin();
        }
        else
        {
            temp.Find("Sprite_Win").gameObject.SetActive(false);
            temp.Find("Sprite_Lose").gameObject.SetActive(true);

            MonoSingleton<AccountManager>.instance._audio.playRaceLose();
        }

        // The race sound stops, mainBTN[7] is hidden and the result panel plays its Event_Result
        // animation.
        MonoSingleton<GameManager>.instance.raceSoundStop();

        mainBTN[7].SetActive(false);
        raceResult.SetActive(true);
        raceResult.GetComponent<Animation>().Play("Event_Result");
    }
}

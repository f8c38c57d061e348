/*
 * Runs the game UI's startup, reload and menu flow. TableInitialize1 logs in by platform, waits
 * for TableManager, then loads the lobby scene, whose callback starts TableInitialize.
 * TableInitialize caches the current track, car and crew items and sets up the track manager, then
 * waits for GV.gEntireLoad before resuming the lobby or starting the tutorial. reAwake repeats a
 * similar setup and closes the loading screen through loadingAnimation or loadingRebirthAnimation.
 * The menu handlers share mPressCnt (10 meaning no tab selected), GV.openSub, GameManager.OnBack
 * and tempCallback, and each installs an OnBack that undoes its own opening.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class GameUI : MonoBehaviour
{
    /// <summary>
    /// Shows the cut scene and plays CutScene_Start_1, then waits for the clip to finish. After
    /// that it shows the race car info, sets up the track camera, hides the cut scene, starts the
    /// race sound and raises the green flag. loadingAnimation starts it by name in non-training
    /// modes.
    /// </summary>
    IEnumerator cutScene_Ani()
    {
        cutScene.SetActive(true);
        mainBTN[11].SetActive(true);
        Animation anim = cutScene.GetComponent<Animation>();
        // Rewinding to 0 makes a replay start from the beginning instead of where the last play
        // stopped.
        anim["CutScene_Start_1"].time = 0;
        anim.Play("CutScene_Start_1");
        // The clip plays at speed 1, so waiting its length lets everything below run only after
        // the cut scene ends.
        float delay = anim["CutScene_Start_1"].length;
        yield return new WaitForSeconds(delay);
        raceCarInfo.SetActive(true);
        GameManager.instance.mTrackMgr.initCameraSet();
        if (cutScene != null)
        {
            cutScene.SetActive(false);
        }

        GameManager.instance.raceSoundStart(0);
        // The two children of the flag's first child get opposite tilts of +45 and -45 degrees
        // before it is shown; they are reached by index, so the hierarchy order must not change.
        FlagGreen.transform.GetChild(0).GetChild(1).localEulerAngles = new Vector3(0, 0, 45);
        FlagGreen.transform.GetChild(0).GetChild(0).localEulerAngles = new Vector3(0, 0, -45);
        FlagGreen.transform.GetChild(0).gameObject.SetActive(true);
        FlagGreen.SetActive(true);


    }

    /// <summary>
    /// Rebuilds the race or lobby state from the saved account: pit count, track item and
    /// durability. It then branches on race mode, polls each frame until GV.gEntireLoad is set,
    /// starts the matching closing animation and fills the currency labels once.
    /// </summary>
    public IEnumerator reAwake()
    {
        GV.gPitCount = myAccount.instance.account.mInfo.gPitCount;
        _trackItem = trackStorage.Get(myAccount.instance.account.mInfo.currentTrack);
        // carDurability(true) runs first; after it, a durability of exactly 0 shows the pit-stop
        // button and the pit-in sprite, and a negative value leaves both alone.
        carDurability(true);
        if (myAccount.instance.account.mInfo.mCarInfo.mDurability < 0)
        {
        }
        else if (myAccount.instance.account.mInfo.mCarInfo.mDurability == 0)
        {
            rightBtn.transform.Find("Btns_PitStop").gameObject.SetActive(true);
            raceCarInfo.transform.GetChild(0).GetChild(0).Find("Sprite_Pitin").gameObject.SetActive(true);
        }

        changeGameSprite();
        // Training mode is the lobby: the track comes from checkLobbyTrackID and the rank is fixed
        // at 1, while other modes use the account track and start the rank at GV.AiCarRaceCount.
        if (GV.mRaceMode == raceMode.trainingRace)
        {
            GameManager.instance.missiongListCheck();

            int a = checkLobbyTrackID();
            GameManager.instance.InitTrackManager(a);
            myAccount.instance.account.mInfo.raceRank = 1;


            GameManager.instance.mTrackMgr.initTrainTrackSetting();
            FlagGreen.SetActive(false);
            leftBtn.transform.GetChild(0).gameObject.SetActive(true);
            mainBTN[12].SetActive(true);

            if (mainBTN[19].activeSelf)
            {
                mainBTN[19].SetActive(false);
            }

            // Invoke looks the method up by name, so renaming bonusButtonBTN stops the 60-second
            // timer without any compile error.
            Invoke("bonusButtonBTN", 60f);


            AccountManager.instance._audio.setBGMSound();
            AccountManager.instance._audio.StartLobbyBGMSound();


            lobbyBtnSetActive(true);

            // Cancelling any pending call first leaves a single 20-second boss timer running when
            // reAwake is called more than once.
            if (IsInvoking("appearBossWarrior"))
            {
                CancelInvoke("appearBossWarrior");
            }
            Invoke("appearBossWarrior", 20f);

            // Unity's integer Random.Range excludes the upper bound, so the count is 3 to 8.
            mBikeCount = UnityEngine.Random.Range(3, 9);

            GetComponent<GameUIOther>().setSnsObj(true);

            OnChatActivate(true);

            saveAccountCount();

            checkPVPbutton();
        }
        else
        {
            GameManager.instance.InitTrackManager(myAccount.instance.account.mInfo.currentTrack);
            myAccount.instance.account.mInfo.raceRank = GV.AiCarRaceCount;

            GameManager.instance.mTrackMgr.initTrackSetting();


            // Shows progress as "current/total", for example "2/5" when GV.gTrackCount is 2 and
            // Rotation_Num is 5.
            lbTrackCount.text = string.Format("{0}/{1}", GV.gTrackCount, _trackItem.Rotation_Num);
            leftBtn.transform.GetChild(0).gameObject.SetActive(false);

            if (mainBTN[19].activeSelf)
            {
                mainBTN[19].SetActive(false);
            }
            Invoke("bonusButtonBTN", 60f);



            lobbyBtnSetActive(false);


            GetComponent<GameUIOther>().setSnsObj(false);
        }

        // GV.gEntireLoad is set elsewhere; the loop yields one frame per check and leaves through
        // yield break after a single pass.
        while (true)
        {
            if (GV.gEntireLoad)
            {
                // Child 3 of loadingWin is the prestige loading panel. If it is active, its clip
                // plays in reverse. Otherwise child 1's change-track clip plays, but only in
                // training mode, so other modes with that panel hidden start no closing animation
                // here.
                GameObject BAMPanel = loadingWin.transform.GetChild(3).gameObject;
                if (BAMPanel.activeSelf)
                {
                    Animation anim = loadingWin.transform.GetChild(3).GetComponent<Animation>();
                    StartCoroutine(loadingRebirthAnimation(anim, false, () => { }));
                }
                else
                {
                    if (GV.mRaceMode == raceMode.trainingRace)
                    {
                        mainBTN[7].SetActive(true);
                        ChangeCameraNumber(1);
                        Animation anim = loadingWin.transform.GetChild(1).GetComponent<Animation>();
                        StartCoroutine(loadingAnimation(anim, false, () =>
                        {
                            // The flag is cleared before the popup opens, so the track popup
                            // appears once per set flag.
                            if (btrackWin)
                            {
                                btrackWin = false;
                                changeTrackPopup(checkLobbyTrackID());
                            }

                            CheckEventMode();
                        }));

                        mainBTN[6].SetActive(true);
                        BoostTraining();
                    }
                }
                lbExp.text = string.Empty;
                lbDollar.text = string.Empty;
                lbCoin.text = string.Empty;
                lbBadge.text = string.Empty;
                lbEvo.text = string.Empty;

                // Coin uses the "N0" format, which adds group separators and drops decimals (for
                // example 1234567 becomes "1,234,567" under an English culture). Exp and dollar go
                // through Utility.ChangeMoney.
                lbBadge.text = string.Format("{0}", PVPmgr.instance.pvp.mBadgeCount);
                lbEvo.text = string.Format("{0}", PVPmgr.instance.pvp.mEvoCubeCount);
                lbExp.text = Utility.ChangeMoney(GV.bigExp.ToString());
                lbDollar.text = Utility.ChangeMoney(GV.bigDollar.ToString());

                lbCoin.text = myRes.instance.mRes.myCoin.ToString("N0");

                // The notice checks come after the labels, once the currency values are final.
                btnCheckNoticsExp();
                btnCheckNoticsDollar();
                btnCheckNoticsCoin();

                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// If b is false, Loading_Prestige plays backwards as the screen closes; then the callback
    /// runs, loadingWin is hidden, the labels are refreshed and the race sound and mission notices
    /// start. If b is true, the clip plays forward and only the callback runs.
    /// </summary>
    IEnumerator loadingRebirthAnimation(Animation anim, bool b, Action callback)
    {
        if (b == false)
        {
            yield return new WaitForSeconds(0.02f);
            // Starting at the clip's end with speed -1 plays it from end to start; the speed's
            // magnitude is 1, so waiting the clip length still covers the whole playback.
            anim["Loading_Prestige"].time = anim["Loading_Prestige"].length;
            anim["Loading_Prestige"].speed = -1;

            anim.Play("Loading_Prestige");

            float delay = anim["Loading_Prestige"].length;
            yield return new WaitForSeconds(delay);
            // The callback runs while loadingWin is still visible, so any UI it changes is ready
            // before the loading screen disappears.
            callback();

            loadingWin.SetActive(false);
            lbExp.text = Utility.ChangeMoney(GV.bigExp.ToString());
            lbDollar.text = Utility.ChangeMoney(GV.bigDollar.ToString());
            GameManager.instance.raceSoundStart(0);
            GameManager.instance.checkMissionNotices();
        }
        else
        {
            anim["Loading_Prestige"].time = 0;
            anim["Loading_Prestige"].speed = 1;
            anim.Play("Loading_Prestige");

            yield return new WaitForSeconds(anim["Loading_Prestige"].length);
            callback();
        }



        yield return null;
    }


    /// <summary>
    /// Same two-way pattern as loadingRebirthAnimation but for Loading_ChangeTrack. When closing,
    /// the callback fires after 10% of the clip length instead of at its end. When opening, bAniChk
    /// is set as soon as the forward clip finishes, 0.02 s before the callback.
    /// </summary>
    IEnumerator loadingAnimation(Animation anim, bool b, Action callback)
    {
        if (b == false)
        {
            // Example: a 2-second clip gives a callback about 0.01 + 0.2 seconds after the call,
            // while the reversed clip is still playing.
            float delay = anim["Loading_ChangeTrack"].length;
            yield return new WaitForSeconds(0.01f);
            anim["Loading_ChangeTrack"].time = anim["Loading_ChangeTrack"].length;
            anim["Loading_ChangeTrack"].speed = -1;
            anim.Play("Loading_ChangeTrack");

            if (GV.mRaceMode != raceMode.trainingRace)
            {
                // Starting the coroutine by string name lets StopCoroutine("cutScene_Ani") stop
                // it; the cut scene runs alongside the reversing loading clip.
                StartCoroutine("cutScene_Ani");
            }


            yield return new WaitForSeconds(delay * 0.1f);

            callback();
            if (GV.mRaceMode != raceMode.trainingRace)
            {
                yield return new WaitForSeconds(0.01f);
            }


            loadingWin.SetActive(false);
           
            lbExp.text = Utility.ChangeMoney(GV.bigExp.ToString());
            lbDollar.text = Utility.ChangeMoney(GV.bigDollar.ToString());
            
            // Training goes back to the race sound, and other modes start the music track.
            if (GV.mRaceMode == raceMode.trainingRace)
            {
                GameManager.instance.raceSoundStart(0);
            }
            else
            {
                AccountManager.instance._audio.playMusicStart();
            }
            GameManager.instance.checkMissionNotices();
        }
        else
        {
            anim["Loading_ChangeTrack"].time = 0;
            anim["Loading_ChangeTrack"].speed = 1;
            anim.Play("Loading_ChangeTrack");
            float delay = anim["Loading_ChangeTrack"].length;
            yield return new WaitForSeconds(delay);
            bAniChk = true;
            yield return new WaitForSeconds(0.02f);
            callback();
        }

        yield return null;
    }

    /// <summary>
    /// Read/write access to the track item cached by TableInitialize and reAwake; the car and crew
    /// properties below follow the same pattern.
    /// </summary>
    public trackStorage.Item getTrackStorage
    {
        get { return _trackItem; }
        set { _trackItem = value; }
    }

    public carStorage.Item getCarStorage
    {
        get { return _carItem; }
        set { _carItem = value; }
    }

    public crewStorage.Item getCrewStorage
    {
        get { return _crewItem; }
        set { _crewItem = value; }
    }



    void getEarningAudianceDallar()
    {
    }

    /// <summary>
    /// Shows the notice badge on mainBTN[28] once prestigeCount reaches 2 and hides it below 2,
    /// calling SetActive only when the state actually changes.
    /// </summary>
    void checkPVPbutton()
    {
        GameObject csObj = mainBTN[28].transform.Find("Notice").gameObject;
        if (myRes.instance.mRes.prestigeCount < 2)
        {
            if (csObj.activeSelf)
            {
                csObj.SetActive(false);
            }
        }
        else
        {
            if (!csObj.activeSelf)
            {
                csObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// On Android, waits for GoogleServiceLogin. On other platforms outside the editor, waits for
    /// gameCenterLogin; in the editor, login is skipped. Yielding a started coroutine waits until
    /// it completes.
    /// </summary>
    IEnumerator TableInitialize1()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            yield return MonoSingleton<AccountManager>.instance.StartCoroutine("GoogleServiceLogin");
        }
        else
        {
            if (!Application.isEditor)
            {
                yield return MonoSingleton<AccountManager>.instance.StartCoroutine("gameCenterLogin");
            }
        }

        while (true)
        {
            if (TableManager.instance == null)
            {
                // A 0.001-second wait lasts at least one frame, so this polls about once per frame
                // until TableManager.instance exists.
                yield return new WaitForSeconds(0.001f);
            }
            else
            {
                break;
            }
        }

        TableManager.Initialize();

        // TableInitialize starts only from the LobbySceneLoad callback, so it runs if and when
        // that callback is invoked.
        MonoSingleton<AccountManager>.instance.LobbySceneLoad(() =>
        {
            StartCoroutine("TableInitialize");
        });

        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Works in two phases, each polled once per frame. Once TableManager.initialized is true, it
    /// caches the items and sets up the mode. Once GV.gEntireLoad is true, it either restores the
    /// lobby (tutorial already done) or starts the tutorial.
    /// </summary>
    IEnumerator TableInitialize()
    {

        while (true)
        {
            if (TableManager.initialized)
            {
                _trackItem = trackStorage.Get(myAccount.instance.account.mInfo.currentTrack);
                _carItem = carStorage.Get(myAccount.instance.account.mInfo.currentCarId);
                // Caps the current car's item level at classMaxLv(0).
                carStorage.setItemLimitLV(classMaxLv(0), myAccount.instance.account.mInfo.currentCarId);
                _crewItem = crewStorage.Get(myAccount.instance.account.mInfo.currentCrewId);

                // A negative durability goes through carDurability(true), while zero or more goes
                // through InitDurability.
                if (myAccount.instance.account.mInfo.mCarInfo.mDurability < 0)
                {
                    carDurability(true);
                }
                else
                {
                    InitDurability();
                }

                checkEventRaceLock(true);


                changeGameSprite();


                GetComponent<GameUIOther>().PVPEnterCheck();




                GV.gCurrentTrackId = myAccount.instance.account.mInfo.currentTrack;


                // Only training mode sets up the track manager here; other modes leave it to
                // reAwake.
                if (GV.mRaceMode == raceMode.trainingRace)
                {
                    int a = checkLobbyTrackID();
                    GameManager.instance.InitTrackManager(a);
                    myAccount.instance.account.mInfo.raceRank = 1;

                    totalPerformacefill(myAccount.instance.account.mInfo.currentTrack);

                    GameManager.instance.mTrackMgr.initTrainTrackSetting();
                    FlagGreen.SetActive(false);
                   mainBTN[12].SetActive(true);

                    lobbyBtnSetActive(true);

                    changecarbuyDollar();
                    changecrewbuyDollar();


                    checkPVPbutton();
                }



                // The multiplier grows by 0.1 per level of coin item 1; for example, itemUp 5
                // gives 1 + 5 × 0.1 = 1.5.
                GV.gTapEpic1 = 1 + (1 * myRes.instance.mRes.listCoinItem[1].itemUp * 0.1f);

                GV.gTapEpic2 = 0;


                GameManager.instance.checkItemTime(true);



                GV.gDefaultCalss = carStorage.checkCubeClass(GV.bigCube);

                
                break;
            }
            yield return null;
        }

        while (true)
        {
            if (GV.gEntireLoad)
            {
                AccountManager.instance.AnalyticsLogin();
                infoTrack.GetComponent<infoTrack>().setInit();
                loadingWin.SetActive(false);

                gameObject.GetComponent<GameUIOther>().cancleLocalPushBiasTime();

                // tutorialEnd writes the "Tutorial" key, so its presence means the tutorial was
                // finished and the lobby resumes directly.
                if (EncryptedPlayerPrefs.HasKey("Tutorial"))
                {

                    boostBtn.SetActive(false);
                    BoostTraining();

                    lbExp.text = Utility.ChangeMoney(GV.bigExp.ToString());
                    lbDollar.text = Utility.ChangeMoney(GV.bigDollar.ToString());


                    lbCoin.text = myRes.instance.mRes.myCoin.ToString("N0");

                    lbBadge.text = string.Format("{0}", PVPmgr.instance.pvp.mBadgeCount);
                    lbEvo.text = string.Format("{0}", PVPmgr.instance.pvp.mEvoCubeCount);

                    GameManager.instance.raceSoundStart(0);
                    AccountManager.instance._audio.setBGMSound();
                    AccountManager.instance._audio.StartLobbyBGMSound();

                    GameManager.instance.checkMissionNotices();

                    // Passing true lets an absence of 11 or more minutes reset the city and drag
                    // play timers when the player has prestiged.
                    ReconnectSetUpBig(true);

                    CheckEventMode();

                    mainBTN[12].SetActive(true);
                    ChangeCameraNumber(1);



                    btnCheckNoticsExp();
                    btnCheckNoticsDollar();
                    btnCheckNoticsCoin();
                    btnCheckPretige();


                    Invoke("bonusButtonBTN", 60f);

                    Invoke("appearBossWarrior", 20f);


                    yield break;
                }
                else
                {
                    // With no key, sound and track animation are paused and TutorialCtrl starts at
                    // step 0; tutorialEnd resumes both.
                    AccountManager.instance._audio.pauseSound();
                    GameManager.instance.pauseRaceSound();
                    mainBTN[18].GetComponent<TutorialCtrl>().setInit(0); //튜토리얼 시작
                    mainBTN[18].SetActive(true);
                    GameManager.instance.mTrackMgr.pauseAnimation(true);




                }

                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Writes the "Tutorial" key so later loads skip the tutorial, repeats the lobby start from
    /// TableInitialize, and resumes the sound and track animation that the tutorial start paused.
    /// </summary>
    public void tutorialEnd()
    {


        EncryptedPlayerPrefs.SetInt("Tutorial", 0);
        boostBtn.SetActive(false);
        BoostTraining();
        lbExp.text = Utility.ChangeMoney(GV.bigExp.ToString());
        lbDollar.text = Utility.ChangeMoney(GV.bigDollar.ToString());

        lbCoin.text = myRes.instance.mRes.myCoin.ToString("N0");

        GameManager.instance.raceSoundStart(0);
        GameManager.instance.checkMissionNotices();

        CheckEventMode();
        mainBTN[12].SetActive(true);
        ChangeCameraNumber(1);

        btnCheckNoticsExp();
        btnCheckNoticsDollar();
        btnCheckNoticsCoin();

        AccountManager.instance._audio.setBGMSound();
        AccountManager.instance._audio.StartLobbyBGMSound();

        mainBTN[18].SetActive(false);//튜토리얼 비활성화
        GameManager.instance.resumeRaceSound();
        GameManager.instance.mTrackMgr.pauseAnimation(false);

        // Each timer is scheduled only if none is already pending, so ending the tutorial cannot
        // queue a second bonus or boss call.
        if (IsInvoking("bonusButtonBTN"))
        {
        }
        else
        {
            Invoke("bonusButtonBTN", 60f);
        }

        if (IsInvoking("appearBossWarrior"))
        {
        }
        else
        {
            Invoke("appearBossWarrior", 20f);
        }

    }

    /// <summary>
    /// Does nothing before the first prestige or while no track manager exists; otherwise it starts
    /// the boss on the current track.
    /// </summary>
    void appearBossWarrior()
    {
        if (myRes.instance.mRes.prestigeCount == 0)
        {
            return;
        }

        if (GameManager.instance.mTrackMgr == null)
        {
            return;
        }

        GameManager.instance.mTrackMgr.bossStart();
    }

    /// <summary>
    /// Adds two identical entries for material 4155 at level 10, copying stats from the material
    /// table; the rarity comes out as ((4155 - 4100) % 5) + 1 = 55 % 5 + 1 = 1.
    /// </summary>
    void testMat()
    {
        for (int i = 0; i < 2; i++)
        {
            int idx = 4155;

            epicStorage.MatItem item = epicStorage.MatGet(idx);
            int num = idx - 4100;
            int rare = (num % 5) + 1;

            MatInfo myMat = new MatInfo(idx, rare, item.Img_Name.ToString());
            myMat.MatLv = 10;
            myMat.Stat_Default = item.Stat_Default;
            myMat.Up_Max = item.Up_Max;
            myMat.Up_Stat = item.Up_Stat;
            myMat.Value = item.Value;
            myMat.Up_Unit = item.Up_Unit;
            myMat.Up_Ratio = item.Up_Ratio;

            myMat.Buy_Mat = item.Buy_Mat;
            myMat.Up_Num = item.Up_MultiNum_Buy;
            myRes.instance.mRes.listMat.Add(myMat);


        }
    }

    /// <summary>
    /// Schedules the boss after 10 seconds, but only in training mode.
    /// </summary>
    public void appearBossWarriorInvoke()
    {
        if (GV.mRaceMode == raceMode.trainingRace)
        {
            Invoke("appearBossWarrior", 10f);
        }
    }

    /// <summary>
    /// Puts back the OnBack handler that reTutorial or OnClassWindow saved in tempCallback.
    /// </summary>
    void resetOnback()
    {
        MonoSingleton<GameManager>.instance.OnBack = tempCallback;
    }

    /// <summary>
    /// Saves the current back handler, then installs one that hides the tutorial and restores the
    /// saved handler 0.15 s later through resetOnback. Step 1 here differs from the first-run start
    /// at step 0.
    /// </summary>
    public void reTutorial()
    {
        tempCallback = MonoSingleton<GameManager>.instance.OnBack;
        MonoSingleton<GameManager>.instance.OnBack = () =>
        {
            mainBTN[18].SetActive(false);
            Invoke("resetOnback", 0.15f);
        };
        mainBTN[18].GetComponent<TutorialCtrl>().setInit(1); //튜토리얼 시작
        mainBTN[18].SetActive(true);
    }

    /// <summary>
    /// Uses the same save-and-restore pattern as reTutorial, but for the class info shown in
    /// popWin.
    /// </summary>
    public void OnClassWindow()
    {
        tempCallback = MonoSingleton<GameManager>.instance.OnBack;
        MonoSingleton<GameManager>.instance.OnBack = () =>
        {
            popWin.SetActive(false);
            Invoke("resetOnback", 0.15f);
        };

        popWin.SetActive(true);

        popWin.GetComponent<WindowCtrl>().setClassInfo();

    }

    /// <summary>
    /// The two lobby-only buttons, 21 and 22, are always toggled together.
    /// </summary>
    void lobbyBtnSetActive(bool b)
    {
        mainBTN[21].SetActive(b);
        mainBTN[22].SetActive(b);
    }


    /// <summary>
    /// Computes the offline reward. On the first connection (lastConnectTime 0), it only records
    /// the current time and checks currencies. With no cached track item, it returns before
    /// touching the stored time.
    /// </summary>
    public void ReconnectSetUpBig(bool b1 = false)
    {

        if (myAccount.instance.account.lastConnectTime == 0)
        {
            myAccount.instance.account.lastConnectTime = UnbiasedTime.Instance.Now().ToBinary();
            AccountManager.instance.tapCurrencyCheck();
            return;
        }

        if (_trackItem == null)
        {
            return;
        }

        // lastConnectTime holds DateTime.ToBinary output. It is overwritten with the current time
        // before the reward is computed, so the next call counts only the time since this one.
        System.DateTime _old = AccountManager.instance.converterTimeStamp(myAccount.instance.account.lastConnectTime);
        System.TimeSpan _diff = (UnbiasedTime.Instance.Now() - _old);

        myAccount.instance.account.lastConnectTime = UnbiasedTime.Instance.Now().ToBinary();

        double minutes = 0;

        if (b1)
        {
            if(myRes.instance.mRes.prestigeCount != 0)
            {
                if(_diff.TotalMinutes >= 11)
                {
                    myRes.instance.mRes.lastPlayTimeCity = 0;
                    myRes.instance.mRes.lastPlayTimeDrag1 = 0;
                    myRes.instance.mRes.lastPlayTimeDrag2 = 0;
                    myRes.instance.mRes.mPlayCity = 0;
                    myRes.instance.mRes.mPlayDrag1 = 0;
                    myRes.instance.mRes.mPlayDrag2 = 0;
                }
            }
        }

        // Counts 5-minute blocks, for example 37 minutes gives 7. At 250 minutes or more the count
        // is 50 plus coin item 0's level (itemUp 3 gives 53). A clock that moved backwards gives
        // 0.
        if (_diff.TotalMinutes >= 250)
        {
            minutes = 50 + myRes.instance.mRes.listCoinItem[0].itemUp;
        }
        else if (_diff.TotalSeconds < 0)
        {
            minutes = 0;
        }
        else
        {
            minutes = (int)(_diff.TotalMinutes / 5);
        }

        #region main

        if (minutes != 0)
        {
            // Reward = blocks × totalLabDollarBig, then raised by the epic percentage and then by
            // the material percentage, each truncated to an int. Example: a base of 1000 with 20%
            // and 10% becomes 1200 and then 1320, and the integer division drops any remainder.
            System.Numerics.BigInteger big = (int)minutes * totalLabDollarBig();
            int ipB = (int)(GameManager.instance.getMaterialAbility(4130) * 100f);
            int ipEB = (int)(GameManager.instance.getEpicSet1Ability(4003, true) * 100f);
            big = big + ((big * ipEB) / 100);
            big = big + ((big * ipB) / 100);
            // The reward is added only when the popup reports true, but tapCurrencyCheck runs
            // either way.
            OnReconnectPopUpBig(
            (bool b) =>
            {
                if (b)
                {
                    plusBigExpCount(big);
                }
                AccountManager.instance.tapCurrencyCheck();
            }, minutes, big);
        }
        else
        {
            AccountManager.instance.tapCurrencyCheck();
        }


        #endregion
    }

    /// <summary>
    /// Pressing the tab that is already selected just closes it. Otherwise the handler closes open
    /// windows, turns the previous tab red and this one cyan, and installs an OnBack that closes
    /// mainWin and resets mPressCnt to 10. mPressCnt is used as a child index of mainBTN[0], so tab
    /// 0 to 4 must match the child order.
    /// </summary>
    public void OnMain()
    {
        if (mPressCnt == 0)
        {
            OnBackClick();
            return;
        }

        OnBackClick();
        if (trackWin.activeSelf)
        {
            trackWin.SetActive(false);
        }

        if (popWin.activeSelf)
        {
            popWin.SetActive(false);
        }

        // 10 means no tab is selected, so there is no earlier tab to recolor.
        if (mPressCnt != 10)
        {
            mainBTN[0].transform.GetChild(mPressCnt).GetComponent<UISprite>().color = new Color32(187, 49, 49, 255);
        }
        mPressCnt = 0;
        mainBTN[0].transform.GetChild(mPressCnt).GetComponent<UISprite>().color = new Color32(17, 197, 197, 255);

        MonoSingleton<GameManager>.instance.OnBack = null;

        GV.openSub = true;

        MonoSingleton<GameManager>.instance.OnBack = () =>
        {

            MonoSingleton<GameManager>.instance.OnBack = null;
            mainWin.SetActive(false);

            rightBTNPitCheck(true);

            mainBTN[0].transform.GetChild(mPressCnt).GetComponent<UISprite>().color = new Color32(187, 49, 49, 255);

            camBtn.SetState(UIButtonColor.State.Hover, true);
            camBtn.isEnabled = true;

            mPressCnt = 10;

            GV.openSub = false;

        };
        mainWin.SetActive(true);

        _mainWinCtrl.openMainWin();

        rightBTNPitCheck(false);
        camBtn.isEnabled = false;

        // Opening the tab clears its notice badge; each tab uses its own noticsBTN slot.
        if (noticsBTN[0].activeSelf)
        {
            noticsBTN[0].SetActive(false);
        }
    }

    /// <summary>
    /// Same pattern as OnMain with tab index 1, opening the mission window and clearing
    /// noticsBTN[1].
    /// </summary>
    public void OnMission()
    {
        if (mPressCnt == 1)
        {
            OnBackClick();
            return;
        }

        OnBackClick();
        if (trackWin.activeSelf)
        {
            trackWin.SetActive(false);
        }

        if (popWin.activeSelf)
        {
            popWin.SetActive(false);
        }

        if (mPressCnt != 10)
        {
            mainBTN[0].transform.GetChild(mPressCnt).GetComponent<UISprite>().color = new Color32(187, 49, 49, 255);
        }
        mPressCnt = 1;
        mainBTN[0].transform.GetChild(mPressCnt).GetComponent<UISprite>().color = new Color32(17, 197, 197, 255);

        MonoSingleton<GameManager>.instance.OnBack = null;

        GV.openSub = true;
        MonoSingleton<GameManager>.instance.OnBack = () =>
        {

            MonoSingleton<GameManager>.instance.OnBack = null;
            mainWin.SetActive(false);

            rightBTNPitCheck(true);

            mainBTN[0].transform.GetChild(mPressCnt).GetComponent<UISprite>().color = new Color32(187, 49, 49, 255);

            camBtn.isEnabled = true;

            mPressCnt = 10;

            GV.openSub = false;

        };

        mainWin.SetActive(true);

        _mainWinCtrl.openMissionWin();

        rightBTNPitCheck(false);
        camBtn.isEnabled = false;

        if (noticsBTN[1].activeSelf)
        {
            noticsBTN[1].SetActive(false);
        }
    }

    /// <summary>
    /// Same pattern as OnMain with tab index 2, opening the team window and clearing noticsBTN[2].
    /// </summary>
    public void OnTeam()
    {
        if (mPressCnt == 2)
        {
            OnBackClick();
            return;
        }

        OnBackClick();
        if (trackWin.activeSelf)
        {
            trackWin.SetActive(false);
        }

        if (popWin.activeSelf)
        {
            popWin.SetActive(false);
        }

        if (mPressCnt != 10)
        {
            mainBTN[0].transform.GetChild(mPressCnt).GetComponent<UISprite>().color = new Color32(187, 49, 49, 255);
        }
        mPressCnt = 2;
        GV.openSub = true;
        mainBTN[0].transform.GetChild(mPressCnt).GetComponent<UISprite>().color = new Color32(17, 197, 197, 255);

        MonoSingleton<GameManager>.instance.OnBack = null;

        MonoSingleton<GameManager>.instance.OnBack = () =>
        {
            MonoSingleton<GameManager>.instance.OnBack = null;
            mainWin.SetActive(false);
            rightBTNPitCheck(true);

            mainBTN[0].transform.GetChild(mPressCnt).GetComponent<UISprite>().color = new Color32(187, 49, 49, 255);

            camBtn.isEnabled = true;

            mPressCnt = 10;

            GV.openSub = false;
        };

        mainWin.SetActive(true);

        _mainWinCtrl.openTheTeamWin();

        rightBTNPitCheck(false);

        if (noticsBTN[2].activeSelf)
        {
            noticsBTN[2].SetActive(false);
        }

        camBtn.isEnabled = false;
    }

    public void OnTeamInfoRefresh()
    {
        _mainWinCtrl.openTeamReset();
    }

    public void OnTeamClassUp()
    {
        _mainWinCtrl.changeTeamClassReset();
    }

    /// <summary>
    /// Tab index 3. Its close handler also refreshes the car and crew buy prices.
    /// </summary>
    public void OnEpic()
    {
        if (mPressCnt == 3)
        {
            OnBackClick();
            return;
        }

        OnBackClick();
        if (trackWin.activeSelf)
        {
            trackWin.SetActive(false);
        }

        if (popWin.activeSelf)
        {
            popWin.SetActive(false);
        }

        if (mPressCnt != 10)
        {
            mainBTN[0].transform.GetChild(mPressCnt).GetComponent<UISprite>().color = new Color32(187, 49, 49, 255);
        }
        mPressCnt = 3;
        GV.openSub = true;
        mainBTN[0].transform.GetChild(mPressCnt).GetComponent<UISprite>().color = new Color32(17, 197, 197, 255);

        MonoSingleton<GameManager>.instance.OnBack = null;

        MonoSingleton<GameManager>.instance.OnBack = () =>
        {

            MonoSingleton<GameManager>.instance.OnBack = null;
            mainWin.SetActive(false);

            rightBTNPitCheck(true);

            mainBTN[0].transform.GetChild(mPressCnt).GetComponent<UISprite>().color = new Color32(187, 49, 49, 255);

            camBtn.isEnabled = true;

            mPressCnt = 10;

            GV.openSub = false;

            changecarbuyDollar();
            changecrewbuyDollar();
        };

        mainWin.SetActive(true);

        // The noticsBTN[9] badge selects the extended epic window, so it must be read before it is
        // hidden below.
        if (noticsBTN[9].activeSelf)
        {
            _mainWinCtrl.openTheEpicWinEx();
        }
        else
        {
            _mainWinCtrl.openTheEpicWin();
        }
        rightBTNPitCheck(false);

        if (noticsBTN[3].activeSelf)
        {
            noticsBTN[3].SetActive(false);
        }

        if (noticsBTN[9].activeSelf)
        {
            noticsBTN[9].SetActive(false);
        }

        camBtn.isEnabled = false;

    }

    /// <summary>
    /// Has no tab index. OnBackClick runs before the checks, so an open tab closes even when the
    /// change is refused outside training mode or during pit-in.
    /// </summary>
    public void OnTeamChange()
    {
        OnBackClick();

        if (GV.mRaceMode != raceMode.trainingRace)
        {
            return;
        }
        if (MonoSingleton<GameManager>.instance.mGameState == GameManager.GAMESTATE.PITIN)
        {
            return;
        }

        if (trackWin.activeSelf)
        {
            trackWin.SetActive(false);
        }
        if (popWin.activeSelf)
        {
            popWin.SetActive(false);
        }
        MonoSingleton<GameManager>.instance.OnBack = null;
        GV.openSub = true;
        MonoSingleton<GameManager>.instance.OnBack = () =>
        {

            MonoSingleton<GameManager>.instance.OnBack = null;
            mainWin.SetActive(false);

            rightBTNPitCheck(true);

            camBtn.isEnabled = true;
            GV.openSub = false;
        };

        _mainWinCtrl.openTeamChangeWin();
        rightBTNPitCheck(false);

        if (noticsBTN[6].activeSelf)
        {
            noticsBTN[6].SetActive(false);
        }

        camBtn.isEnabled = false;
        // mainWin is activated 0.1 s after openTeamChangeWin has been called, through
        // OnTeamChangeDelay.
        Invoke("OnTeamChangeDelay", 0.1f);
    }
    void OnTeamChangeDelay()
    {
        mainWin.SetActive(true);
    }

    /// <summary>
    /// Like OnTeamChange but with no mode or pit-in check; it clears noticsBTN[5] and shows mainWin
    /// 0.1 s later.
    /// </summary>
    public void OCarChange()
    {
        OnBackClick();

        if (trackWin.activeSelf)
        {
            trackWin.SetActive(false);
        }
        if (popWin.activeSelf)
        {
            popWin.SetActive(false);
        }
        MonoSingleton<GameManager>.instance.OnBack = null;
        GV.openSub = true;
        MonoSingleton<GameManager>.instance.OnBack = () =>
        {

            MonoSingleton<GameManager>.instance.OnBack = null;
            mainWin.SetActive(false);

            rightBTNPitCheck(true);

            camBtn.isEnabled = true;

            GV.openSub = false;
        };

        _mainWinCtrl.openCarChangeWin();
        rightBTNPitCheck(false);

        if (noticsBTN[5].activeSelf)
        {
            noticsBTN[5].SetActive(false);
        }

        camBtn.isEnabled = false;
        Invoke("OCarChangeDelay", 0.1f);
    }
    void OCarChangeDelay()
    {
        mainWin.SetActive(true);
    }

    /// <summary>
    /// Tab index 4. Its close handler recolors the tab before mPressCnt is reset to 10, because the
    /// color change needs the old index.
    /// </summary>
    public void OnShop()
    {
        if (mPressCnt == 4)
        {
            OnBackClick();
            return;
        }

        OnBackClick();
        if (trackWin.activeSelf)
        {
            trackWin.SetActive(false);
        }

        if (popWin.activeSelf)
        {
            popWin.SetActive(false);
        }

        if (mPressCnt != 10)
        {
            mainBTN[0].transform.GetChild(mPressCnt).GetComponent<UISprite>().color = new Color32(187, 49, 49, 255);
        }
        mPressCnt = 4;
        GV.openSub = true;
        mainBTN[0].transform.GetChild(mPressCnt).GetComponent<UISprite>().color = new Color32(17, 197, 197, 255);

        MonoSingleton<GameManager>.instance.OnBack = null;

        MonoSingleton<GameManager>.instance.OnBack = () =>
        {

            mainBTN[0].transform.GetChild(mPressCnt).GetComponent<UISprite>().color = new Color32(187, 49, 49, 255);
            MonoSingleton<GameManager>.instance.OnBack = null;
            mainWin.SetActive(false);

            rightBTNPitCheck(true);

            camBtn.isEnabled = true;

            mPressCnt = 10;

            GV.openSub = false;

        };

        mainWin.SetActive(true);

        _mainWinCtrl.openShopWin();

        rightBTNPitCheck(false);

        camBtn.isEnabled = false;
    }
}

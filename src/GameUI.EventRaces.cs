/*
 * Drives the round trip between the lobby and an event race in the game UI. EnterEvent pauses
 * audio and starts eventRaceLoadStart for the chosen track, and settingEvtRace records which
 * opponent row and progression step the race uses. ExitEventRace then compares the two run times,
 * pays nuts, advances the saved progression counters and shows the result panel. OnResultOk leaves
 * the race, directly or after a confirmation popup, through eventRaceLoadEnd and
 * BackTrainingTrack, which reload the lobby scene. reAwakeBack waits for GV.gEntireLoad before
 * restoring lobby buttons. At each transition the shared GameManager.OnBack callback is run if set
 * and then cleared, and oldevtid carries the race choice from entry to payout.
 */
using System;
using System.Collections;
using System.Numerics;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public partial class GameUI : MonoBehaviour
{
    /// <summary>
    /// Coroutine that restores lobby state. It first copies the account's track and pit counts into
    /// GV, then polls once per frame until GV.gEntireLoad is true, and only then fades out the
    /// loading window and schedules timed events.
    /// </summary>
    public IEnumerator reAwakeBack()
    {
        GV.gTrackCount = myAccount.instance.account.mInfo.gTrackCount;
        GV.gPitCount = myAccount.instance.account.mInfo.gPitCount;
        this._trackItem = trackStorage.Get(myAccount.instance.account.mInfo.currentTrack);
        // Only a durability of exactly zero changes the UI: it shows the pit stop button and the
        // pit-in sprite. Negative and positive values both fall through with nothing shown.
        this.carDurability(true);
        if (myAccount.instance.account.mInfo.mCarInfo.mDurability < 0)
        {
        }
        else if (myAccount.instance.account.mInfo.mCarInfo.mDurability == 0)
        {
            this.rightBtn.transform.Find("Btns_PitStop").gameObject.SetActive(true);
            this.raceCarInfo.transform.GetChild(0).GetChild(0).Find("Sprite_Pitin").gameObject.SetActive(true);
        }

        this.changeGameSprite();
        // Training mode sets up its track here and already schedules bonusButtonBTN. The
        // IsInvoking guard further down stops a second schedule being queued.
        if (GV.mRaceMode == raceMode.trainingRace)
        {
            int trackId = this.checkLobbyTrackID();
            MonoSingleton<GameManager>.instance.InitTrackManager(trackId);
            myAccount.instance.account.mInfo.raceRank = 1;
            MonoSingleton<GameManager>.instance.mTrackMgr.initTrainTrackSetting();
            this.FlagGreen.SetActive(false);
            this.leftBtn.transform.GetChild(0).gameObject.SetActive(true);
            this.mainBTN[12].SetActive(true);
            this.Invoke("bonusButtonBTN", 60f);
            this.changeCarStorage();
            this.changeCrewStorage();
            this.changecarbuyDollar();
            this.changecrewbuyDollar();
        }

        // yield return null at the bottom of the loop gives up one frame per check, so this waits
        // for the load flag without blocking the main thread.
        while (true)
        {
            if (GV.gEntireLoad)
            {
                yield return new WaitForSeconds(0.2f);
                // loadAni is given false, and the callback runs after it. The callback hides the
                // loading window, deletes the stored "mSound" key and reapplies sound settings and
                // background music.
                this.StartCoroutine(this.loadAni(this.loadingWin.transform.GetChild(5).GetComponent<Animation>(), false,
                    new Action(() =>
                    {
                        this.loadingWin.SetActive(false);
                        EncryptedPlayerPrefs.DeleteKey("mSound");
                        MonoSingleton<AccountManager>.instance.OnSoundSetting();
                        MonoSingleton<AccountManager>.instance._audio.setBGMSound();
                    })));
                this.mainBTN[7].SetActive(true);
                this.ChangeCameraNumber(1);
                this.mainBTN[6].SetActive(true);
                this.BoostTraining();
                this.CheckEventMode();
                // Invoke does not replace a pending call, so without these checks a repeated
                // restore would queue bonusButtonBTN and appearBossWarrior twice.
                if (this.IsInvoking("bonusButtonBTN"))
                {
                }
                else
                {
                    this.Invoke("bonusButtonBTN", 60f);
                }

                if (this.IsInvoking("appearBossWarrior"))
                {
                }
                else
                {
                    this.Invoke("appearBossWarrior", 20f);
                }

                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Entry point for an event race. trackIndex picks the entry method and the scene coroutine
    /// argument (0, 1, 2 or 3), and evtId is the opponent row passed on to settingEvtRace.
    /// </summary>
    public void EnterEvent(int trackIndex, int evtId)
    {
        MonoSingleton<AccountManager>.instance._audio.pauseBGMSound();
        MonoSingleton<AccountManager>.instance._audio.pauseSound();
        MonoSingleton<GameManager>.instance.pauseRaceSound();
        // A boost still held from the lobby is cleared so it does not carry into the event race.
        if (GV.boostPress)
        {
            GV.boostPress = false;
            this.boostReset();
        }

        // Each entry method runs and clears OnBack, then starts eventRaceLoadStart by name.
        // StartCoroutine runs that coroutine at once up to its first yield, a one second wait, so
        // settingEvtRace below still runs before the scene load callback.
        switch (trackIndex)
        {
            case 0:
                this.EnterEventDrag();
                break;
            case 1:
                this.EnterEventDrag2();
                break;
            case 2:
                this.EnterEventCity();
                break;
            case 3:
                this.EnterEventDrag3();
                break;
        }

        // After cases 0 to 3, OnBack is already null. Only for an index outside 0 to 3, where no
        // entry method ran, is a pending callback consumed here.
        if (MonoSingleton<GameManager>.instance.OnBack != null)
        {
            MonoSingleton<GameManager>.instance.OnBack();
            MonoSingleton<GameManager>.instance.OnBack = null;
        }

        this.settingEvtRace(trackIndex, evtId);
    }
    
    /// <summary>
    /// Zero means the chosen evtId was the current progression step for its track. Any other value
    /// is the opponent row of a replayed race. ExitEventRace reads it to decide whether to advance
    /// the progression counter.
    /// </summary>
    public int oldevtid { get; set; }

    /// <summary>
    /// idx 0 compares evtId with currentDrag_id1 and idx 1 with currentDrag_id2. Every other idx,
    /// including 2 and 3, compares it with currentCity_id. The opponent row is always
    /// AIStorage.Get(evtId), whichever branch runs.
    /// </summary>
    private void settingEvtRace(int idx, int evtId)
    {
        AIStorage.Item item;
        switch (idx)
        {
            case 0:
            {
                if (evtId == myRes.instance.mRes.currentDrag_id1)
                {
                    this.oldevtid = 0;
                }
                else
                {
                    this.oldevtid = evtId;
                }

                item = AIStorage.Get(evtId);
                break;
            }
            case 1:
            {
                if (evtId == myRes.instance.mRes.currentDrag_id2)
                {
                    this.oldevtid = 0;
                }
                else
                {
                    this.oldevtid = evtId;
                }

                item = AIStorage.Get(evtId);
                break;
            }
            default:
            {
                if (evtId == myRes.instance.mRes.currentCity_id)
                {
                    this.oldevtid = 0;
                }
                else
                {
                    this.oldevtid = evtId;
                }

                item = AIStorage.Get(evtId);
                break;
            }
        }

        GV.AiCarId = item.Car;
        GV.AiCrewId = item.Crew;
        // The int overload of Random.Range excludes its upper bound, so this yields 5001 to 5005.
        GV.AiSponId = (5000) + UnityEngine.Random.Range(1, 6);
        // The stored class is shifted down by 400; for example, an AI_Class of 403 gives 3.
        GV.AiClassId = item.AI_Class - 400;
    }

    /// <summary>
    /// Each of the four entry methods differs only in the index it passes to eventRaceLoadStart.
    /// The name-based StartCoroutine overload accepts this single argument.
    /// </summary>
    private void EnterEventDrag()
    {
        if (MonoSingleton<GameManager>.instance.OnBack != null)
        {
            MonoSingleton<GameManager>.instance.OnBack();
        }

        MonoSingleton<GameManager>.instance.OnBack = null;
        this.StartCoroutine("eventRaceLoadStart", 0);
    }

    private void EnterEventDrag2()
    {
        if (MonoSingleton<GameManager>.instance.OnBack != null)
        {
            MonoSingleton<GameManager>.instance.OnBack();
        }

        MonoSingleton<GameManager>.instance.OnBack = null;
        this.StartCoroutine("eventRaceLoadStart", 1);
    }

    private void EnterEventDrag3()
    {
        if (MonoSingleton<GameManager>.instance.OnBack != null)
        {
            MonoSingleton<GameManager>.instance.OnBack();
        }

        MonoSingleton<GameManager>.instance.OnBack = null;
        this.StartCoroutine("eventRaceLoadStart", 3);
    }

    private void EnterEventCity()
    {
        if (MonoSingleton<GameManager>.instance.OnBack != null)
        {
            MonoSingleton<GameManager>.instance.OnBack();
        }

        MonoSingleton<GameManager>.instance.OnBack = null;
        this.StartCoroutine("eventRaceLoadStart", 2);
    }

    /// <summary>
    /// While rTime is 1.0 or less, each call adds one to evtRank. Once rTime is above 1.0,
    /// evtMyRank is set to 0 if evtRank is still 0 and to 1 otherwise.
    /// </summary>
    public void EventTimeCheck(float rTime)
    {
        if (rTime > 1.0)
        {
            if (this.evtRank == 0)
            {
                this.evtMyRank = 0;
            }
            else
            {
                this.evtMyRank = 1;
            }
        }
        else
        {
            this.evtRank += 1;
        }
    }

    /// <summary>
    /// Settles an event race. The win or loss comes from the two run times, a win pays nuts and may
    /// advance progression, and the result panel is filled and animated.
    /// </summary>
    public void ExitEventRace()
    {
        this.eventRaceMap(false);
        if (GV.boostPress)
        {
            GV.boostPress = false;
            MonoSingleton<AccountManager>.instance._audio.playBoostAutoStop();
        }

        MonoSingleton<GameManager>.instance.gameUi.mainBTN[2].SetActive(false);

        var myTime = MonoSingleton<GameManager>.instance.mAniTime;
        var aiTime = MonoSingleton<GameManager>.instance.aAniTime;
        // Example: mAniTime 10.2 and aAniTime 9.8 give 0.4, so evtMyRank becomes 0 and the reward
        // path runs. Any aAniTime under 2 forces the difference to 0, which also counts as rank 0.
        var timeDiff = myTime - aiTime;
        if (aiTime < 2f)
        {
            timeDiff = 0f;
        }

        if (timeDiff >= 0f)
        {
            this.evtMyRank = 0;
        }
        else
        {
            this.evtMyRank = 1;
        }

        if (MonoSingleton<GameManager>.instance.OnBack != null)
        {
            MonoSingleton<GameManager>.instance.OnBack();
        }

        MonoSingleton<GameManager>.instance.OnBack = null;
        // The Reward child is filled first. The same variable is then reused for the Result child
        // further down.
        var transform = this.raceResult.transform.GetChild(0).Find("Reward");
        transform.Find("Label_Time").GetComponent<UILabel>().text = this.evtLabel.text;
        if (this.evtMyRank == 0)
        {
            this.btnCheckMatNotice();
            var nuts = new decimal(0);
            AIStorage.Item item;
            if (GV.mRaceType == raceType.CityRace)
            {
                transform.Find("Sprite").GetComponent<UISprite>().spriteName = "nut_bronze";
                // oldevtid 0 means the current step was raced. The reward row is read before the
                // counter is incremented. Example: currentCity_id 9010 pays row 9010 and stores
                // 9011, and a counter that would pass 9023 is held at 9023.
                if (this.oldevtid == 0)
                {
                    item = AIStorage.Get(myRes.instance.mRes.currentCity_id);
                    myRes.instance.mRes.currentCity_id += 1;
                    if (myRes.instance.mRes.currentCity_id > 9023)
                    {
                        myRes.instance.mRes.currentCity_id = 9023;
                    }
                }
                else
                {
                    item = AIStorage.Get(this.oldevtid);
                }

                nuts = (decimal) item.R_Nut_Num;
                transform.Find("Label_Num").GetComponent<UILabel>().text =
                    string.Format("{0}", Utility.ChangeMoney(nuts.ToString()));
                // The bonus is the base reward times the material ability, rounded to whole nuts.
                // Example: 150 nuts with an ability of 0.1 gives 15, for 165 in total. Decimal
                // Math.Round rounds halves to even, so 12.5 becomes 12.
                var bonus = nuts * (decimal) MonoSingleton<GameManager>.instance.getMaterialAbility(4165);
                bonus = Math.Round(bonus, 0);
                nuts = bonus + nuts;
                nuts = Math.Round(nuts, 0);
                transform.Find("Label_Num_Mat").GetComponent<UILabel>().text =
                    string.Format("+{0}", Utility.ChangeMoney(bonus.ToString()));
                // Rounding to zero decimals comes first because BigInteger.Parse throws on a
                // fractional string. The running total is persisted as a string in myRes.
                GV.BNuts += BigInteger.Parse(nuts.ToString());
                myRes.instance.mRes.BNutsCountBig = GV.BNuts.ToString();
                MonoSingleton<GameManager>.instance.increaseNutsAchievement(6, nuts);
            }
            else if (GV.mRaceType == raceType.DragRace)
            {
                transform.Find("Sprite").GetComponent<UISprite>().spriteName = "nut_gold";
                if (this.oldevtid == 0)
                {
                    // Example: currentDrag_id1 9023 pays row 9023, and the counter goes to 9024
                    // and is reset to 9023, while mDrag01 is set to 9022. Below the cap, mDrag01
                    // mirrors the new counter.
                    item = AIStorage.Get(myRes.instance.mRes.currentDrag_id1);
                    myRes.instance.mRes.currentDrag_id1 += 1;
                    myAccount.instance.account.mInfo.mDrag01 = myRes.instance.mRes.currentDrag_id1;
                    if (myRes.instance.mRes.currentDrag_id1 > 9023)
                    {
                        myRes.instance.mRes.currentDrag_id1 = 9023;
                        myAccount.instance.account.mInfo.mDrag01 = 9022;
                    }
                }
                else
                {
                    // A replayed race pays its own row and sets mDrag01 to one past it, capped at
                    // 9023. For example, oldevtid 9005 stores 9006.
                    item = AIStorage.Get(this.oldevtid);
                    myAccount.instance.account.mInfo.mDrag01 = this.oldevtid + 1;
                    if (myAccount.instance.account.mInfo.mDrag01 > 9023)
                    {
                        myAccount.instance.account.mInfo.mDrag01 = 9023;
                    }
                }

                nuts = (decimal) item.R_Nut_Num;
                transform.Find("Label_Num").GetComponent<UILabel>().text =
                    string.Format("{0}", Utility.ChangeMoney(nuts.ToString()));
                var bonus = nuts * (decimal) MonoSingleton<GameManager>.instance.getMaterialAbility(4155);
                bonus = Math.Round(bonus, 0);
                nuts = bonus + nuts;
                nuts = Math.Round(nuts, 0);
                transform.Find("Label_Num_Mat").GetComponent<UILabel>().text =
                    string.Format("+{0}", Utility.ChangeMoney(bonus.ToString()));
                MonoSingleton<GameManager>.instance.increaseNutsAchievement(4, nuts);
                GV.GNuts += BigInteger.Parse(nuts.ToString());
                myRes.instance.mRes.GNutsCountBig = GV.GNuts.ToString();
            }
            else if (GV.mRaceType == raceType.DragRace3)
            {
                transform.Find("Sprite").GetComponent<UISprite>().spriteName = "nut_bronze";
                // This branch reads and advances currentCity_id, the same counter as the city
                // branch, and mirrors it into mDrag03.
                if (this.oldevtid == 0)
                {
                    item = AIStorage.Get(myRes.instance.mRes.currentCity_id);
                    myRes.instance.mRes.currentCity_id += 1;
                    myAccount.instance.account.mInfo.mDrag03 = myRes.instance.mRes.currentCity_id;
                    if (myRes.instance.mRes.currentCity_id > 9023)
                    {
                        myRes.instance.mRes.currentCity_id = 9023;
                        myAccount.instance.account.mInfo.mDrag03 = 9023;
                    }
                }
                else
                {
                    item = AIStorage.Get(this.oldevtid);
                    if (this.oldevtid < myAccount.instance.account.mInfo.mDrag03)
                    {
                    }
                    else
                    {
                        myAccount.instance.account.mInfo.mDrag03 = this.oldevtid + 1;
                    }

                    // Whatever the comparison above chose, mDrag03 ends as oldevtid + 1, capped at
                    // 9023.
                    myAccount.instance.account.mInfo.mDrag03 = this.oldevtid + 1;
                    if (myAccount.instance.account.mInfo.mDrag03 > 9023)
                    {
                        myAccount.instance.account.mInfo.mDrag03 = 9023;
                    }
                }

                nuts = (decimal) item.R_Nut_Num;
                transform.Find("Label_Num").GetComponent<UILabel>().text =
                    string.Format("{0}", Utility.ChangeMoney(nuts.ToString()));
                var bonus = nuts * (decimal) MonoSingleton<GameManager>.instance.getMaterialAbility(4165);
                bonus = Math.Round(bonus, 0);
                nuts = bonus + nuts;
                nuts = Math.Round(nuts, 0);
                transform.Find("Label_Num_Mat").GetComponent<UILabel>().text =
                    string.Format("+{0}", Utility.ChangeMoney(bonus.ToString()));
                GV.BNuts += BigInteger.Parse(nuts.ToString());
                myRes.instance.mRes.BNutsCountBig = GV.BNuts.ToString();
                MonoSingleton<GameManager>.instance.increaseNutsAchievement(6, nuts);
            }
            else if (GV.mRaceType == raceType.DragRace2)
            {
                transform.Find("Sprite").GetComponent<UISprite>().spriteName = "nut_silver";
                if (this.oldevtid == 0)
                {
                    // Same scheme as the first drag track, but on currentDrag_id2 and mDrag02,
                    // with mDrag02 set to 9022 when the counter hits the cap.
                    item = AIStorage.Get(myRes.instance.mRes.currentDrag_id2);
                    myRes.instance.mRes.currentDrag_id2 += 1;
                    myAccount.instance.account.mInfo.mDrag02 = myRes.instance.mRes.currentDrag_id2;
                    if (myRes.instance.mRes.currentDrag_id2 > 9023)
                    {
                        myRes.instance.mRes.currentDrag_id2 = 9023;
                        myAccount.instance.account.mInfo.mDrag02 = 9022;
                    }
                }
                else
                {
                    item = AIStorage.Get(this.oldevtid);
                    if (this.oldevtid < myAccount.instance.account.mInfo.mDrag02)
                    {
                    }
                    else
                    {
                        myAccount.instance.account.mInfo.mDrag02 = this.oldevtid + 1;
                    }

                    // As with mDrag03, mDrag02 always ends as oldevtid + 1, capped at 9023.
                    myAccount.instance.account.mInfo.mDrag02 = this.oldevtid + 1;
                    if (myAccount.instance.account.mInfo.mDrag02 > 9023)
                    {
                        myAccount.instance.account.mInfo.mDrag02 = 9023;
                    }
                }

                nuts = (decimal) item.R_Nut_Num;
                transform.Find("Label_Num").GetComponent<UILabel>().text =
                    string.Format("{0}", Utility.ChangeMoney(nuts.ToString()));
                var bonus = nuts * (decimal) MonoSingleton<GameManager>.instance.getMaterialAbility(4160);
                bonus = Math.Round(bonus, 0);
                nuts = bonus + nuts;
                nuts = Math.Round(nuts, 0);
                transform.Find("Label_Num_Mat").GetComponent<UILabel>().text =
                    string.Format("+{0}", Utility.ChangeMoney(bonus.ToString()));
                MonoSingleton<GameManager>.instance.increaseNutsAchievement(5, nuts);
                GV.SNuts += BigInteger.Parse(nuts.ToString());
                myRes.instance.mRes.SNutsCountBig = GV.SNuts.ToString();
            }
        }
        else
        {
            // A loss shows zero for both amounts but still sets the nut sprite for the race type.
            transform.Find("Label_Num").GetComponent<UILabel>().text = "0";
            transform.Find("Label_Num_Mat").GetComponent<UILabel>().text = "0";
            if (GV.mRaceType == raceType.CityRace)
            {
                transform.Find("Sprite").GetComponent<UISprite>().spriteName = "nut_bronze";
            }
            else if (GV.mRaceType == raceType.DragRace)
            {
                transform.Find("Sprite").GetComponent<UISprite>().spriteName = "nut_gold";
            }
            else if (GV.mRaceType == raceType.DragRace3)
            {
                transform.Find("Sprite").GetComponent<UISprite>().spriteName = "nut_bronze";
            }
            else if (GV.mRaceType == raceType.DragRace2)
            {
                transform.Find("Sprite").GetComponent<UISprite>().spriteName = "nut_silver";
            }
        }

        transform = this.raceResult.transform.GetChild(0).Find("Result");
        if (this.evtMyRank == 0)
        {
            transform.Find("Sprite_Win").gameObject.SetActive(true);
            transform.Find("Sprite_Lose").gameObject.SetActive(false);
            MonoSingleton<AccountManager>.instance._audio.playRaceWin();
        }
        else
        {
            transform.Find("Sprite_Win").gameObject.SetActive(false);
            transform.Find("Sprite_Lose").gameObject.SetActive(true);
            MonoSingleton<AccountManager>.instance._audio.playRaceLose();
        }

        MonoSingleton<GameManager>.instance.raceSoundStop();
        this.mainBTN[7].SetActive(false);
        // The panel is activated before its animation is played. checkResult and OnResultOk test
        // raceResult.activeSelf to tell a finished race from one still running.
        this.raceResult.SetActive(true);
        this.raceResult.GetComponent<Animation>().Play("Event_Result");
        this.CheckEventMode();
    }

    /// <summary>
    /// Skips Race2_FinishRace while the result panel is showing, so a shown result is not finished
    /// a second time.
    /// </summary>
    public void checkResult()
    {
        if (this.raceResult.activeSelf)
        {
            return;
        }

        MonoSingleton<GameManager>.instance.Race2_FinishRace();
    }

    /// <summary>
    /// Handles the exit button. PVP races and unfinished event or training races ask for
    /// confirmation first. A finished event race, with its result panel showing, leaves at once.
    /// </summary>
    public void OnResultOk()
    {
        if (GV.mRaceType == raceType.PVPDrag || GV.mRaceType == raceType.PVPCity)
        {
            this.popWin.SetActive(true);
            this.popWin.GetComponent<WindowCtrl>().setInitailze(8);
            // On yes, the loading screen is shown, the multiplayer room is left, the PVP end
            // coroutine is started by name and the game is saved. On no, the sounds paused below
            // are resumed.
            this.popWin.GetComponent<WindowCtrl>().registerCallback(delegate(bool b)
            {
                if (b)
                {
                    this.enterEventLoading(true);
                    MultiMgr.Instance.leaveRoom();
                    this.StartCoroutine("eventRaceLoadEndPVP");
                    this.evtLabel.transform.gameObject.SetActive(false);
                    this.eventRaceMap(false);
                    this.EvtRaceExitButton(false);
                    MonoSingleton<AccountManager>.instance.SaveGameDatas();
                    return;
                }

                MonoSingleton<AccountManager>.instance._audio.resumeSound();
                MonoSingleton<GameManager>.instance.resumeRaceSound();
            });
            // Audio is paused while the popup is open. The callback registered above is what
            // resumes it.
            MonoSingleton<AccountManager>.instance._audio.pauseSound();
            MonoSingleton<GameManager>.instance.pauseRaceSound();
            MonoSingleton<AccountManager>.instance._audio.playwhitepanel_user();
        }
        else if (MonoSingleton<GameManager>.instance.mGameState == GameManager.GAMESTATE.EVENTRACE)
        {
            // Exit requests are ignored during an event pit stop.
            if (this.eventPitStop)
            {
                return;
            }

            if (this.raceResult.activeSelf)
            {
                this.enterEventLoading(true);
                this.StartCoroutine("eventRaceLoadEnd");
                this.evtLabel.transform.gameObject.SetActive(false);
                this.EvtRaceExitButton(false);
                MonoSingleton<AccountManager>.instance.SaveGameDatas();
                this.CheckEventMode();
            }
            else
            {
                this.popWin.SetActive(true);
                this.popWin.GetComponent<WindowCtrl>().setInitailze(8);
                this.popWin.GetComponent<WindowCtrl>().registerCallback(delegate(bool b)
                {
                    if (b)
                    {
                        this.enterEventLoading(true);
                        this.StartCoroutine("eventRaceLoadEnd");
                        this.evtLabel.transform.gameObject.SetActive(false);
                        this.eventRaceMap(false);
                        this.EvtRaceExitButton(false);
                        MonoSingleton<AccountManager>.instance.SaveGameDatas();
                    }
                    else
                    {
                        MonoSingleton<AccountManager>.instance._audio.resumeSound();
                        MonoSingleton<GameManager>.instance.resumeRaceSound();
                    }

                    // realtimeCheck starts when the popup opens, and it is stopped here whichever
                    // answer is given.
                    this.realtimeCheckStop();
                });
                MonoSingleton<AccountManager>.instance._audio.pauseSound();
                MonoSingleton<GameManager>.instance.pauseRaceSound();
                MonoSingleton<AccountManager>.instance._audio.playwhitepanel_user();
                this.realtimeCheck();
            }
        }
        else if (MonoSingleton<GameManager>.instance.mGameState == GameManager.GAMESTATE.RACE)
        {
            // Exit is ignored while the cut scene is showing. The callback checks again because
            // the cut scene may have appeared while the popup was open.
            if (this.cutScene.activeSelf)
            {
                return;
            }

            this.popWin.SetActive(true);
            this.popWin.GetComponent<WindowCtrl>().setInitailze(8);
            this.popWin.GetComponent<WindowCtrl>().registerCallback(delegate(bool b)
            {
                if (b)
                {
                    this.realtimeCheckStop();
                    this.mainBTN[13].SetActive(false);
                    if (this.cutScene.activeSelf)
                    {
                        this.cutScene.SetActive(false);
                    }

                    this.NextTrainingTrack();
                }
                else
                {
                    this.realtimeCheckStop();
                    MonoSingleton<AccountManager>.instance._audio.resumeSound();
                    MonoSingleton<GameManager>.instance.resumeRaceSound();
                }
            });
            MonoSingleton<AccountManager>.instance._audio.pauseSound();
            MonoSingleton<GameManager>.instance.pauseRaceSound();
            this.realtimeCheck();
        }
    }

    /// <summary>
    /// Cancels a pending stopCarAnim so it cannot fire after the next training track has been set
    /// up.
    /// </summary>
    public void OnNormalRacefinish()
    {
        if (this.IsInvoking("stopCarAnim"))
        {
            this.CancelInvoke("stopCarAnim");
        }

        this.NextTrainingTrack();
    }

    /// <summary>
    /// Shows or hides the lobby widgets together. It is passed false on entering an event and true
    /// on returning.
    /// </summary>
    public void enterEventButton(bool b)
    {
        this.rightBtn.SetActive(b);
        this.leftBtn.SetActive(b);
        this.eventBtn.SetActive(b);
        this.mainBTN[0].SetActive(b);
        this.mainBTN[1].SetActive(b);
        this.mainBTN[4].SetActive(b);
        this.mainBTN[28].SetActive(b);
        this.lbRank.transform.gameObject.SetActive(b);
    }

    /// <summary>
    /// Shows or hides the in-race exit and control buttons. Boost state is reset only when they are
    /// shown.
    /// </summary>
    public void EvtRaceExitButton(bool b)
    {
        this.mainBTN[2].SetActive(b);
        this.mainBTN[3].SetActive(b);
        this.mainBTN[9].SetActive(b);
        if (b)
        {
            this.OnEvtBoostInit();
        }
    }

    /// <summary>
    /// Child 2 of the loading window holds the Loading_EventTrack animation that
    /// eventLoadingAnimation plays.
    /// </summary>
    private void enterEventLoading(bool b)
    {
        this.loadingWin.SetActive(b);
        this.loadingWin.transform.GetChild(2).gameObject.SetActive(b);
    }

    /// <summary>
    /// true plays the clip forward and waits its length. false sets time to the clip's end with
    /// speed -1, so it plays backwards, then hides the loading window once it has run.
    /// </summary>
    private IEnumerator eventLoadingAnimation(bool b)
    {
        var anim = this.loadingWin.transform.GetChild(2).GetComponent<Animation>();
        if (!b)
        {
            anim["Loading_EventTrack"].time = anim["Loading_EventTrack"].length;
            anim["Loading_EventTrack"].speed = -1f;
            anim.Play("Loading_EventTrack");
            yield return new WaitForSeconds(anim["Loading_EventTrack"].length);
            this.enterEventLoading(false);
        }
        else
        {
            anim["Loading_EventTrack"].time = 0f;
            anim["Loading_EventTrack"].speed = 1f;
            anim.Play("Loading_EventTrack");
            yield return new WaitForSeconds(anim["Loading_EventTrack"].length);
        }
    }

    /// <summary>
    /// Prepares and loads the event scene. It resets both rank fields, hides lobby UI and cancels
    /// bonusButtonBTN so it cannot fire during the race. It waits one second for the loading
    /// animation, then loads the scene.
    /// </summary>
    private IEnumerator eventRaceLoadStart(int index)
    {
        this.evtRank = 0;
        this.evtMyRank = 0;
        this.raceCarInfo.SetActive(false);
        if (this.mainBTN[19].activeSelf)
        {
            this.mainBTN[19].SetActive(false);
        }

        this.lobbyBtnSetActive(false);
        if (this.IsInvoking("bonusButtonBTN"))
        {
            this.CancelInvoke("bonusButtonBTN");
        }

        this.enterEventButton(false);
        this.enterEventLoading(true);
        MonoSingleton<GameManager>.instance.ChangeSoundPosition(MonoSingleton<GameManager>.instance.selfmTr, true);
        MonoSingleton<GameManager>.instance.ChangeSoundPosition(MonoSingleton<GameManager>.instance.selfmTr, false);
        this.StartCoroutine(this.eventLoadingAnimation(true));
        yield return new WaitForSeconds(1f);
        // This callback runs after the event scene has loaded. It enters the race, sends message
        // 0, resets the marker positions and sets the track label. Index 2 resets the city markers
        // and sets no label.
        MonoSingleton<AccountManager>.instance.EventSceneLoad(new Action(() =>
        {
            MonoSingleton<GameManager>.instance.resumeRaceSound();
            MonoSingleton<GameManager>.instance.enterEventRace(index);
            MonoSingleton<GameManager>.instance.sendEventRaceMessage(0);
            if (index == 0)
            {
                this.dargM.transform.localPosition = Vector3.zero;
                this.dragA.transform.localPosition = Vector3.zero;
                this.infoEvtTrack.transform.Find("Info_Drag").gameObject.SetActive(true);
                this.infoEvtTrack.transform.Find("Info_Drag").Find("LB_Drag").GetComponent<UILabel>().text =
                    "CROSS\nROAD";
            }
            else if (index == 1)
            {
                this.dargM.transform.localPosition = Vector3.zero;
                this.dragA.transform.localPosition = Vector3.zero;
                this.infoEvtTrack.transform.Find("Info_Drag").gameObject.SetActive(true);
                this.infoEvtTrack.transform.Find("Info_Drag").Find("LB_Drag").GetComponent<UILabel>().text =
                    "BACK\nSTREET";
            }
            else if (index == 2)
            {
                this.cityM.transform.localPosition = Vector3.zero;
                this.cityA.transform.localPosition = Vector3.zero;
            }
            else if (index == 3)
            {
                this.dargM.transform.localPosition = Vector3.zero;
                this.dragA.transform.localPosition = Vector3.zero;
                this.infoEvtTrack.transform.Find("Info_Drag").gameObject.SetActive(true);
                this.infoEvtTrack.transform.Find("Info_Drag").Find("LB_Drag").GetComponent<UILabel>().text =
                    "PORT";
            }

            this.infoTrack.SetActive(false);
            this.infoEvtTrack.SetActive(true);
            this.OnChatActivate(false);
            this.topRightSetting(false);
            // The loading screen is played out in reverse only after the race UI has been set up
            // behind it.
            this.StartCoroutine(this.eventLoadingAnimation(false));
            MonoSingleton<AccountManager>.instance._audio.StartEventBGMSound();
            this.GetComponent<GameUIOther>().setSnsObj(false);
        }));
    }

    /// <summary>
    /// The three drag types and PVPDrag toggle the drag map and markers, and PVPCity toggles the
    /// city set. Any other race type, including CityRace, matches no branch, so nothing is toggled.
    /// </summary>
    public void eventRaceMap(bool b)
    {
        if (GV.mRaceType == raceType.DragRace)
        {
            this.dragmap.SetActive(b);
            this.dragA.SetActive(b);
            this.dargM.SetActive(b);
        }
        else if (GV.mRaceType == raceType.DragRace2)
        {
            this.dragmap.SetActive(b);
            this.dragA.SetActive(b);
            this.dargM.SetActive(b);
        }
        else if (GV.mRaceType == raceType.DragRace3)
        {
            this.dragmap.SetActive(b);
            this.dragA.SetActive(b);
            this.dargM.SetActive(b);
        }
        else if (GV.mRaceType == raceType.PVPCity)
        {
            this.citymap.SetActive(b);
            this.cityA.SetActive(b);
            this.cityM.SetActive(b);
        }
        else if (GV.mRaceType == raceType.PVPDrag)
        {
            this.dragmap.SetActive(b);
            this.dragA.SetActive(b);
            this.dargM.SetActive(b);
        }
    }

    /// <summary>
    /// Returns from an event race to the lobby. Message 1 is sent only for non-PVP races, pairing
    /// with message 0 sent on entry. The one second wait lets the loading animation cover the
    /// teardown.
    /// </summary>
    private IEnumerator eventRaceLoadEnd()
    {
        MonoSingleton<AccountManager>.instance._audio.pauseSound();
        MonoSingleton<GameManager>.instance.pauseRaceSound();
        MonoSingleton<GameManager>.instance.ChangeSoundPosition(MonoSingleton<GameManager>.instance.selfmTr, true);
        MonoSingleton<GameManager>.instance.ChangeSoundPosition(MonoSingleton<GameManager>.instance.selfmTr, false);
        if (GV.mRaceType == raceType.PVPDrag || GV.mRaceType == raceType.PVPCity)
        {
        }
        else
        {
            MonoSingleton<GameManager>.instance.sendEventRaceMessage(1);
        }

        this.StartCoroutine(this.eventLoadingAnimation(true));
        yield return new WaitForSeconds(1f);
        this.raceResult.SetActive(false);
        MonoSingleton<GameManager>.instance.exitEventRace();
        this.enterEventButton(true);
        this.infoTrack.GetComponent<infoTrack>().setInit();
        this.infoTrack.SetActive(true);
        this.infoEvtTrack.SetActive(false);
        this.mainBTN[6].SetActive(true);
        // The race type is reset before BackTrainingTrack, so later code that branches on
        // GV.mRaceType sees a normal race.
        GV.mRaceType = raceType.Normal;
        if (this.pitcrewBtn.activeSelf)
        {
            this.pitcrewBtn.SetActive(false);
        }

        this.BackTrainingTrack();
    }

    /// <summary>
    /// Switches back to training mode and clears boost, GV state and the lab timer, then loads the
    /// lobby scene. The "reAwake" coroutine and the reverse loading animation start only in the
    /// load callback, once the scene is ready.
    /// </summary>
    private void BackTrainingTrack()
    {
        GV.mRaceMode = raceMode.trainingRace;
        if (MonoSingleton<GameManager>.instance.OnBack != null)
        {
            MonoSingleton<GameManager>.instance.OnBack();
        }

        MonoSingleton<GameManager>.instance.OnBack = null;
        this.boostReset();
        GV.GVInitialize();
        this.timeLab = 0f;
        this.bLab = false;
        this.mainBTN[19].SetActive(false);
        MonoSingleton<AccountManager>.instance.BackSceneLoad(new Action(() =>
        {
            this.topRightSetting(true);
            this.StartCoroutine("reAwake");
            MonoSingleton<GameManager>.instance.resumeRaceSound();
            this.StartCoroutine(this.eventLoadingAnimation(false));
        }));
    }

    /// <summary>
    /// Hides the skip button (mainBTN[23]) before telling the game manager to skip, so it cannot be
    /// pressed again.
    /// </summary>
    public void onAniSkip()
    {
        this.onSkipBtn(false);
        MonoSingleton<GameManager>.instance.skipReady();
    }

    public void onSkipBtn(bool b)
    {
        this.mainBTN[23].SetActive(b);
    }
}

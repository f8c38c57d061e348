/*
 * Drives the UI side of PVP races: entering the PVP lobby from training, matchmaking, starting a
 * race against an opponent, returning to the PVP lobby and going back to the training track. Most
 * transitions share one pattern: show a panel of loadingWin, play its "Loading_EventTrack" clip
 * forward, do the switching work in a callback (often inside a scene-load callback), then play the
 * clip in reverse and hide loadingWin. Child 6 of loadingWin is the plain track loader and child 7
 * is the matchmaking panel with "Me" and "Other" profiles. Shared state lives in GV race mode/type
 * fields, PVPmgr.instance.pvp, the _pvpmgr manager and pvpEntryFee, which is set on entry and read
 * again by OnPVPBack.
 */
using UnityEngine;
using System.Collections;

public partial class GameUI : MonoBehaviour
{
    /// <summary>
    /// Ends a running PVP race. A held boost is stopped first so its looping sound and effect don't
    /// carry over into the result screen; OnBack is cleared so a later transition won't run this
    /// race's back handler.
    /// </summary>
    public void ExitPVPRace()
    {
        eventRaceMap(false);
        
        if (GV.boostPress)
        {
            GV.boostPress = false;
            MonoSingleton<AccountManager>.instance._audio.playBoostAutoStop();
            MonoSingleton<GameManager>.instance.EvtBoostEffect(false, 0f);
            GV.gEvtBoost = 0f;
        }
        
        MonoSingleton<GameManager>.instance.OnBack = null;
        
        _pvpmgr.OnPVPResult();
    }

    /// <summary>
    /// Polls once per frame until GameManager.competitionRace() reports true, then opens the PVP
    /// result; the first check happens only after one frame has passed.
    /// </summary>
    IEnumerator delayRaceFinish()
    {
        while (true)
        {
            yield return null;
            
            if (MonoSingleton<GameManager>.instance.competitionRace())
                break;
        }
       
        _pvpmgr.OnPVPResult();
        yield return null;
    }

    /// <summary>
    /// Plays "Loading_EventTrack" on the track loader (child 6) without a callback. With b false
    /// the clip runs in reverse from its end and loadingWin is hidden after one clip length; with b
    /// true it plays forward and loadingWin stays visible.
    /// </summary>
    IEnumerator eventPVPLoadingAnimation(bool b)
    {
        UnityEngine.Animation anim = loadingWin.transform.GetChild(6).GetComponent<UnityEngine.Animation>();
        
        if (!b)
        {
            // Starting at the clip's end with speed -1 plays it backwards, so the reverse takes
            // exactly one clip length.
            anim["Loading_EventTrack"].time = anim["Loading_EventTrack"].length;
            anim["Loading_EventTrack"].speed = -1f;
            anim.Play("Loading_EventTrack");
            
            yield return new WaitForSeconds(anim["Loading_EventTrack"].length);

            loadingWin.SetActive(false);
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
    /// Leaves a finished PVP race and goes back to the PVP lobby. The race is reset to Normal type
    /// in PVPRace mode before the lobby reloads, and the loader is started and given one second
    /// before lobby buttons change under it.
    /// </summary>
    IEnumerator eventRaceLoadEndPVP()
    {
        if (GV.mRaceType == raceType.PVPDrag || GV.mRaceType == raceType.PVPCity)
        {
        }

        GV.mRaceType = raceType.Normal;
        GV.mRaceMode = raceMode.PVPRace;
        
        MonoSingleton<AccountManager>.instance._audio.pauseSound();
        MonoSingleton<GameManager>.instance.pauseRaceSound();

        // Calls ChangeSoundPosition on the player's transform with true and then false, in that
        // order; InitEnterPVPRace_1 makes the same pair of calls.
        MonoSingleton<GameManager>.instance.ChangeSoundPosition(MonoSingleton<GameManager>.instance.selfmTr, true);
        MonoSingleton<GameManager>.instance.ChangeSoundPosition(MonoSingleton<GameManager>.instance.selfmTr, false);

        loadingWin.transform.GetChild(6).gameObject.SetActive(true);
        loadingWin.SetActive(true);

        StartCoroutine(eventPVPLoadingAnimation(true));
        yield return new WaitForSeconds(1f);

        lobbyBtnSetActive(true);
        GetComponent<GameUIOther>().setSnsObj(true);

        // Restores the pvpInfo panel to its lobby state: children 1 and 2 shown, children 3 and 4,
        // which loadPVPMatch turns on for drag or city, hidden again.
        if (mainBTN[29].activeSelf)
        {
            Transform mTr = mainBTN[29].transform;
            mTr.GetChild(2).gameObject.SetActive(true);
            mTr.GetChild(1).gameObject.SetActive(true);
            mTr.GetChild(3).gameObject.SetActive(false);
            mTr.GetChild(4).gameObject.SetActive(false);
        }

        mainBTN[29].GetComponent<pvpInfo>().OnInit();
        mainBTN[29].GetComponent<pvpInfo>().carInfoActivate();

        MonoSingleton<GameManager>.instance.exitEventRace();

        if (pitcrewBtn.activeSelf)
        {
            pitcrewBtn.SetActive(false);
        }

        BackPVPLobby();
    }

    /// <summary>
    /// Loads the PVP lobby scene, and only once it has loaded shows the currency bars, restarts PVP
    /// music, ends the PVP race in _pvpmgr and plays the loader in reverse to reveal the lobby.
    /// </summary>
    void BackPVPLobby()
    {
        MonoSingleton<AccountManager>.instance.PVPLobbySceneLoad(() =>
        {
            lbCoin.transform.parent.gameObject.SetActive(true);
            lbDollar.transform.parent.gameObject.SetActive(true);
            lbExp.transform.parent.gameObject.SetActive(true);
            lbBadge.transform.parent.gameObject.SetActive(true);
            lbEvo.transform.parent.gameObject.SetActive(true);

            MonoSingleton<AccountManager>.instance._audio.StartPVPBGMSound(true);
            
            _pvpmgr.ElevatorCarCheck();
            _pvpmgr.finishPVPRace();
            
            OnChatActivate(true);

            StartCoroutine(eventPVPLoadingAnimation(false));

            if (mainBTN[19].activeSelf)
            {
                mainBTN[19].SetActive(false);
            }

            // Cancelling before Invoke keeps a single pending bonusButtonBTN call, so the 60
            // second timer restarts instead of stacking a second call.
            if (IsInvoking("bonusButtonBTN"))
            {
                CancelInvoke("bonusButtonBTN");
            }

            Invoke("bonusButtonBTN", 60f);
        });
    }

    /// <summary>
    /// Switches from the training lobby to the PVP lobby. Sounds and timers are stopped and finish
    /// flags cleared right away; the heavy work (saving, destroying the track manager, swapping
    /// buttons, loading the PVP lobby scene) waits until the forward loader animation on child 6
    /// has covered the screen.
    /// </summary>
    public void InitPVPLobbySetting()
    {
        GV.mRaceMode = raceMode.PVPRace;
        GV.mRaceType = raceType.Normal;
        
        MonoSingleton<AccountManager>.instance._audio.pauseSound();
        MonoSingleton<GameManager>.instance.pauseRaceSound();

        MonoSingleton<AccountManager>.instance._audio.pauseBGMSound();

        if (mainBTN[19].activeSelf)
        {
            mainBTN[19].SetActive(false);
        }

        if (IsInvoking("bonusButtonBTN"))
        {
            CancelInvoke("bonusButtonBTN");
        }

        Invoke("bonusButtonBTN", 60f);

        // The boss timer is only cancelled here; reAwakeLobby schedules it again when training
        // resumes.
        if (IsInvoking("appearBossWarrior"))
        {
            CancelInvoke("appearBossWarrior");
        }

        if (mainBTN[20].activeSelf)
        {
            mainBTN[20].SetActive(false);
        }
        
        mainBTN[12].SetActive(false);

        bFinish = false;
        bLastLap = false;
        bAIFinish = false;
        loadingWin.transform.GetChild(6).gameObject.SetActive(true);
        loadingWin.SetActive(true);
        mainBTN[6].SetActive(false);

        if (GV.boostPress)
        {
            MonoSingleton<GameManager>.instance.mTrackMgr.BoostStart(false);
            MonoSingleton<AccountManager>.instance._audio.playStopBoost();
        }

        StartCoroutine(PVPloadingAnimation(loadingWin.transform.GetChild(6).GetComponent<UnityEngine.Animation>(), true,
            () =>
            {
                raceCarInfo.SetActive(false);

                // OnBack is run at most once and then cleared, so a stale handler can't fire on a
                // later transition.
                if (MonoSingleton<GameManager>.instance.OnBack != null)
                {
                    MonoSingleton<GameManager>.instance.OnBack();
                }
                
                MonoSingleton<GameManager>.instance.OnBack = null;
            
                // Resources and account are saved before the track manager is destroyed and the
                // PVP lobby scene replaces the track.
                myRes.instance.SaveMyResource();
                myAccount.instance.SaveAccountInfo();

                MonoSingleton<GameManager>.instance.destoryTrackManager();
                
                infoTrack.SetActive(false);

                mainBTN[29].GetComponent<pvpInfo>().OnInit();
                mainBTN[29].GetComponent<pvpInfo>().carInfoStatus();
                mainBTN[29].SetActive(true);
                
                eventBtn.SetActive(false);
                mainBTN[4].SetActive(false);
                mainBTN[28].SetActive(false);
                mainBTN[1].SetActive(false);

                trackWin.GetComponent<trackraceCtrl>().setItemStatus = false;
                mainBTN[0].SetActive(false);
                mainBTN[7].SetActive(false);
                rightBtn.SetActive(false);
                leftBtn.SetActive(false);
            
                // reLobbyAwake is started by name after the scene loads; it reverses the loader
                // and plays the "Enter_PVP" animation.
                MonoSingleton<AccountManager>.instance.PVPLobbySceneLoad(() =>
                {
                    StartCoroutine("reLobbyAwake");
                });
            }
        ));
    }

    /// <summary>
    /// Confirms the PVP result: stops the race timer, starts the return to the PVP lobby and saves
    /// game data. The coroutine runs on later frames, so the save here happens before the lobby
    /// reload.
    /// </summary>
    public void OnPVPResultOk()
    {
        MonoSingleton<GameManager>.instance.stopTimeCheck();
        StartCoroutine("eventRaceLoadEndPVP");

        evtLabel.transform.gameObject.SetActive(false);
        
        MonoSingleton<AccountManager>.instance.SaveGameDatas();
    }

    /// <summary>
    /// Returns to the PVP lobby without the result confirmation, and without OnPVPResultOk's timer
    /// stop and save.
    /// </summary>
    public void InitReturntPVPLobby()
    {
        eventRaceMap(false);
       
        StartCoroutine("eventRaceLoadEndPVP");
    }

    /// <summary>
    /// Requests an opponent for the current PVP race and starts the race once one is found. The
    /// track number sent is pvpRaceId minus 7999 (for example 8002 gives "3"), with "c" for city
    /// and "d" for drag, along with the current score.
    /// </summary>
    void loadPVPMatch()
    {
        string command;

        int num = PVPmgr.instance.pvp.pvpRaceId - 7999;
        command = num.ToString();
        
        string s = string.Empty;

        if (GV.mRaceType == raceType.PVPCity)
        {
            s = "c";
        }
        else
        {
            s = "d";
        }

        MonoSingleton<AccountManager>.instance.PreParedRaceData(s, command, PVPmgr.instance.pvp.pvpRaceScore.ToString(), (b, pData) =>
        {
            // Currency bars are hidden as soon as the server replies, before the opponent data is
            // checked; on a failed match they stay hidden until the player refreshes or backs out.
            lbCoin.transform.parent.gameObject.SetActive(false);
            lbDollar.transform.parent.gameObject.SetActive(false);
            lbExp.transform.parent.gameObject.SetActive(false);
            lbBadge.transform.parent.gameObject.SetActive(false);
            lbEvo.transform.parent.gameObject.SetActive(false);

            _pvpmgr.setStringAICarStat(b, pData, (b3) =>
            {
                // A false result from setStringAICarStat means no usable opponent; reMatchingWait
                // then offers Refresh and Back after five seconds.
                if (!b3)
                {
                    StartCoroutine("reMatchingWait");
                }
                else
                {
                    Transform mTr = loadingWin.transform.GetChild(7);
                    // Stops the cycling placeholder picture before the real opponent picture is
                    // set, so the spinner can't overwrite it on its next tick.
                    StopCoroutine("profileTextureAuto");
                    mTr = mTr.Find("Sprite_BG_Track");
                    
                    Transform mTr1 = mTr.Find("Other");

                    string pvpNick = _pvpmgr.getPVPACarStatus.userNick;
                    mTr1.Find("Label_Name").GetComponent<UILabel>().text = pvpNick;

                    pvpNick = _pvpmgr.getPVPACarStatus.userFlag;

                    // Flags shorter than two characters fall back to the sprite "us".
                    if (pvpNick.Length < 2)
                    {
                        pvpNick = "us";
                    }

                    mTr1.Find("Sprite_Flag").GetComponent<UISprite>().spriteName = pvpNick;

                    // A negative image index means the opponent has a picture in userImage; zero
                    // or more indexes into GameManager.aiProfile.
                    if (_pvpmgr.getPVPACarStatus.userImageIndex < 0)
                    {
                        mTr1.Find("Texture_Pic").GetComponent<UITexture>().mainTexture =
                            _pvpmgr.getPVPACarStatus.userImage;
                    }
                    else
                    {
                        mTr1.Find("Texture_Pic").GetComponent<UITexture>().mainTexture =
                            MonoSingleton<GameManager>.instance.aiProfile[_pvpmgr.getPVPACarStatus.userImageIndex];
                    }

                    mTr1.Find("Sprite_Flag").gameObject.SetActive(true);

                    MonoSingleton<GameManager>.instance.resumeRaceSound();
                    MonoSingleton<GameManager>.instance.enterEventRacePVP(0);

                    MonoSingleton<GameManager>.instance.sendEventRaceMessagePVP(0);

                    MonoSingleton<AccountManager>.instance._audio.StartPVPBGMSound(false);
                    _pvpmgr.startPVPRace();

                    lobbyBtnSetActive(false);
                    GetComponent<GameUIOther>().setSnsObj(false);

                    OnChatActivate(false);

                    // The status row is looked up by GV.gPlayRaceId, which in the first branch
                    // equals pvpRaceId.
                    int tempID = 0;

                    if (GV.gPlayRaceId == PVPmgr.instance.pvp.pvpRaceId)
                    {
                        tempID = PVPmgr.instance.pvp.pvpRaceId;
                    }
                    else
                    {
                        tempID = GV.gPlayRaceId;
                    }
                    
                    pvpraceStatus.Item _item = pvpraceStatus.Get(tempID);

                    // City and drag each reset their own pair of race objects to the origin and
                    // show their own pvpInfo child (4 for city, 3 for drag). When the pvpInfo
                    // panel is active, the track's defeat points are taken from pvpRaceScore here,
                    // at race start, before the race result is known.
                    if (GV.mRaceType == raceType.PVPCity)
                    {
                        cityM.transform.localPosition = Vector3.zero;
                        cityA.transform.localPosition = Vector3.zero;

                        if (mainBTN[29].activeSelf)
                        {
                            Transform mTr2 = mainBTN[29].transform;
                            mTr2.GetChild(2).gameObject.SetActive(false);
                            mTr2.GetChild(1).gameObject.SetActive(false);
                            mTr2.GetChild(3).gameObject.SetActive(false);
                            mTr2.GetChild(4).gameObject.SetActive(true);
                            mTr2.GetChild(5).gameObject.SetActive(false);

                            PVPmgr.instance.pvp.pvpRaceScore -= _item.DefeatPoint_City;
                        }
                    }
                    else
                    {
                        dargM.transform.localPosition = Vector3.zero;
                        dragA.transform.localPosition = Vector3.zero;

                        if (mainBTN[29].activeSelf)
                        {
                            Transform mTr2 = mainBTN[29].transform;
                            mTr2.GetChild(2).gameObject.SetActive(false);
                            mTr2.GetChild(1).gameObject.SetActive(false);
                            mTr2.GetChild(3).gameObject.SetActive(true);
                            mTr2.GetChild(4).gameObject.SetActive(false);
                            mTr2.GetChild(5).gameObject.SetActive(false);

                            PVPmgr.instance.pvp.pvpRaceScore -= _item.DefeatPoint_Drag;
                        }
                    }
                }
            });
        });
    }

    /// <summary>
    /// Retries matchmaking from the Refresh button. With no network it returns at once and leaves
    /// both buttons visible, so the player can try again or go back.
    /// </summary>
    public void OnPVPRefresh()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        Transform mTr = loadingWin.transform.GetChild(7);
        mTr.Find("BTN_Refresh").gameObject.SetActive(false);
        mTr.Find("BTN_Back").gameObject.SetActive(false);

        mTr = mTr.Find("Sprite_BG_Track");
        Transform mTr1 = mTr.Find("Other");

        // Started by name so the StopCoroutine("profileTextureAuto") calls elsewhere can stop it.
        StartCoroutine("profileTextureAuto", mTr1.Find("Texture_Pic").GetComponent<UITexture>());

        loadPVPMatch();
    }

    /// <summary>
    /// Cancels matchmaking and returns to the PVP lobby. After the lobby scene loads, the
    /// matchmaking panel (child 7) animates out in reverse, the lobby restarts, and pvpEntryFee is
    /// credited as badges for city races or added to GV.bigCube for drag races. Other race types
    /// get nothing.
    /// </summary>
    public void OnPVPBack()
    {
        Transform mTr = loadingWin.transform.GetChild(7);

        StopCoroutine("profileTextureAuto");

        mTr.Find("BTN_Refresh").gameObject.SetActive(false);
        mTr.Find("BTN_Back").gameObject.SetActive(false);

        MonoSingleton<AccountManager>.instance.PVPLobbySceneLoad(() =>
        {
            StartCoroutine(PVPloadingAnimation(loadingWin.transform.GetChild(7).GetComponent<UnityEngine.Animation>(),
                false, () =>
                {
                    MonoSingleton<AccountManager>.instance._audio.StartPVPBGMSound(true);
                    _pvpmgr.startPVPLobby();

                    pvpObj.SetActive(true);

                    _pvpmgr.ElevatorCarCheck();
                    pvpObj.GetComponent<UnityEngine.Animation>().Play("Enter_PVP");

                    lbCoin.transform.parent.gameObject.SetActive(true);
                    lbDollar.transform.parent.gameObject.SetActive(true);
                    lbExp.transform.parent.gameObject.SetActive(true);
                    lbBadge.transform.parent.gameObject.SetActive(true);
                    lbEvo.transform.parent.gameObject.SetActive(true);

                    if (GV.mRaceType == raceType.PVPCity)
                    {
                        MonoSingleton<GameManager>.instance.gameUi.plusBagdeCount(pvpEntryFee);
                    }
                    else if(GV.mRaceType == raceType.PVPDrag)
                    {
                        GV.bigCube += pvpEntryFee;
                    }
                }));
        });
    }

    /// <summary>
    /// Shown after a failed match: waits five seconds, stops the spinner, shows Refresh and Back
    /// and leaves the opponent picture on aiProfile[8].
    /// </summary>
    IEnumerator reMatchingWait()
    {
        yield return new WaitForSeconds(5f);


        StopCoroutine("profileTextureAuto");

        Transform mTr = loadingWin.transform.GetChild(7);
        mTr.Find("BTN_Refresh").gameObject.SetActive(true);
        mTr.Find("BTN_Back").gameObject.SetActive(true);

        mTr = mTr.Find("Sprite_BG_Track");
        Transform mTr1 = mTr.Find("Other");

        mTr1.Find("Texture_Pic").GetComponent<UITexture>().mainTexture = MonoSingleton<GameManager>.instance.aiProfile[8]; 
    }

    /// <summary>
    /// Spinner for the opponent picture while matchmaking. It shows aiProfile[8] for 0.3 seconds,
    /// then steps through indexes 0 to 8 every 0.1 seconds and wraps (8, then 9 resets to 0), so
    /// aiProfile needs at least nine entries. It runs until stopped by name.
    /// </summary>
    IEnumerator profileTextureAuto(UITexture mTex)
    {
        // One WaitForSeconds instance is reused on every loop step.
        WaitForSeconds wa = new WaitForSeconds(0.1f);
        mTex.mainTexture = MonoSingleton<GameManager>.instance.aiProfile[8];
        int i = 0;
        yield return new WaitForSeconds(0.3f);

        while (true)
        {
            mTex.mainTexture = MonoSingleton<GameManager>.instance.aiProfile[i];
            yield return wa;
            i++;

            if (i > 8)
            {
                i = 0;
            }
        }
    }

    /// <summary>
    /// Starts entering a PVP race: idx 0 selects drag and any other value selects city, then the
    /// rest runs as a coroutine with m as the entry fee.
    /// </summary>
    public void InitEnterPVPRace(int idx, int m)
    {
        if (mainBTN[19].activeSelf)
        {
            mainBTN[19].SetActive(false);
        }

        if (IsInvoking("bonusButtonBTN"))
        {
            CancelInvoke("bonusButtonBTN");
        }

        if (idx == 0)
        {
            GV.mRaceType = raceType.PVPDrag;
            _pvpmgr.settingPVPCar();
        }
        else
        {
            GV.mRaceType = raceType.PVPCity;
            _pvpmgr.settingPVPCar();
        }

        StartCoroutine("InitEnterPVPRace_1", m);
    }

    /// <summary>
    /// Prepares the matchmaking panel and loads the PVP scene. pvpEntryFee is stored here for a
    /// later credit by OnPVPBack. The "Me" side gets the player's nick, flag and picture; the
    /// "Other" side is blanked and given the spinner until loadPVPMatch fills it.
    /// </summary>
    IEnumerator InitEnterPVPRace_1(int mEntry)
    {
        pvpEntryFee = mEntry;
        
        MonoSingleton<AccountManager>.instance._audio.pauseSound();
        MonoSingleton<GameManager>.instance.pauseRaceSound();

        if (MonoSingleton<GameManager>.instance.OnBack != null)
        {
            MonoSingleton<GameManager>.instance.OnBack();
            MonoSingleton<GameManager>.instance.OnBack = null;
        }

        // Clears the finish and rank values on GameManager before a new race.
        MonoSingleton<GameManager>.instance.mPVPFinish = 0;
        MonoSingleton<GameManager>.instance.pvpRank = 0;

        MonoSingleton<GameManager>.instance.ChangeSoundPosition(MonoSingleton<GameManager>.instance.selfmTr, true);
        MonoSingleton<GameManager>.instance.ChangeSoundPosition(MonoSingleton<GameManager>.instance.selfmTr, false);

        Transform mTr = loadingWin.transform.GetChild(7);
        mTr = mTr.Find("Sprite_BG_Track");

        Transform mTr1 = mTr.Find("Me");

        // Name and flag are only written when they differ from what the panel already shows.
        string stringName = mTr1.Find("Label_Name").GetComponent<UILabel>().text;
        if (string.Equals(stringName, PVPmgr.instance.pvp.userNick))
        {
        }
        else
        {
            mTr1.Find("Label_Name").GetComponent<UILabel>().text = PVPmgr.instance.pvp.userNick;
        }

        stringName = mTr1.Find("Sprite_Flag").GetComponent<UISprite>().spriteName;
        if (string.Equals(stringName, PVPmgr.instance.pvp.userFlag))
        {
        }
        else
        {
            mTr1.Find("Sprite_Flag").GetComponent<UISprite>().spriteName = PVPmgr.instance.pvp.userFlag;
        }

        // The player's picture is loaded once and cached in getMyTexture; later entries reuse it.
        if (MonoSingleton<AccountManager>.instance.getMyTexture == null)
        {
            MonoSingleton<AccountManager>.instance.getMyTexture =
                MonoSingleton<AccountManager>.instance.loadUserImage(PVPmgr.instance.pvp.userImageName);
        }

        mTr1.Find("Texture_Pic").GetComponent<UITexture>().mainTexture = MonoSingleton<AccountManager>.instance.getMyTexture;

        Transform refObj = mTr1.Find("EntryFee");
        
        // Drag races show the trophy icon and city races the badge icon next to the fee; the same
        // choice is repeated for the opponent side below.
        if (GV.mRaceType == raceType.PVPDrag)
        {
            refObj.Find("Ref_Trophy").gameObject.SetActive(true);
            refObj.Find("Ref_Badge").gameObject.SetActive(false);
        }
        else
        {
            refObj.Find("Ref_Trophy").gameObject.SetActive(false);
            refObj.Find("Ref_Badge").gameObject.SetActive(true);
        }
        refObj.Find("Label_Num").GetComponent<UILabel>().text = mEntry.ToString();
        
        
        mTr1 = mTr.Find("Other");
        mTr1.Find("Label_Name").GetComponent<UILabel>().text = string.Empty;
        mTr1.Find("Sprite_Flag").gameObject.SetActive(false);
        
        refObj = mTr1.Find("EntryFee");
        
        if (GV.mRaceType == raceType.PVPDrag)
        {
            refObj.Find("Ref_Trophy").gameObject.SetActive(true);
            refObj.Find("Ref_Badge").gameObject.SetActive(false);
        }
        else
        {
            refObj.Find("Ref_Trophy").gameObject.SetActive(false);
            refObj.Find("Ref_Badge").gameObject.SetActive(true);
        }
        refObj.Find("Label_Num").GetComponent<UILabel>().text = mEntry.ToString();

        mTr1.Find("Texture_Pic").GetComponent<UITexture>().mainTexture = MonoSingleton<GameManager>.instance.aiProfile[8];
        
        loadingWin.transform.GetChild(7).gameObject.SetActive(true);
        loadingWin.SetActive(true);

        StartCoroutine("profileTextureAuto", mTr1.Find("Texture_Pic").GetComponent<UITexture>());
        
        // After the forward animation covers the screen the lobby is reset and the PVP scene
        // loaded; matchmaking only starts once that load reports back.
        StartCoroutine(PVPloadingAnimation(loadingWin.transform.GetChild(7).GetComponent<UnityEngine.Animation>(), true,
            () =>
            {
                _pvpmgr.resetLobby();

                MonoSingleton<AccountManager>.instance.PVPSceneLoad(() =>
                {
                    // Going offline during the scene load stops the spinner and shows Refresh and
                    // Back instead of requesting a match; OnPVPRefresh resumes from there.
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        StopCoroutine("profileTextureAuto");

                        Transform mTr2 = loadingWin.transform.GetChild(7);
                        mTr2.Find("BTN_Refresh").gameObject.SetActive(true);
                        mTr2.Find("BTN_Back").gameObject.SetActive(true);

                        return;
                    }

                    loadPVPMatch();
                });
            }));

        yield return null;
    }

    /// <summary>
    /// Plays the match-found animation on the matchmaking panel; callback runs after
    /// "Match_Complete", then "Match_Close" plays and loadingWin is hidden. startUserInfo and the
    /// event music begin at once, without waiting for the animation.
    /// </summary>
    public void CompletePVPRaceMatch(System.Action callback)
    {
        StartCoroutine(PVPMatchingAnimation(loadingWin.transform.GetChild(7).GetComponent<UnityEngine.Animation>(), false, callback));

        _pvpmgr.startUserInfo();

        MonoSingleton<AccountManager>.instance._audio.StartEventBGMSound();
    }

    /// <summary>
    /// Leaves the PVP lobby for the training track. Mode becomes trainingRace with Normal type
    /// straight away; after the forward loader on child 6 the training lobby buttons come back, GV
    /// is reinitialised, and once the training scene loads the PVP lobby is finished and
    /// reAwakeLobby builds the track.
    /// </summary>
    public void InitReturntTrainingTrack()
    {
        MonoSingleton<AccountManager>.instance._audio.pauseBGMSound();
        MonoSingleton<AccountManager>.instance._audio.pauseSound();
        MonoSingleton<GameManager>.instance.pauseRaceSound();

        GV.mRaceMode = raceMode.trainingRace;
        GV.mRaceType = raceType.Normal;

        loadingWin.transform.GetChild(6).gameObject.SetActive(true);
        loadingWin.SetActive(true);
        mainBTN[6].SetActive(false);

        StartCoroutine(PVPloadingAnimation(
            loadingWin.transform.GetChild(6).GetComponent<UnityEngine.Animation>(),
            true,
            () =>
            {
                // Unlike InitPVPLobbySetting, OnBack is cleared only after the buttons below are
                // switched.
                if (MonoSingleton<GameManager>.instance.OnBack != null)
                {
                    MonoSingleton<GameManager>.instance.OnBack();
                }

                mainBTN[0].SetActive(true);
                rightBtn.SetActive(true);
                leftBtn.SetActive(true);
                raceCarInfo.SetActive(false);
                MonoSingleton<GameManager>.instance.OnBack = null;
                boostReset();
                totalPerformacefill(myAccount.instance.account.mInfo.currentTrack);
                GV.GVInitialize();
                timeLab = 0.0f;
            
                bLab = false;

                infoTrack.GetComponent<infoTrack>().setInit();
                infoTrack.SetActive(true);

                mainBTN[29].SetActive(false);
                eventBtn.SetActive(true);
                mainBTN[4].SetActive(true);
                mainBTN[28].SetActive(true);
                mainBTN[5].SetActive(false);
                mainBTN[1].SetActive(true);
                mainBTN[0].SetActive(true);
                mainBTN[7].SetActive(true);

                if (mainBTN[19].activeSelf)
                {
                    mainBTN[19].SetActive(false);
                }

                checkEventRaceLock(true);
                btnCheckPretige();
                topRightSetting(true);

                _pvpmgr.resetLobby();

                MonoSingleton<AccountManager>.instance.BackSceneLoad(() =>
                {
                    _pvpmgr.finishPVPLobby();
                    pvpObj.SetActive(false);
                    MonoSingleton<GameManager>.instance.resumeRaceSound();
                    MonoSingleton<GameManager>.instance.raceSoundStart(0);

                    StartCoroutine("reAwakeLobby");
                });
            }
        ));
    }

    /// <summary>
    /// Plays the track loader in reverse, then starts PVP music, the PVP lobby and its "Enter_PVP"
    /// animation.
    /// </summary>
    IEnumerator reLobbyAwake()
    {
        StartCoroutine(PVPloadingAnimation(
            loadingWin.transform.GetChild(6).GetComponent<UnityEngine.Animation>(),
            false,
            () =>
            {
                MonoSingleton<AccountManager>.instance._audio.StartPVPBGMSound(true);
                _pvpmgr.startPVPLobby();

                pvpObj.SetActive(true);
                
                _pvpmgr.ElevatorCarCheck();

                pvpObj.GetComponent<UnityEngine.Animation>().Play("Enter_PVP");
            }));

        yield return null;
    }

    /// <summary>
    /// Loader clip driver used by most transitions. With b false it waits 0.01 seconds, plays
    /// "Loading_EventTrack" in reverse, waits one clip length, hides loadingWin and then runs
    /// callback. With b true it plays forward, waits one clip length and runs callback with
    /// loadingWin still visible, so the callback runs while the screen is covered.
    /// </summary>
    IEnumerator PVPloadingAnimation(UnityEngine.Animation anim, bool b, System.Action callback)
    {
        if (!b)
        {
            // The clip length is read before speed changes; playing at -1 from the end takes the
            // same time.
            var mTime = anim["Loading_EventTrack"].length;
            yield return new WaitForSeconds(0.01f);

            anim["Loading_EventTrack"].time = anim["Loading_EventTrack"].length;
            anim["Loading_EventTrack"].speed = -1f;
            anim.Play("Loading_EventTrack");

            yield return new WaitForSeconds(mTime);

            loadingWin.SetActive(false);

            callback();

            if (GV.mRaceMode == raceMode.trainingRace)
            {
            }
        }
        else
        {
            anim["Loading_EventTrack"].time = 0f;
            anim["Loading_EventTrack"].speed = 1f;
            anim.Play("Loading_EventTrack");

            var mTime = anim["Loading_EventTrack"].length;
            yield return new WaitForSeconds(mTime);

            callback();
        }

        yield return null;
    }

    /// <summary>
    /// Match clip driver. With b false it plays "Match_Complete", runs callback, plays
    /// "Match_Close" and hides loadingWin; with b true it plays "Match_Complete" only, runs
    /// callback and leaves the window open.
    /// </summary>
    IEnumerator PVPMatchingAnimation(UnityEngine.Animation anim, bool b, System.Action callback)
    {
        if (!b)
        {
            var mTime = anim["Match_Complete"].length;
            yield return new WaitForSeconds(0.01f);

            anim["Match_Complete"].time = 0f;
            anim["Match_Complete"].speed = 1f;
            anim.Play("Match_Complete");

            yield return new WaitForSeconds(mTime);

            callback();

            anim.Play("Match_Close");
            mTime = anim["Match_Close"].length;
            yield return new WaitForSeconds(mTime);

            loadingWin.SetActive(false);
        }
        else
        {
            anim["Match_Complete"].time = 0f;
            anim["Match_Complete"].speed = 1f;
            anim.Play("Match_Complete");

            var mTime = anim["Match_Complete"].length;
            yield return new WaitForSeconds(mTime);

            callback();
        }

        yield return null;
    }

    /// <summary>
    /// Saves progress and ignores the result; the callback does nothing.
    /// </summary>
    void saveAccountCount()
    {
        MonoSingleton<AccountManager>.instance.SaveProgress(b => { });
    }

    /// <summary>
    /// Rebuilds the lobby after a scene load. Durability 0 shows the pit-stop button and marker;
    /// negative values show nothing. In training mode the track manager is rebuilt for the lobby
    /// track, rank set to 1, lobby music and timers restarted. It then waits for GV.gEntireLoad
    /// before revealing the screen.
    /// </summary>
    public IEnumerator reAwakeLobby()
    {
        _trackItem = trackStorage.Get(myAccount.instance.account.mInfo.currentTrack);

        carDurability(true);

        if (myAccount.instance.account.mInfo.mCarInfo.mDurability < 0)
        {
        }
        else if (myAccount.instance.account.mInfo.mCarInfo.mDurability == 0)
        {
            rightBtn.transform.Find("Btns_PitStop").gameObject.SetActive(true);
            raceCarInfo.transform.GetChild(0).GetChild(0).Find("Sprite_Pitin").gameObject.SetActive(true);
        }

        MonoSingleton<GameManager>.instance.missiongListCheck();
        changeGameSprite();

        if (GV.mRaceMode == raceMode.trainingRace)
        {
            int mIdx = checkLobbyTrackID();
            MonoSingleton<GameManager>.instance.InitTrackManager(mIdx);

            myAccount.instance.account.mInfo.raceRank = 1;

            MonoSingleton<GameManager>.instance.mTrackMgr.initTrainTrackSetting();

            FlagGreen.SetActive(false);

            leftBtn.transform.GetChild(0).gameObject.SetActive(true);
            mainBTN[12].SetActive(true);

            if (mainBTN[19].activeSelf)
            {
                mainBTN[19].SetActive(false);
            }

            // This call is cancelled and scheduled again further down, so one bonusButtonBTN call
            // stays pending 60 seconds out.
            Invoke("bonusButtonBTN", 60f);

            MonoSingleton<AccountManager>.instance._audio.StartPVPBGMSound(false);

            MonoSingleton<AccountManager>.instance._audio.setBGMSound();
            MonoSingleton<AccountManager>.instance._audio.StartLobbyBGMSound();

            lobbyBtnSetActive(true);

            Invoke("appearBossWarrior", 20f);
            // Random.Range with int arguments excludes the upper bound, so mBikeCount is 3 to 8.
            mBikeCount = UnityEngine.Random.Range(3, 9);

            GetComponent<GameUIOther>().setSnsObj(true);

            saveAccountCount();

            if (mainBTN[19].activeSelf)
            {
                mainBTN[19].SetActive(false);
            }

            if (IsInvoking("bonusButtonBTN"))
            {
                CancelInvoke("bonusButtonBTN");
            }

            Invoke("bonusButtonBTN", 60f);
        }

        // Checks GV.gEntireLoad once per frame; when it is set the reverse loader starts once and
        // yield break ends the coroutine.
        while (true)
        {
            if (GV.gEntireLoad)
            {
                StartCoroutine(PVPloadingAnimation(loadingWin.transform.GetChild(6).GetComponent<UnityEngine.Animation>(), false,
                    () =>
                    {
                        mainBTN[7].SetActive(true);

                        ChangeCameraNumber(1);

                        mainBTN[6].SetActive(true);

                        BoostTraining();
                        
                        MonoSingleton<AccountManager>.instance.SaveProgress(b1 => { });
                        
                        lbExp.text = string.Empty;
                        lbDollar.text = string.Empty;
                        lbCoin.text = string.Empty;
                        lbBadge.text = string.Empty;
                        lbEvo.text = string.Empty;

                        // Badge and evo counts come from the PVP data and are written as plain
                        // numbers.
                        lbBadge.text = string.Format("{0}", PVPmgr.instance.pvp.mBadgeCount);
                        lbEvo.text = string.Format("{0}", PVPmgr.instance.pvp.mEvoCubeCount);

                        lbExp.text = Utility.ChangeMoney(GV.bigExp.ToString());
                        lbDollar.text = Utility.ChangeMoney(GV.bigDollar.ToString());
                        // "N0" adds group separators without decimals, for example 12345 becomes
                        // "12,345" in an English culture.
                        lbCoin.text = myRes.instance.mRes.myCoin.ToString("N0");

                        CheckEventMode();

                        btnCheckNoticsExp();
                        btnCheckNoticsDollar();
                        btnCheckNoticsCoin();
                    }));

                yield break;
            }

            yield return null;
        }
    }

    public GameObject getMainWindow
    {
        get { return mainWin; }
    }
}

/*
 * Runs the PvP lobby and race screens. Lobby sub-windows open and close through one shared back
 * action held on GameManager. The lobby car, driver and chief models are built from object pools
 * or prefabs, and race stats are derived for the player's car and for the rival. For a race,
 * settingPVPCar fills _pvpCar and setStringAICarStat (through setAICar) fills _pvpACar;
 * startPVPRace then hands control to the dashboard, and OnPVPResult scores the race, moves the
 * rank id, serialises the player's run as a replay and uploads it. setEelevator must supply the
 * scene transforms, elevator animation and camera before any lobby method that uses them runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class pvpmgr : MonoBehaviour
{
    /// <summary>
    /// Dashboard controller, fetched from dashBoard the first time a race or camera method needs it
    /// and reused after that.
    /// </summary>
    private dashboardCtrl _dash;

    public int multipleBoost = 2;

    /// <summary>
    /// Which lobby sub-window is open: 10 means none, 0 to 4 select subBtn[k] and subWin[k + 1], 5
    /// selects subWin[0] and 6 selects subWin[6]. Every opener reads it to close the previous
    /// window and writes its own value.
    /// </summary>
    private int mPressCnt = 10;
    /// <summary>
    /// Set when a win raises the rank id; finishPVPRace clears it and schedules the badge pop-up.
    /// </summary>
    private bool mBadgeUp;

    /// <summary>
    /// Raised by OnScrew and read or reset through getScrewStatus.
    /// </summary>
    private bool clearScrew;

    /// <summary>
    /// Elevator animation holding the Up and Down clips; set by setEelevator and cleared by
    /// resetLobby.
    /// </summary>
    private Animation _anim;
    private Transform driverPos;
    private Transform CarPos;
    private Transform chiefPos;
    /// <summary>
    /// Lobby camera controller; each sub-window disables it while open and its back action enables
    /// it again.
    /// </summary>
    private RTSCamModifiy _rtsCam;

    /// <summary>
    /// Driver and car currently placed in the lobby. When they are replaced or reset, they go back
    /// into GameManager's crew and car pools rather than being destroyed.
    /// </summary>
    private GameObject pvpDriver;
    private GameObject pvpRaceCar;
    /// <summary>
    /// 1 when the lobby car is colourable and the colour icon may be shown, otherwise 0;
    /// colorIconHide does nothing while it is 0.
    /// </summary>
    private int mColorIndex;

    /// <summary>
    /// Lobby buttons and windows, indexed as described for mPressCnt; subBtn[5] to subBtn[7] are
    /// hidden while any sub-window is open.
    /// </summary>
    public GameObject[] subBtn;
    public GameObject[] subWin;

    public GameObject mainBtn;
    public GameObject mainWin;
    public GameObject dashBoard;
    public GameObject screwBtn;
    public GameObject judgeText;
    public GameObject screwUI;
    public GameObject pvpResultWin;
    public GameObject popWin;
    public GameObject accountInfo;
    public GameObject helpWin;
    public GameObject iconColor;
    public GameObject meInfo;
    public GameObject foeInfo;
    public GameObject cNotics;

    /// <summary>
    /// Player's and rival's race stats, rebuilt for each race by settingPVPCar and setAICar.
    /// </summary>
    private pvpcarStat _pvpCar;
    private pvpAICarStat _pvpACar;

    //setting reset car
    int playcarId = 0;
    string playstrClass = null;
    int gmyGearLv = 0;
    int gCheckRPM;
    int gMaxRPM;
    float gP_MAX, gP_MIN, gR_Early, gR_Good, gR_Late, gR_Perfect, gBsTime, gBsPower, gTireDelay, gTorque;
    int rpmAlpah;
    int gMaxGear;
    float[] gGearRatio;
    float[] gLedTime;
    float gRaceLedTime;

    public void OnPVPRefresh()
    {
        MonoSingleton<GameManager>.instance.gameUi.OnPVPRefresh();
    }

    public void OnLobbyBack()
    {
        MonoSingleton<GameManager>.instance.gameUi.OnPVPBack();
    }

    public void startPVPLobby()
    {
        // On the first lobby visit this shows the welcome pop-up. Its callback grants the badges
        // and sets bFirst, so the pop-up appears only once.
        if (PVPmgr.instance.pvp.bFirst == false)
        {
            OnFirstPopUp();
        }

        // The notice object is shown only while the rank id is 8003 or higher; finishPVPRace
        // repeats the same check after each race.
        if (PVPmgr.instance.pvp.pvpRaceId >= 8003)
        {            
            if (cNotics.activeSelf == false)
            {
                cNotics.SetActive(true);
            }
        }
        else
        {
            if (cNotics.activeSelf)
            {                
                cNotics.SetActive(false);
            }
        }

        // Calls the inventory window's ResourceGet on lobby entry, whether or not that window is
        // open.
        subWin[2].GetComponent<invenWinCtrl>().ResourceGet();
    }

    public void finishPVPLobby()
    {

    }

    public void startPVPRace()
    {
        // Hides the lobby controls and shows the dashboard for the race; finishPVPRace reverses
        // each of these steps.
        mainBtn.SetActive(false);
        mainWin.SetActive(false);

        dashBoard.SetActive(true);

        // GetComponent runs only once; later calls reuse the cached controller.
        if (_dash == null)
        {                        
            _dash = dashBoard.GetComponent<dashboardCtrl>() as dashboardCtrl;
        }
        _dash.OnInit(this);

        subBtn[5].SetActive(false);
        subBtn[6].SetActive(false);
        subBtn[7].SetActive(false);
        colorIconHide(false);

        subWin[4].GetComponent<rankWinCtrl>().OnReSet();
    }

    /// <summary>
    /// These wrappers fetch _dash on demand, so they also work before startPVPRace has run.
    /// </summary>
    public void startAnimationSpeed()
    {
        if (_dash == null)
        {
            _dash = dashBoard.GetComponent<dashboardCtrl>() as dashboardCtrl;
        }
        _dash.OnInitStart();
    }

    public void startR2AnimationSpeed()
    {
        if (_dash == null)
        {
            _dash = dashBoard.GetComponent<dashboardCtrl>() as dashboardCtrl;
        }
        _dash.OnInitR2Start();
    }

    public void startR2ReadySpeed()
    {
        if (_dash == null)
        {
            _dash = dashBoard.GetComponent<dashboardCtrl>() as dashboardCtrl;
        }
        _dash.OnR2Ready();
    }

    public float startCheckAccel()
    {
        // This does not fetch _dash, so a method that caches it, such as startPVPRace, must have
        // run first.
        return _dash.checkAccelPress();
    }

    /// <summary>
    /// Forwards one or two cameras to the dashboard; cam1 is optional and is passed on as null when
    /// absent.
    /// </summary>
    public void CameraFOVSetUp(Camera cam, Camera cam1 = null)
    {
        if (_dash == null)
        {
            _dash = dashBoard.GetComponent<dashboardCtrl>() as dashboardCtrl;
        }
        _dash.OnSetCamera(cam, cam1);
    }

    /// <summary>
    /// Restores the lobby after a race in reverse order of startPVPRace, then schedules any pending
    /// badge pop-up and updates the notice.
    /// </summary>
    public void finishPVPRace()
    {
        mainBtn.SetActive(true);
        mainWin.SetActive(true);

        dashBoard.SetActive(false);

        subBtn[5].SetActive(true);
        subBtn[6].SetActive(true);
        subBtn[7].SetActive(true);
        colorIconHide(true);

        // The flag is cleared before the delayed call, so the badge pop-up is scheduled once per
        // rank-up.
        if (mBadgeUp)
        {
            mBadgeUp = false;
            // Invoke finds OnBadgeUp by its name after 0.5 seconds, so that method's name must
            // stay as written here.
            Invoke("OnBadgeUp", 0.5f);
        }

        if (PVPmgr.instance.pvp.pvpRaceId >= 8003)
        {
            if (cNotics.activeSelf == false)
            {
                cNotics.SetActive(true);
            }
        }
        else
        {
            if (cNotics.activeSelf)
            {
                cNotics.SetActive(false);
            }
        }
    }

    public void ShowDashUI(bool b)
    {
        dashBoard.SetActive(b);
    }

    /// <summary>
    /// Runs and clears the pending close action of whatever panel is open; with no pending action
    /// it does nothing.
    /// </summary>
    void OnBackClick()
    {
        if (MonoSingleton<GameManager>.instance.OnBack != null)
        {
            MonoSingleton<GameManager>.instance.OnBack();
            MonoSingleton<GameManager>.instance.OnBack = null;
        }
    }

    /// <summary>
    /// Returns true while a lobby sub-window is open. Otherwise it runs any pending back action,
    /// such as the account panel's, and returns false.
    /// </summary>
    public bool checkOpenWindow()
    {
        if (mPressCnt != 10)
        {
            return true;
        }
        OnBackClick();
        return false;
    }

    /// <summary>
    /// Toggles the menu window. Pressing it while the menu is open closes it through the back
    /// action; from another sub-window it closes that window directly, then highlights its own
    /// button, installs its own back action and opens the menu inside the shared main window.
    /// </summary>
    public void OnMain()
    {
        if (mPressCnt == 0)
        {
            OnBackClick();
            return;
        }
        // Switching from another sub-window: that window is closed by hand and its button
        // recoloured, while its back action is simply replaced below. subBtn[5] to subBtn[7]
        // therefore stay hidden across the switch.
        if (mPressCnt != 10)
        {
            // The two race lists have no button of their own, so only their windows are closed.
            if (mPressCnt == 5 || mPressCnt == 6)
            {
                if (subWin[0].activeSelf)
                {
                    subWin[0].SetActive(false);
                }
                if (subWin[6].activeSelf)
                {
                    subWin[6].SetActive(false);
                }
            }
            else
            {
                // Example: with mPressCnt 3 (rank) this hides subWin[4] and resets subBtn[3] to
                // the default colour.
                subWin[mPressCnt + 1].SetActive(false);
                subBtn[mPressCnt].GetComponent<UISprite>().color = new Color32(17, 196, 196, 255);
            }
        }
        else
        {
            // No sub-window is open, but another panel such as the account info may hold the back
            // action; closing it first keeps only one panel open.
            OnBackClick();
        }

        mPressCnt = 0;
        subBtn[0].GetComponent<UISprite>().color = new Color32(187, 49, 49, 255);
        // Only one back action exists at a time; it is replaced here and clears itself when run.
        MonoSingleton<GameManager>.instance.OnBack = null;
        MonoSingleton<GameManager>.instance.OnBack = delegate ()
        {
            MonoSingleton<GameManager>.instance.OnBack = null;
            subBtn[0].GetComponent<UISprite>().color = new Color32(17, 196, 196, 255);
            mPressCnt = 10;
            subWin[1].SetActive(false);
            MonoSingleton<GameManager>.instance.gameUi.getMainWindow.SetActive(false);
            subBtn[5].SetActive(true);
            subBtn[6].SetActive(true);
            subBtn[7].SetActive(true);
            _rtsCam.enabled = true;
            colorIconHide(true);
        };

        // The menu is shown inside the shared main window, which its back action hides again.
        MonoSingleton<GameManager>.instance.gameUi.getMainWindow.SetActive(true);
        subWin[1].SetActive(true);
        subWin[1].GetComponent<MenuCtrl>().PrestigeRefresh();
        subBtn[5].SetActive(false);
        subBtn[6].SetActive(false);
        subBtn[7].SetActive(false);
        _rtsCam.enabled = false;
        colorIconHide(false);
    }

    /// <summary>
    /// Same toggle-and-switch pattern as OnMain, for state 1 and subWin[2], without the shared main
    /// window.
    /// </summary>
    public void OnMyCar()
    {
        if (mPressCnt == 1)
        {
            OnBackClick();
            return;
        }
        if (mPressCnt != 10)
        {
            if (mPressCnt == 5 || mPressCnt == 6)
            {
                if (subWin[0].activeSelf)
                {
                    subWin[0].SetActive(false);
                }
                if (subWin[6].activeSelf)
                {
                    subWin[6].SetActive(false);
                }
            }
            else
            {
                subWin[mPressCnt + 1].SetActive(false);
                subBtn[mPressCnt].GetComponent<UISprite>().color = new Color32(17, 196, 196, 255);
            }
        }
        else
        {
            OnBackClick();
        }

        mPressCnt = 1;
        subBtn[1].GetComponent<UISprite>().color = new Color32(187, 49, 49, 255);
        MonoSingleton<GameManager>.instance.OnBack = null;
        MonoSingleton<GameManager>.instance.OnBack = delegate ()
        {
            MonoSingleton<GameManager>.instance.OnBack = null;
            subBtn[1].GetComponent<UISprite>().color = new Color32(17, 196, 196, 255);
            mPressCnt = 10;
            subWin[2].SetActive(false);
            subBtn[5].SetActive(true);
            subBtn[6].SetActive(true);
            subBtn[7].SetActive(true);
            _rtsCam.enabled = true;
            colorIconHide(true);
        };

        // OnInit runs before activation, so the window is already filled when it appears.
        subWin[2].GetComponent<invenWinCtrl>().OnInit();
        subWin[2].SetActive(true);
        subBtn[5].SetActive(false);
        subBtn[6].SetActive(false);
        subBtn[7].SetActive(false);
        _rtsCam.enabled = false;
        colorIconHide(false);
    }

    /// <summary>
    /// Upgrade window, state 2 and subWin[3]. With no owned PvP cars it shows the empty-car pop-up
    /// and leaves mPressCnt and the back action untouched.
    /// </summary>
    public void OnCarUp()
    {
        if (PVPmgr.instance.pvp.mListPVP.Count == 0)
        {
            OnEmptyCar(delegate (bool b) { });
            return;
        }

        if (mPressCnt == 2)
        {
            OnBackClick();
            return;
        }
        if (mPressCnt != 10)
        {            
            if (mPressCnt == 5 || mPressCnt == 6)
            {
                if (subWin[0].activeSelf)
                {
                    subWin[0].SetActive(false);
                }
                if (subWin[6].activeSelf)
                {
                    subWin[6].SetActive(false);
                }
            }
            else
            {
                subWin[mPressCnt + 1].SetActive(false);
                subBtn[mPressCnt].GetComponent<UISprite>().color = new Color32(17, 196, 196, 255);
            }
        }
        else
        {
            OnBackClick();
        }
        mPressCnt = 2;
        subBtn[2].GetComponent<UISprite>().color = new Color32(187, 49, 49, 255);

        MonoSingleton<GameManager>.instance.OnBack = null;
        MonoSingleton<GameManager>.instance.OnBack = delegate ()
        {
            MonoSingleton<GameManager>.instance.OnBack = null;
            subWin[3].SetActive(false);
            subBtn[2].GetComponent<UISprite>().color = new Color32(17, 196, 196, 255);
            mPressCnt = 10;
            subBtn[5].SetActive(true);
            subBtn[6].SetActive(true);
            subBtn[7].SetActive(true);
            _rtsCam.enabled = true;
            colorIconHide(true);
        };

        subWin[3].GetComponent<upgradeWinCtrl>().OnInit();
        subWin[3].SetActive(true);
        subBtn[5].SetActive(false);
        subBtn[6].SetActive(false);
        subBtn[7].SetActive(false);
        _rtsCam.enabled = false;
        colorIconHide(false);
    }

    /// <summary>
    /// Rank window, state 3 and subWin[4], following the same pattern as OnMyCar.
    /// </summary>
    public void OnRank()
    {
        if (mPressCnt == 3)
        {
            OnBackClick();
            return;
        }
        if (mPressCnt != 10)
        {            
            if (mPressCnt == 5 || mPressCnt == 6)
            {
                if (subWin[0].activeSelf)
                {
                    subWin[0].SetActive(false);
                }
                if (subWin[6].activeSelf)
                {
                    subWin[6].SetActive(false);
                }
            }
            else
            {
                subWin[mPressCnt + 1].SetActive(false);
                subBtn[mPressCnt].GetComponent<UISprite>().color = new Color32(17, 196, 196, 255);
            }
        }
        else
        {
            OnBackClick();
        }
        mPressCnt = 3;
        subBtn[3].GetComponent<UISprite>().color = new Color32(187, 49, 49, 255);

        MonoSingleton<GameManager>.instance.OnBack = null;
        MonoSingleton<GameManager>.instance.OnBack = delegate ()
        {
            MonoSingleton<GameManager>.instance.OnBack = null;
            subBtn[3].GetComponent<UISprite>().color = new Color32(17, 196, 196, 255);
            subWin[4].SetActive(false);
            mPressCnt = 10;
            subBtn[5].SetActive(true);
            subBtn[6].SetActive(true);
            subBtn[7].SetActive(true);
            _rtsCam.enabled = true;
            colorIconHide(true);
        };

        subWin[4].GetComponent<rankWinCtrl>().OnInit();
        subWin[4].SetActive(true);
        subBtn[5].SetActive(false);
        subBtn[6].SetActive(false);
        subBtn[7].SetActive(false);
        _rtsCam.enabled = false;
        colorIconHide(false);
    }

    /// <summary>
    /// Shop window, state 4 and subWin[5], shown inside the shared main window like the menu.
    /// </summary>
    public void OnShop()
    {
        if (mPressCnt == 4)
        {
            OnBackClick();
            return;
        }
        if (mPressCnt != 10)
        {
            // Coming from a race list, both race windows are switched off without checking which
            // one is active.
            if (mPressCnt == 5 || mPressCnt == 6)
            {
                subWin[0].SetActive(false);
                subWin[6].SetActive(false);
            }            
            else
            {
                subWin[mPressCnt + 1].SetActive(false);
                subBtn[mPressCnt].GetComponent<UISprite>().color = new Color32(17, 196, 196, 255);
            }
        }
        else
        {
            OnBackClick();
        }
        mPressCnt = 4;
        subBtn[4].GetComponent<UISprite>().color = new Color32(187, 49, 49, 255);
        MonoSingleton<GameManager>.instance.OnBack = null;
        MonoSingleton<GameManager>.instance.OnBack = delegate ()
        {
            subBtn[4].GetComponent<UISprite>().color = new Color32(17, 196, 196, 255);
            subWin[5].SetActive(false);
            MonoSingleton<GameManager>.instance.OnBack = null;
            mPressCnt = 10;
            MonoSingleton<GameManager>.instance.gameUi.getMainWindow.SetActive(false);
            subBtn[5].SetActive(true);
            subBtn[6].SetActive(true);
            subBtn[7].SetActive(true);
            _rtsCam.enabled = true;
            colorIconHide(true);
        };

        MonoSingleton<GameManager>.instance.gameUi.getMainWindow.SetActive(true);
        subWin[5].SetActive(true);
        subBtn[5].SetActive(false);
        subBtn[6].SetActive(false);
        subBtn[7].SetActive(false);
        _rtsCam.enabled = false;
        colorIconHide(false);
    }

    /// <summary>
    /// Drag race list, state 5 and subWin[0]. It has no highlighted button, so its back action only
    /// closes the window and restores the lobby controls.
    /// </summary>
    public void OnRace()
    {
        if (mPressCnt == 5)
        {
            OnBackClick();
            return;
        }
        if (mPressCnt != 10)
        {
            // From the city list only subWin[6] needs closing; it has no button colour to reset.
            if (mPressCnt == 6)
            {
                subWin[6].SetActive(false);
            }            
            else
            {
                subWin[mPressCnt + 1].SetActive(false);
                subBtn[mPressCnt].GetComponent<UISprite>().color = new Color32(17, 196, 196, 255);
            }
        }
        else
        {
            OnBackClick();
        }
        mPressCnt = 5;
        MonoSingleton<GameManager>.instance.OnBack = null;
        MonoSingleton<GameManager>.instance.OnBack = delegate ()
        {
            MonoSingleton<GameManager>.instance.OnBack = null;
            subWin[0].SetActive(false);
            mPressCnt = 10;
            subBtn[5].SetActive(true);
            subBtn[6].SetActive(true);
            subBtn[7].SetActive(true);
            _rtsCam.enabled = true;
            colorIconHide(true);
        };

        subWin[0].GetComponent<mRaceWinCtrl>().OnInit();
        subWin[0].SetActive(true);
        // Keeps the two race lists mutually exclusive whatever path led here.
        if (subWin[6].activeSelf)
        {
            subWin[6].SetActive(false);
        }
        subBtn[5].SetActive(false);
        subBtn[6].SetActive(false);
        subBtn[7].SetActive(false);
        _rtsCam.enabled = false;
        colorIconHide(false);
    }

    /// <summary>
    /// City race list, state 6 and subWin[6], the mirror image of OnRace.
    /// </summary>
    public void OnRaceCity()
    {
        if (mPressCnt == 6)
        {
            OnBackClick();
            return;
        }
        if (mPressCnt != 10)
        {
            if (mPressCnt == 5)
            {
                subWin[0].SetActive(false);
            }
            else
            {
                subWin[mPressCnt + 1].SetActive(false);
                subBtn[mPressCnt].GetComponent<UISprite>().color = new Color32(17, 196, 196, 255);
            }
        }
        else
        {
            OnBackClick();
        }
        mPressCnt = 6;
        MonoSingleton<GameManager>.instance.OnBack = null;
        MonoSingleton<GameManager>.instance.OnBack = delegate ()
        {
            MonoSingleton<GameManager>.instance.OnBack = null;
            subWin[6].SetActive(false);
            mPressCnt = 10;
            subBtn[5].SetActive(true);
            subBtn[6].SetActive(true);
            subBtn[7].SetActive(true);
            _rtsCam.enabled = true;
            colorIconHide(true);
        };

        subWin[6].GetComponent<mRaceCityWinCtrl>().OnInit();
        subWin[6].SetActive(true);
        if (subWin[0].activeSelf)
        {
            subWin[0].SetActive(false);
        }
        subBtn[5].SetActive(false);
        subBtn[6].SetActive(false);
        subBtn[7].SetActive(false);
        _rtsCam.enabled = false;
        colorIconHide(false);
    }

    /// <summary>
    /// Closes any open panel through its back action, then asks the game UI to return to the
    /// training track.
    /// </summary>
    public void OnMainBack()
    {
        if (MonoSingleton<GameManager>.instance.OnBack != null)
        {
            MonoSingleton<GameManager>.instance.OnBack();
            MonoSingleton<GameManager>.instance.OnBack = null;
        }

        MonoSingleton<GameManager>.instance.gameUi.InitReturntTrainingTrack();
    }

    /// <summary>
    /// Public form of OnBackClick; onPresitge simply forwards here.
    /// </summary>
    public void OnBack()
    {
        if (MonoSingleton<GameManager>.instance.OnBack != null)
        {
            MonoSingleton<GameManager>.instance.OnBack();
            MonoSingleton<GameManager>.instance.OnBack = null;
        }        
    }

    public void onPresitge()
    {
        OnBack();
    }

    /// <summary>
    /// Opens the account panel once and ignores the call if it is already shown. Any open
    /// sub-window is closed first; the back action is then set to play the close animation and
    /// re-enable the camera.
    /// </summary>
    public void OnAccountInfo()
    {
        if (accountInfo.activeSelf)
        {
            return;
        }

        OnBackClick();
        if (!accountInfo.activeSelf)
        {
            accountInfo.SetActive(true);
        }

        // The delegate does not clear OnBack itself, because OnBackClick and OnBack null it after
        // running it.
        MonoSingleton<GameManager>.instance.OnBack = delegate ()
        {            
            StartCoroutine("TrainAni", false);
            _rtsCam.enabled = true;
        };
        StartCoroutine("TrainAni", true);
        _rtsCam.enabled = false;
    }

    /// <summary>
    /// Plays RankInfoWindow forward to open the panel, or backward to close it. The close path
    /// starts at the clip length with speed -1, waits that length and only then deactivates the
    /// panel, so the reversed clip is visible.
    /// </summary>
    IEnumerator TrainAni(bool b)
    {
        Animation anim = accountInfo.GetComponent<Animation>();
        // Example: with a 0.4 s clip, closing starts at time 0.4, plays back to 0, and hides the
        // panel after 0.4 s.
        float delay = anim["RankInfoWindow"].length;

        if (b)
        {
            accountInfo.SetActive(true);
            anim["RankInfoWindow"].speed = 1f;
            anim["RankInfoWindow"].time = 0;
            anim.Play("RankInfoWindow");

            yield return new WaitForSeconds(0.1f);

        }
        else
        {            
            anim["RankInfoWindow"].speed = -1f;
            anim["RankInfoWindow"].time = delay;
            anim.Play("RankInfoWindow");

            yield return new WaitForSeconds(delay);
            accountInfo.SetActive(false);
        }
    }

    /// <summary>
    /// Enables or disables the lobby camera from outside; setEelevator must have supplied it.
    /// </summary>
    public void setRtsCam(bool b)
    {
        _rtsCam.enabled = b;
    }

    public void OnChangeColor()
    {
        iconColor.GetComponent<goldcarColorCtrl>().OnColor_Open();
    }

    /// <summary>
    /// Plays Car_Color_Open from its start when b is true, otherwise Car_Color_Close from its
    /// start; each path then waits 0.1 s.
    /// </summary>
    IEnumerator ColorAni(bool b)
    {
        Animation anim = iconColor.GetComponent<Animation>();
        float delay = anim["Car_Color_Open"].length;
        if (b)
        {
            anim["Car_Color_Open"].speed = 1f;
            anim["Car_Color_Open"].time = 0;
            anim.Play("Car_Color_Open");

            yield return new WaitForSeconds(0.1f);

        }
        else
        {
            anim["Car_Color_Close"].speed = 1f;
            anim["Car_Color_Close"].time = 0;
            anim.Play("Car_Color_Close");

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// The pop-up methods below share popWin: each activates it and calls one method on the panel
    /// controller that handles that case.
    /// </summary>
    public void OnGaCha(int index, int carIndex, Action<bool> callback)
    {
        popWin.SetActive(true);
        popWin.GetComponent<pvpPopCtrl>().GaChaPVPResult(index, carIndex, callback);
    }

    /// <summary>
    /// Evolution and compose results use child panels 0 and 3 of popWin, and are configured before
    /// popWin is activated.
    /// </summary>
    public void OnEvo(int partindex,int carIndex, Action<bool> callback)
    {
        popWin.transform.GetChild(0).GetComponent<evoPopCtrl>().EvoResult(partindex, carIndex, callback);
        popWin.SetActive(true);
    }

    public void OnCompose(int targetindex, List<int> selectindex, Action<bool> callback)
    {
        popWin.transform.GetChild(3).GetComponent<composePopCtrl>().composeResult(targetindex, selectindex, callback);
        popWin.SetActive(true);
    }

    /// <summary>
    /// EvoResult takes 0 for success and 1 for failure.
    /// </summary>
    public void EvoSuccess(Action<bool> callback)
    {
        popWin.SetActive(true);
        popWin.GetComponent<pvpPopCtrl>().EvoResult(0, callback);
    }

    public void EvoFail(Action<bool> callback)
    {
        popWin.SetActive(true);
        popWin.GetComponent<pvpPopCtrl>().EvoResult(1, callback);
    }

    public void OnEmptyCar(Action<bool> callback)
    {
        popWin.SetActive(true);
        popWin.GetComponent<pvpPopCtrl>().OnEmptyCar(callback);
    }

    public void OnChangeflag(Action<bool> callback)
    {
        popWin.SetActive(true);
        popWin.GetComponent<pvpPopCtrl>().OnChangeflag(callback);
    }

    public void OnChangeNick(Action<bool> callback)
    {
        popWin.SetActive(true);
        popWin.GetComponent<pvpPopCtrl>().OnChangeNick(callback);
    }

    public void OnHelp()
    {
        popWin.SetActive(true);
        popWin.GetComponent<pvpPopCtrl>().OnHelpWin(delegate (bool b) { });
    }

    /// <summary>
    /// Reached by name through Invoke from finishPVPRace.
    /// </summary>
    void OnBadgeUp()
    {
        popWin.SetActive(true);
        popWin.GetComponent<pvpPopCtrl>().OnUpBadge(delegate (bool b){ });
    }

    /// <summary>
    /// The callback adds 100 badges and sets bFirst, which stops startPVPLobby from showing this
    /// pop-up again.
    /// </summary>
    void OnFirstPopUp()
    {
        popWin.SetActive(true);
        popWin.GetComponent<pvpPopCtrl>().OnFirstUp(delegate (bool b) {
            MonoSingleton<GameManager>.instance.gameUi.plusBagdeCount(100);
            PVPmgr.instance.pvp.bFirst = true;
        });
    }

    public void OnInvenCarFull(Action<bool> callback)
    {
        popWin.SetActive(true);
        popWin.GetComponent<pvpPopCtrl>().OnCarFull(delegate (bool b) { });
    }

    public void OnInvenPlusPop(Action<bool> callback, int coin)
    {
        popWin.SetActive(true);
        popWin.GetComponent<pvpPopCtrl>().OnInvenPlus(callback, coin);
    }

    /// <summary>
    /// Ends a race by hiding the dashboard and both player cards, then starts ExitReadyResult by
    /// its string name.
    /// </summary>
    public void OnPVPResult()
    {
        dashBoard.SetActive(false);
        finishUserInfo();        
        StartCoroutine("ExitReadyResult");
    }

    /// <summary>
    /// Scores the finished race and plays the result sequence. If the played race id equals the
    /// player's rank race, the rank can move and the replay is uploaded. Any other id sets bRace,
    /// which still updates the score but skips the upload.
    /// </summary>
    IEnumerator ExitReadyResult()
    {
        int raceid = 0;
        bool bRace = false;

        if (GV.gPlayRaceId == PVPmgr.instance.pvp.pvpRaceId)
        {
            raceid = PVPmgr.instance.pvp.pvpRaceId;
        }
        else
        {
            raceid = GV.gPlayRaceId;
            bRace = true;
        }

        // Table row of the played race. It supplies the points added on a win and, when bRace is
        // set, the threshold for the promotion check.
        pvpraceStatus.Item mItem = pvpraceStatus.Get(raceid);
        MonoSingleton<GameManager>.instance.competitionRace();
        pvpResultWin.GetComponent<pvpResultCtrl>().OnResult(mItem, MonoSingleton<GameManager>.instance.pvpRank);


        // A win adds this race's win and defeat points for the current mode, caps the score at the
        // Rank_Point of row 8017, and promotes by one id when the score reaches the row's
        // Rank_Point.
        if (MonoSingleton<GameManager>.instance.pvpRank == 1)
        {
            MonoSingleton<AccountManager>.instance._audio.playRaceWin();

            if (GV.mRaceType == raceType.PVPCity)
            {
                PVPmgr.instance.pvp.pvpRaceScore += (mItem.WinPoint_City + mItem.DefeatPoint_City);
            }
            else if (GV.mRaceType == raceType.PVPDrag)
            {
                PVPmgr.instance.pvp.pvpRaceScore += (mItem.WinPoint_Drag + mItem.DefeatPoint_Drag);
            }

            int maxScore = pvpraceStatus.Get(8017).Rank_Point;

            if (GV.gPlayRaceId == PVPmgr.instance.pvp.pvpRaceId)
            {
                mItem = pvpraceStatus.Get(PVPmgr.instance.pvp.pvpRaceId);
            }

            // Example: a score of 95 plus 10 + 5 points gives 110; under a cap of 500 it stays
            // 110, and if the rank row needs 100, the id rises by one.
            if (PVPmgr.instance.pvp.pvpRaceScore > maxScore)
            {
                PVPmgr.instance.pvp.pvpRaceScore = maxScore;
            }

            if (PVPmgr.instance.pvp.pvpRaceScore >= mItem.Rank_Point)
            {
                PVPmgr.instance.pvp.pvpRaceId++;

                // 8017 is the highest id. At the top the id is held there and mBadgeUp is not set,
                // so no badge pop-up follows.
                if (PVPmgr.instance.pvp.pvpRaceId > 8017)
                {
                    PVPmgr.instance.pvp.pvpRaceId = 8017;
                }
                else
                {
                    mBadgeUp = true;
                }
            }
            else
            {
                mBadgeUp = false;
            }
        }
        else
        {
            MonoSingleton<AccountManager>.instance._audio.playRaceLose();

            // On a loss the score is clamped to at least 0 before the demotion check.
            if (PVPmgr.instance.pvp.pvpRaceScore < 0)
            {
                PVPmgr.instance.pvp.pvpRaceScore = 0;
            }

            // Demotion applies only to the player's own rank race. If the score falls below the
            // Rank_Point of the previous id, the rank drops by one: for example, id 8005 with
            // score 40 and a previous threshold of 50 becomes 8004. Id 8000 is never lowered.
            if (GV.gPlayRaceId == PVPmgr.instance.pvp.pvpRaceId)
            {
                int prevRaceId = PVPmgr.instance.pvp.pvpRaceId;
                if (prevRaceId == 8000)
                {
                    //8000이면 Peanut 임으로 감소 없음
                }
                else
                {
                    int prevScore = pvpraceStatus.Get(prevRaceId - 1).Rank_Point;

                    if (PVPmgr.instance.pvp.pvpRaceScore < prevScore)
                    {
                        PVPmgr.instance.pvp.pvpRaceId--;
                    }
                }
            }
        }

        // Marks the race finished and stops race audio before the result window appears.
        GV.mPVPState = PVPRACESTATE.FINISH;
        MonoSingleton<GameManager>.instance.raceSoundStop();
        pvpResultWin.SetActive(true);
        pvpResultWin.GetComponent<pvpResultCtrl>().writeRaceTime();
        Animation Anim = pvpResultWin.GetComponent<Animation>();
        float delay = Anim["PvP_Result"].length;
        Anim.Play("PvP_Result");
        // Waits the full length of the opening result clip before the win or defeat clip replaces
        // it.
        yield return new WaitForSeconds(delay);

        if (MonoSingleton<GameManager>.instance.pvpRank == 1)
        {
            Anim.Play("PvP_Result_Win");
            pvpResultWin.GetComponent<pvpResultCtrl>().startSecondAnim();
        }
        else
        {
            Anim.Play("PvP_Result_Defeat");
            pvpResultWin.GetComponent<pvpResultCtrl>().startSecondAnim();
        }

        if (bRace)
        {

        }
        else
        {            
            // Ids are sent counted from 1: 8000 becomes "1" and 8017 becomes "18".
            string strRace = PVPmgr.instance.pvp.pvpRaceId - 7999 + "";
            string Data = pvpRaceReplayData();
            string tData = pvpRaceTitleData();
            

            // The first argument tags the mode, "c" for city and "d" for every other mode; the
            // score sent already includes any rank change made above.
            if (GV.mRaceType == raceType.PVPCity)
            {
                MonoSingleton<AccountManager>.instance.ResultRaceData("c", strRace, tData, PVPmgr.instance.pvp.pvpRaceScore+"", Data, delegate (bool b) { });
            }
            else
            {
                MonoSingleton<AccountManager>.instance.ResultRaceData("d", strRace, tData, PVPmgr.instance.pvp.pvpRaceScore+"", Data, delegate (bool b) { });
            }
        }

        yield return null;
    }

    /// <summary>
    /// Waits until more than delayTime real seconds have passed. It uses realtimeSinceStartup, so
    /// Time.timeScale does not stretch the wait.
    /// </summary>
    IEnumerator scenloadDelayCount(float delayTime)
    {
        float cTime = Time.realtimeSinceStartup;

        while (true)
        {
            if ((Time.realtimeSinceStartup - cTime) > delayTime)
            {
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Returns to the lobby through the game UI and hides the result window.
    /// </summary>
    public void OnResultOk()
    {
        MonoSingleton<GameManager>.instance.gameUi.OnPVPResultOk();
        pvpResultWin.SetActive(false);
    }

    /// <summary>
    /// Forces an exit from a PvP race when no result is on screen. It does nothing while the result
    /// window is open or in a normal race; otherwise it marks the race finished, exits through the
    /// game UI and hides the event label.
    /// </summary>
    public void checkPVPResult()
    {
        if (pvpResultWin.activeSelf)
        {
            return;
        }

        if (GV.mRaceType == raceType.Normal)
        {
            return;
        }

        if (GV.mPVPState != PVPRACESTATE.FINISH)
        {
            GV.mPVPState = PVPRACESTATE.FINISH;
        }

        MonoSingleton<GameManager>.instance.gameUi.ExitPVPRace();
        MonoSingleton<GameManager>.instance.gameUi.evtLabel.transform.gameObject.SetActive(false);
    }


    /// <summary>
    /// Serialises the player's car, crew, sponsor, per-gear shift times, pit and boost timings,
    /// total race time and profile into a JSON string. setStringAICarStat reads the same field
    /// names back when this run is served as someone's rival.
    /// </summary>
    string pvpRaceReplayData()
    {
        JSONObject objData = new JSONObject(JSONObject.Type.OBJECT);

        PVPCarInfo pCarInfo = MonoSingleton<GameManager>.instance.getCurrentCarInfo(DataFromType.MYSELF);
        objData.AddField("carID", pCarInfo.carID);
        objData.AddField("strClass", pCarInfo.strClass);
        objData.AddField("carClass", pCarInfo.carClass);
        objData.AddField("bodyLv", pCarInfo.bodyLv);
        objData.AddField("engineLv", pCarInfo.engineLv);
        objData.AddField("tireLv", pCarInfo.tireLv);
        objData.AddField("intakeLv", pCarInfo.intakeLv);
        objData.AddField("bsPowerLv", pCarInfo.bsPowerLv);
        objData.AddField("bsTimeLv", pCarInfo.bsTimeLv);
        objData.AddField("gearBoxLv", pCarInfo.gearBoxLv);
        objData.AddField("colorIndex", pCarInfo.colorIndex);
        objData.AddField("classAdd", pCarInfo.classAdd);
        objData.AddField("classMinus", pCarInfo.classMinus);
        objData.AddField("pCrewId", myAccount.instance.account.mInfo.currentCrewId);
        objData.AddField("pSponId", MonoSingleton<GameManager>.instance.gameUi.checkSponID());

        JSONObject ArrayTemp = new JSONObject(JSONObject.Type.ARRAY);
        JSONObject objTemp = null;

        if (GV.mRaceType == raceType.PVPCity)
        {
            // Only the first seven gear times of each round are written, each wrapped in its own
            // object, such as [{"R1_Gear":"3.2"},...]; the values are stored as strings.
            for (int i = 0; i < 7; i++)
            {
                objTemp = new JSONObject(JSONObject.Type.OBJECT);
                objTemp.AddField("R1_Gear", _pvpCar.R1_gearTime[i] + "");
                ArrayTemp.Add(objTemp);
            }
            objData.AddField("R1_GearTime", ArrayTemp);

            ArrayTemp = new JSONObject(JSONObject.Type.ARRAY);

            for (int i = 0; i < 7; i++)
            {
                objTemp = new JSONObject(JSONObject.Type.OBJECT);
                objTemp.AddField("R2_Gear", _pvpCar.R2_gearTime[i] + "");
                ArrayTemp.Add(objTemp);
            }
            objData.AddField("R2_GearTime", ArrayTemp);
        }
        else
        {
            for (int i = 0; i < 7; i++)
            {
                objTemp = new JSONObject(JSONObject.Type.OBJECT);
                objTemp.AddField("R1_Gear", _pvpCar.R1_gearTime[i] + "");
                ArrayTemp.Add(objTemp);
            }
            objData.AddField("R1_GearTime", ArrayTemp);

            ArrayTemp = new JSONObject(JSONObject.Type.ARRAY);

            for (int i = 0; i < 7; i++)
            {
                objTemp = new JSONObject(JSONObject.Type.OBJECT);
                objTemp.AddField("R2_Gear", _pvpCar.R2_gearTime[i] + "");
                ArrayTemp.Add(objTemp);
            }
            objData.AddField("R2_GearTime", ArrayTemp);
        }

        // pitTotalTime and BoostEvtTime come from setPitTimeRecord and setBoostTime during the
        // race.
        objData.AddField("pitTotalTime", _pvpCar.pitTotalTime);
        objData.AddField("BoostEvtTime", _pvpCar.BoostEvtTime);
        objData.AddField("TotalRaceTime", MonoSingleton<GameManager>.instance.pvpMCar);

        objData.AddField("userFlag", PVPmgr.instance.pvp.userFlag);
        objData.AddField("userNick", PVPmgr.instance.pvp.userNick);
        objData.AddField("pvpRaceId", PVPmgr.instance.pvp.pvpRaceId);
        
        string imageName = PVPmgr.instance.pvp.userImageName;
        // An empty image name is written as the literal text "null", which the reader treats like
        // a missing image.
        if(string.IsNullOrEmpty(imageName))
        {
            objData.AddField("userImageName", "null");
            return objData.Print();
        }
        else
        {
            objData.AddField("userImageName", PVPmgr.instance.pvp.userImageName);
            return objData.Print();
        }
    }

    public void setStringAICarStat(bool b, string Data, Action<bool> callback = null)
    {
         //Data에 rival_replay_data = {...} 형태로 JSON 데이터 저장 되있음
         //이를 가져와서 pvpAICarStat 으로 만들어주면 된다.

        if (Application.isEditor)
        {
            // Editor runs always use a random AI and report success, whatever b and Data hold.
            setAICar(null);
            if (callback != null)
                callback(true);
            callback = null;
            return;
        }

        // A failed request reports false and leaves _pvpACar as it was.
        if (!b)
        {
            if (callback != null)
                callback(false);
            return;
        }


        // Data holds the whole reply; the replay object is taken from it as text and parsed a
        // second time below.
        SimpleJSON.JSONNode racers = SimpleJSON.JSON.Parse(Data);
        
        //"rival_key":"xxxx","rival_replay_data"={}
        string replayData = racers["rival_replay_data"].ToString();

        // Fewer than 10 characters is taken as an empty replay; the callback gets false and no
        // rival is built.
        if(replayData.Length < 10)
        {
            if (callback != null)
                callback(false);
            return;
        }

        SimpleJSON.JSONNode objData = SimpleJSON.JSON.Parse(replayData);

        pvpAICarStat _ai = new pvpAICarStat();

        _ai.pitTotalTime = objData["pitTotalTime"].AsFloat;
        _ai.BoostEvtTime = objData["BoostEvtTime"].AsFloat;

        PVPCarInfo carInfo = new PVPCarInfo();
        // The car fields mirror those written by pvpRaceReplayData; setAICar recomputes the
        // rival's stats from them instead of reading stats from the replay.
        carInfo.carID = objData["carID"].AsInt;
        carInfo.strClass = (string)objData["strClass"];
        carInfo.carClass = objData["carClass"].AsInt;
        carInfo.bodyLv = objData["bodyLv"].AsInt;
        carInfo.gearBoxLv = objData["gearBoxLv"].AsInt;
        carInfo.engineLv = objData["engineLv"].AsInt;
        carInfo.intakeLv = objData["intakeLv"].AsInt;
        carInfo.tireLv = objData["tireLv"].AsInt;
        carInfo.bsTimeLv = objData["bsTimeLv"].AsInt;
        carInfo.bsPowerLv = objData["bsPowerLv"].AsInt;
        carInfo.colorIndex = objData["colorIndex"].AsInt;
        carInfo.classAdd = objData["classAdd"].AsFloat;
        carInfo.classMinus = objData["classMinus"].AsFloat;

        _ai.pCarInfo = carInfo;

        // Only seven gear times per round are read, matching what the writer stores.
        _ai.R1_gearTime = new float[7];
        for (int i = 0; i < 7; i++)
        {
            _ai.R1_gearTime[i] = objData["R1_GearTime"][i]["R1_Gear"].AsFloat;
        }

        _ai.R2_gearTime = new float[7];
        for (int i = 0; i < 7; i++)
        {
            _ai.R2_gearTime[i] = objData["R2_GearTime"][i]["R2_Gear"].AsFloat;
        }

        _ai.pCrewId = objData["pCrewId"].AsInt;
        _ai.pSponId = objData["pSponId"].AsInt;
        _ai.userFlag = (string)objData["userFlag"];
        _ai.userNick = (string)objData["userNick"];
        _ai.imgaeUrl = (string)objData["userImageName"];
        // A flag shorter than two letters is replaced by "us" and a nickname from one of eight
        // localisation keys, 18475 to 18482, because Random.Range excludes its upper int bound.
        if (string.IsNullOrEmpty(_ai.userFlag) || _ai.userFlag.Length < 2)
        {
            _ai.userFlag = "us";
            int d = UnityEngine.Random.Range(18475 , 18483);
            _ai.userNick = Localization.Get(d+"");
        }

        //데이터가 null 일수 있으니.
        bool imageNullflag = false;
        // An unusable image name ("null", empty or under six characters) selects built-in profile
        // 8, and the callback then runs right after setAICar.
        if(string.Equals(_ai.imgaeUrl, "null") || 
            string.IsNullOrEmpty(_ai.imgaeUrl) ||
            _ai.imgaeUrl.Length < 6)
        {
            _ai.userImageIndex = 8;
            _ai.userImage = MonoSingleton<GameManager>.instance.aiProfile[8];
            imageNullflag = true;
        }
        else
        {
            // No network connection
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // Offline: index -1 makes startUserInfo use userImage, which is set here to
                // profile 8.
                _ai.userImageIndex = -1;
                _ai.userImage = MonoSingleton<GameManager>.instance.aiProfile[8];
            }
            else
            {
                // Online: the image is downloaded, and the callback fires from the download's
                // completion with true, using the fallback profile on failure.
                _ai.userImageIndex = -1;
                MonoSingleton<AccountManager>.instance.getUserImage(_ai.imgaeUrl, delegate (bool b1, UnityEngine.Texture2D mTex)
                {
                    if (b1)
                    {
                        // _ai is the same object setAICar stores in _pvpACar, so a texture
                        // arriving later still reaches the rival.
                        _ai.userImage = mTex;
                        if (callback != null)
                            callback(true);
                    }
                    else
                    {
                        _ai.userImage = MonoSingleton<GameManager>.instance.aiProfile[8];
                        if (callback != null)
                            callback(true);
                    }
                });
            }
        }        

        setAICar(_ai);

        // With no image to download, nothing else would call the callback, so it runs here once
        // the rival is set.
        if (imageNullflag)
        {
            if (callback != null)
                callback(true);
        }
    }

    /// <summary>
    /// Short summary of the player for the upload: car id and class, flag, nickname, rank id and
    /// score.
    /// </summary>
    string pvpRaceTitleData()
    {
        JSONObject _jsData = new JSONObject(JSONObject.Type.OBJECT);

        PVPCarInfo pCarInfo = MonoSingleton<GameManager>.instance.getCurrentCarInfo(DataFromType.MYSELF);
        _jsData.AddField("carID", pCarInfo.carID);
        _jsData.AddField("strClass", pCarInfo.strClass);
        _jsData.AddField("carClass", pCarInfo.carClass);

        _jsData.AddField("userFlag", PVPmgr.instance.pvp.userFlag);
        _jsData.AddField("userNick", PVPmgr.instance.pvp.userNick);
        _jsData.AddField("pvpRaceId", PVPmgr.instance.pvp.pvpRaceId);
        _jsData.AddField("pvpRaceScore", PVPmgr.instance.pvp.pvpRaceScore);

        return _jsData.Print();
    }
    
    /// <summary>
    /// Showing resets the screw control with this manager before both parts appear; hiding skips
    /// the reset.
    /// </summary>
    public void ShowScrewUI(bool b)
    {
        if (b)
        {
            screwUI.GetComponent<screwCtrl>().ScrewReset(this);
        }

        screwBtn.SetActive(b);
        screwUI.SetActive(b);
    }

    /// <summary>
    /// Hides both screw parts whatever b is.
    /// </summary>
    public void HiddenScrewUI(bool b)
    {
        screwBtn.SetActive(false);
        screwUI.SetActive(false);
    }

    public bool getScrewStatus
    {
        get { return clearScrew; }
        set { clearScrew = value; }        
    }

    /// <summary>
    /// Marks the screw step cleared for getScrewStatus.
    /// </summary>
    void OnScrew()
    {
        clearScrew = true;
    }

    /// <summary>
    /// Receives the lobby scene objects. It must run before the elevator, lobby car, crew and
    /// sub-window methods, which use these references without checks, and again after resetLobby
    /// clears them.
    /// </summary>
    public void setEelevator(Animation ani, Transform dr, Transform carpos, RTSCamModifiy mEnable, Transform chief)
    {
        driverPos = dr;
        CarPos = carpos;
        _anim = ani;

        _rtsCam = mEnable;
        chiefPos = chief;
    }

    /// <summary>
    /// With no owned PvP cars, empties the car slot, turns off colour options and places only the
    /// chief. Otherwise it builds the car, driver and chief and raises the elevator.
    /// </summary>
    public void ElevatorCarCheck()
    {
        if ( PVPmgr.instance.pvp.mListPVP.Count == 0)
        {
            CarPos.GetChild(0).gameObject.SetActive(false);
            mColorIndex = 0;
            iconColor.SetActive(false);
            makeLobbyCrew();
            return;
        }
        StartCoroutine("ElevatorAnimation");
    }

    /// <summary>
    /// Swaps the lobby car by lowering the elevator, rebuilding the car once Down has finished, and
    /// raising it again. With no cars it only clears the slot and rebuilds the chief.
    /// </summary>
    public void ElevatorLobbyCarCheck()
    {
        if (PVPmgr.instance.pvp.mListPVP.Count == 0)
        {
            CarPos.GetChild(0).gameObject.SetActive(false);
            makeLobbyCrew();
            return;
        }
        StartCoroutine("ElevatorLobbyAnimation");
    }

    IEnumerator ElevatorAnimation()
    {
        // The models are placed before Up starts, so they are in position when the platform rises.
        makeLobbyCar();
        makeLobbyCrew();
        _anim.Play("Up");
        MonoSingleton<AccountManager>.instance._audio.upElevator();
        yield return new WaitForSeconds(0.1f);
    }

    IEnumerator ElevatorLobbyAnimation()
    {
        // The length of the Down clip sets how long the old car stays before being replaced; the
        // chief is not rebuilt on this path.
        _anim.Play("Down");
        MonoSingleton<AccountManager>.instance._audio.downEleavtor();
        float delay = _anim["Down"].length;
        yield return new WaitForSeconds(delay);

        makeLobbyCar();
        _anim.Play("Up");
        MonoSingleton<AccountManager>.instance._audio.upElevator();

    }

    /// <summary>
    /// Shows the colour icon when b is true and hides it otherwise, but only for colourable cars.
    /// The sub-window methods call it with false on open and true on close.
    /// </summary>
    void colorIconHide(bool b)
    {
        if (mColorIndex == 0)
        {
            return;
        }

        if (b)
        {
            if (!iconColor.activeSelf)
            {
                iconColor.SetActive(true);
            }
        }
        else
        {
            if (iconColor.activeSelf)
            {
                iconColor.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Retextures the lobby car and writes idx into the car info returned by getCurrentCarInfo;
    /// without a lobby car it does nothing.
    /// </summary>
    public void changeCarColor(int idx)
    {
        if (pvpRaceCar == null)
        {
            return;
        }

        PVPCarInfo pCarInfo = MonoSingleton<GameManager>.instance.getCurrentCarInfo(DataFromType.MYSELF);
        pvpRaceCar.GetComponent<CarType>().carColorTexture(pCarInfo.carID, idx);
        pCarInfo.colorIndex = idx;
    }

    /// <summary>
    /// Replaces the lobby car. The old driver and car return to GameManager's pools under selfmTr;
    /// then the current car is taken from the pool or loaded, given colour or sponsor textures, and
    /// given a driver.
    /// </summary>
    public void makeLobbyCar()
    {
        PVPCarInfo pCarInfo = MonoSingleton<GameManager>.instance.getCurrentCarInfo(0);

        if(pvpDriver != null)
        {
            // Pooled objects are reparented to selfmTr and deactivated, and wait there until a
            // pool lookup returns them.
            GameObject temp = pvpDriver;
            temp.transform.parent = MonoSingleton<GameManager>.instance.selfmTr;
            temp.SetActive(false);
            MonoSingleton<GameManager>.instance.pollCrew.Add(temp);
            pvpDriver = null; 
        }      

        if (pvpRaceCar != null)
        {
            GameObject temp = pvpRaceCar;
            temp.SetActive(false);
            temp.transform.parent = MonoSingleton<GameManager>.instance.selfmTr;
            MonoSingleton<GameManager>.instance.pollCar.Add(temp);
            pvpRaceCar = null;
        }

        makeRaceCar(pCarInfo.carID+"");

        // Ids from GV.minCarId to GV.maxCarId are colourable and get the stored colour texture and
        // the colour icon. Other cars get sponsor textures and a class attachment, and the icon is
        // hidden.
        if (pCarInfo.carID >= GV.minCarId && pCarInfo.carID <= GV.maxCarId)
        {
            mColorIndex = 1;
            colorIconHide(true);
            pvpRaceCar.GetComponent<CarType>().carColorTexture(pCarInfo.carID, pCarInfo.colorIndex);
            iconColor.GetComponent<goldcarColorCtrl>().onInit(pCarInfo.colorIndex);
        }
        else
        {
            // Sponsor textures use the sponsor id from the game UI, the same id used for the
            // driver and chief.
            pvpRaceCar.GetComponent<CarType>().CarSponTextureInitialize(pCarInfo.carID + "", MonoSingleton<GameManager>.instance.gameUi.checkSponID() + "");
            CreateClassForCar(pvpRaceCar, pCarInfo.carID + "", pCarInfo.carClass);
            mColorIndex = 0;
            if (iconColor.activeSelf)
            {
                iconColor.SetActive(false);
            }
        }

        makeDrivercrew(myAccount.instance.account.mInfo.currentCrewId, pvpRaceCar, MonoSingleton<GameManager>.instance.gameUi.checkSponID());
    }  

    /// <summary>
    /// Places the chief model at chiefPos. The current occupant goes back to the crew pool; then
    /// the model named &lt;crewid&gt;_5102 is taken from the pool or loaded from Prefabs/PitCrew,
    /// textured for crew and sponsor, and set to loop its standing idle.
    /// </summary>
    private void makeLobbyCrew()
    {
        int crewid = myAccount.instance.account.mInfo.currentCrewId;
        int sponid = MonoSingleton<GameManager>.instance.gameUi.checkSponID();

        Transform tempCrew = chiefPos;
        GameObject findObj;
        if (tempCrew.childCount != 0)
        {
            //별다른게 없을때는 1번만 끌거임으로 child 0 번 째를 수거 한다.
            findObj = tempCrew.GetChild(0).gameObject;
            findObj.transform.parent = null;

            findObj.transform.parent = MonoSingleton<GameManager>.instance.selfmTr;
            findObj.SetActive(false);
            MonoSingleton<GameManager>.instance.pollCrew.Add(findObj);
        }

        string crewName = crewid + "_5102";
        findObj = MonoSingleton<GameManager>.instance.findPollCrew(crewName);

        if (findObj != null)
        {
            findObj.transform.parent = tempCrew;
            findObj.transform.localScale = Vector3.one;
            // Pooled and new models are both turned 90 degrees about Y. A newly loaded model gets
            // crewName as its name, so a later pool lookup by that name finds it.
            findObj.transform.localEulerAngles = new Vector3(0, 90, 0);
            findObj.transform.localPosition = Vector3.zero;
        }
        else
        {
            findObj = makeRaceCar(tempCrew, "PitCrew/" + crewName);
            findObj.transform.localEulerAngles = new Vector3(0, 90, 0);
            findObj.name = crewName;
        }

        // Adds textureaction when the model lacks one, so the texture calls below always have a
        // target.
        textureaction _text = findObj.GetComponent<textureaction>() as textureaction;
        if (_text == null)
        {
            _text = findObj.AddComponent<textureaction>() as textureaction;
        }

        _text.CrewHeadTextureInit(sponid + "", "5102", true);
        _text.CrewBodyTextureInit(crewid + "", sponid + "", true);

        Animation Anim = findObj.transform.GetChild(0).GetComponent<Animation>() as Animation;
        // Autoplay is turned off before activation, so the looping idle chosen here is the clip
        // that plays.
        Anim.playAutomatically = false;
        findObj.SetActive(true);
        Anim.wrapMode = WrapMode.Loop;
        Anim.Play("driver_idle_stand");
    }

    /// <summary>
    /// Leaves the lobby: drops the scene references and returns the driver, car and chief to the
    /// pools. After this, setEelevator must run again before any lobby method.
    /// </summary>
    public void resetLobby()
    {
        driverPos = null;
        CarPos = null;
        _anim = null;
        _rtsCam = null;

        if (pvpDriver != null)
        {
            GameObject temp = pvpDriver;
            temp.transform.parent = MonoSingleton<GameManager>.instance.selfmTr;
            temp.SetActive(false);
            MonoSingleton<GameManager>.instance.pollCrew.Add(temp);
            pvpDriver = null;
        }       

        if (pvpRaceCar != null)
        {
            GameObject temp = pvpRaceCar;
            temp.SetActive(false);
            temp.transform.parent = MonoSingleton<GameManager>.instance.selfmTr;
            MonoSingleton<GameManager>.instance.pollCar.Add(temp);
            pvpRaceCar = null;
        }

        // chiefPos is read here before it is cleared below, so this order must stay.
        if (chiefPos.transform.childCount != 0)
        {
            GameObject tempchief = chiefPos.transform.GetChild(0).gameObject;
            tempchief.SetActive(false);
            tempchief.transform.parent = MonoSingleton<GameManager>.instance.selfmTr;
            MonoSingleton<GameManager>.instance.pollCrew.Add(tempchief);
        }

        chiefPos = null;
    }

    /// <summary>
    /// Puts the car carName under CarPos, reusing a pooled one when found; a newly loaded car is
    /// named carName so the pool can match it later. Physics and race components are stripped
    /// afterwards.
    /// </summary>
    private void makeRaceCar(string carName)
    {
        // The pool is searched by object name, so pooled cars must keep the name set below.
        pvpRaceCar = MonoSingleton<GameManager>.instance.findPollCar(carName);
        if (pvpRaceCar == null)
        {
            pvpRaceCar = makeRaceCar(CarPos, "MyCar/" + carName);
            pvpRaceCar.name = carName;
        }
        else
        {
            pvpRaceCar.transform.parent = CarPos;
            pvpRaceCar.transform.localScale = Vector3.one;
            pvpRaceCar.transform.localPosition = Vector3.zero;
            pvpRaceCar.transform.localEulerAngles = Vector3.zero;
        }
        pvpRaceCar.SetActive(true);
        checkComponent(pvpRaceCar);
    }

    /// <summary>
    /// Removes the Rigidbody, the BoxCollider and both race controller components, so the lobby car
    /// is a display model only; Destroy takes effect at the end of the frame.
    /// </summary>
    void checkComponent(GameObject gm)
    {
        Rigidbody myRigid = gm.GetComponent<Rigidbody>();
        if (myRigid != null)
        {
            Destroy(myRigid);
        }

        BoxCollider myCol = gm.GetComponent<BoxCollider>();
        if (myCol != null)
        {
            Destroy(myCol);
        }

        racemyCarCtrl raceCar = gm.GetComponent<racemyCarCtrl>();
        if (raceCar != null)
        {
            Destroy(raceCar);
        }

        raceCarCtrl raceCarE = gm.GetComponent<raceCarCtrl>();
        if (raceCarE != null)
        {
            Destroy(raceCarE);
        }
    }

    /// <summary>
    /// Loads Prefabs/&lt;pName&gt; from Resources, instantiates it under parent, and resets its
    /// local scale, position and rotation.
    /// </summary>
    private GameObject makeRaceCar(Transform parent, string pName, int index = 0)
    {
        GameObject item = Resources.Load("Prefabs/" + pName, typeof(GameObject)) as GameObject;
        GameObject temp = Instantiate(item) as GameObject;
        temp.transform.parent = parent;
        temp.transform.localScale = Vector3.one;
        temp.transform.localPosition = Vector3.zero;
        temp.transform.localEulerAngles = Vector3.zero;

        return temp;
    }

    /// <summary>
    /// Seats the driver model &lt;id&gt;_5100 on Driver_Axis under the car's first child, reusing a
    /// pooled model when possible. It then starts the looping idle, applies crew and sponsor
    /// textures, and keeps the result in pvpDriver.
    /// </summary>
    private void makeDrivercrew(int _id, GameObject Car, int sponid)
    {
        // The car prefab needs a Driver_Axis transform under its first child.
        Transform tempCrew = Car.transform.GetChild(0).Find("Driver_Axis") as Transform;
        GameObject findObj;
        if (tempCrew.childCount != 0)
        {
            //별다른게 없을때는 1번만 끌거임으로 child 0 번 째를 수거 한다.
            findObj = tempCrew.GetChild(0).gameObject;

            findObj.transform.parent = null;
            findObj.transform.parent = MonoSingleton<GameManager>.instance.selfmTr;
            findObj.SetActive(false);
            MonoSingleton<GameManager>.instance.pollCrew.Add(findObj);
        }

        string crewName = _id+"_5100";

        pvpDriver = MonoSingleton<GameManager>.instance.findPollCrew(crewName);

        if (pvpDriver != null)
        {
            pvpDriver.transform.parent = tempCrew;
            pvpDriver.transform.localScale = Vector3.one;
            pvpDriver.transform.localEulerAngles = new Vector3(0, 90, 0);
            pvpDriver.transform.localPosition = Vector3.zero;
        }
        else
        {
            pvpDriver = makeRaceCar(tempCrew, "PitCrew/" + crewName);
            pvpDriver.transform.localEulerAngles = new Vector3(0, 90, 0);
            pvpDriver.name = crewName;
        }

        // The driver's Animation component sits on its first child.
        Animation Anim = pvpDriver.transform.GetChild(0).GetComponent<Animation>() as Animation;
        Anim.playAutomatically = false;        
        pvpDriver.SetActive(true);
        Anim.wrapMode = WrapMode.Loop;
        Anim.Play("driver_idle");

        textureaction _text = pvpDriver.GetComponent<textureaction>() as textureaction;
        if (_text == null)
        {
            _text = pvpDriver.AddComponent<textureaction>() as textureaction;
        }

        _text.CrewHeadTextureInit(sponid + "", "5100", true);
        _text.CrewBodyTextureInit(_id + "", sponid + "", true);
    }

    /// <summary>
    /// Swaps the class attachment under the car's CarClass transform. Children not named
    /// "GameObject" go to the class pool; then Car_Class/&lt;carid&gt;_&lt;class&gt; is reused from
    /// the pool or loaded, and renamed &lt;carid&gt;_&lt;class&gt;.
    /// </summary>
    private void CreateClassForCar(GameObject cars, string carid, int classId)
    {
        string classname = null;
        // Turns the numeric class into the class name used in the prefab path.
        classname = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(classId);
        Transform CarClassT = cars.GetComponent<CarType>().CarClass;
        string objName = carid + "_" + classname;
        string findObjName = "Car_Class/" + carid + "_" + classname;
        //버림
        if (CarClassT.childCount != 0)
        {
            for (int i = 0; i < CarClassT.childCount; i++)
            {
                if (!CarClassT.GetChild(i).name.Equals("GameObject"))
                {
                    Transform tempT = CarClassT.GetChild(i);
                    tempT.parent = MonoSingleton<GameManager>.instance.selfmTr;
                    tempT.gameObject.SetActive(false);
                    MonoSingleton<GameManager>.instance.pollCarClass.Add(tempT.gameObject);
                }
            }
        }

        // The pool lookup uses the prefixed name findObjName.
        GameObject findObj = MonoSingleton<GameManager>.instance.findPollCarClass(findObjName);

        if (findObj == null)
        {
            findObj = makeRaceCar(CarClassT, findObjName);
        }
        else
        {
            findObj.transform.parent = CarClassT;
            findObj.transform.localScale = Vector3.one;
            findObj.transform.localPosition = Vector3.zero;
            findObj.transform.localEulerAngles = Vector3.zero;
            findObj.SetActive(true);
            
        }

        findObj.name = objName;
    }

    /// <summary>
    /// Re-initialises the inventory, upgrade and both race windows so they show current data.
    /// </summary>
    public void OnRestartInfo()
    {
        subWin[2].GetComponent<invenWinCtrl>().OnRestartInfo();
        subWin[3].GetComponent<upgradeWinCtrl>().OnInit();

        subWin[0].GetComponent<mRaceWinCtrl>().OnRestartInfo();
        subWin[6].GetComponent<mRaceCityWinCtrl>().OnRestartInfo();
    }

    public pvpcarStat getPVPCarStatus
    {
        get { return _pvpCar; }
    }

    public pvpAICarStat getPVPACarStatus
    {
        get { return _pvpACar; }
    }

    /// <summary>
    /// Both setters write into _pvpCar, which settingPVPCar must have created; the values end up in
    /// the replay.
    /// </summary>
    public void setPitTimeRecord(float xTime)
    {
        _pvpCar.pitTotalTime = xTime;
    }

    public void setBoostTime(float xTime)
    {
        _pvpCar.BoostEvtTime = xTime;
    }

    //pvpmgr 에서는 여기서 내 차 정보를 얻어온다.
    public void settingPVPCar()
    {
        // Builds the player's race stats from the car's base table row plus upgrade levels. Table
        // values are in thousandths, so each is multiplied by 0.001. Upgrades add level ×
        // per-level step × classAdd; tire-time upgrades subtract and use classMinus. Boost time
        // and power follow the same pattern.
        _pvpCar = new pvpcarStat();

        //내가 가진 차 정보 가져 오기 ㅎ며 보정
        PVPCarInfo pCarInfo = MonoSingleton<GameManager>.instance.getCurrentCarInfo(DataFromType.MYSELF);

        //기본 차 정보 가져오기
        carStatus.Item mCar = carStatus.Get(pCarInfo.carID);


        _pvpCar.gearMax = mCar.GearLmt;

        //최고 속도 정보
        float tempAdd = pCarInfo.bodyLv * (mCar.UP_BodyToMaxSpeed * 0.001f) * pCarInfo.classAdd;
        float tempAdd2 = pCarInfo.engineLv * (mCar.UP_EngineToMaxSpeed * 0.001f) * pCarInfo.classAdd;

        _pvpCar.R_Speed = new float[10];
        // Example: bodyLv 3 with step 20 and engineLv 2 with step 30, at classAdd 1, add 0.06 +
        // 0.06, so a G1 value of 5000 gives R_Speed[1] = 5.12. Index 0 is left at 0, and gears use
        // indices 1 to 9.
        _pvpCar.R_Speed[1] = ((mCar.R_Speed_G1) * 0.001f) + tempAdd + tempAdd2;
        _pvpCar.R_Speed[2] = ((mCar.R_Speed_G2) * 0.001f) + tempAdd + tempAdd2;
        _pvpCar.R_Speed[3] = ((mCar.R_Speed_G3) * 0.001f) + tempAdd + tempAdd2;
        _pvpCar.R_Speed[4] = ((mCar.R_Speed_G4) * 0.001f) + tempAdd + tempAdd2;
        _pvpCar.R_Speed[5] = ((mCar.R_Speed_G5) * 0.001f) + tempAdd + tempAdd2;
        _pvpCar.R_Speed[6] = ((mCar.R_Speed_G6) * 0.001f) + tempAdd + tempAdd2;
        _pvpCar.R_Speed[7] = ((mCar.R_Speed_G7) * 0.001f) + tempAdd + tempAdd2;
        _pvpCar.R_Speed[8] = ((mCar.R_Speed_G8) * 0.001f) + tempAdd + tempAdd2;
        _pvpCar.R_Speed[9] = ((mCar.R_Speed_G9) * 0.001f) + tempAdd + tempAdd2;

        //타이어 정보
        tempAdd = pCarInfo.bodyLv * (mCar.UP_BodyToTireTime * 0.001f) * pCarInfo.classMinus + pCarInfo.tireLv * (mCar.UP_TireToTireTime * 0.001f) * pCarInfo.classMinus;
        // Tire time shrinks with body and tire levels and is floored at 0.
        _pvpCar.R_tireTime = (mCar.R_TireTime * 0.001f) - tempAdd;
        if (_pvpCar.R_tireTime < 0)
        {
            _pvpCar.R_tireTime = 0;
        }

        //각 기어 : 속도 가속 계수
        tempAdd = 0;
        // With both additions zeroed, R_SpeedAdd holds only the scaled table values.
        tempAdd2 = 0;
        _pvpCar.R_SpeedAdd = new float[10];

        _pvpCar.R_SpeedAdd[1] = ((mCar.R_SpeedAdd_G1) * 0.001f) + tempAdd + tempAdd2;
        _pvpCar.R_SpeedAdd[2] = ((mCar.R_SpeedAdd_G2) * 0.001f) + tempAdd + tempAdd2;
        _pvpCar.R_SpeedAdd[3] = ((mCar.R_SpeedAdd_G3) * 0.001f) + tempAdd + tempAdd2;
        _pvpCar.R_SpeedAdd[4] = ((mCar.R_SpeedAdd_G4) * 0.001f) + tempAdd + tempAdd2;
        _pvpCar.R_SpeedAdd[5] = ((mCar.R_SpeedAdd_G5) * 0.001f) + tempAdd + tempAdd2;
        _pvpCar.R_SpeedAdd[6] = ((mCar.R_SpeedAdd_G6) * 0.001f) + tempAdd + tempAdd2;
        _pvpCar.R_SpeedAdd[7] = ((mCar.R_SpeedAdd_G7) * 0.001f) + tempAdd + tempAdd2;
        _pvpCar.R_SpeedAdd[8] = ((mCar.R_SpeedAdd_G8) * 0.001f) + tempAdd + tempAdd2;
        _pvpCar.R_SpeedAdd[9] = ((mCar.R_SpeedAdd_G9) * 0.001f) + tempAdd + tempAdd2;

        //het 정보
        _pvpCar.R_boostTime = (mCar.G_BoostTime * 0.001f) + pCarInfo.bsTimeLv * (mCar.UP_BtimeToBtime * 0.001f) * pCarInfo.classAdd;

        //부스터 능력
        _pvpCar.R_boostPower = (mCar.R_BoostPower * 0.001f) + ((pCarInfo.intakeLv * (0.001f * mCar.UP_IntakeToGearbox)) + (pCarInfo.bsPowerLv * (0.001f * mCar.UP_BpowerToBpower))) * pCarInfo.classAdd;

        //기어 렙 한계 정의 엔진 + 인테이크
        tempAdd = pCarInfo.engineLv * mCar.UP_EngineToAddSpeed * pCarInfo.classAdd;

        // Gear RPM bonus: engineLv × UP_EngineToAddSpeed plus intakeLv × UP_IntakeToAddSpeed, both
        // × classAdd, with no 0.001 scale.
        tempAdd2 = pCarInfo.intakeLv * mCar.UP_IntakeToAddSpeed * pCarInfo.classAdd;

        _pvpCar.rpmMax = mCar.RPM_Max_R;
        _pvpCar.earlyRange = mCar.EarlyLate_Range;
        _pvpCar.perfectRange = mCar.Perfect_Range;

        _pvpCar.rpm_add_gear = new float[10];
        // Every gear from 0 to 9 gets the same engine and intake bonus; rpm_perfect has 11
        // entries, one more than rpm_add_gear.
        _pvpCar.rpm_add_gear[0] = mCar.RPM_Add_R_0 + tempAdd + tempAdd2;
        _pvpCar.rpm_add_gear[1] = mCar.RPM_Add_R_1 + tempAdd + tempAdd2;
        _pvpCar.rpm_add_gear[2] = mCar.RPM_Add_R_2 + tempAdd + tempAdd2;
        _pvpCar.rpm_add_gear[3] = mCar.RPM_Add_R_3 + tempAdd + tempAdd2;
        _pvpCar.rpm_add_gear[4] = mCar.RPM_Add_R_4 + tempAdd + tempAdd2;
        _pvpCar.rpm_add_gear[5] = mCar.RPM_Add_R_5 + tempAdd + tempAdd2;
        _pvpCar.rpm_add_gear[6] = mCar.RPM_Add_R_6 + tempAdd + tempAdd2;
        _pvpCar.rpm_add_gear[7] = mCar.RPM_Add_R_7 + tempAdd + tempAdd2;
        _pvpCar.rpm_add_gear[8] = mCar.RPM_Add_R_8 + tempAdd + tempAdd2;
        _pvpCar.rpm_add_gear[9] = mCar.RPM_Add_R_9 + tempAdd + tempAdd2;

        _pvpCar.rpm_perfect = new float[11];
        _pvpCar.rpm_perfect[0] = mCar.RPM_Perfect_R_0;
        _pvpCar.rpm_perfect[1] = mCar.RPM_Perfect_R_1;
        _pvpCar.rpm_perfect[2] = mCar.RPM_Perfect_R_2;
        _pvpCar.rpm_perfect[3] = mCar.RPM_Perfect_R_3;
        _pvpCar.rpm_perfect[4] = mCar.RPM_Perfect_R_4;
        _pvpCar.rpm_perfect[5] = mCar.RPM_Perfect_R_5;
        _pvpCar.rpm_perfect[6] = mCar.RPM_Perfect_R_6;
        _pvpCar.rpm_perfect[7] = mCar.RPM_Perfect_R_7;
        _pvpCar.rpm_perfect[8] = mCar.RPM_Perfect_R_8;
        _pvpCar.rpm_perfect[9] = mCar.RPM_Perfect_R_9;
        _pvpCar.rpm_perfect[10] = mCar.RPM_Perfect_R_10;

        // Shift-time arrays start at zero and are filled during the race; the replay writes their
        // first seven entries.
        _pvpCar.R1_gearTime = new float[10];
        _pvpCar.R2_gearTime = new float[10];

        //기어 rpm 감소
        _pvpCar.rpm_decrease = pCarInfo.gearBoxLv * mCar.UP_GearboxToShiftTime * pCarInfo.classAdd; //감소  * 사용 보정

        //스크류 보정
        int crewid = myAccount.instance.account.mInfo.mCrewInfo.crewID;
        // GV.screwTime is NutGageSpeed_1 of the crew row times the sum of the five crew levels:
        // for example, 0.5 × (2+3+1+1+1) = 4.
        crewStorage.Item tt = crewStorage.Get(crewid);
        float firstTime = tt.NutGageSpeed_1;
        GV.screwTime = firstTime * (myAccount.instance.account.mInfo.mCrewInfo.chiefLv + myAccount.instance.account.mInfo.mCrewInfo.driverLv + myAccount.instance.account.mInfo.mCrewInfo.tireLv + myAccount.instance.account.mInfo.mCrewInfo.gasLv + myAccount.instance.account.mInfo.mCrewInfo.jackLv);

        // Pit time starts at 0 and boost time at -1 until setPitTimeRecord and setBoostTime record
        // them.
        _pvpCar.pitTotalTime = 0;

        _pvpCar.BoostEvtTime = -1;
    }

    /// <summary>
    /// Fills _pvpACar either as a random AI, when aiCar is null, or from a parsed replay, then
    /// derives its stats with the same formulas as settingPVPCar. Only the random AI gets the fixed
    /// shift timetable below; a replay keeps its recorded gear times.
    /// </summary>
    private void setAICar(pvpAICarStat aiCar = null)
    {
        PVPCarInfo carInfo;
        bool visitFlag = false;

        int rand;

        if (aiCar == null)
        {
            _pvpACar = new pvpAICarStat();
            _pvpACar.carStateInit();

            carInfo = _pvpACar.pCarInfo;
            visitFlag = false;
            // Random AI: nickname from keys 18475 to 18482, flag "us", profile image 0 to 7, and
            // xTimes from 0.90 to 1.04 in 0.01 steps (rand 0 to 14).
            rand = UnityEngine.Random.Range(18475, 18483);

            _pvpACar.userNick = Localization.Get(rand+"");
            _pvpACar.userFlag = "us";
            rand = UnityEngine.Random.Range(0, 8);
            _pvpACar.userImageIndex = rand;
            rand = UnityEngine.Random.Range(0, 15);
            _pvpACar.xTimes = 0.9f + (rand * 0.01f);
            _pvpACar.imgaeUrl = "null";
        }
        else
        {
            _pvpACar = aiCar;
            carInfo = _pvpACar.pCarInfo;
            visitFlag = true;
            // A replay rival gets xTimes 1.
            _pvpACar.xTimes = 1f;
        }

        //기본 차 정보 가져오기
        carStatus.Item mCar = carStatus.Get(carInfo.carID);


        _pvpACar.gearMax = mCar.GearLmt;

        //최고 속도 정보
        float tempAdd = carInfo.bodyLv * (mCar.UP_BodyToMaxSpeed * 0.001f) * carInfo.classAdd;
        float tempAdd2 = carInfo.engineLv * (mCar.UP_EngineToMaxSpeed * 0.001f) * carInfo.classAdd;

        _pvpACar.R_Speed = new float[10];
        _pvpACar.R_Speed[1] = ((mCar.R_Speed_G1) * 0.001f) + tempAdd + tempAdd2;
        _pvpACar.R_Speed[2] = ((mCar.R_Speed_G2) * 0.001f) + tempAdd + tempAdd2;
        _pvpACar.R_Speed[3] = ((mCar.R_Speed_G3) * 0.001f) + tempAdd + tempAdd2;
        _pvpACar.R_Speed[4] = ((mCar.R_Speed_G4) * 0.001f) + tempAdd + tempAdd2;
        _pvpACar.R_Speed[5] = ((mCar.R_Speed_G5) * 0.001f) + tempAdd + tempAdd2;
        _pvpACar.R_Speed[6] = ((mCar.R_Speed_G6) * 0.001f) + tempAdd + tempAdd2;
        _pvpACar.R_Speed[7] = ((mCar.R_Speed_G7) * 0.001f) + tempAdd + tempAdd2;
        _pvpACar.R_Speed[8] = ((mCar.R_Speed_G8) * 0.001f) + tempAdd + tempAdd2;
        _pvpACar.R_Speed[9] = ((mCar.R_Speed_G9) * 0.001f) + tempAdd + tempAdd2;

        //타이어 정보
        tempAdd = carInfo.bodyLv * (mCar.UP_BodyToTireTime * 0.001f) * carInfo.classMinus + carInfo.tireLv * (mCar.UP_TireToTireTime * 0.001f) * carInfo.classMinus;
        _pvpACar.R_tireTime = (mCar.R_TireTime * 0.001f) - tempAdd;
        if (_pvpACar.R_tireTime < 0)
        {
            _pvpACar.R_tireTime = 0;
        }

        //각 기어 : 속도 가속 계수
        tempAdd = 0;
        tempAdd2 = 0;
        _pvpACar.R_SpeedAdd = new float[10];

        _pvpACar.R_SpeedAdd[1] = ((mCar.R_SpeedAdd_G1) * 0.001f) + tempAdd + tempAdd2;
        _pvpACar.R_SpeedAdd[2] = ((mCar.R_SpeedAdd_G2) * 0.001f) + tempAdd + tempAdd2;
        _pvpACar.R_SpeedAdd[3] = ((mCar.R_SpeedAdd_G3) * 0.001f) + tempAdd + tempAdd2;
        _pvpACar.R_SpeedAdd[4] = ((mCar.R_SpeedAdd_G4) * 0.001f) + tempAdd + tempAdd2;
        _pvpACar.R_SpeedAdd[5] = ((mCar.R_SpeedAdd_G5) * 0.001f) + tempAdd + tempAdd2;
        _pvpACar.R_SpeedAdd[6] = ((mCar.R_SpeedAdd_G6) * 0.001f) + tempAdd + tempAdd2;
        _pvpACar.R_SpeedAdd[7] = ((mCar.R_SpeedAdd_G7) * 0.001f) + tempAdd + tempAdd2;
        _pvpACar.R_SpeedAdd[8] = ((mCar.R_SpeedAdd_G8) * 0.001f) + tempAdd + tempAdd2;
        _pvpACar.R_SpeedAdd[9] = ((mCar.R_SpeedAdd_G9) * 0.001f) + tempAdd + tempAdd2;

        //het 정보
        _pvpACar.R_boostTime = mCar.G_BoostTime * 0.001f + carInfo.bsTimeLv * (mCar.UP_BtimeToBtime * 0.001f) * carInfo.classAdd;

        //부스터 능력
        _pvpACar.R_boostPower = mCar.R_BoostPower * 0.001f + ((carInfo.intakeLv * (0.001f * mCar.UP_IntakeToGearbox)) + (carInfo.bsPowerLv * (0.001f * mCar.UP_BpowerToBpower))) * carInfo.classAdd;

        //기어 렙 한계 정의 엔진 + 인테이크
        tempAdd = carInfo.engineLv * mCar.UP_EngineToAddSpeed * carInfo.classAdd;

        tempAdd2 = carInfo.intakeLv * mCar.UP_IntakeToAddSpeed * carInfo.classAdd;

        _pvpACar.rpmMax = mCar.RPM_Max_R;
        _pvpACar.earlyRange = mCar.EarlyLate_Range;
        _pvpACar.perfectRange = mCar.Perfect_Range;

        _pvpACar.rpm_add_gear = new float[10];
        _pvpACar.rpm_add_gear[0] = mCar.RPM_Add_R_0 + tempAdd + tempAdd2;
        _pvpACar.rpm_add_gear[1] = mCar.RPM_Add_R_1 + tempAdd + tempAdd2;
        _pvpACar.rpm_add_gear[2] = mCar.RPM_Add_R_2 + tempAdd + tempAdd2;
        _pvpACar.rpm_add_gear[3] = mCar.RPM_Add_R_3 + tempAdd + tempAdd2;
        _pvpACar.rpm_add_gear[4] = mCar.RPM_Add_R_4 + tempAdd + tempAdd2;
        _pvpACar.rpm_add_gear[5] = mCar.RPM_Add_R_5 + tempAdd + tempAdd2;
        _pvpACar.rpm_add_gear[6] = mCar.RPM_Add_R_6 + tempAdd + tempAdd2;
        _pvpACar.rpm_add_gear[7] = mCar.RPM_Add_R_7 + tempAdd + tempAdd2;
        _pvpACar.rpm_add_gear[8] = mCar.RPM_Add_R_8 + tempAdd + tempAdd2;
        _pvpACar.rpm_add_gear[9] = mCar.RPM_Add_R_9 + tempAdd + tempAdd2;

        _pvpACar.rpm_perfect = new float[11];
        _pvpACar.rpm_perfect[0] = mCar.RPM_Perfect_R_0;
        _pvpACar.rpm_perfect[1] = mCar.RPM_Perfect_R_1;
        _pvpACar.rpm_perfect[2] = mCar.RPM_Perfect_R_2;
        _pvpACar.rpm_perfect[3] = mCar.RPM_Perfect_R_3;
        _pvpACar.rpm_perfect[4] = mCar.RPM_Perfect_R_4;
        _pvpACar.rpm_perfect[5] = mCar.RPM_Perfect_R_5;
        _pvpACar.rpm_perfect[6] = mCar.RPM_Perfect_R_6;
        _pvpACar.rpm_perfect[7] = mCar.RPM_Perfect_R_7;
        _pvpACar.rpm_perfect[8] = mCar.RPM_Perfect_R_8;
        _pvpACar.rpm_perfect[9] = mCar.RPM_Perfect_R_9;
        _pvpACar.rpm_perfect[10] = mCar.RPM_Perfect_R_10;

        //기어 rpm 감소
        _pvpACar.rpm_decrease = carInfo.gearBoxLv * mCar.UP_GearboxToShiftTime * carInfo.classAdd; //감소  * 사용 보정

        // Fixed shift times for the random AI: gears 1 to 5 have set times, -1 marks gears 6 to 9
        // as unused, and index 0 is 0. City mode also sets a second-round table, a pit time and no
        // boost event.
        if (!visitFlag)
        {
            if (GV.mRaceType == raceType.PVPDrag)
            {
                _pvpACar.R1_gearTime = new float[10];
                _pvpACar.R1_gearTime[1] = 3.27f;
                _pvpACar.R1_gearTime[2] = 4.33f;
                _pvpACar.R1_gearTime[3] = 5.52f;
                _pvpACar.R1_gearTime[4] = 6.96f;
                _pvpACar.R1_gearTime[5] = 8.78f;
                _pvpACar.R1_gearTime[6] = -1;
                _pvpACar.R1_gearTime[7] = -1;
                _pvpACar.R1_gearTime[8] = -1;
                _pvpACar.R1_gearTime[9] = -1;
                _pvpACar.R1_gearTime[0] = 0;
                _pvpACar.BoostEvtTime = 10.64f;
            }
            else if (GV.mRaceType == raceType.PVPCity)
            {
                _pvpACar.R1_gearTime = new float[10];
                _pvpACar.R1_gearTime[1] = 3.04f;
                _pvpACar.R1_gearTime[2] = 3.96f;
                _pvpACar.R1_gearTime[3] = 4.96f;
                _pvpACar.R1_gearTime[4] = 6.31f;
                _pvpACar.R1_gearTime[5] = 7.94f;
                _pvpACar.R1_gearTime[6] = -1;
                _pvpACar.R1_gearTime[7] = -1;
                _pvpACar.R1_gearTime[8] = -1;
                _pvpACar.R1_gearTime[9] = -1;
                _pvpACar.R1_gearTime[0] = 0;

                _pvpACar.R2_gearTime = new float[10];
                _pvpACar.R2_gearTime[1] = 43.80f;
                _pvpACar.R2_gearTime[2] = 44.92f;
                _pvpACar.R2_gearTime[3] = 45.94f;
                _pvpACar.R2_gearTime[4] = 47.36f;
                _pvpACar.R2_gearTime[5] = 49.20f;
                _pvpACar.R2_gearTime[6] = -1;
                _pvpACar.R2_gearTime[7] = -1;
                _pvpACar.R2_gearTime[8] = -1;
                _pvpACar.R2_gearTime[9] = -1;
                _pvpACar.R2_gearTime[0] = 0;

                _pvpACar.pitTotalTime = 28.02064f;
                _pvpACar.BoostEvtTime = -1;
            }
        }
    }

    public void NewGamePlaySetting(PVPCarInfo mCarInfo = null, CrewInfo mCrewInfo = null)
    {

    }

    /// <summary>
    /// Fills the player and rival name cards before a race and must run after setAICar. A rival
    /// image index of 0 or more selects a built-in profile; -1 uses the downloaded or fallback
    /// userImage.
    /// </summary>
    public void startUserInfo()
    {
        Transform tempT = null;
        tempT = meInfo.transform;
        tempT.Find("Label_Name").GetComponent<UILabel>().text = PVPmgr.instance.pvp.userNick;
        tempT.Find("Sprite_Flag").GetComponent<UISprite>().spriteName = PVPmgr.instance.pvp.userFlag;
        tempT.Find("Texture").GetComponent<UITexture>().mainTexture = MonoSingleton<AccountManager>.instance.getMyTexture;

        tempT = foeInfo.transform;
        tempT.Find("Label_Name").GetComponent<UILabel>().text = _pvpACar.userNick;
        tempT.Find("Sprite_Flag").GetComponent<UISprite>().spriteName = _pvpACar.userFlag;

        if (_pvpACar.userImageIndex >= 0)
        {
            tempT.Find("Texture").GetComponent<UITexture>().mainTexture = MonoSingleton<GameManager>.instance.aiProfile[_pvpACar.userImageIndex];
        }
        else
        {
            tempT.Find("Texture").GetComponent<UITexture>().mainTexture = _pvpACar.userImage;
        }

        meInfo.SetActive(true);
        foeInfo.SetActive(true);
    }

    /// <summary>
    /// Hides both name cards; OnPVPResult calls it when the race ends.
    /// </summary>
    public void finishUserInfo()
    {
        meInfo.SetActive(false);
        foeInfo.SetActive(false);
    }

    void Awake()
    {
    }

    public void pvpRaceInit()
    {
    }
}

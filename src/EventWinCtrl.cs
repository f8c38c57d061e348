/*
 * Drives an event window with three race buttons, each with a cooldown of up to one hour stored as
 * a timestamp in myRes.instance.mRes. initWindow caches the buttons and labels, returns to the
 * button list and runs raceTimeCheck. raceTimeCheck shows either an mm:ss countdown or, once the
 * cooldown is over or out of range, a remaining-plays label. FixedUpdate keeps the active
 * countdowns ticking and, when one ends while its race list is open, refreshes the grid through
 * slotInit. The DisPlay methods open one race's list by filling EvTrackItem components on mGrid's
 * children, and OnReturnRace goes back to the buttons.
 */
using System;

using UnityEngine;


public class EventWinCtrl : MonoBehaviour {

    public GameObject mGrid;
    public GameObject RaceObj;
    public GameObject RaceInfoObj;
    public GameObject modeObj;
    public UIScrollBar _scroll;
    public UIScrollView _scView;

    /// <summary>
    /// All four slot arrays share one order: index 0 is Drag1 (coin item 4), 1 is Drag2 (coin item
    /// 5), 2 is City (coin item 6).
    /// </summary>
    private UIButton[] arrRace;
    private UILabel[] arrlbTime;
    private UILabel[] arrlabel;
    /// <summary>
    /// True while that slot's countdown is showing; FixedUpdate only ticks flagged slots, and the
    /// DisPlay methods pass the flag on to the grid items.
    /// </summary>
    private bool[] arrChk;

    private Transform trText;

    private bool bChk;
    /// <summary>
    /// Scratch value for the remaining cooldown, overwritten by every slot check, so it holds no
    /// meaning between calls.
    /// </summary>
    private TimeSpan sTime;

    /// <summary>
    /// Open race list: 0 Drag1, 1 Drag2, 2 City. initWindow sets 3, so an expiring countdown does
    /// not refresh the grid until a DisPlay method picks a mode.
    /// </summary>
    private int racemode;

    void Awake()
    {
    }

    /// <summary>
    /// Caches are built only on the first call, while arrRace is still null; later calls reuse
    /// them. OnReturnRace and raceTimeCheck both read these caches, so they must run after this
    /// block. FixedUpdate also indexes arrChk and so depends on this method having run.
    /// </summary>
    public void initWindow()
    {
        if(arrRace == null)
        {
            arrRace = new UIButton[3];
            // Children 0 to 2 of RaceObj must exist in slot order, each with a UIButton and child
            // objects named Label_Time and Label_Race, or these lookups throw.
            arrRace[0] = RaceObj.transform.GetChild(0).GetComponent<UIButton>();
            arrRace[1] = RaceObj.transform.GetChild(1).GetComponent<UIButton>();
            arrRace[2] = RaceObj.transform.GetChild(2).GetComponent<UIButton>();

            arrlbTime = new UILabel[3];
            arrlbTime[0] = RaceObj.transform.GetChild(0).Find("Label_Time").GetComponent<UILabel>();
            arrlbTime[1] = RaceObj.transform.GetChild(1).Find("Label_Time").GetComponent<UILabel>();
            arrlbTime[2] = RaceObj.transform.GetChild(2).Find("Label_Time").GetComponent<UILabel>();

            arrlabel = new UILabel[3];
            arrlabel[0] = RaceObj.transform.GetChild(0).Find("Label_Race").GetComponent<UILabel>();
            arrlabel[1] = RaceObj.transform.GetChild(1).Find("Label_Race").GetComponent<UILabel>();
            arrlabel[2] = RaceObj.transform.GetChild(2).Find("Label_Race").GetComponent<UILabel>();

            arrChk = new bool[3];
            // Label_Text must be a direct child of this window; OnReturnRace shows it and each
            // DisPlay method hides it.
            trText = transform.Find("Label_Text");
        }

        OnReturnRace();

        raceTimeCheck();
        
        racemode = 3;
    }

    /// <summary>
    /// Runs the same check for each slot. A nonzero stored timestamp is the cooldown's end time,
    /// and the remaining time is that end minus UnbiasedTime's now. If the remaining time is zero
    /// or less, or above 3600 seconds, the timestamp and play count are reset and the plays label
    /// is shown. Otherwise the countdown is shown and the plays label is hidden.
    /// </summary>
    void raceTimeCheck()
    {
        #region race1
        if (myRes.instance.mRes.lastPlayTimeCity != 0)
        {
            DateTime rollTime = AccountManager.instance.converterTimeStamp(myRes.instance.mRes.lastPlayTimeCity);

            sTime = rollTime - UnbiasedTime.Instance.Now();
            
            // A remaining time above one hour is cleared like an expired one, so no countdown
            // longer than an hour is kept.
            if (sTime.TotalSeconds <= 0 || sTime.TotalSeconds > 3600)
            {
                myRes.instance.mRes.lastPlayTimeCity = 0;

                arrlbTime[2].text = string.Empty;
                arrChk[2] = false;

                myRes.instance.mRes.mPlayCity = 0;
                // The maximum is itemUp + 1, and the plays left are that maximum minus the plays
                // used. Example: itemUp 2 and mPlayCity just reset to 0 give "X3(3)".
                arrlabel[2].text = string.Format("X{0}({1})", myRes.instance.mRes.listCoinItem[6].itemUp + 1 - myRes.instance.mRes.mPlayCity, myRes.instance.mRes.listCoinItem[6].itemUp + 1);
                arrlabel[2].transform.gameObject.SetActive(true);

            }
            else
            {
                // Minutes and Seconds are TimeSpan components, not totals. Example: 90 seconds
                // remaining shows as 01:30.
                arrlbTime[2].text = string.Format("{0:00}:{1:00}", sTime.Minutes, sTime.Seconds);
                arrChk[2] = true;
                arrlabel[2].transform.gameObject.SetActive(false);
            }
        }
        else
        {
            // With no cooldown stored, the play count is kept, not reset. Example: itemUp 2 and
            // one play used give "X2(3)".
            arrlbTime[2].text = string.Empty;
            arrChk[2] = false;

            arrlabel[2].text = string.Format("X{0}({1})", myRes.instance.mRes.listCoinItem[6].itemUp + 1 - myRes.instance.mRes.mPlayCity, myRes.instance.mRes.listCoinItem[6].itemUp + 1);
            arrlabel[2].transform.gameObject.SetActive(true);
        }
        #endregion

        #region race2
        if (myRes.instance.mRes.lastPlayTimeDrag1 != 0)
        {
            DateTime rollTime = AccountManager.instance.converterTimeStamp(myRes.instance.mRes.lastPlayTimeDrag1);

            sTime = rollTime - UnbiasedTime.Instance.Now();
            if (sTime.TotalSeconds <= 0 || sTime.TotalSeconds > 3600)
            {
                myRes.instance.mRes.lastPlayTimeDrag1 = 0;

                arrlbTime[0].text = string.Empty;
                arrChk[0] = false;

                myRes.instance.mRes.mPlayDrag1 = 0;
                arrlabel[0].text = string.Format("X{0}({1})", myRes.instance.mRes.listCoinItem[4].itemUp + 1 - myRes.instance.mRes.mPlayDrag1, myRes.instance.mRes.listCoinItem[4].itemUp + 1);
                arrlabel[0].transform.gameObject.SetActive(true);
            }
            else
            {
                arrlbTime[0].text = string.Format("{0:00}:{1:00}", sTime.Minutes, sTime.Seconds);
                arrChk[0] = true;
                arrlabel[0].transform.gameObject.SetActive(false);
            }
        }
        else
        {
            arrlbTime[0].text = string.Empty;
            arrChk[0] = false;

            arrlabel[0].text = string.Format("X{0}({1})", myRes.instance.mRes.listCoinItem[4].itemUp + 1 - myRes.instance.mRes.mPlayDrag1, myRes.instance.mRes.listCoinItem[4].itemUp + 1);
            arrlabel[0].transform.gameObject.SetActive(true);
        }
        #endregion

        #region race3
        if (myRes.instance.mRes.lastPlayTimeDrag2 != 0)
        {
            DateTime rollTime = AccountManager.instance.converterTimeStamp(myRes.instance.mRes.lastPlayTimeDrag2);

            sTime = rollTime - UnbiasedTime.Instance.Now();

            if (sTime.TotalSeconds <= 0 || sTime.TotalSeconds > 3600)
            {
                myRes.instance.mRes.lastPlayTimeDrag2 = 0;

                arrlbTime[1].text = string.Empty;
                arrChk[1] = false;

                myRes.instance.mRes.mPlayDrag2 = 0;
                arrlabel[1].text = string.Format("X{0}({1})", myRes.instance.mRes.listCoinItem[5].itemUp + 1 - myRes.instance.mRes.mPlayDrag2, myRes.instance.mRes.listCoinItem[5].itemUp + 1);
                arrlabel[1].transform.gameObject.SetActive(true);
            }
            else
            {
                arrlbTime[1].text = string.Format("{0:00}:{1:00}", sTime.Minutes, sTime.Seconds);
                arrChk[1] = true;
                arrlabel[1].transform.gameObject.SetActive(false);
            }
        }
        else
        {
            arrlbTime[1].text = string.Empty;
            arrChk[1] = false;

            arrlabel[1].text = string.Format("X{0}({1})", myRes.instance.mRes.listCoinItem[5].itemUp + 1 - myRes.instance.mRes.mPlayDrag2, myRes.instance.mRes.listCoinItem[5].itemUp + 1);
            arrlabel[1].transform.gameObject.SetActive(true);
        }
        #endregion
    }

    /// <summary>
    /// On each physics step, every active slot's timestamp is reread and its countdown text
    /// updated. On expiry the timestamp and flag are cleared and the plays label shows the current
    /// play count, which is not reset here. If racemode equals that slot, slotInit pushes the mode
    /// to the grid items again.
    /// </summary>
    void FixedUpdate()
    {
        if (arrChk[0])
        {
            DateTime rollTime = AccountManager.instance.converterTimeStamp(myRes.instance.mRes.lastPlayTimeDrag1);

            sTime = rollTime - UnbiasedTime.Instance.Now();

            if (sTime.TotalSeconds <= 0 || sTime.TotalSeconds > 3600)
            {
                myRes.instance.mRes.lastPlayTimeDrag1 = 0;

                arrlbTime[0].text = string.Empty;
                arrlabel[0].text = string.Format("X{0}({1})", myRes.instance.mRes.listCoinItem[4].itemUp + 1 - myRes.instance.mRes.mPlayDrag1, myRes.instance.mRes.listCoinItem[4].itemUp + 1);
                arrlabel[0].transform.gameObject.SetActive(true);

                arrChk[0] = false;
                if(racemode == 0)
                    slotInit(racemode);
            }
            else
            {
                arrlbTime[0].text = string.Format("{0:00}:{1:00}", sTime.Minutes, sTime.Seconds);
            }
        }

        if (arrChk[1])
        {
            DateTime rollTime = AccountManager.instance.converterTimeStamp(myRes.instance.mRes.lastPlayTimeDrag2);

            sTime = rollTime - UnbiasedTime.Instance.Now();

            if (sTime.TotalSeconds <= 0 || sTime.TotalSeconds > 3600)
            {
                myRes.instance.mRes.lastPlayTimeDrag2 = 0;

                arrlbTime[1].text = string.Empty;

                arrChk[1] = false;

                arrlabel[1].text = string.Format("X{0}({1})", myRes.instance.mRes.listCoinItem[5].itemUp + 1 - myRes.instance.mRes.mPlayDrag2, myRes.instance.mRes.listCoinItem[5].itemUp + 1);
                arrlabel[1].transform.gameObject.SetActive(true);
                if (racemode == 1)
                    slotInit(racemode);
            }
            else
            {
                arrlbTime[1].text = string.Format("{0:00}:{1:00}", sTime.Minutes, sTime.Seconds);
            }
        }

        if (arrChk[2])
        {
            DateTime rollTime = AccountManager.instance.converterTimeStamp(myRes.instance.mRes.lastPlayTimeCity);

            sTime = rollTime - UnbiasedTime.Instance.Now();

            if (sTime.TotalSeconds <= 0 || sTime.TotalSeconds > 3600)
            {
                myRes.instance.mRes.lastPlayTimeCity = 0;

                arrlbTime[2].text = string.Empty;

                arrChk[2] = false;

                arrlabel[2].text = string.Format("X{0}({1})", myRes.instance.mRes.listCoinItem[6].itemUp + 1 - myRes.instance.mRes.mPlayCity, myRes.instance.mRes.listCoinItem[6].itemUp + 1);
                arrlabel[2].transform.gameObject.SetActive(true);
                if (racemode == 2)
                    slotInit(racemode);
            }
            else
            {
                arrlbTime[2].text = string.Format("{0:00}:{1:00}", sTime.Minutes, sTime.Seconds);
            }
        }
    }

    /// <summary>
    /// Passes each grid child's index and mode m to setSlotMode. Every child must already carry an
    /// EvTrackItem, which the DisPlay methods add; FixedUpdate only calls this after a DisPlay
    /// method has set racemode.
    /// </summary>
    void slotInit(int m)
    {
        int count = mGrid.transform.childCount;

        for (int i = 0; i < count; i++)
        {
            GameObject obj = mGrid.transform.GetChild(i).gameObject;
            EvTrackItem sl = obj.GetComponent<EvTrackItem>();
            sl.setSlotMode(i, m);
        }
    }

    /// <summary>
    /// Opens the Drag1 list. It shows the first mode panel, hides Label_Text, disables only the
    /// Drag1 button, and fills each grid child's EvTrackItem, adding and naming it on first use.
    /// The grid is repositioned 0.15 s later through Invoke by method name, so gridInitialize must
    /// keep that name.
    /// </summary>
    public void DisPlayDarg1()
    {
        racemode = 0;

        modeObj.transform.GetChild(0).gameObject.SetActive(true);
        modeObj.transform.GetChild(1).gameObject.SetActive(false);

        if (trText.gameObject.activeSelf)
        {
            trText.gameObject.SetActive(false);
        }

        arrRace[0].isEnabled = false;
        arrRace[1].isEnabled = true;
        arrRace[2].isEnabled = true;

        int count = mGrid.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject obj = mGrid.transform.GetChild(i).gameObject;
            EvTrackItem sl = obj.GetComponent<EvTrackItem>();
            if (sl == null)
            {
                sl = obj.AddComponent<EvTrackItem>();
                sl.setItemName(i);
            }
            // arrChk[0] tells each item whether the Drag1 cooldown is running.
            sl.setInfoDrag1(i, arrChk[0]);
        }
        RaceInfoObj.SetActive(true);
        this.Invoke("gridInitialize", 0.15f);
    }

    /// <summary>
    /// Follows the same flow as DisPlayDarg1 for slot 1: it uses the same first mode panel,
    /// disables only the Drag2 button and passes arrChk[1].
    /// </summary>
    public void DisPlayDrag2()
    {
        racemode = 1;

        modeObj.transform.GetChild(0).gameObject.SetActive(true);
        modeObj.transform.GetChild(1).gameObject.SetActive(false);

        if (trText.gameObject.activeSelf)
        {
            trText.gameObject.SetActive(false);
        }

        arrRace[0].isEnabled = true;
        arrRace[1].isEnabled = false;    
        arrRace[2].isEnabled = true;

        int count = mGrid.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject obj = mGrid.transform.GetChild(i).gameObject;
            EvTrackItem sl = obj.GetComponent<EvTrackItem>();
            if (sl == null)
            {
                sl = obj.AddComponent<EvTrackItem>();
                sl.setItemName(i);
            }
            sl.setInfoDrag2(i, arrChk[1]);
        }

        RaceInfoObj.SetActive(true);
        this.Invoke("gridInitialize", 0.15f);
    }

    /// <summary>
    /// Follows the same flow for the City slot, but shows the second mode panel instead of the
    /// first.
    /// </summary>
    public void DisPlayCity()
    {
        racemode = 2;
        modeObj.transform.GetChild(0).gameObject.SetActive(false);
        modeObj.transform.GetChild(1).gameObject.SetActive(true);

        if (trText.gameObject.activeSelf)
        {
            trText.gameObject.SetActive(false);
        }

        arrRace[0].isEnabled = true;
        arrRace[1].isEnabled = true;
        arrRace[2].isEnabled = false;

        int count = mGrid.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject obj = mGrid.transform.GetChild(i).gameObject;
            EvTrackItem sl = obj.GetComponent<EvTrackItem>();
            if (sl == null)
            {
                sl = obj.AddComponent<EvTrackItem>();
                sl.setItemName(i);
            }
            sl.setInfoCity(i, arrChk[2]);
        }

        RaceInfoObj.SetActive(true);
        this.Invoke("gridInitialize", 0.15f);
    }

    /// <summary>
    /// Runs after the DisPlay methods have filled the items; it repositions the UIGrid and resets
    /// the scroll bar to 0 so every list starts from the same end.
    /// </summary>
    void gridInitialize()
    {
        mGrid.GetComponent<UIGrid>().Reposition();
        _scroll.value = 0;
    }

    /// <summary>
    /// Leaves any race list and re-enables all three buttons. racemode keeps its last value.
    /// </summary>
    public void OnReturnRace()
    {
        RaceInfoObj.SetActive(false);

        arrRace[0].isEnabled = true;
        arrRace[1].isEnabled = true;
        arrRace[2].isEnabled = true;

        modeObj.transform.GetChild(0).gameObject.SetActive(false);
        modeObj.transform.GetChild(1).gameObject.SetActive(false);

        trText.gameObject.SetActive(true);
    }
}

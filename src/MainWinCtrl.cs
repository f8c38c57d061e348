/*
 * Switches the main screen between its windows: each open method first hides every child of this
 * object's first child, then activates and sets up one window. checkWinStatus reports whether one
 * of five windows is active. The back handlers run GameManager's OnBack callback once and then
 * clear it.
 */
using UnityEngine;

public class MainWinCtrl : MonoBehaviour {

	public GameObject teamWin;
    public GameObject epicWin;
    public GameObject menuWin;
    public GameObject submenuWin;
    public GameObject missionWin;
    public GameObject teamChangeWin;
    public GameObject carChangeWin;
    public GameObject shopWin;
    public GameObject eventWin;

    private System.Action backCallback;

    /// <summary>
    /// Index map: 0 menu, 1 mission, 2 team, 3 epic, 4 event. Any other index returns false.
    /// </summary>
    public bool checkWinStatus(int idx)
    { 
        bool chk = false;
        switch (idx)
        {
            case 0:
                if (menuWin.activeSelf)
                    chk = true;
                else
                    chk = false;
                break;

            case 1:
                if (missionWin.activeSelf)
                    chk = true;
                else
                    chk = false;
                break;

            case 2:
                if (teamWin.activeSelf)
                    chk = true;
                else
                    chk = false;
                break;

            case 3:
                if (epicWin.activeSelf)
                    chk = true;
                else
                    chk = false;
                break;

            case 4:
                if (eventWin.activeSelf)
                    chk = true;
                else
                    chk = false;
                break;
        }

        return chk;
    }

    void Awake()
    {
    }

    public void OnTreasureWin()
    {
        // Both sub-windows are found by name under epicWin; this call and OnEpicWin each show one
        // and hide the other.
        epicWin.transform.Find("Treasure_Window").gameObject.SetActive(true);
        epicWin.transform.Find("Epic_Window").gameObject.SetActive(false);
    }

    public void OnEpicWin()
    {
        epicWin.transform.Find("Treasure_Window").gameObject.SetActive(false);
        epicWin.transform.Find("Epic_Window").gameObject.SetActive(true);
    }

    #region 팀설정 화면 오픈
    public void openTheTeamWin()
    {
        OnDisable();
        teamWin.SetActive(true);
    }
    #endregion

    public void openTheEpicWin()
    {
        OnDisable();
        // openTheEpicWinEx is the same except that it passes true.
        epicWin.GetComponent<EpicBtnCtrl>().setEpicBtnCtrlInit(false);
        epicWin.SetActive(true);
    }

    public void openTheEpicWinEx()
    {
        OnDisable();
        epicWin.GetComponent<EpicBtnCtrl>().setEpicBtnCtrlInit(true);
        epicWin.SetActive(true);
    }

    #region 미션 화면 오픈
    public void openMissionWin()
    {
        OnDisable();

        missionWin.SetActive(true);
        // initWindow is reached by name through SendMessage, so a component on missionWin must
        // define a method with that name.
        missionWin.SendMessage("initWindow");
    }
    #endregion

    #region 메인 화면 오픈
    public void openMainWin()
    {
        OnDisable();

        menuWin.SetActive(true);
        menuWin.GetComponent<MenuCtrl>().PrestigeRefresh();
    }
    #endregion

    #region 팀 선택 화면 오픈
    public void openTeamChangeWin()
    {
        OnDisable();
        teamChangeWin.GetComponent<TeamChangeCtrl>().setInitStatus();
        teamChangeWin.GetComponent<TeamChangeCtrl>().resetInitStatus();

        teamChangeWin.SetActive(true);
    }
    #endregion

    #region 차량 선택 화면 오픈
    public void openCarChangeWin()
    {
        OnDisable();
        carChangeWin.GetComponent<CarChangeCtrl>().setInitStatus();
        carChangeWin.GetComponent<CarChangeCtrl>().resetInitStatus();

        carChangeWin.SetActive(true);
    }
    #endregion

    #region 팀리셋 호출
    /// <summary>
    /// Resets the car change, team change and epic windows' state without changing which window is
    /// shown.
    /// </summary>
    public void openReset()
    {
        carChangeWin.GetComponent<CarChangeCtrl>().resetStatus();
        teamChangeWin.GetComponent<TeamChangeCtrl>().resetStatus();
        epicWin.GetComponent<EpicBtnCtrl>().resetStatus();
    }

    public void openTeamReset()
    {
        teamWin.GetComponent<TeamCtrl>().resetStatus();
    }

    public void changeTeamClassReset()
    {
        teamWin.GetComponent<TeamCtrl>().resetClass();
    }
    #endregion

    #region 상점 화면 오픈
    public void openShopWin()
    {
        OnDisable();

        shopWin.SetActive(true);
    }
    #endregion

    public void openEventWin()
    {
        OnDisable();

        eventWin.SetActive(true);
        // initWindow runs on every opening, so the event window's countdowns are recomputed each
        // time.
        eventWin.GetComponent<EventWinCtrl>().initWindow();
    }

    /// <summary>
    /// Hides every child of this object's first child; the open methods call it before showing one
    /// window. Because its name matches Unity's OnDisable message, it also runs when this component
    /// or its object is disabled.
    /// </summary>
    private void OnDisable()
    {
        int count = transform.GetChild(0).childCount;

        for (int i = 0; i < count; i++)
        {
            transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Calls and then clears GameManager.instance.OnBack, so each callback set there runs once;
    /// with none set, nothing happens.
    /// </summary>
    public void OnSubBack()
    {
        if (GameManager.instance.OnBack != null)
        {
            GameManager.instance.OnBack();
            GameManager.instance.OnBack = null;
            return;
        }
    }

    /// <summary>
    /// 메인판 (백버튼 공동)
    /// </summary>
    public void OnBack()
    {
        // Behaves like OnSubBack: the stored callback runs once, then is cleared.
        if (GameManager.instance.OnBack != null)
        {
            GameManager.instance.OnBack();
            GameManager.instance.OnBack = null;
            return;
        }
    }
    
    /// <summary>
    /// Moves backCallback into GameManager.instance.OnBack and clears the local copy, so a stored
    /// callback is handed over at most once.
    /// </summary>
    private void setActionCallback()
    {
        GameManager.instance.OnBack = backCallback;
        backCallback = null;
    }
}

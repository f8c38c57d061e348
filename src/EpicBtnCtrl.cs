/*
 * Runs the two-tab bar that switches a panel between the epic upgrade view and the treasure view,
 * plus a back button. Awake binds the three buttons in btns by method name and starts with the
 * epic tab marked as current. The current tab is shown by disabling its own button and enabling
 * the other. Window switching goes through MainWinCtrl, while slot refreshes go to epicwin and
 * treasurewin.
 */
using UnityEngine;
using System.Collections;

public class EpicBtnCtrl : MonoBehaviour {

	public GameObject[] btns;
	public MainWinCtrl _mWin;

	public epicwin _epicwin;
	public treasurewin _treasuerwin;

	public GameObject btnObj;

	void Awake() {
		// NGUI's EventDelegate finds the handlers by name, so renaming OnEpic, OnTreasure or
		// OnBack breaks the binding without a compile error; btns needs these three entries in
		// this order.
		btns [0].transform.GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "OnEpic"));
		btns [1].transform.GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "OnTreasure"));
		btns [2].transform.GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "OnBack"));

		btns [0].GetComponent<UIButton> ().isEnabled = false;
		btns [1].GetComponent<UIButton> ().isEnabled = true;
	}

	/// <summary>
	/// Shows or hides btnObj, then always switches to the epic window and resets the tab buttons to
	/// match.
	/// </summary>
	public void setEpicBtnCtrlInit(bool b) {
		btnObj.SetActive (b);
		_mWin.OnEpicWin ();

		btns [0].GetComponent<UIButton> ().isEnabled = false;
		btns [1].GetComponent<UIButton> ().isEnabled = true;
	}

	/// <summary>
	/// 장비및 큐브
	/// </summary>
	public void OnEpic() {
		_mWin.OnEpicWin ();
		btns [0].GetComponent<UIButton> ().isEnabled = false;
		btns [1].GetComponent<UIButton> ().isEnabled = true;
	}

	/// <summary>
	/// 보물 상자.
	/// </summary>
	public void OnTreasure() {
        // Only setEpicBtnCtrlInit turns btnObj back on after the treasure tab hides it.
        if (btnObj.activeSelf)
        {
            btnObj.SetActive(false);
        }

        _mWin.OnTreasureWin();
		_treasuerwin.OnInit ();
        btns[0].GetComponent<UIButton>().isEnabled = true;
		btns [1].GetComponent<UIButton> ().isEnabled = false;
	}

	public void resetStatus() {
		_treasuerwin.resetStatus ();
		_epicwin.checkCube();
	}

	/// <summary>
	/// 뒤로가기.
	/// </summary>
	public void OnBack() {
		// OnBack is a one-shot callback: it is cleared after it runs, so a second press does
		// nothing until something assigns it again.
		if (MonoSingleton<GameManager>.instance.OnBack != null) {
			MonoSingleton<GameManager>.instance.OnBack.Invoke ();
			MonoSingleton<GameManager>.instance.OnBack = null;
		}
	}

	void OnEnable() {
		// Refreshes the epic slots each time this panel is enabled; checkCube returns early if
		// epicwin's Awake has not run yet.
		_epicwin.checkCube ();
	}

	void OnDisable() {
	}


	private IEnumerator checkupgradecube() {

		var wa = new WaitForSeconds(1.5f);

		while(true) {
			yield return wa;
			_epicwin.checkCube();
		}

	}
}

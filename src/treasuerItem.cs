/*
 * Fills one row of four material slots in the treasure window. The row's GameObject name is parsed
 * as its row number. OnSlotInit compares each slot position with the inventory capacity and the
 * material list. It then shows a plus button, nothing, an empty owned slot, or a material with
 * icon, level and stars. Clicks are forwarded to treasurewin, and a selected material gets a
 * highlight.
 */
using UnityEngine;

public class treasuerItem : MonoBehaviour {

	UIButton[] ownbtn;
	UIButton[] plusbtn;
	UIButton[] ownslot;

	GameObject[] selectSlot;

	private treasurewin _twin;

	void Awake () {

		// OnSlotInit may call Awake directly before Unity does, so this check makes the second run
		// do nothing. Each child needs Own, Own/Select, Plus and Own_Slot.
		if (ownbtn != null) {
			return;
		}
		var ChildCount = this.transform.childCount;
		ownbtn = new UIButton[ChildCount];
		plusbtn = new UIButton[ChildCount];
		ownslot = new UIButton[ChildCount];
		selectSlot = new GameObject[ChildCount];
		for (int i = 0; i < ChildCount; i++) {
			Transform t = this.transform.GetChild (i);

			ownbtn [i] = t.Find ("Own").GetComponent<UIButton> ();
			plusbtn [i] = t.Find ("Plus").GetComponent<UIButton> ();
			ownslot [i] = t.Find ("Own_Slot").GetComponent<UIButton> ();

			EventDelegate ed;

			ed = new EventDelegate (this, "OnOwn");
			ed.parameters [0] = new EventDelegate.Parameter (i);
			ownbtn [i].GetComponent<UIButton> ().onClick.Add (ed);

			ed = new EventDelegate (this, "OnPlus");
			ed.parameters [0] = new EventDelegate.Parameter (i);
			plusbtn [i].GetComponent<UIButton> ().onClick.Add (ed);

			ed = new EventDelegate (this, "OnOwnSlot");
			ed.parameters [0] = new EventDelegate.Parameter (i);
			ownslot [i].GetComponent<UIButton> ().onClick.Add (ed);

			selectSlot [i] = t.Find ("Own").Find ("Select").gameObject;
		}
	}

	void OnEnable() {
		
	}

	public void OnSlotInit(GameObject obj) {
		if (ownbtn == null) {
			Awake ();
		}
		// The row object's name must be an integer, or int.Parse throws.
		int idx = int.Parse (this.transform.name);

		if (_twin == null) {
			_twin = obj.GetComponent<treasurewin> ();
		}

		// Example with currentInvenCount 6 (MatCount 7), five materials, row 1 (positions 4 to 7):
		// position 4 shows material 4, position 5 is an empty owned slot, position 6 is the plus
		// button because 6 + 1 equals 7, and position 7 is hidden.
		int MatCount = myRes.instance.mRes.currentInvenCount + 1;
				int nCount = myRes.instance.mRes.listMat.Count;
		int idxStart = idx * 4;
		for (int i=0; i<4; i++) {
			int idxSum = idxStart + i;
			// The loop always covers four slots, so the row needs at least four children.
			selectSlot [i].SetActive (false);
			if (idxSum + 1 == MatCount) {
				plusbtn [i].transform.gameObject.SetActive (true);
				ownbtn [i].transform.gameObject.SetActive (false);
				ownslot [i].transform.gameObject.SetActive (false);

			} else if (idxSum + 1 > MatCount) {
				plusbtn [i].transform.gameObject.SetActive (false);
				ownbtn [i].transform.gameObject.SetActive (false);
				ownslot [i].transform.gameObject.SetActive (false);
			} else {
				if (idxSum >= nCount) {
					plusbtn [i].transform.gameObject.SetActive (false);
					ownbtn [i].transform.gameObject.SetActive (false);
					ownslot [i].transform.gameObject.SetActive (true);
				} else {
					plusbtn [i].transform.gameObject.SetActive (false);
					ownbtn [i].transform.gameObject.SetActive (true);
					ownslot [i].transform.gameObject.SetActive (false);
					MatInfo mi = myRes.instance.mRes.listMat [idxSum];
					ownbtn [i].transform.Find ("icon").GetComponent<UISprite> ().spriteName = mi.MatImg;
					ownbtn [i].transform.Find ("Label_LV").GetComponent<UILabel> ().text = string.Format ("LV{0}", mi.MatLv);
					var mt = ownbtn [i].transform.Find ("Star");
					// Shows the first starLv star children and hides the rest, for example starLv
					// 2 lights the first two.
					for (int j = 1; j <= mt.childCount; j++) {
						if (j <= mi.starLv) {
							mt.GetChild (j - 1).gameObject.SetActive(true);
						} else { 
							mt.GetChild (j - 1).gameObject.SetActive(false);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// _twin is only assigned in OnSlotInit, so these click handlers depend on it having run first.
	/// They ignore the slot index.
	/// </summary>
	public void OnOwnSlot(int idx) {
		_twin.OnMatBuy ();
	}

	public void OnPlus(int idx) {
		_twin.OnAddInven ();
	}

	public void OnSlotReset() {
		for (int i = 0; i < 4; i++) {
			selectSlot [i].SetActive (false);
		}
	}

	/// <summary>
	/// Passes the unparsed row name, the slot index and that slot's level label to treasurewin. It
	/// then highlights only this slot, leaving highlights in other rows as they were.
	/// </summary>
	public void OnOwn(int idx) {
		_twin.OnDetailInfo (this.transform.name, idx, ownbtn [idx].transform.Find ("Label_LV").GetComponent<UILabel> ());
		selectSlot [idx].SetActive (true);
	}
}

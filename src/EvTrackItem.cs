/*
 * Fills and runs one event-race row for a level idx. A setInfo method sets evtid to 9000 + idx and
 * trackIndex from 0 to 3. It also picks which pair of progress ids checkSlotButton compares and
 * which material ability scales the bonus label. Init caches the difficulty and start objects on
 * its first call and must run before checkSlotButton or setSlotMode. The start button calls
 * OnNextTrack, which enters the event at most once until Init runs again.
 */
using UnityEngine;

public class EvTrackItem : MonoBehaviour {
    /// <summary>
    /// Passed to EnterEvent and logged; each setInfo method sets its own value, 0 to 3.
    /// </summary>
    int trackIndex = 0;
    int evtid = 0;
    /// <summary>
    /// Guards OnNextTrack against repeat taps; only Init clears it.
    /// </summary>
    bool bChk = false;
    /// <summary>
    /// Cached by Init on the first call, and easy being non-null marks the cache as filled.
    /// </summary>
    GameObject hard;
    GameObject easy;
    GameObject btnstart;

    void Awake() {
        
    }
    void Start() {
        // The listener is bound by method name, so renaming OnNextTrack breaks the button.
        transform.Find("BTN_Start").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnNextTrack"));
    }
    public void OnNextTrack() {
        // After the first tap, further taps do nothing until a setInfo method runs Init again.
        if (bChk) return;
        bChk = true;
        MonoSingleton<GameManager>.instance.gameUi.EnterEvent(trackIndex, evtid);
        MonoSingleton<AccountManager>.instance.firebaseLogEvent("eventRace", trackIndex.ToString(), evtid);
    }
    public void setItemName(int i) {
        // D2 pads to at least two digits: 3 becomes "03", and 123 stays "123".
        this.transform.name = i.ToString("D2");
    }

    void Init () {
		// bChk is reset on every call, while the child lookups run only the first time.
		bChk = false;
        if (easy != null)return;
        easy = transform.Find("Difficulty_Easy").Find("Easy").gameObject;
        hard = transform.Find("Difficulty_Easy").Find("Hard").gameObject;
        btnstart = transform.Find("BTN_Start").gameObject;
    }
    public void setSlotMode(int idx,int mRace)
    {
        // idx 5 gives raceid 9005, and an mRace outside 0–2 changes nothing. Init must have run
        // before, or the cached objects are null.
        int raceid = 9000 + idx;
        switch (mRace)
        {
            case 0:
                checkSlotButton(raceid, myRes.instance.mRes.currentDrag_id1, myAccount.instance.account.mInfo.mDrag01);
                break;
            case 1:
                checkSlotButton(raceid, myRes.instance.mRes.currentDrag_id2, myAccount.instance.account.mInfo.mDrag02);
                break;
            case 2:
                checkSlotButton(raceid, myRes.instance.mRes.currentCity_id, myAccount.instance.account.mInfo.mDrag03);
                break;
        }
    }
    /// <summary>
    /// The start button shows when idx &lt;= raceId and hides above it, and easy replaces hard only
    /// when idx is also below raceoldId. With raceId 9005 and raceoldId 9003, 9002 gets easy with
    /// start, 9004 gets hard with start, and 9006 gets hard without start.
    /// </summary>
    private void checkSlotButton(int idx,int raceId,int raceoldId)
    {
        if(idx == raceId)
        {
            if (idx == raceoldId) {
                //똑같음
                easy.SetActive(false);
                hard.SetActive(true);
            } else if (idx < raceoldId) {
                easy.SetActive(true);
                hard.SetActive(false);
            } else {
                easy.SetActive(false);
                hard.SetActive(true);
            }

            btnstart.SetActive(true);
        }
        else if(idx < raceId)
        {
            if (idx < raceoldId) {
                easy.SetActive(true);
                hard.SetActive(false);
            } else if (idx == raceoldId) {
                easy.SetActive(false);
                hard.SetActive(true);
            } else {
                easy.SetActive(false);
                hard.SetActive(true);
            }

            btnstart.SetActive(true);
        }
        else
        {
            btnstart.SetActive(false);
            easy.SetActive(false);
            hard.SetActive(true);
        }
    }
    /// <summary>
    /// The bChk parameter shadows the field: it decides the Dontplay mark, while Init resets the
    /// field that guards OnNextTrack.
    /// </summary>
    public void setInfoDrag1 (int idx,bool bChk) {
        trackIndex = 0;
        this.evtid = 9000 + idx;
		Init ();
		// Runs before the bChk branches below, which can then hide the start button it showed.
		checkSlotButton(evtid,myRes.instance.mRes.currentDrag_id1,myAccount.instance.account.mInfo.mDrag01);
		
		transform.Find ("Locked").gameObject.SetActive (false);
		// The bonus is the base nut reward times the material ability value, so r_num 200 with fv
		// 0.1 gives a result of 20. A NaN or infinite fv throws on the decimal cast.
		decimal r_num = (decimal)AIStorage.Get (evtid).R_Nut_Num;
		float fv = MonoSingleton<GameManager>.instance.getMaterialAbility(4155);

        decimal result = (decimal)r_num * ((decimal)fv);

		// Rows at or below the current id show Dontplay and lose the start button when bChk is
		// set; rows above show Locked instead.
		if (evtid == myRes.instance.mRes.currentDrag_id1) {
			transform.Find ("Label_Num").GetComponent<UILabel> ().text = string.Format("+{0}", Utility.FormatPriceDecimalValue(r_num));
			if (bChk) {
				btnstart.SetActive (false);
				transform.Find ("Dontplay").gameObject.SetActive (true);
			} else {
				transform.Find ("Dontplay").gameObject.SetActive (false);
			}
		} else if (evtid < myRes.instance.mRes.currentDrag_id1) {
			transform.Find ("Label_Num").GetComponent<UILabel> ().text = string.Format("+{0}", Utility.FormatPriceDecimalValue(r_num));
			if (bChk) {
				btnstart.SetActive (false);
				transform.Find ("Dontplay").gameObject.SetActive (true);
			} else {
				transform.Find ("Dontplay").gameObject.SetActive (false);
			}
		} else {
			transform.Find ("Label_Num").GetComponent<UILabel> ().text = string.Format("+{0}", Utility.FormatPriceDecimalValue(r_num));
			transform.Find ("Locked").gameObject.SetActive (true);
			transform.Find ("Dontplay").gameObject.SetActive (false);
		}
		transform.Find ("icon_Ref").GetComponent<UISprite> ().spriteName = "nut_gold";

        // Levels are shown one-based: idx 0 reads LV.1.
        transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LV.{0}", (idx + 1));

		Transform Label_Num_Add = transform.Find ("Label_Num_Add");
		// A zero bonus, from a zero reward or a zero ability, hides the extra label.
		if (result == 0) {
			Label_Num_Add.gameObject.SetActive (false);
		} else {
			Label_Num_Add.gameObject.SetActive(true);
			Label_Num_Add.GetComponent<UILabel>().text = string.Format("+{0}", Utility.FormatPriceDecimalValue(result));
		}
    }
    public void setInfoDrag2(int idx,bool bChk)
    {
        trackIndex = 1;
        this.evtid = 9000 + idx;
        Init();
        checkSlotButton(evtid, myRes.instance.mRes.currentDrag_id2, myAccount.instance.account.mInfo.mDrag02);
        // Unlike setInfoDrag1, bChk hides the start button here for every row, before the position
        // branches.
        if (bChk) {
            btnstart.SetActive(false);
        }
		
		decimal r_num = (decimal)AIStorage.Get (evtid).R_Nut_Num;
		float fv = MonoSingleton<GameManager>.instance.getMaterialAbility(4160);

        decimal result = (decimal)r_num * ((decimal)fv);
		// Locked is cleared after checkSlotButton and set again only for rows above
		// currentDrag_id2.
		transform.Find ("Locked").gameObject.SetActive (false);
		if (evtid == myRes.instance.mRes.currentDrag_id2) {
			transform.Find ("Label_Num").GetComponent<UILabel> ().text = string.Format("+{0}", Utility.FormatPriceDecimalValue(r_num));
			if (bChk) {
				btnstart.SetActive (false);
				transform.Find ("Dontplay").gameObject.SetActive (true);
			} else {
				transform.Find ("Dontplay").gameObject.SetActive (false);
			}
		} else if (evtid < myRes.instance.mRes.currentDrag_id2) {
			transform.Find ("Label_Num").GetComponent<UILabel> ().text = string.Format("+{0}",  Utility.FormatPriceDecimalValue(r_num));
			if (bChk) {
				btnstart.SetActive (false);
				transform.Find ("Dontplay").gameObject.SetActive (true);
			} else {
				transform.Find ("Dontplay").gameObject.SetActive (false);
			}
		} else {
			transform.Find ("Label_Num").GetComponent<UILabel> ().text = string.Format("+{0}",  Utility.FormatPriceDecimalValue(r_num));
			transform.Find ("Locked").gameObject.SetActive (true);
			transform.Find ("Dontplay").gameObject.SetActive (false);
		}
		transform.Find ("icon_Ref").GetComponent<UISprite> ().spriteName = "nut_silver";

        transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LV.{0}", (idx + 1));

		Transform Label_Num_Add = transform.Find ("Label_Num_Add");
		if (result == 0) {
			Label_Num_Add.gameObject.SetActive (false);
		} else {
			Label_Num_Add.gameObject.SetActive(true);
			Label_Num_Add.GetComponent<UILabel>().text = string.Format("+{0}", Utility.FormatPriceDecimalValue(result));
		}
    }
    public void setInfoCityOld(int idx,bool bChk)
    {
        trackIndex = 2;
        this.evtid = 9000 + idx;
        Init();
        // Uses the same progress pair and ability as setInfoCity but passes trackIndex 2.
        checkSlotButton(evtid, myRes.instance.mRes.currentCity_id, myAccount.instance.account.mInfo.mDrag03);
        if (bChk) {
            btnstart.SetActive(false);
        }

		decimal r_num = (decimal)AIStorage.Get (evtid).R_Nut_Num;
		float fv = MonoSingleton<GameManager>.instance.getMaterialAbility(4165);

        decimal result = (decimal)r_num * ((decimal)fv);
		transform.Find ("Locked").gameObject.SetActive (false);
		if (evtid == myRes.instance.mRes.currentCity_id) {
			transform.Find ("Label_Num").GetComponent<UILabel> ().text = string.Format("+{0}", Utility.FormatPriceDecimalValue(r_num));
			if (bChk) {
				btnstart.SetActive (false);
				transform.Find ("Dontplay").gameObject.SetActive (true);
			} else {
				transform.Find ("Dontplay").gameObject.SetActive (false);
			}
		} else if (evtid < myRes.instance.mRes.currentCity_id) {
			transform.Find ("Label_Num").GetComponent<UILabel> ().text = string.Format("+{0}", Utility.FormatPriceDecimalValue(r_num));
			if (bChk) {
				btnstart.SetActive (false);
				transform.Find ("Dontplay").gameObject.SetActive (true);
			} else {
				transform.Find ("Dontplay").gameObject.SetActive (false);
			}
		} else {
			transform.Find ("Label_Num").GetComponent<UILabel> ().text = string.Format("+{0}", Utility.FormatPriceDecimalValue(r_num));
			transform.Find ("Locked").gameObject.SetActive (true);
			transform.Find ("Dontplay").gameObject.SetActive (false);
		}
		transform.Find ("icon_Ref").GetComponent<UISprite> ().spriteName = "nut_bronze";

        transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LV.{0}", (idx + 1));

		Transform Label_Num_Add = transform.Find ("Label_Num_Add");
		if (result == 0) {
			Label_Num_Add.gameObject.SetActive (false);
		} else {
			Label_Num_Add.gameObject.SetActive(true);
			Label_Num_Add.GetComponent<UILabel>().text = string.Format("+{0}", Utility.FormatPriceDecimalValue(result));
		}

    }
    public void setInfoCity(int idx,bool bChk)
    {
        trackIndex = 3;
        this.evtid = 9000 + idx;
        Init();
        // Compared and scaled like setInfoCityOld, differing only in the trackIndex 3 passed to
        // EnterEvent.
        checkSlotButton(evtid, myRes.instance.mRes.currentCity_id, myAccount.instance.account.mInfo.mDrag03);
        if (bChk) {
            btnstart.SetActive(false);
        }

		decimal r_num = (decimal)AIStorage.Get (evtid).R_Nut_Num;
		float fv = MonoSingleton<GameManager>.instance.getMaterialAbility(4165);

        decimal result = (decimal)r_num * ((decimal)fv);

		transform.Find ("Locked").gameObject.SetActive (false);
		if (evtid == myRes.instance.mRes.currentCity_id) {
			transform.Find ("Label_Num").GetComponent<UILabel> ().text = string.Format("+{0}",  Utility.FormatPriceDecimalValue(r_num));
			if (bChk) {
				btnstart.SetActive (false);
				transform.Find ("Dontplay").gameObject.SetActive (true);
			} else {
				transform.Find ("Dontplay").gameObject.SetActive (false);
			}
		} else if (evtid < myRes.instance.mRes.currentCity_id) {
			transform.Find ("Label_Num").GetComponent<UILabel> ().text = string.Format("+{0}", Utility.FormatPriceDecimalValue(r_num));
			if (bChk) {
				btnstart.SetActive (false);
				transform.Find ("Dontplay").gameObject.SetActive (true);
			} else {
				transform.Find ("Dontplay").gameObject.SetActive (false);
			}
		} else {
			transform.Find ("Label_Num").GetComponent<UILabel> ().text = string.Format("+{0}",  Utility.FormatPriceDecimalValue(r_num));
			transform.Find ("Locked").gameObject.SetActive (true);
			transform.Find ("Dontplay").gameObject.SetActive (false);
		}
		transform.Find ("icon_Ref").GetComponent<UISprite> ().spriteName = "nut_bronze";

        transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LV.{0}", (idx + 1));
		Transform Label_Num_Add = transform.Find ("Label_Num_Add");
		if (result == 0) {
			Label_Num_Add.gameObject.SetActive (false);
		} else {
			Label_Num_Add.gameObject.SetActive(true);
			Label_Num_Add.GetComponent<UILabel>().text = string.Format("+{0}", Utility.FormatPriceDecimalValue(result));
		}
	}
}

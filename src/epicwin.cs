/*
 * Builds two lists of upgrade slots, set1 and set2, from child objects whose names contain "Epic",
 * and caches each slot's gauge, upgrade button, price label, level label and stat label in
 * parallel arrays. A slot refresh divides the level in myRes by the Up_Limit from epicStorage to
 * fill the gauge. A full gauge hides the button. Otherwise the button is enabled by
 * GameManager.gameUi's affordability check and shows the rounded price. Pressing an upgrade button
 * starts a repeating coroutine that pays and refreshes. Releasing it stops the coroutine and
 * refreshes both sets. The refresh loops assume 8 slots in set1 and 5 in set2.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class epicwin : MonoBehaviour {

	/// <summary>
	/// checkCube also uses defaultInfoset1 as a sign that Awake has already filled the arrays.
	/// </summary>
	private GameObject defaultInfoset1, defaultInfoset2;



	public GameObject set1, set2;

	/// <summary>
	/// All per-slot arrays share one index, which is also the index into myRes
	/// listEpicSet1/listEpicSet2, so the child order in the hierarchy must match the data order.
	/// </summary>
	private UIButton[] setUp1;
	private UIButton[] setUp2;

	private UISprite[] set1Gage, set2Gage;
	private UILabel[] set1Dollar, set2Dollar;
	private UILabel[] set1lv, set2lv;
	private UILabel[] set1bar, set2bar;


	void Awake() {
		defaultInfoset1 = set1.transform.Find ("Default_info").gameObject;
		defaultInfoset2 = set2.transform.Find ("Default_info").gameObject;
		List<GameObject> listSet = new List<GameObject> ();

		// Only children with "Epic" in their name become slots, kept in hierarchy order.
		int childcount = set1.transform.childCount;
		for (int i = 0; i < childcount; i++) {
			var t = set1.transform.GetChild (i);
			if (t.name.Contains ("Epic")) {
				listSet.Add (t.gameObject);
			}
		}
		setUp1 = new UIButton[listSet.Count];
		set1Gage = new UISprite[listSet.Count];
		set1Dollar = new UILabel[listSet.Count];
		set1lv = new UILabel[listSet.Count];
		set1bar = new UILabel[listSet.Count];

		for (int i = 0; i < listSet.Count; i++) {
			var t = listSet [i];
			// If any of Gage/Up, BTN_Upgrade/Label_Num, Affact_1 or Gage/Affact_2 is missing, Find
			// returns null and the next call throws.
			set1Gage [i] = t.transform.Find ("Gage").Find ("Up").GetComponent<UISprite> ();
			setUp1 [i] = t.transform.Find ("BTN_Upgrade").GetComponent<UIButton> ();
			set1Dollar [i] = setUp1[i].transform.Find ("Label_Num").GetComponent<UILabel> ();

			set1lv[i] = t.transform.Find ("Affact_1").GetComponent<UILabel> ();
			set1bar[i] = t.transform.Find ("Gage").Find ("Affact_2").GetComponent<UILabel> ();

			// The slot index goes into the delegate's parameter, so one handler serves every slot.
			EventDelegate ed = new EventDelegate (this, "upSet1Press");
			ed.parameters [0] = new EventDelegate.Parameter (i);
			setUp1 [i].transform.gameObject.AddComponent<UIEventTrigger> ().onPress.Add (ed);

			// The release delegate goes on the UIEventTrigger added just above, so each button
			// gets only one trigger.
			ed = new EventDelegate (this, "upSet1Release");
			ed.parameters [0] = new EventDelegate.Parameter (i);
			setUp1 [i].transform.gameObject.GetComponent<UIEventTrigger> ().onRelease.Add (ed);
		}
			
		listSet.Clear ();
		childcount = set2.transform.childCount;
		for (int i = 0; i < childcount; i++) {
			var t = set2.transform.GetChild (i);
			if (t.name.Contains ("Epic")) {
				listSet.Add (t.gameObject);
			}
		}
		setUp2 = new UIButton[listSet.Count];
		set2Gage = new UISprite[listSet.Count];
		set2Dollar = new UILabel[listSet.Count];
		set2lv = new UILabel[listSet.Count];
		set2bar = new UILabel[listSet.Count];

		for (int i = 0; i < listSet.Count; i++) {
			var t = listSet [i];
			set2Gage [i] = t.transform.Find ("Gage").Find ("Up").GetComponent<UISprite> ();
			setUp2 [i] = t.transform.Find ("BTN_Upgrade").GetComponent<UIButton> ();
			set2Dollar [i] = setUp2[i].transform.Find ("Label_Num").GetComponent<UILabel> ();

			set2lv[i] = t.transform.Find ("Affact_1").GetComponent<UILabel> ();
			set2bar[i] = t.transform.Find ("Gage").Find ("Affact_2").GetComponent<UILabel> ();

			EventDelegate ed = new EventDelegate (this, "upSet2Press");
			ed.parameters [0] = new EventDelegate.Parameter (i);
			setUp2 [i].transform.gameObject.AddComponent<UIEventTrigger> ().onPress.Add (ed);

			ed = new EventDelegate (this, "upSet2Release");
			ed.parameters [0] = new EventDelegate.Parameter (i);
			setUp2 [i].transform.gameObject.GetComponent<UIEventTrigger> ().onRelease.Add (ed);
		}

		// Fills gauges and labels once so the view is correct before it is first shown.
		ChangeSlotSet1Info ();
		ChangeSlotSet2Info ();

		checkSet2Cube ();
		checkSet1Cube ();
	}

	private void ChangeSlotSet1Info() {
		
	}

	private void ChangeSlotSet2Info() {
		
	}
		
	void Start () {



	}
	public void OnSetEpic01(int idx) {
		Utility.LogWarning ("OnSetEpic01 " + idx);
	}

	public void OnSetEpic02(int idx) {
		Utility.LogWarning ("OnSetEpic02 " + idx);
	}

	public void checkCube() {
		if (defaultInfoset1 == null) {
			return;
		}
		checkSet1Cube ();
		checkSet2Cube ();
	}

	/// <summary>
	/// Updates only whether each upgrade button is enabled. Visibility, gauges and labels are left
	/// as they are.
	/// </summary>
	public void checkcubeCount() {
		for (int i = 0; i < 8; i++) {
			setUp1 [i].isEnabled = MonoSingleton<GameManager>.instance.gameUi.set1UpgradeDollarCheck (i);
		}
		for (int i = 0; i < 5; i++) {
			setUp2 [i].isEnabled = MonoSingleton<GameManager>.instance.gameUi.set2UpgradeDollarCheck (i);
		}
	}

	public void checkSet1Cube() {
		for (int i = 0; i < 8; i++) {
			set1PartDetail (i);
		}
	}

	private void checkSet2Cube() {
		for (int i = 0; i < 5; i++) {
			set2PartDetail (i);
		}
	}


	/// <summary>
	/// Refreshes one set1 slot and returns true while it can still be upgraded. For example, level
	/// 3 with Up_Limit 10 gives a gauge of 0.3 and a shown button that is enabled only if
	/// affordable. At level 10 the gauge is 1.0, the button is hidden and disabled, and the method
	/// returns false, which ends a held upgrade.
	/// </summary>
	private bool set1PartDetail(int idx) {
		bool isEnable = false;
		float enhance = 0f;
		int nidx = idx;
		enhance = set1UpgradeGageCheck (nidx);

		// Clamped so fillAmount never goes past a full bar.
		if (enhance >= 1f) {
			enhance = 1f;
			if (setUp1 [idx].transform.gameObject.activeSelf) {
				setUp1 [idx].transform.gameObject.SetActive (false);
			}
			setUp1 [nidx].isEnabled = false;
			isEnable = false;
		} else {
			if (!(setUp1[idx].transform.gameObject.activeSelf)) {
				setUp1[idx].transform.gameObject.SetActive (true);
			}
			setUp1 [nidx].isEnabled = MonoSingleton<GameManager>.instance.gameUi.set1UpgradeDollarCheck (nidx);

			// The price is rounded to a whole number before it is turned into text, so for example
			// 1234.6 is shown through ChangeMoney as "1235".
			decimal bp = (decimal)MonoSingleton<GameManager>.instance.gameUi.set1UpgradeDollarCount (nidx);
			bp = Math.Round (bp, 0);
			set1Dollar [nidx].text = Utility.ChangeMoney (bp.ToString());
			isEnable = true;
		}
		set1Gage [nidx].fillAmount = enhance;

		// The level and stat labels are written in both branches, so a maxed slot still shows its
		// final values.
		set1lv [nidx].text = string.Format("LV{0}", myRes.instance.mRes.listEpicSet1 [idx].epiclv);

		set1bar [nidx].text = MonoSingleton<GameManager> .instance.gameUi.set1StatString(nidx);

		return isEnable;
	}

	/// <summary>
	/// Progress is the plain ratio of level to limit, for example 3 / 10 = 0.3. The caller treats 1
	/// or more as maxed.
	/// </summary>
	private float set1UpgradeGageCheck(int idx) {
		EpicInfo ei = myRes.instance.mRes.listEpicSet1 [idx];
		int lv = ei.epiclv;
		epicStorage.Item ep = epicStorage.Get (ei.epicId);
		int limit = ep.Up_Limit;

		float en = (float)lv / (float)limit;

		return en; 
	}

	/// <summary>
	/// Builds the set1 stat text from epicId. Ids 4000 and 4001 show the ability times 100 as
	/// "x…%", for example 0.125 becomes "x12.5%". Ids 4002 to 4004 always show "+0". Ids 4005 to
	/// 4007 show "-…%", or plain "0%" when the value is zero. Any other id leaves the format empty
	/// and returns an empty string.
	/// </summary>
	private string set1UpgradeGageLabel(int idx) {
		EpicInfo ei = myRes.instance.mRes.listEpicSet1 [idx];

		float fStat = 0f;
		string st = string.Empty;

		switch (ei.epicId) {
		case 4000:
			fStat = MonoSingleton<GameManager> .instance.getEpicSet1Ability(ei.epicId, true) * 100;
			st = "x{0:#0.##}%";
			break;
		case 4001:
			fStat = MonoSingleton<GameManager> .instance.getEpicSet1Ability(ei.epicId, true) * 100;
			st = "x{0:#0.##}%";
			break;
		case 4002:
			fStat = 0f;
			st = "+{0:#0.##}";
			break;
		case 4003:
			fStat = 0f;
			st = "+{0:#0.##}";
			break;
		case 4004:
			fStat = 0f;
			st = "+{0:#0.##}";
			break;
		case 4005:
			fStat = MonoSingleton<GameManager> .instance.getEpicSet1Ability(ei.epicId, true) * 100;
			if(fStat == 0)
				st = "{0}%";
			else st = "-{0:#0.##}%";
			break;
		case 4006:
			fStat = MonoSingleton<GameManager> .instance.getEpicSet1Ability(ei.epicId, true) * 100;
			if(fStat == 0)
				st = "{0}%";
			else st = "-{0:#0.##}%";
			break;
		case 4007:
			fStat = MonoSingleton<GameManager> .instance.getEpicSet1Ability(ei.epicId, true) * 100;
			// With "##.##" a value below 1 has no leading zero, for example 0.5 gives "-.5%".
			if(fStat == 0)
				st = "{0}%";
			else st = "-{0:##.##}%";
			break;
		}

		string s = string.Format (st, fStat);
		return s;
	}

	/// <summary>
	/// Each listed set2 id uses the same "x…%" format on ability × 100. Unlisted ids return an
	/// empty string.
	/// </summary>
	private string set2UpgradeGageLabel(int idx) {
		EpicInfo ei = myRes.instance.mRes.listEpicSet2 [idx];
		float fStat = MonoSingleton<GameManager> .instance.getEpicSet2Ability(ei.epicId, true) * 100;
		string st = string.Empty;

		switch (ei.epicId) {
		case 4050:
			st = "x{0:#0.##}%";
			break;
		case 4051:
			st = "x{0:#0.##}%";
			break;
		case 4052:
			st = "x{0:#0.##}%";
			break;
		case 4053:
			st = "x{0:#0.##}%";
			break;
		case 4054:
			st = "x{0:#0.##}%";
			break;
		}
			

		string s = string.Format(st, fStat);
		return s;
	}

	/// <summary>
	/// Works like set1PartDetail, except the stat text is built here from gameUi.set2Stat instead
	/// of a ready-made string.
	/// </summary>
	private bool set2PartDetail(int idx) {
		bool isEnable = false;
		float enhance = 0f;
		int nidx = idx;
		enhance = set2UpgradeGageCheck (nidx);


		if (enhance >= 1f) {
			enhance = 1f;
			if (setUp2[idx].transform.gameObject.activeSelf) {
				setUp2[idx].transform.gameObject.SetActive (false);
			}
			setUp2 [nidx].isEnabled = false;
			isEnable = false;
		} else {
			if (!(setUp2[idx].transform.gameObject.activeSelf)) {
				setUp2[idx].transform.gameObject.SetActive (true);
			}
			setUp2 [nidx].isEnabled = MonoSingleton<GameManager>.instance.gameUi.set2UpgradeDollarCheck (nidx);

			decimal bp = (decimal)MonoSingleton<GameManager>.instance.gameUi.set2UpgradeDollarCount (nidx);
			bp = Math.Round (bp, 0);
			set2Dollar [nidx].text = Utility.ChangeMoney (bp.ToString());
			isEnable = true;
		}

		set2Gage [nidx].fillAmount = enhance;
		set2lv [nidx].text = string.Format("LV{0}", myRes.instance.mRes.listEpicSet2 [idx].epiclv);
		// enhance is reused for the stat only after the gauge has been written from it, so these
		// two steps must stay in this order.
		enhance = MonoSingleton<GameManager> .instance.gameUi.set2Stat (nidx);
		set2bar [nidx].text = string.Format ("+{0:##}%",Utility.FormatPriceValuedouble(enhance * 100f));

		return isEnable;
	}

	private float set2UpgradeGageCheck(int idx) {
		EpicInfo ei = myRes.instance.mRes.listEpicSet2 [idx];
		int lv = ei.epiclv;
		epicStorage.Item ep = epicStorage.Get (ei.epicId);
		int limit = ep.Up_Limit;

		float en = (float)lv / (float)limit;

		return en; 
	}



	/// <summary>
	/// The first payment and refresh happen at once, so a tap upgrades one level. After 0.5 s a
	/// held press repeats every 0.01 s. The loop ends when set1UpgradeDollarMinus fails, which also
	/// re-checks every button's affordability, or when the slot reaches its limit. Each refresh
	/// runs after the payment, so the labels show the new level.
	/// </summary>
	private IEnumerator upgradeSet1(int idx) {

		if (!MonoSingleton<GameManager> .instance.gameUi.set1UpgradeDollarMinus(idx)) {
			checkcubeCount ();
				yield break;
		}

		if (!(set1PartDetail (idx))) {
			yield break;
		}

		yield return new WaitForSeconds (0.5f);
		var wa = new WaitForSeconds (0.01f);
		int nCnt = 0;

		while (true) {
			if (!MonoSingleton<GameManager> .instance.gameUi.set1UpgradeDollarMinus(idx)) {
				checkcubeCount ();
				yield break;
			}
			if (!(set1PartDetail (idx))) {
				yield break;
			}
			yield return wa;
		}
	}

	/// <summary>
	/// Same tap-then-repeat flow as upgradeSet1, for set2 slots and the set2 payment and refresh
	/// calls.
	/// </summary>
	private IEnumerator upgradeSet2(int idx) {

		if (!MonoSingleton<GameManager> .instance.gameUi.set2UpgradeDollarMinus(idx)) {
			checkcubeCount ();
			yield break;
		}

		if (!(set2PartDetail (idx))) {
			yield break;
		}

		yield return new WaitForSeconds (0.5f);
		var wa = new WaitForSeconds (0.01f);
		int nCnt = 0;

		while (true) {
			if (!MonoSingleton<GameManager> .instance.gameUi.set2UpgradeDollarMinus(idx)) {
				checkcubeCount ();
				yield break;
			}
			if (!(set2PartDetail (idx))) {
				yield break;
			}
			yield return wa;
		}
	}

	public void upSet1Press(int idx) {
		// Started by name so the release handler can stop it by name; StopCoroutine with a string
		// stops every coroutine of that name on this behaviour.
		StartCoroutine ("upgradeSet1", idx);
	}

	public void upSet1Release(int idx) {
		// Both sets are refreshed because spending on one slot can change whether the others are
		// affordable.
		StopCoroutine ("upgradeSet1");
		checkSet2Cube ();
		checkSet1Cube ();
	}

	public void upSet2Press(int idx) {
		StartCoroutine ("upgradeSet2", idx);
	}

	public void upSet2Release(int idx) {
		StopCoroutine ("upgradeSet2");
		checkSet2Cube ();
		checkSet1Cube ();
	}
}

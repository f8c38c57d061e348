/*
 * Runs a shop panel with two groups of rows: timed boosts in btns, priced from shop entries 6000
 * and up, and levelled upgrades in btnsItem, priced from entries 6400 and up. Start caches each
 * row's labels, binds every buy button to a handler by method name and sets each timed row from
 * the expiry stored in the account. Buy handlers confirm through gameUi.OnUseCoin, take coins with
 * minusCoinNoCounting, store the new state and then call checkCoinBtn or checkCoin2Status. Those
 * recompute prices and enable each button only when the coin balance covers it. FixedUpdate counts
 * the active timers down and reopens a row's buy button when its timer ends.
 */
using System;
using UnityEngine;

public class itemSub : MonoBehaviour
{
	/// <summary>
	/// Timed boost rows; Start, initWin, checkCoinBtn and FixedUpdate all handle slots 0 to 3, so
	/// four rows are expected here.
	/// </summary>
	public GameObject[] btns;

	/// <summary>
	/// Upgrade rows; the per-index text branches cover indices 0 to 6, and row i reads shop entry
	/// 6400 + i and listCoinItem[i].
	/// </summary>
	public GameObject[] btnsItem;

	private bool bStart;

	private UILabel[] lbCost;

	private UILabel[] lbCost2;

	private UILabel[] lbTime;

	private UILabel[] spPer;

	private UILabel[] spAbility;

	private UISprite[] spBar;

	private UILabel[] lbLv;

	public UILabel lbBadge;

	public UILabel lbBadgeCoin;

	public GameObject badageObj;

	private GameObject restoreBtn;

	/// <summary>
	/// True while slot i has a running countdown; FixedUpdate reads only flagged slots, and initWin
	/// treats a null array as a sign that Start has not run.
	/// </summary>
	private bool[] bTimeChk;

	/// <summary>
	/// Expiry time of each timed slot, rebuilt from the account's lastItemTime value by
	/// converterTimeStamp.
	/// </summary>
	private DateTime[] adTime;

	/// <summary>
	/// Remaining time of the slot FixedUpdate is checking at that moment.
	/// </summary>
	private TimeSpan cTime;

	private void Awake()
	{
	}

	public void resetBadgeInit()
	{
	}

	private void OnBuyBadge()
	{
		// This count is passed to OnBadgeBuy, and the badge button is refreshed when the callback
		// reports success.
		int num = 10;
		MonoSingleton<GameManager>.instance.gameUi.OnBadgeBuy(delegate(bool b)
		{
			if (b)
			{
				this.checkCoinBtn();
			}
		}, num);
	}

	private void Start()
	{
		this.lbCost = new UILabel[this.btns.Length];
		this.lbTime = new UILabel[this.btns.Length];
		this.bTimeChk = new bool[this.btns.Length];
		this.adTime = new DateTime[this.btns.Length];
		this.lbLv = new UILabel[this.btnsItem.Length];
		this.spPer = new UILabel[this.btnsItem.Length];
		this.spBar = new UISprite[this.btnsItem.Length];
		this.lbCost2 = new UILabel[this.btnsItem.Length];
		// Collects each timed row's timer label and price label, and wires its buy button.
		Transform transform = this.btns[0].transform;
		string str = "OnBuy00";
		for (int i = 0; i < this.btns.Length; i++)
		{
			transform = this.btns[i].transform;
			// Handlers are bound by name, so row i calls OnBuy01 to OnBuy04 (index 0 gives
			// "OnBuy01"); renaming those methods silently breaks the buttons.
			str = "OnBuy" + (i + 1).ToString("D2");
			this.lbTime[i] = transform.Find("Label_Time").GetComponent<UILabel>();
			transform.Find("BTN_Buy").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, str));
			this.lbCost[i] = transform.Find("BTN_Buy").Find("Label_Num").GetComponent<UILabel>();
		}
		for (int j = 0; j < this.btns.Length; j++)
		{
			shopStorage.Item item = shopStorage.Get(6000 + j);
			this.lbCost[j].text = item.Up_Unit_Ratio.ToString("N0");
			// Item_Period is in seconds and shown as minutes and seconds, e.g. 90 becomes "01:30".
			this.btns[j].transform.Find("Label_Affect").GetComponent<UILabel>().text = string.Format("{0:00}:{1:00}", item.Item_Period / 60, item.Item_Period % 60);
		}
		// A stored lastItemTime of 0 means no boost is running; otherwise the buy button is hidden
		// and a countdown is armed. This must run before checkCoinBtn, which skips hidden buy
		// buttons.
		for (int k = 0; k < 4; k++)
		{
			if (myAccount.instance.account.mInfo.lastItemTime[k] == 0L)
			{
				this.lbTime[k].transform.gameObject.SetActive(false);
				this.btns[k].transform.Find("BTN_Buy").gameObject.SetActive(true);
				this.bTimeChk[k] = false;
				GV.buyedItem[k] = 0f;
			}
			else
			{
				this.lbTime[k].transform.gameObject.SetActive(true);
				this.btns[k].transform.Find("BTN_Buy").gameObject.SetActive(false);
				this.adTime[k] = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.mInfo.lastItemTime[k]);
				this.bTimeChk[k] = true;
			}
		}
		for (int l = 0; l < this.btnsItem.Length; l++)
		{
			transform = this.btnsItem[l].transform;
			// Upgrade rows bind to OnBuyItem01 to OnBuyItem07 in the same name-based way.
			str = "OnBuyItem" + (l + 1).ToString("D2");
			transform.Find("BTN_Buy").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, str));
			this.lbLv[l] = transform.Find("Label_LV").GetComponent<UILabel>();
			this.spBar[l] = transform.Find("Gage").Find("Up").GetComponent<UISprite>();
			this.spPer[l] = transform.Find("Gage").Find("Affact_2").GetComponent<UILabel>();
			this.lbCost2[l] = transform.Find("BTN_Buy").Find("Label_Num").GetComponent<UILabel>();
		}
		for (int m = 0; m < this.btnsItem.Length; m++)
		{
			// Sets the per-purchase gain shown on each upgrade button; row 1 shows a tenth of
			// Item_Add in seconds (Item_Add 5 shows "+0.5s"), and row 3 shows a reduction.
			UILabel component = this.btnsItem[m].transform.Find("BTN_Buy").Find("Label_Add").GetComponent<UILabel>();
			shopStorage.Item item2 = shopStorage.Get(6400 + m);
			if (m == 0)
			{
				component.text = string.Format("+{0}", item2.Item_Add);
			}
			else if (m == 1)
			{
				component.text = string.Format("+{0}s", (float)item2.Item_Add * 0.1f);
			}
			else if (m == 2)
			{
				component.text = string.Format("+{0}s", item2.Item_Add);
			}
			else if (m == 3)
			{
				component.text = string.Format("-{0}s", item2.Item_Add);
			}
			else if (m == 4)
			{
				component.text = string.Format("+{0}", item2.Item_Add);
			}
			else if (m == 5)
			{
				component.text = string.Format("+{0}", item2.Item_Add);
			}
			else if (m == 6)
			{
				component.text = string.Format("+{0}", item2.Item_Add);
			}
		}
		this.checkCoinBtn();
	}

	/// <summary>
	/// Refreshes one upgrade row's level, gauge, effect text, price and button state. With b set it
	/// first raises the level by one, stores the record back into listCoinItem and saves it.
	/// </summary>
	private void checkCoin2Status(int idx, bool b = false)
	{
		shopStorage.Item item = shopStorage.Get(6400 + idx);
		coinItemInfo coinItemInfo = myRes.instance.mRes.listCoinItem[idx];
		Transform transform = this.btnsItem[idx].transform.Find("BTN_Buy");
		if (b)
		{
			coinItemInfo.itemLv = (short)(coinItemInfo.itemLv + 1);
		}
		// At level 0 the gauge is empty and the effect total is reset to 0.
		if (coinItemInfo.itemLv == 0)
		{
			this.lbLv[idx].text = string.Format("LV{0}", 0);
			this.spBar[idx].fillAmount = 0f;
			coinItemInfo.itemUp = 0;
		}
		else
		{
			// A level at or above Upgrade_MAX is clamped to the maximum; the gauge is filled, the
			// buy button is hidden and the Label_Max marker is shown.
			if (coinItemInfo.itemLv >= item.Upgrade_MAX)
			{
				this.spBar[idx].fillAmount = 1f;
				coinItemInfo.itemLv = item.Upgrade_MAX;
				transform.gameObject.SetActive(false);
				this.btnsItem[idx].transform.Find("Label_Max").gameObject.SetActive(true);
			}
			else
			{
				// Gauge fill is level over maximum, e.g. level 3 of 10 gives 0.3.
				this.spBar[idx].fillAmount = (float)coinItemInfo.itemLv / (float)item.Upgrade_MAX;
			}
			// The total effect grows linearly, e.g. Item_Add 4 at level 3 gives itemUp 12.
			coinItemInfo.itemUp = item.Item_Add * (int)coinItemInfo.itemLv;
			this.lbLv[idx].text = string.Format("LV{0}", coinItemInfo.itemLv);
		}
		if (b)
		{
			myRes.instance.mRes.listCoinItem[idx] = coinItemInfo;
			if (idx == 1)
			{
				// Row 1 also sets a global multiplier, e.g. itemUp 20 gives 1 + 20 * 0.1 = 3.
				GV.gTapEpic1 = 1f + (float)myRes.instance.mRes.listCoinItem[1].itemUp * 1f * 0.1f;
			}
			else if (idx == 2)
			{
				GV.gTapEpic2 = 0f;
			}
			myRes.instance.SaveMyResource();
		}
		// Rows 0 to 5 cost a tenth of the base, as their buy handlers charge; row 6 costs the base.
		float num = item.Up_Unit_Ratio;
		if (idx < 6)
		{
			num *= 0.1f;
		}
		// Level 0 shows the base price and an unsigned effect. Higher levels add 20% of the base
		// per level, e.g. base 1000 on row 0 at level 3 gives 100 + 100 * 3 * 0.2 = 160.
		if (coinItemInfo.itemLv == 0)
		{
			num = Mathf.Round(num);
			this.lbCost2[idx].text = num.ToString("N0");
			if (idx == 0)
			{
				this.spPer[idx].text = string.Format("{0}", coinItemInfo.itemUp);
			}
			else if (idx == 1)
			{
				this.spPer[idx].text = string.Format("{0}s", coinItemInfo.itemUp);
			}
			else if (idx == 2)
			{
				this.spPer[idx].text = string.Format("{0}s", coinItemInfo.itemUp);
			}
			else if (idx == 3)
			{
				this.spPer[idx].text = string.Format("{0}s", coinItemInfo.itemUp);
			}
			else if (idx == 4)
			{
				this.spPer[idx].text = string.Format("{0}", coinItemInfo.itemUp);
			}
			else if (idx == 5)
			{
				this.spPer[idx].text = string.Format("{0}", coinItemInfo.itemUp);
			}
			else if (idx == 6)
			{
				this.spPer[idx].text = string.Format("{0}", coinItemInfo.itemUp);
			}
		}
		else
		{
			num += num * (float)coinItemInfo.itemLv * 0.2f;
			num = Mathf.Round(num);
			this.lbCost2[idx].text = num.ToString("N0");
			if (idx == 0)
			{
				this.spPer[idx].text = string.Format("+{0}", coinItemInfo.itemUp);
			}
			else if (idx == 1)
			{
				this.spPer[idx].text = string.Format("+{0}s", (float)coinItemInfo.itemUp * 0.1f);
			}
			else if (idx == 2)
			{
				this.spPer[idx].text = string.Format("+{0}s", coinItemInfo.itemUp);
			}
			else if (idx == 3)
			{
				this.spPer[idx].text = string.Format("-{0}s", coinItemInfo.itemUp);
			}
			else if (idx == 4)
			{
				this.spPer[idx].text = string.Format("+{0}", coinItemInfo.itemUp);
			}
			else if (idx == 5)
			{
				this.spPer[idx].text = string.Format("+{0}", coinItemInfo.itemUp);
			}
			else if (idx == 6)
			{
				this.spPer[idx].text = string.Format("+{0}", coinItemInfo.itemUp);
			}
		}
		// The button is enabled from the same price that is displayed, so the label and the button
		// state stay consistent.
		transform.GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkCoin((double)num);
	}

	/// <summary>
	/// Upgrade purchases follow one pattern: confirm, recompute the price at the current level,
	/// check the balance again and deduct. The level is raised only after the price is taken, so
	/// each purchase is charged at the pre-upgrade price. This formula must match checkCoin2Status
	/// or the shown price and the charge will differ.
	/// </summary>
	public void OnBuyItem01()
	{
		MonoSingleton<GameManager>.instance.gameUi.OnUseCoin(delegate(bool b)
		{
			if (b)
			{
				shopStorage.Item item = shopStorage.Get(6400);
				coinItemInfo coinItemInfo = myRes.instance.mRes.listCoinItem[0];
				float num = 0f;
				num = item.Up_Unit_Ratio * 0.1f;
				num += num * (float)coinItemInfo.itemLv * 0.2f;
				num = Mathf.Round(num);
				double myCoin = myRes.instance.mRes.myCoin;
				// If the balance no longer covers the price when the confirmation returns, nothing
				// is charged or changed.
				if (myCoin - (double)num < 0.0)
				{
					return;
				}
				MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting((double)num);
				this.checkCoin2Status(0, true);
				// Every row is refreshed after a purchase because the lower balance may disable
				// other rows' buttons.
				for (int i = 0; i < this.btnsItem.Length; i++)
				{
					this.checkCoin2Status(i, false);
				}
				MonoSingleton<AccountManager>.instance.firebaseLogEvent("OnShopItem", "6400", 0.0);
			}
		}, 0.0);
	}

	public void OnBuyItem02()
	{
		MonoSingleton<GameManager>.instance.gameUi.OnUseCoin(delegate(bool b)
		{
			if (b)
			{
				shopStorage.Item item = shopStorage.Get(6401);
				coinItemInfo coinItemInfo = myRes.instance.mRes.listCoinItem[1];
				float num = 0f;
				num = item.Up_Unit_Ratio * 0.1f;
				num += num * (float)coinItemInfo.itemLv * 0.2f;
				num = Mathf.Round(num);
				double myCoin = myRes.instance.mRes.myCoin;
				if (myCoin - (double)num < 0.0)
				{
					return;
				}
				MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting((double)num);
				// The badge count label is refreshed here as well, since this row's purchase path
				// updates it.
				this.lbBadge.text = PVPmgr.instance.pvp.mBadgeCount.ToString("N0");
				this.checkCoin2Status(1, true);
				for (int i = 0; i < this.btnsItem.Length; i++)
				{
					this.checkCoin2Status(i, false);
				}
				MonoSingleton<AccountManager>.instance.firebaseLogEvent("OnShopItem", "6401", 0.0);
			}
		}, 0.0);
	}

	public void OnBuyItem03()
	{
		MonoSingleton<GameManager>.instance.gameUi.OnUseCoin(delegate(bool b)
		{
			if (b)
			{
				shopStorage.Item item = shopStorage.Get(6402);
				coinItemInfo coinItemInfo = myRes.instance.mRes.listCoinItem[2];
				float num = 0f;
				num = item.Up_Unit_Ratio * 0.1f;
				num += num * (float)coinItemInfo.itemLv * 0.2f;
				num = Mathf.Round(num);
				double myCoin = myRes.instance.mRes.myCoin;
				if (myCoin - (double)num < 0.0)
				{
					return;
				}
				MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting((double)num);
				this.checkCoin2Status(2, true);
				// Rows 2 to 6 also call CheckEventMode after the upgrade is stored.
				MonoSingleton<GameManager>.instance.gameUi.CheckEventMode();
				for (int i = 0; i < this.btnsItem.Length; i++)
				{
					this.checkCoin2Status(i, false);
				}
				MonoSingleton<AccountManager>.instance.firebaseLogEvent("OnShopItem", "6402", 0.0);
			}
		}, 0.0);
	}

	public void OnBuyItem04()
	{
		MonoSingleton<GameManager>.instance.gameUi.OnUseCoin(delegate(bool b)
		{
			if (b)
			{
				shopStorage.Item item = shopStorage.Get(6403);
				coinItemInfo coinItemInfo = myRes.instance.mRes.listCoinItem[3];
				float num = 0f;
				num = item.Up_Unit_Ratio * 0.1f;
				num += num * (float)coinItemInfo.itemLv * 0.2f;
				num = Mathf.Round(num);
				double myCoin = myRes.instance.mRes.myCoin;
				if (myCoin - (double)num < 0.0)
				{
					return;
				}
				MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting((double)num);
				this.checkCoin2Status(3, true);
				MonoSingleton<GameManager>.instance.gameUi.CheckEventMode();
				for (int i = 0; i < this.btnsItem.Length; i++)
				{
					this.checkCoin2Status(i, false);
				}
				MonoSingleton<AccountManager>.instance.firebaseLogEvent("OnShopItem", "6403", 0.0);
			}
		}, 0.0);
	}

	public void OnBuyItem05()
	{
		MonoSingleton<GameManager>.instance.gameUi.OnUseCoin(delegate(bool b)
		{
			if (b)
			{
				shopStorage.Item item = shopStorage.Get(6404);
				coinItemInfo coinItemInfo = myRes.instance.mRes.listCoinItem[4];
				float num = 0f;
				num = item.Up_Unit_Ratio * 0.1f;
				num += num * (float)coinItemInfo.itemLv * 0.2f;
				num = Mathf.Round(num);
				double myCoin = myRes.instance.mRes.myCoin;
				if (myCoin - (double)num < 0.0)
				{
					return;
				}
				MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting((double)num);
				this.checkCoin2Status(4, true);
				MonoSingleton<GameManager>.instance.gameUi.CheckEventMode();
				for (int i = 0; i < this.btnsItem.Length; i++)
				{
					this.checkCoin2Status(i, false);
				}
				MonoSingleton<AccountManager>.instance.firebaseLogEvent("OnShopItem", "6404", 0.0);
			}
		}, 0.0);
	}

	public void OnBuyItem06()
	{
		MonoSingleton<GameManager>.instance.gameUi.OnUseCoin(delegate(bool b)
		{
			if (b)
			{
				shopStorage.Item item = shopStorage.Get(6405);
				coinItemInfo coinItemInfo = myRes.instance.mRes.listCoinItem[5];
				float num = 0f;
				num = item.Up_Unit_Ratio * 0.1f;
				num += num * (float)coinItemInfo.itemLv * 0.2f;
				num = Mathf.Round(num);
				double myCoin = myRes.instance.mRes.myCoin;
				if (myCoin - (double)num < 0.0)
				{
					return;
				}
				MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting((double)num);
				this.checkCoin2Status(5, true);
				MonoSingleton<GameManager>.instance.gameUi.CheckEventMode();
				for (int i = 0; i < this.btnsItem.Length; i++)
				{
					this.checkCoin2Status(i, false);
				}
				MonoSingleton<AccountManager>.instance.firebaseLogEvent("OnShopItem", "6405", 0.0);
			}
		}, 0.0);
	}

	public void OnBuyItem07()
	{
		MonoSingleton<GameManager>.instance.gameUi.OnUseCoin(delegate(bool b)
		{
			if (b)
			{
				shopStorage.Item item = shopStorage.Get(6406);
				coinItemInfo coinItemInfo = myRes.instance.mRes.listCoinItem[6];
				float num = 0f;
				// Row 6 is priced from the full Up_Unit_Ratio, unlike rows 0 to 5.
				num = item.Up_Unit_Ratio;
				num += num * (float)coinItemInfo.itemLv * 0.2f;
				num = Mathf.Round(num);
				double myCoin = myRes.instance.mRes.myCoin;
				if (myCoin - (double)num < 0.0)
				{
					return;
				}
				MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting((double)num);
				this.checkCoin2Status(6, true);
				MonoSingleton<GameManager>.instance.gameUi.CheckEventMode();
				for (int i = 0; i < this.btnsItem.Length; i++)
				{
					this.checkCoin2Status(i, false);
				}
				MonoSingleton<AccountManager>.instance.firebaseLogEvent("OnShopItem", "6406", 0.0);
			}
		}, 0.0);
	}

	/// <summary>
	/// Recomputes every button's enabled state against the current coin balance.
	/// </summary>
	private void checkCoinBtn()
	{
		for (int i = 0; i < 4; i++)
		{
			shopStorage.Item item = shopStorage.Get(6000 + i);
			Transform transform = this.btns[i].transform.Find("BTN_Buy");
			// Only visible buy buttons are checked; rows with a running timer keep theirs hidden
			// until FixedUpdate reopens them.
			if (transform.gameObject.activeSelf)
			{
				if (myRes.instance.mRes.myCoin - (double)item.Up_Unit_Ratio < 0.0)
				{
					transform.GetComponent<UIButton>().isEnabled = false;
				}
				else
				{
					transform.GetComponent<UIButton>().isEnabled = true;
				}
			}
		}
		for (int j = 0; j < this.btnsItem.Length; j++)
		{
			this.checkCoin2Status(j, false);
		}
		this.lbBadge.text = PVPmgr.instance.pvp.mBadgeCount.ToString("N0");
		// The badge button is enabled when the balance covers 100 coins.
		this.badageObj.GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkCoin(100.0);
	}

	private void OnDisable()
	{
	}

	/// <summary>
	/// Rebuilds the timed rows from the stored expiries, in the same way Start does, and then
	/// refreshes all buttons. It returns early when called before Start has allocated the arrays.
	/// </summary>
	public void initWin()
	{
		if (this.bTimeChk == null)
		{
			return;
		}
		for (int i = 0; i < 4; i++)
		{
			if (myAccount.instance.account.mInfo.lastItemTime[i] == 0L)
			{
				this.lbTime[i].transform.gameObject.SetActive(false);
				this.btns[i].transform.Find("BTN_Buy").gameObject.SetActive(true);
				this.bTimeChk[i] = false;
				GV.buyedItem[i] = 0f;
			}
			else
			{
				this.lbTime[i].transform.gameObject.SetActive(true);
				this.btns[i].transform.Find("BTN_Buy").gameObject.SetActive(false);
				this.adTime[i] = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.mInfo.lastItemTime[i]);
				this.bTimeChk[i] = true;
			}
		}
		this.checkCoinBtn();
	}

	/// <summary>
	/// Updates each armed countdown from UnbiasedTime rather than the local clock.
	/// </summary>
	private void FixedUpdate()
	{
		for (int i = 0; i < 4; i++)
		{
			if (this.bTimeChk[i])
			{
				this.cTime = this.adTime[i] - UnbiasedTime.Instance.Now();
				// A timer is ended when it has run out, and also when more than an hour (3600
				// seconds) remains. Ending clears the stored expiry, the boost value in
				// GV.buyedItem and the timer label, then reopens the buy button, enabled only if
				// the balance covers its price.
				if (this.cTime.TotalSeconds <= 0.0 || this.cTime.TotalSeconds > 3600.0)
				{
					this.bTimeChk[i] = false;
					this.lbTime[i].transform.gameObject.SetActive(false);
					myAccount.instance.account.mInfo.lastItemTime[i] = 0L;
					this.btns[i].transform.Find("BTN_Buy").GetComponent<UIButton>().isEnabled = myRes.instance.mRes.myCoin - (double)shopStorage.Get(6000 + i).Up_Unit_Ratio >= 0.0;
					this.btns[i].transform.Find("BTN_Buy").gameObject.SetActive(true);
					GV.buyedItem[i] = 0f;
				}
				else
				{
					// Only the minute and second parts are shown, e.g. 125 seconds left shows
					// "02:05".
					this.lbTime[i].text = string.Format("{0:00}:{1:00}", this.cTime.Minutes, this.cTime.Seconds);
				}
			}
		}
	}

	/// <summary>
	/// The buy button is disabled while the confirmation is open, so repeated taps cannot start a
	/// second purchase, and it is enabled again when the callback returns, whatever the answer.
	/// </summary>
	public void OnBuy01()
	{
		this.btns[0].transform.Find("BTN_Buy").GetComponent<UIButton>().isEnabled = false;
		MonoSingleton<GameManager>.instance.gameUi.OnUseCoin(delegate(bool b)
		{
			if (b)
			{
				// On confirmation the expiry (now plus Item_Period seconds) is stored as
				// DateTime.ToBinary in the account and read back through converterTimeStamp, the
				// same path Start and initWin use. The boost value is Item_Stat as a fraction,
				// e.g. 25 gives 0.25.
				this.btns[0].transform.Find("BTN_Buy").gameObject.SetActive(false);
				this.lbTime[0].transform.gameObject.SetActive(true);
				myAccount.instance.account.mInfo.lastItemTime[0] = UnbiasedTime.Instance.Now().AddSeconds((double)shopStorage.Get(6000).Item_Period).ToBinary();
				this.adTime[0] = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.mInfo.lastItemTime[0]);
				this.bTimeChk[0] = true;
				GV.buyedItem[0] = (float)shopStorage.Get(6000).Item_Stat * 0.01f;
				MonoSingleton<GameManager>.instance.gameUi.setItemClear(0);
				MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting((double)shopStorage.Get(6000).Up_Unit_Ratio);
				// This refresh runs after the coins are taken, so every button reflects the new
				// balance.
				this.checkCoinBtn();
				MonoSingleton<AccountManager>.instance.firebaseLogEvent("OnShopItem", "6000", 0.0);
			}
			this.btns[0].transform.Find("BTN_Buy").GetComponent<UIButton>().isEnabled = true;
		}, 0.0);
	}

	/// <summary>
	/// Same flow as OnBuy01 for slot 1 and shop entry 6001.
	/// </summary>
	public void OnBuy02()
	{
		this.btns[1].transform.Find("BTN_Buy").GetComponent<UIButton>().isEnabled = false;
		MonoSingleton<GameManager>.instance.gameUi.OnUseCoin(delegate(bool b)
		{
			if (b)
			{
				this.btns[1].transform.Find("BTN_Buy").gameObject.SetActive(false);
				this.lbTime[1].transform.gameObject.SetActive(true);
				myAccount.instance.account.mInfo.lastItemTime[1] = UnbiasedTime.Instance.Now().AddSeconds((double)shopStorage.Get(6001).Item_Period).ToBinary();
				this.adTime[1] = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.mInfo.lastItemTime[1]);
				this.bTimeChk[1] = true;
				GV.buyedItem[1] = (float)shopStorage.Get(6001).Item_Stat * 0.01f;
				MonoSingleton<GameManager>.instance.gameUi.setItemClear(1);
				MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting((double)shopStorage.Get(6001).Up_Unit_Ratio);
				this.checkCoinBtn();
				MonoSingleton<AccountManager>.instance.firebaseLogEvent("OnShopItem", "6001", 0.0);
			}
			this.btns[1].transform.Find("BTN_Buy").GetComponent<UIButton>().isEnabled = true;
		}, 0.0);
	}

	/// <summary>
	/// Same flow as OnBuy01 for slot 2 and shop entry 6002.
	/// </summary>
	public void OnBuy03()
	{
		this.btns[2].transform.Find("BTN_Buy").GetComponent<UIButton>().isEnabled = false;
		MonoSingleton<GameManager>.instance.gameUi.OnUseCoin(delegate(bool b)
		{
			if (b)
			{
				this.btns[2].transform.Find("BTN_Buy").gameObject.SetActive(false);
				this.lbTime[2].transform.gameObject.SetActive(true);
				myAccount.instance.account.mInfo.lastItemTime[2] = UnbiasedTime.Instance.Now().AddSeconds((double)shopStorage.Get(6002).Item_Period).ToBinary();
				this.adTime[2] = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.mInfo.lastItemTime[2]);
				this.bTimeChk[2] = true;
				GV.buyedItem[2] = (float)shopStorage.Get(6002).Item_Stat * 0.01f;
				MonoSingleton<GameManager>.instance.gameUi.setItemClear(2);
				MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting((double)shopStorage.Get(6002).Up_Unit_Ratio);
				this.checkCoinBtn();
				MonoSingleton<AccountManager>.instance.firebaseLogEvent("OnShopItem", "6002", 0.0);
			}
			this.btns[2].transform.Find("BTN_Buy").GetComponent<UIButton>().isEnabled = true;
		}, 0.0);
	}

	/// <summary>
	/// Same flow as OnBuy01 for slot 3 and shop entry 6003; here the coins are taken before
	/// setItemClear is called.
	/// </summary>
	public void OnBuy04()
	{
		this.btns[3].transform.Find("BTN_Buy").GetComponent<UIButton>().isEnabled = false;
		MonoSingleton<GameManager>.instance.gameUi.OnUseCoin(delegate(bool b)
		{
			if (b)
			{
				this.btns[3].transform.Find("BTN_Buy").gameObject.SetActive(false);
				this.lbTime[3].transform.gameObject.SetActive(true);
				myAccount.instance.account.mInfo.lastItemTime[3] = UnbiasedTime.Instance.Now().AddSeconds((double)shopStorage.Get(6003).Item_Period).ToBinary();
				this.adTime[3] = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.mInfo.lastItemTime[3]);
				this.bTimeChk[3] = true;
				GV.buyedItem[3] = (float)shopStorage.Get(6003).Item_Stat * 0.01f;
				MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting((double)shopStorage.Get(6003).Up_Unit_Ratio);
				MonoSingleton<GameManager>.instance.gameUi.setItemClear(3);
				this.checkCoinBtn();
				MonoSingleton<AccountManager>.instance.firebaseLogEvent("OnShopItem", "6003", 0.0);
			}
			this.btns[3].transform.Find("BTN_Buy").GetComponent<UIButton>().isEnabled = true;
		}, 0.0);
	}
}

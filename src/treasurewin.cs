/*
 * Runs a material inventory window: a scrolling grid of owned materials, a detail panel for
 * upgrading or selling one, and a three-item shop with a timed refresh. OnInit builds or resets
 * grid rows from the inventory count, and OnDetailInfo records which entry is open (matIndex,
 * matUpNuts, lbMatLv) so OnMatUpgrade and OnMatSell act on it afterwards. The shop offer lives in
 * buyMatId, kept under the "buyMaterial" key as "id_id_id" and rerolled by refreshMatList or per
 * slot by addMatList. Purchases, upgrades and refunds change three currency balances through
 * NutsMinus/NutsPlus, after which resouceCheck redraws them. Setting matScroll to null forces the
 * next OnInit to create a fresh grid.
 */
using System;
using UnityEngine;

public class treasurewin : MonoBehaviour
{
	public GameObject defaultInfo;

	public GameObject matInfo;

	public GameObject matbuyInfo;

	public GameObject mGrid;

	public GameObject matList;

	public GameObject matScroll;

	public GameObject btnUp;

	public GameObject btnBack;

	public GameObject btnBuy;

	private GameObject slot;

	public GameObject slotPrefabs;

	public GameObject scrollPrefabs;

	/// <summary>
	/// Three balance labels, filled by resouceCheck in order: index 0 from GNuts, 1 from SNuts, 2
	/// from BNuts.
	/// </summary>
	public UILabel[] btnCnt;

	/// <summary>
	/// The three shop buttons, taken from the first three children of matList in Start.
	/// </summary>
	private UIButton[] matButtons;

	/// <summary>
	/// Material IDs currently offered in the three shop slots, each in 4100..4169 as produced by
	/// the roll loops.
	/// </summary>
	private int[] buyMatId;

	/// <summary>
	/// Coin cost of a paid shop refresh, also shown on the refresh button and checked with
	/// checkCoin.
	/// </summary>
	private readonly int REFRESHCOIN = 50;

	private GameObject btnMatUp;

	private GameObject btnSell;

	private Transform freeObj;

	private Transform useCoinObj;

	/// <summary>
	/// True while the refresh countdown runs; FixedUpdate does nothing while it is false.
	/// </summary>
	private bool bTime;

	private UILabel lbTime;

	private Action buyCallback;

	/// <summary>
	/// Index of the shop slot chosen in OnBuyMatItem, or -1 when nothing is selected.
	/// </summary>
	private int selectMatIndex;

	private int matUp;

	/// <summary>
	/// Upgrade cost computed by OnDetailInfo or OnMatUpgrade and charged by the next OnMatUpgrade.
	/// </summary>
	private decimal matUpNuts;

	/// <summary>
	/// Position in listMat of the entry opened by OnDetailInfo; OnMatUpgrade and OnMatSell both
	/// read it.
	/// </summary>
	private int matIndex;

	/// <summary>
	/// Level label of the grid slot that opened the detail panel, updated on upgrade so the grid
	/// matches.
	/// </summary>
	private UILabel lbMatLv;

	private TimeSpan cTime;

	/// <summary>
	/// Moment the refresh becomes free again; FixedUpdate measures the countdown against it.
	/// </summary>
	private DateTime adTime;

	private static Action<bool> uc;

	/// <summary>
	/// Wires the shop buttons, sets up the refresh button, then fills the shop before grabbing the
	/// detail panel buttons.
	/// </summary>
	private void Start()
	{
		this.slot = this.mGrid.transform.GetChild(0).gameObject;
		int childCount = this.slot.transform.childCount;
		this.matButtons = new UIButton[3];
		for (int i = 0; i < 3; i++)
		{
			Transform child = this.matList.transform.GetChild(i);
			// Each button calls OnBuyMatItem with its own index bound as the delegate parameter,
			// so button 2 calls OnBuyMatItem(2).
			EventDelegate eventDelegate = new EventDelegate(this, "OnBuyMatItem");
			eventDelegate.parameters[0] = new EventDelegate.Parameter(i);
			child.GetComponent<UIButton>().onClick.Add(eventDelegate);
			this.matButtons[i] = child.GetComponent<UIButton>();
		}
		this.btnBuy.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnSelectMatBuy"));
		this.freeObj = this.matList.transform.Find("Btn_Refresh").Find("Free");
		this.useCoinObj = this.matList.transform.Find("Btn_Refresh").Find("UseCoin");
		this.useCoinObj.Find("Label_Num").GetComponent<UILabel>().text = this.REFRESHCOIN.ToString("N0");
		// A stored refresh time of zero means no refresh has run yet, so the free variant is
		// shown.
		if (myAccount.instance.account.materialRefreshTime == 0L)
		{
			this.freeObj.gameObject.SetActive(true);
			this.useCoinObj.gameObject.SetActive(false);
		}
		this.lbTime = this.useCoinObj.Find("Label_Time").GetComponent<UILabel>();
		if (Application.isEditor)
		{
			// In the editor the saved offer is dropped, so refreshMatList below rolls a new one
			// each run.
			EncryptedPlayerPrefs.DeleteKey("buyMaterial");
		}
		this.refreshMatList();
		this.btnMatUp = this.matInfo.transform.Find("BTN_Upgrade").gameObject;
		this.btnSell = this.matInfo.transform.Find("BTN_Sell").gameObject;
	}

	private void OnEnable()
	{
	}

	/// <summary>
	/// Writes the three balances into btnCnt; any exception, such as a missing label, is swallowed
	/// so callers carry on.
	/// </summary>
	private void resouceCheck()
	{
		try
		{
			this.btnCnt[0].text = Utility.ChangeMoney(GV.GNuts.ToString());
			this.btnCnt[1].text = Utility.ChangeMoney(GV.SNuts.ToString());
			this.btnCnt[2].text = Utility.ChangeMoney(GV.BNuts.ToString());
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Redraws balances and drops the current scroll so the next OnInit builds a new grid.
	/// </summary>
	public void resetStatus()
	{
		this.resouceCheck();
		if (this.matScroll != null)
		{
			this.matScroll.SetActive(false);
			this.matScroll = null;
		}
	}

	/// <summary>
	/// Creates the grid when matScroll is null, otherwise resets its rows; rows hold four slots
	/// each.
	/// </summary>
	public void OnInit()
	{
		if (this.matScroll == null)
		{
			// A fresh scroll instance replaces any dropped one, and mGrid is repointed at its
			// first child.
			this.matScroll = NGUITools.AddChild(base.gameObject, this.scrollPrefabs);
			this.matScroll.transform.localPosition = new Vector3(0f, 369f, 0f);
			this.mGrid = this.matScroll.transform.GetChild(0).gameObject;
		}
		int childCount = this.mGrid.transform.childCount;
		if (childCount == 0)
		{
			// Row count is ceil((currentInvenCount + 1) / 4): a count of 10 gives 11 / 4 = 2
			// remainder 3, so 3 rows.
			int num = myRes.instance.mRes.currentInvenCount + 1;
			int num2 = num / 4;
			int num3 = num % 4;
			if (num3 != 0)
			{
				num2++;
			}
			for (int i = 0; i < num2; i++)
			{
				GameObject gameObject = NGUITools.AddChild(this.mGrid, this.slotPrefabs);
				// Rows are named "00", "01", …; OnDetailInfo parses this name back to find the row
				// number.
				gameObject.name = i.ToString("D2");
				treasuerItem treasuerItem = gameObject.GetComponent<treasuerItem>();
				// The component is added if the prefab lacks it, so every row ends up with a
				// treasuerItem.
				if (treasuerItem == null)
				{
					treasuerItem = gameObject.AddComponent<treasuerItem>();
				}
				// Passes this window's object, which the slot uses to reach back to this
				// component.
				treasuerItem.OnSlotInit(base.gameObject);
			}
		}
		else
		{
			// Existing grid: the same row count is recomputed and those rows reset, so the grid
			// needs at least that many children.
			int num4 = myRes.instance.mRes.currentInvenCount + 1;
			int num5 = num4 / 4;
			int num6 = num4 % 4;
			if (num6 != 0)
			{
				num5++;
			}
			for (int j = 0; j < num5; j++)
			{
				Transform child = this.mGrid.transform.GetChild(j);
				treasuerItem component = child.GetComponent<treasuerItem>();
				component.OnSlotReset();
			}
		}
		this.resouceCheck();
	}

	/// <summary>
	/// Restores the default layout so the window reopens on the inventory view with no shop
	/// selection.
	/// </summary>
	private void OnDisable()
	{
		this.defaultInfo.SetActive(true);
		this.matInfo.SetActive(false);
		this.matbuyInfo.SetActive(false);
		this.btnBuy.SetActive(false);
		this.btnUp.SetActive(true);
		this.btnBack.SetActive(false);
		this.matList.SetActive(false);
		this.matButtons[0].transform.Find("Select").gameObject.SetActive(false);
		this.matButtons[1].transform.Find("Select").gameObject.SetActive(false);
		this.matButtons[2].transform.Find("Select").gameObject.SetActive(false);
		if (this.matScroll != null)
		{
			this.matScroll.SetActive(true);
		}
	}

	/// <summary>
	/// Subtracts from one balance and floors it at zero; negative amounts are ignored. Index 3 is
	/// BNuts, 2 SNuts, and 1 or any other value GNuts.
	/// </summary>
	private void NutsMinus(int index, decimal nuts)
	{
		if (nuts < 0m)
		{
			return;
		}
		// The decimal goes through text into BigInteger, so callers pass whole values (int prices
		// or rounded costs).
		System.Numerics.BigInteger value = System.Numerics.BigInteger.Parse(nuts.ToString());
		if (index == 3)
		{
			GV.BNuts -= value;
			if (GV.BNuts < 0)
			{
				GV.BNuts = 0;
			}
		}
		else if (index == 2)
		{
			GV.SNuts -= value;
			if (GV.SNuts < 0)
			{
				GV.SNuts = 0;
			}
		}
		else if (index == 1)
		{
			GV.GNuts -= value;
			if (GV.GNuts < 0)
			{
				GV.GNuts = 0;
			}
		}
		else
		{
			GV.GNuts -= value;
			if (GV.GNuts < 0)
			{
				GV.GNuts = 0;
			}
		}
	}

	/// <summary>
	/// Adds to one balance with the same index mapping as NutsMinus; negative amounts are ignored
	/// and there is no upper cap.
	/// </summary>
	private void NutsPlus(int index, decimal nuts)
	{
		if (nuts < 0m)
		{
			return;
		}
		System.Numerics.BigInteger value = System.Numerics.BigInteger.Parse(nuts.ToString());
		if (index == 3)
		{
			GV.BNuts += value;
		}
		else if (index == 2)
		{
			GV.SNuts += value;
		}
		else if (index == 1)
		{
			GV.GNuts += value;
		}
		else
		{
			GV.GNuts += value;
		}
	}

	/// <summary>
	/// Buys the selected shop material after confirmation, unless the inventory is already full.
	/// </summary>
	public void OnSelectMatBuy()
	{
		// Full when owned materials reach currentInvenCount; the popup callback does nothing
		// either way.
		if (myRes.instance.mRes.listMat.Count >= myRes.instance.mRes.currentInvenCount)
		{
			MonoSingleton<GameManager>.instance.gameUi.OnFullInven(delegate(bool b)
			{
				if (b)
				{
				}
			}, 0.0);
			return;
		}
		// The buy button is hidden while the confirm dialog is open and shown again only if the
		// player declines.
		this.btnBuy.SetActive(false);
		// Slot and item are captured now, because selectMatIndex is reset to -1 inside the
		// callback.
		int idx = this.selectMatIndex;
		epicStorage.MatItem _item1 = epicStorage.MatGet(this.buyMatId[idx]);
		MonoSingleton<GameManager>.instance.gameUi.OnUseMat(delegate(bool b)
		{
			if (b)
			{
				// Dropping the scroll makes the next OnInit rebuild the grid so the new material
				// gets a slot.
				if (this.matScroll != null)
				{
					this.matScroll.SetActive(false);
					this.matScroll = null;
				}
				this.defaultInfo.SetActive(true);
				this.matInfo.SetActive(false);
				this.matbuyInfo.SetActive(false);
				this.addMatList(idx, _item1);
				this.selectMatIndex = -1;
				this.matButtons[0].isEnabled = true;
				this.matButtons[1].isEnabled = true;
				this.matButtons[2].isEnabled = true;
				this.matButtons[0].transform.Find("Select").gameObject.SetActive(false);
				this.matButtons[1].transform.Find("Select").gameObject.SetActive(false);
				this.matButtons[2].transform.Find("Select").gameObject.SetActive(false);
				// Certain material IDs affect other views, which are refreshed here after the
				// purchase.
				if (_item1.Img_Name == 4103)
				{
					MonoSingleton<GameManager>.instance.gameUi.trackWin.GetComponent<trackraceCtrl>().resetTrackValue();
				}
				else if (_item1.Img_Name == 4107 || _item1.Img_Name == 4108)
				{
					MonoSingleton<GameManager>.instance.gameUi.OnTeamInfoRefresh();
				}
				MonoSingleton<AccountManager>.instance.firebaseLogEvent("OnbuyMat", "buyMat", 0.0);
			}
			else
			{
				this.btnBuy.SetActive(true);
			}
		}, 0.0);
	}

	/// <summary>
	/// Shows the chosen shop material in the buy panel, sets the price and its currency, and marks
	/// the button as selected.
	/// </summary>
	public void OnBuyMatItem(int idx)
	{
		this.selectMatIndex = idx;
		this.defaultInfo.SetActive(false);
		this.matInfo.SetActive(false);
		epicStorage.MatItem matItem = epicStorage.MatGet(this.buyMatId[idx]);
		this.matbuyInfo.transform.Find("icon").GetComponent<UISprite>().spriteName = matItem.Img_Name.ToString();
		MonoSingleton<GameManager>.instance.ChangeUILocalization(this.matbuyInfo.transform.Find("Label_Name"), matItem.Text_Name);
		MonoSingleton<GameManager>.instance.ChangeUILocalization(this.matbuyInfo.transform.Find("Label_text"), matItem.Text_Description);
		this.matbuyInfo.SetActive(true);
		int num = matItem.Buy_Mat;
		this.btnBuy.transform.Find("Label_Num").GetComponent<UILabel>().text = Utility.ChangeMoney(num.ToString());
		// Up_Unit picks the currency: 1 gold, 2 silver, 3 bronze, any other value gold; the buy
		// button is enabled only if the balance covers the price.
		if (matItem.Up_Unit == 1)
		{
			this.btnBuy.transform.Find("icon_Coin").GetComponent<UISprite>().spriteName = "nut_gold";
			this.btnBuy.transform.GetComponent<UIButton>().isEnabled = this.goldnutCheck((decimal)num);
		}
		else if (matItem.Up_Unit == 2)
		{
			this.btnBuy.transform.Find("icon_Coin").GetComponent<UISprite>().spriteName = "nut_silver";
			this.btnBuy.transform.GetComponent<UIButton>().isEnabled = this.silvernutCheck((decimal)num);
		}
		else if (matItem.Up_Unit == 3)
		{
			this.btnBuy.transform.Find("icon_Coin").GetComponent<UISprite>().spriteName = "nut_bronze";
			this.btnBuy.transform.GetComponent<UIButton>().isEnabled = this.bronzenutCheck((decimal)num);
		}
		else
		{
			this.btnBuy.transform.Find("icon_Coin").GetComponent<UISprite>().spriteName = "nut_gold";
			this.btnBuy.transform.GetComponent<UIButton>().isEnabled = this.goldnutCheck((decimal)num);
		}
		this.btnBuy.SetActive(true);
		// All buttons are re-enabled and unmarked first, then only the chosen one is disabled and
		// marked.
		this.matButtons[0].isEnabled = true;
		this.matButtons[1].isEnabled = true;
		this.matButtons[2].isEnabled = true;
		this.matButtons[0].transform.Find("Select").gameObject.SetActive(false);
		this.matButtons[1].transform.Find("Select").gameObject.SetActive(false);
		this.matButtons[2].transform.Find("Select").gameObject.SetActive(false);
		this.matButtons[idx].isEnabled = false;
		this.matButtons[idx].transform.Find("Select").gameObject.SetActive(true);
	}

	/// <summary>
	/// Adds the bought material to the inventory, charges its price, then rerolls only the bought
	/// slot and refreshes the shop view.
	/// </summary>
	private void addMatList(int m, epicStorage.MatItem _mat)
	{
		int num = this.buyMatId[m];
		int num2 = num - 4100;
		// Star level cycles 1..5 with the ID offset: ID 4107 gives 7 % 5 + 1 = 3 stars.
		int starLv = num2 % 5 + 1;
		MatInfo matInfo = new MatInfo(num, starLv, _mat.Img_Name.ToString());
		// New materials start at level 1 with stats copied from the table; Up_Num takes
		// Up_MultiNum_Buy, which later drives the cost curve.
		matInfo.MatLv = 1;
		matInfo.Stat_Default = _mat.Stat_Default;
		matInfo.Up_Max = _mat.Up_Max;
		matInfo.Up_Stat = _mat.Up_Stat;
		matInfo.Value = _mat.Value;
		matInfo.Up_Unit = _mat.Up_Unit;
		matInfo.Up_Ratio = _mat.Up_Ratio;
		matInfo.Buy_Mat = _mat.Buy_Mat;
		matInfo.Up_Num = _mat.Up_MultiNum_Buy;
		myRes.instance.mRes.listMat.Add(matInfo);
		this.NutsMinus(_mat.Up_Unit, (decimal)_mat.Buy_Mat);
		this.resouceCheck();
		int num3 = 0;
		int num4 = 0;
		int num5 = 0;
		// num3 and num4 are the other two slots, so the replacement differs from the items still
		// on offer.
		if (m == 0)
		{
			num3 = 1;
			num4 = 2;
		}
		else if (m == 1)
		{
			num3 = 0;
			num4 = 2;
		}
		else if (m == 2)
		{
			num3 = 0;
			num4 = 1;
		}
		// Tries up to 140 random IDs; the first one not matching the other slots and unlocked for
		// prestigeCount + 1 wins. The bought slot's old ID is not excluded, and if no try
		// qualifies the slot keeps its old ID.
		int num6 = 0;
		int i = 0;
		while (i < 140)
		{
			num6 = (int)Well512.Next(0, 70);
			// A roll of 70 is clamped to 69 so the ID stays within 4100..4169.
			if (num6 == 70)
			{
				num6 = 69;
			}
			num6 = 4100 + num6;
			if (this.buyMatId[num3] != num6 && this.buyMatId[num4] != num6)
			{
				epicStorage.MatItem matItem = epicStorage.MatGet(num6);
				if (myRes.instance.mRes.prestigeCount + 1 >= matItem.Unlock_Prestige_Num)
				{
					this.buyMatId[m] = num6;
					break;
				}
			}
			i++;
		}
		// Saves the updated offer in the same "id_id_id" form refreshMatList reads back.
		string value = this.buyMatId[0].ToString() + "_" + this.buyMatId[1].ToString() + "_" + this.buyMatId[2].ToString();
		EncryptedPlayerPrefs.SetString("buyMaterial", value);
		Transform child = this.matList.transform.GetChild(m);
		_mat = epicStorage.MatGet(this.buyMatId[m]);
		child.Find("icon_Mat").GetComponent<UISprite>().spriteName = _mat.Img_Name.ToString();
		if (_mat.Up_Unit == 1)
		{
			child.Find("icon_Nut").GetComponent<UISprite>().spriteName = "nut_gold";
		}
		else if (_mat.Up_Unit == 2)
		{
			child.Find("icon_Nut").GetComponent<UISprite>().spriteName = "nut_silver";
		}
		else if (_mat.Up_Unit == 3)
		{
			child.Find("icon_Nut").GetComponent<UISprite>().spriteName = "nut_bronze";
		}
		else
		{
			child.Find("icon_Nut").GetComponent<UISprite>().spriteName = "nut_gold";
		}
		child.Find("Label_Num").GetComponent<UILabel>().text = Utility.ChangeMoney(_mat.Buy_Mat.ToString());
		num2 = this.buyMatId[m] - 4100;
		starLv = num2 % 5 + 1;
		Transform transform = child.Find("Star");
		for (int j = 1; j <= 5; j++)
		{
			if (j <= starLv)
			{
				transform.GetChild(j - 1).gameObject.SetActive(true);
			}
			else
			{
				transform.GetChild(j - 1).gameObject.SetActive(false);
			}
		}
		// The balance just dropped, so affordability is rechecked for all three slots; Up_Unit 3
		// is bronze, 2 silver, anything else gold.
		for (int k = 0; k < 3; k++)
		{
			child = this.matList.transform.GetChild(k);
			_mat = epicStorage.MatGet(this.buyMatId[k]);
			if (_mat.Up_Unit == 3)
			{
				child.GetComponent<UIButton>().isEnabled = this.bronzenutCheck((decimal)_mat.Buy_Mat);
			}
			else if (_mat.Up_Unit == 2)
			{
				child.GetComponent<UIButton>().isEnabled = this.silvernutCheck((decimal)_mat.Buy_Mat);
			}
			else
			{
				child.GetComponent<UIButton>().isEnabled = this.goldnutCheck((decimal)_mat.Buy_Mat);
			}
		}
	}

	/// <summary>
	/// Switches from the inventory grid to the shop and decides whether the refresh is free or
	/// paid.
	/// </summary>
	public void OnMatBuy()
	{
		if (!this.defaultInfo.activeSelf)
		{
			this.defaultInfo.SetActive(true);
			this.matInfo.SetActive(false);
		}
		this.btnUp.SetActive(false);
		this.btnBack.SetActive(true);
		this.btnBuy.SetActive(false);
		this.matList.SetActive(true);
		this.matScroll.SetActive(false);
		this.matbuyInfo.SetActive(false);
		this.matButtons[0].isEnabled = true;
		this.matButtons[1].isEnabled = true;
		this.matButtons[2].isEnabled = true;
		// With no stored refresh time, refresh is free now and adTime is set to the present.
		if (myAccount.instance.account.materialRefreshTime == 0L)
		{
			this.matList.transform.Find("Btn_Refresh").GetComponent<UIButton>().isEnabled = true;
			this.freeObj.gameObject.SetActive(true);
			this.useCoinObj.gameObject.SetActive(false);
			this.bTime = false;
			this.adTime = DateTime.Now;
		}
		else
		{
			this.adTime = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.materialRefreshTime);
			this.cTime = this.adTime - DateTime.Now;
			// A remaining time below zero or over 3700 seconds is treated as expired, so refresh
			// is free.
			if (this.cTime.TotalSeconds < 0.0 || this.cTime.TotalSeconds > 3700.0)
			{
				this.matList.transform.Find("Btn_Refresh").GetComponent<UIButton>().isEnabled = true;
				this.freeObj.gameObject.SetActive(true);
				this.useCoinObj.gameObject.SetActive(false);
				this.bTime = false;
			}
			else
			{
				// Still counting down: refresh costs REFRESHCOIN, the button depends on the coin
				// balance, and bTime starts FixedUpdate.
				this.matList.transform.Find("Btn_Refresh").GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkCoin(this.REFRESHCOIN);
				this.freeObj.gameObject.SetActive(false);
				this.useCoinObj.gameObject.SetActive(true);
				this.bTime = true;
			}
		}
	}

	/// <summary>
	/// Updates the countdown label each fixed step while bTime is set and switches to free refresh
	/// when time runs out.
	/// </summary>
	private void FixedUpdate()
	{
		if (!this.bTime)
		{
			return;
		}
		this.cTime = this.adTime - DateTime.Now;
		if (this.cTime.TotalSeconds <= 0.0 || this.cTime.TotalSeconds > 3700.0)
		{
			this.bTime = false;
			this.matList.transform.Find("Btn_Refresh").GetComponent<UIButton>().isEnabled = true;
			this.freeObj.gameObject.SetActive(true);
			this.useCoinObj.gameObject.SetActive(false);
		}
		else
		{
			// Shows minutes and seconds of the remainder, e.g. 9 min 5 s as "09:05".
			this.lbTime.text = string.Format("{0:00}:{1:00}", this.cTime.Minutes, this.cTime.Seconds);
		}
	}

	/// <summary>
	/// Returns from the shop to the inventory grid, rebuilding it if it was dropped, and clears any
	/// shop selection.
	/// </summary>
	public void OnMatBack()
	{
		this.btnUp.SetActive(true);
		this.btnBack.SetActive(false);
		this.matList.SetActive(false);
		if (this.matScroll == null)
		{
			this.OnInit();
		}
		this.matScroll.SetActive(true);
		int childCount = this.mGrid.transform.childCount;
		int num = myRes.instance.mRes.currentInvenCount + 1;
		int num2 = num / 4;
		int num3 = num % 4;
		if (num3 != 0)
		{
			num2++;
		}
		for (int i = 0; i < num2; i++)
		{
			Transform child = this.mGrid.transform.GetChild(i);
			treasuerItem component = child.GetComponent<treasuerItem>();
			component.OnSlotReset();
		}
		if (!this.defaultInfo.activeSelf)
		{
			this.defaultInfo.SetActive(true);
			this.matInfo.SetActive(false);
		}
		this.matbuyInfo.SetActive(false);
		this.matButtons[0].isEnabled = true;
		this.matButtons[1].isEnabled = true;
		this.matButtons[2].isEnabled = true;
		this.matButtons[0].transform.Find("Select").gameObject.SetActive(false);
		this.matButtons[1].transform.Find("Select").gameObject.SetActive(false);
		this.matButtons[2].transform.Find("Select").gameObject.SetActive(false);
	}

	/// <summary>
	/// Loads the saved offer or rolls three new distinct IDs, then draws each shop slot with icon,
	/// currency, price and stars.
	/// </summary>
	public void refreshMatList()
	{
		this.matList.transform.Find("Btn_Refresh").GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkCoin(this.REFRESHCOIN);
		if (EncryptedPlayerPrefs.HasKey("buyMaterial"))
		{
			// The stored text is split on '_' and its first three parts parsed as the slot IDs.
			string[] array = EncryptedPlayerPrefs.GetString("buyMaterial").Split(new char[]
			{
				'_'
			});
			this.buyMatId = new int[3];
			this.buyMatId[0] = int.Parse(array[0]);
			this.buyMatId[1] = int.Parse(array[1]);
			this.buyMatId[2] = int.Parse(array[2]);
		}
		else
		{
			this.buyMatId = new int[3];
			int num = 0;
			int i = 0;
			epicStorage.MatItem matItem;
			// Each slot's loop stops at the first ID unlocked for prestigeCount + 1, trying at
			// most 140 times; later slots also skip IDs already chosen.
			while (i < 140)
			{
				num = (int)Well512.Next(0, 70);
				if (num == 70)
				{
					num = 69;
				}
				num = 4100 + num;
				matItem = epicStorage.MatGet(num);
				if (myRes.instance.mRes.prestigeCount + 1 >= matItem.Unlock_Prestige_Num)
				{
					this.buyMatId[0] = num;
					break;
				}
				i++;
			}
			int j = 0;
			while (j < 140)
			{
				num = (int)Well512.Next(0, 70);
				if (num == 70)
				{
					num = 69;
				}
				num = 4100 + num;
				matItem = epicStorage.MatGet(num);
				if (this.buyMatId[0] != num && myRes.instance.mRes.prestigeCount + 1 >= matItem.Unlock_Prestige_Num)
				{
					this.buyMatId[1] = num;
					break;
				}
				j++;
			}
			int k = 0;
			while (k < 140)
			{
				num = (int)Well512.Next(0, 70);
				if (num == 70)
				{
					num = 69;
				}
				num = 4100 + num;
				matItem = epicStorage.MatGet(num);
				if (this.buyMatId[0] != num && this.buyMatId[1] != num && myRes.instance.mRes.prestigeCount + 1 >= matItem.Unlock_Prestige_Num)
				{
					this.buyMatId[2] = num;
					break;
				}
				k++;
			}
			string value = this.buyMatId[0].ToString() + "_" + this.buyMatId[1].ToString() + "_" + this.buyMatId[2].ToString();
			EncryptedPlayerPrefs.SetString("buyMaterial", value);
		}
		epicStorage.MatItem matItem2;
		for (int l = 0; l < 3; l++)
		{
			Transform child = this.matList.transform.GetChild(l);
			matItem2 = epicStorage.MatGet(this.buyMatId[l]);
			child.Find("icon_Mat").GetComponent<UISprite>().spriteName = matItem2.Img_Name.ToString();
			if (matItem2.Up_Unit == 1)
			{
				child.GetComponent<UIButton>().isEnabled = this.goldnutCheck((decimal)matItem2.Buy_Mat);
				child.Find("icon_Nut").GetComponent<UISprite>().spriteName = "nut_gold";
			}
			else if (matItem2.Up_Unit == 2)
			{
				child.GetComponent<UIButton>().isEnabled = this.silvernutCheck((decimal)matItem2.Buy_Mat);
				child.Find("icon_Nut").GetComponent<UISprite>().spriteName = "nut_silver";
			}
			else if (matItem2.Up_Unit == 3)
			{
				child.GetComponent<UIButton>().isEnabled = this.bronzenutCheck((decimal)matItem2.Buy_Mat);
				child.Find("icon_Nut").GetComponent<UISprite>().spriteName = "nut_bronze";
			}
			else
			{
				child.GetComponent<UIButton>().isEnabled = this.goldnutCheck((decimal)matItem2.Buy_Mat);
				child.Find("icon_Nut").GetComponent<UISprite>().spriteName = "nut_gold";
			}
			// This label shows the raw price, while addMatList formats it with ChangeMoney.
			child.Find("Label_Num").GetComponent<UILabel>().text = matItem2.Buy_Mat.ToString();
			int num2 = this.buyMatId[l] - 4100;
			int starLv = num2 % 5 + 1;
			Transform transform = child.Find("Star");
			for (int m = 1; m <= 5; m++)
			{
				if (m <= starLv)
				{
					transform.GetChild(m - 1).gameObject.SetActive(true);
				}
				else
				{
					transform.GetChild(m - 1).gameObject.SetActive(false);
				}
			}
		}
		// After a reroll nothing is selected, so the buy button is hidden until a slot is tapped.
		this.selectMatIndex = -1;
		this.matButtons[0].isEnabled = true;
		this.matButtons[1].isEnabled = true;
		this.matButtons[2].isEnabled = true;
		this.matButtons[0].transform.Find("Select").gameObject.SetActive(false);
		this.matButtons[1].transform.Find("Select").gameObject.SetActive(false);
		this.matButtons[2].transform.Find("Select").gameObject.SetActive(false);
		this.btnBuy.SetActive(false);
	}

	/// <summary>
	/// True when the GNuts balance minus the amount is zero or more, i.e. the price is affordable.
	/// </summary>
	public bool goldnutCheck(decimal m)
	{
		System.Numerics.BigInteger gNuts = GV.GNuts;
		System.Numerics.BigInteger value = gNuts - System.Numerics.BigInteger.Parse(m.ToString());
		return value >= 0;
	}

	public bool silvernutCheck(decimal m)
	{
		System.Numerics.BigInteger sNuts = GV.SNuts;
		System.Numerics.BigInteger value = sNuts - System.Numerics.BigInteger.Parse(m.ToString());
		return value >= 0;
	}

	public bool bronzenutCheck(decimal m)
	{
		System.Numerics.BigInteger bNuts = GV.BNuts;
		System.Numerics.BigInteger value = bNuts - System.Numerics.BigInteger.Parse(m.ToString());
		return value >= 0;
	}

	/// <summary>
	/// The first refresh is free and starts a ten-minute timer; during the timer a refresh costs
	/// REFRESHCOIN after confirmation.
	/// </summary>
	public void OnMatRefresh()
	{
		if (!this.bTime)
		{
			// The time is stored as ToBinary of UnbiasedTime plus ten minutes and read back
			// through converterTimeStamp into adTime.
			myAccount.instance.account.materialRefreshTime = UnbiasedTime.Instance.Now().AddMinutes(10.0).ToBinary();
			this.adTime = MonoSingleton<AccountManager>.instance.converterTimeStamp(myAccount.instance.account.materialRefreshTime);
			this.matList.transform.Find("Btn_Refresh").GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkCoin(this.REFRESHCOIN);
			this.freeObj.gameObject.SetActive(false);
			this.useCoinObj.gameObject.SetActive(true);
			this.bTime = true;
			// Deleting the key makes refreshMatList roll a new offer rather than reload the old
			// one.
			EncryptedPlayerPrefs.DeleteKey("buyMaterial");
			this.refreshMatList();
		}
		else
		{
			MonoSingleton<GameManager>.instance.gameUi.OnMatRefresh(delegate(bool b)
			{
				if (b)
				{
					// A paid refresh deducts the coins and rerolls but leaves the running timer
					// unchanged.
					MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting(this.REFRESHCOIN);
					EncryptedPlayerPrefs.DeleteKey("buyMaterial");
					this.refreshMatList();
				}
			}, this.REFRESHCOIN);
		}
	}

	/// <summary>
	/// Opens the detail panel for one owned material, selected by grid row name and slot index, and
	/// works out the next upgrade cost.
	/// </summary>
	public void OnDetailInfo(string name, int idx, UILabel lvText)
	{
		int childCount = this.mGrid.transform.childCount;
		int num = myRes.instance.mRes.currentInvenCount + 1;
		int num2 = num / 4;
		int num3 = num % 4;
		if (num3 != 0)
		{
			num2++;
		}
		for (int i = 0; i < num2; i++)
		{
			Transform child = this.mGrid.transform.GetChild(i);
			treasuerItem component = child.GetComponent<treasuerItem>();
			component.OnSlotReset();
		}
		// Clears buyCallback and resets all grid rows before the detail panel is filled.
		this.buyCallback = null;
		int num4 = int.Parse(name);
		// Row name "02" with slot idx 1 gives listMat index 2 * 4 + 1 = 9.
		int index = num4 * 4 + idx;
		this.defaultInfo.SetActive(false);
		this.matInfo.SetActive(true);
		MatInfo matInfo = myRes.instance.mRes.listMat[index];
		this.matUp = matInfo.MatID;
		// matIndex and lbMatLv are kept for OnMatUpgrade and OnMatSell.
		this.matIndex = index;
		this.lbMatLv = lvText;
		this.matInfo.name = matInfo.MatID.ToString();
		this.matInfo.transform.Find("icon").GetComponent<UISprite>().spriteName = matInfo.MatImg;
		epicStorage.MatItem matItem = epicStorage.MatGet(matInfo.MatID);
		MonoSingleton<GameManager>.instance.ChangeUILocalization(this.matInfo.transform.Find("Label_Name"), matItem.Text_Name);
		MonoSingleton<GameManager>.instance.ChangeUILocalization(this.matInfo.transform.Find("Label_Text"), matItem.Text_Description);
		int value = matInfo.MatLv;
		// Level 0 shows "+0%"; otherwise the stat is Stat_Default + (level - 1) * Up_Stat, with
		// the level capped at Up_Max.
		if (value == 0)
		{
			int num5 = 0;
			this.matInfo.transform.Find("Label_StatusNum").GetComponent<UILabel>().text = string.Format("+{0}%", num5);
		}
		else
		{
			if (value > matInfo.Up_Max)
			{
				value = matInfo.Up_Max;
			}
			// Example: Stat_Default 5, Up_Stat 2, level 4 gives 5 + 3 * 2 = 11.
			int num5 = matInfo.Stat_Default + (value - 1) * matInfo.Up_Stat;
			// These four image names show the value with a minus sign.
			if (matInfo.MatImg.Equals("4107") || matInfo.MatImg.Equals("4108") || matInfo.MatImg.Equals("4109") || matInfo.MatImg.Equals("4110"))
			{
				this.matInfo.transform.Find("Label_StatusNum").GetComponent<UILabel>().text = string.Format("-{0}%", num5);
			}
			else
			{
				this.matInfo.transform.Find("Label_StatusNum").GetComponent<UILabel>().text = string.Format("+{0}%", num5);
			}
		}
		this.matInfo.transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LV{0}", value);
		Transform transform = this.matInfo.transform.Find("BTN_Upgrade");
		// At or above Up_Max the gauge is full and the upgrade button is hidden.
		if (matInfo.Up_Max <= matInfo.MatLv)
		{
			this.matInfo.transform.Find("Gage").Find("Up").GetComponent<UISprite>().fillAmount = 1f;
			transform.gameObject.SetActive(false);
		}
		else
		{
			// Gauge fill is level over cap, e.g. 3 / 10 = 0.3.
			this.matInfo.transform.Find("Gage").Find("Up").GetComponent<UISprite>().fillAmount = (float)matInfo.MatLv / (float)matInfo.Up_Max;
			transform.gameObject.SetActive(true);
			int buy_Mat = matInfo.Buy_Mat;
			int up_Ratio = matInfo.Up_Ratio;
			int num6 = matInfo.MatLv - 1;
			decimal num7 = 0m;
			// Cost is Buy_Mat + Buy_Mat * Up_Ratio * 0.001 * (level - 1)^Up_Num, rounded. Buy_Mat
			// 100, Up_Ratio 500, level 3, Up_Num 2 gives 100 + 50 * 4 = 300.
			num7 = buy_Mat + (decimal)((float)buy_Mat * (float)up_Ratio * 0.001f * Mathf.Pow((float)num6, (float)matInfo.Up_Num));
			num7 = Math.Round(num7, 0);
			// Cached so OnMatUpgrade charges exactly the amount shown.
			this.matUpNuts = num7;
			transform.Find("Label_Num").GetComponent<UILabel>().text = Utility.ChangeMoney(num7.ToString());
			if (matInfo.Up_Unit == 1)
			{
				transform.Find("icon").GetComponent<UISprite>().spriteName = "nut_gold";
				transform.GetComponent<UIButton>().isEnabled = this.goldnutCheck(this.matUpNuts);
			}
			else if (matInfo.Up_Unit == 2)
			{
				transform.Find("icon").GetComponent<UISprite>().spriteName = "nut_silver";
				transform.GetComponent<UIButton>().isEnabled = this.silvernutCheck(this.matUpNuts);
			}
			else if (matInfo.Up_Unit == 3)
			{
				transform.Find("icon").GetComponent<UISprite>().spriteName = "nut_bronze";
				transform.GetComponent<UIButton>().isEnabled = this.bronzenutCheck(this.matUpNuts);
			}
			else
			{
				transform.Find("icon").GetComponent<UISprite>().spriteName = "nut_gold";
				transform.GetComponent<UIButton>().isEnabled = this.goldnutCheck(this.matUpNuts);
			}
		}
	}

	/// <summary>
	/// Sells the open material after confirmation, refunding one fifth of its base price plus all
	/// upgrade costs paid.
	/// </summary>
	public void OnMatSell()
	{
		MatInfo matInfo = myRes.instance.mRes.listMat[this.matIndex];
		int buy_Mat = matInfo.Buy_Mat;
		int up_Ratio = matInfo.Up_Ratio;
		int num = matInfo.MatLv - 1;
		decimal coins = buy_Mat;
		// Sums the cost of each level reached: Buy_Mat 100, Up_Ratio 500, Up_Num 2, level 3 gives
		// 100 + 100 + 150 = 350, and 350 / 5 = 70.
		for (int i = 0; i < num; i++)
		{
			coins += buy_Mat + (decimal)((float)buy_Mat * (float)up_Ratio * 0.001f * Mathf.Pow((float)i, (float)matInfo.Up_Num));
		}
		coins /= 5m;
		coins = Math.Round(coins, 0);
		string str = matInfo.MatImg;
		// The currency index and refund amount are passed to the dialog, which shows them before
		// the player confirms.
		MonoSingleton<GameManager>.instance.gameUi.OnUseSellMat(delegate(bool b)
		{
			if (b)
			{
				// Uses matIndex as it stands when the callback runs, then drops the scroll so
				// OnInit rebuilds the grid without the sold entry.
				myRes.instance.mRes.listMat.RemoveAt(this.matIndex);
				if (this.matScroll != null)
				{
					this.matScroll.SetActive(false);
					this.matScroll = null;
				}
				this.OnInit();
				this.defaultInfo.SetActive(true);
				this.matInfo.SetActive(false);
				this.NutsPlus(matInfo.Up_Unit, coins);
				this.resouceCheck();
				if (str == "4103")
				{
					MonoSingleton<GameManager>.instance.gameUi.trackWin.GetComponent<trackraceCtrl>().resetTrackValue();
				}
				else if (str == "4107" || str == "4108")
				{
					MonoSingleton<GameManager>.instance.gameUi.OnTeamInfoRefresh();
				}
				MonoSingleton<AccountManager>.instance.firebaseLogEvent("OnsellMat", "sellMat", 0.0);
			}
		}, matInfo.Up_Unit, coins);
	}

	/// <summary>
	/// Raises the open material by one level, charges the cached matUpNuts, then redraws the panel
	/// and computes the next cost.
	/// </summary>
	public void OnMatUpgrade()
	{
		MatInfo matInfo = myRes.instance.mRes.listMat[this.matIndex];
		matInfo.MatLv++;
		// The incremented entry is stored back at the same index in listMat.
		myRes.instance.mRes.listMat[this.matIndex] = matInfo;
		// matUpNuts still holds the cost computed for the level just left, which is the amount
		// charged.
		this.NutsMinus(matInfo.Up_Unit, this.matUpNuts);
		Transform transform = this.matInfo.transform.Find("BTN_Upgrade");
		this.matInfo.transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LV{0}", matInfo.MatLv);
		this.lbMatLv.text = string.Format("LV{0}", matInfo.MatLv);
		int value = matInfo.MatLv;
		if (value > matInfo.Up_Max)
		{
			value = matInfo.Up_Max;
		}
		// Same stat formula as OnDetailInfo with the level capped at Up_Max.
		int num = matInfo.Stat_Default + (value - 1) * matInfo.Up_Stat;
		// 4107 and 4108 also refresh team info; 4109 and 4110 only show the minus sign.
		if (matInfo.MatImg.Equals("4107") || matInfo.MatImg.Equals("4108"))
		{
			this.matInfo.transform.Find("Label_StatusNum").GetComponent<UILabel>().text = string.Format("-{0}%", num);
			MonoSingleton<GameManager>.instance.gameUi.OnTeamInfoRefresh();
		}
		else if (matInfo.MatImg.Equals("4109") || matInfo.MatImg.Equals("4110"))
		{
			this.matInfo.transform.Find("Label_StatusNum").GetComponent<UILabel>().text = string.Format("-{0}%", num);
		}
		else
		{
			this.matInfo.transform.Find("Label_StatusNum").GetComponent<UILabel>().text = string.Format("+{0}%", num);
		}
		if (matInfo.Up_Max <= matInfo.MatLv)
		{
			this.matInfo.transform.Find("Gage").Find("Up").GetComponent<UISprite>().fillAmount = 1f;
			transform.gameObject.SetActive(false);
		}
		else
		{
			this.matInfo.transform.Find("Gage").Find("Up").GetComponent<UISprite>().fillAmount = (float)matInfo.MatLv / (float)matInfo.Up_Max;
			transform.gameObject.SetActive(true);
			this.resouceCheck();
			int buy_Mat = matInfo.Buy_Mat;
			int up_Ratio = matInfo.Up_Ratio;
			int num2 = matInfo.MatLv - 1;
			decimal num3 = 0m;
			// Next cost uses the new level, so going from level 3 to 4 with the earlier numbers
			// gives 100 + 50 * 9 = 550.
			num3 = buy_Mat + (decimal)((float)buy_Mat * (float)up_Ratio * 0.001f * Mathf.Pow((float)num2, (float)matInfo.Up_Num));
			num3 = Math.Round(num3, 0);
			this.matUpNuts = num3;
			transform.Find("Label_Num").GetComponent<UILabel>().text = Utility.ChangeMoney(num3.ToString());
			if (matInfo.Up_Unit == 1)
			{
				transform.GetComponent<UIButton>().isEnabled = this.goldnutCheck(this.matUpNuts);
			}
			else if (matInfo.Up_Unit == 2)
			{
				transform.GetComponent<UIButton>().isEnabled = this.silvernutCheck(this.matUpNuts);
			}
			else if (matInfo.Up_Unit == 3)
			{
				transform.GetComponent<UIButton>().isEnabled = this.bronzenutCheck(this.matUpNuts);
			}
			else
			{
				transform.GetComponent<UIButton>().isEnabled = this.bronzenutCheck(this.matUpNuts);
			}
			if (matInfo.MatImg.Equals("4103"))
			{
				MonoSingleton<GameManager>.instance.gameUi.trackWin.GetComponent<trackraceCtrl>().resetTrackValue();
			}
		}
	}

	/// <summary>
	/// Buys one more inventory slot for coins after confirmation and rebuilds the grid.
	/// </summary>
	public void OnAddInven()
	{
		// Price is Inven_Coin of material 4169 plus 100 per inventory level: Inven_Coin 200 at
		// level 3 costs 500.
		epicStorage.MatItem matItem = epicStorage.MatGet(4169);
		int num = matItem.Inven_Coin;
		int invenLevel = myRes.instance.mRes.invenLevel;
		num += 100 * invenLevel;
		MonoSingleton<GameManager>.instance.gameUi.OnAddInvenPop(delegate(bool b)
		{
			if (b)
			{
				MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting(num);
				if (this.matScroll != null)
				{
					this.matScroll.SetActive(false);
					this.matScroll = null;
				}
				// Raising currentInvenCount can add a row, since the row count is ceil((count + 1)
				// / 4); the dropped scroll makes OnInit build the grid again.
				myRes.instance.mRes.currentInvenCount++;
				myRes.instance.mRes.invenLevel++;
				this.OnInit();
				MonoSingleton<AccountManager>.instance.firebaseLogEvent("OnbuyInven", "buyInven", 0.0);
			}
		}, num);
	}
}

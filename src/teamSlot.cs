/*
 * Drives a team screen with five crew upgrade slots, ten car part slots and a car class evolution
 * button, reading values from GameManager.instance.gameUi and myAccount. Awake, or Init when
 * called earlier, finds every widget by child name once and hooks each upgrade button's press and
 * release. The detail methods then redraw a slot from gameUi's numbers. Holding an upgrade button
 * runs a coroutine that buys once, then keeps buying until a purchase fails or the slot is full;
 * releasing the button stops it. classCoin carries the evolution price between
 * ChangeSprite/CarResetClass, checkDollar and upgradeCarClass.
 */
using System.Collections;
using System.Numerics;
using UnityEngine;

public class teamSlot : MonoBehaviour
{
	/// <summary>
	/// Upgrade buttons of the five crew slots, indexed 0 to 4 for Crew_01 to Crew_05. Every crew
	/// array below uses the same index.
	/// </summary>
	private UIButton[] crewUp;

	/// <summary>
	/// Upgrade buttons of the ten car part slots, indexed 0 to 9 for Part_01 to Part_10. Every car
	/// array below uses the same index.
	/// </summary>
	private UIButton[] carUp;

	/// <summary>
	/// Fill sprites showing each part's progress. carPartDetail clamps the fill to at most 1.
	/// </summary>
	private UISprite[] carGage;

	private UISprite[] crewGage;

	/// <summary>
	/// Full labels, shown in place of the upgrade button once a slot's gauge reaches 1.
	/// </summary>
	private GameObject[] lbCarFull;

	private GameObject[] lbCrewFull;

	private UILabel[] crewDollar;

	private UILabel[] carDollar;

	private UILabel[] crewlv;

	private UILabel[] carlv;

	private UILabel[] crewAtt;

	private UILabel[] carAtt;

	public GameObject teamInfo;

	/// <summary>
	/// Coin price of the next class evolution. It stays 0 until ChangeSprite or CarResetClass sets
	/// it, and those write -1 when no evolution is offered. checkDollar and the coin charge in
	/// upgradeCarClass act on it only when it is above 0.
	/// </summary>
	private int classCoin;

	/// <summary>
	/// Doubles as the setup marker: Awake does nothing once this is non-null, so a value assigned
	/// before Awake runs skips every widget lookup.
	/// </summary>
	public GameObject crews;

	public GameObject cars;

	private GameObject crewsdefault;

	private GameObject crewsUpgrad;

	/// <summary>
	/// Panel that openCrewInfo shows while hiding crewsUpgrad; closedCrewInfo reverses the swap.
	/// </summary>
	private GameObject crewsInfo;

	private GameObject carsdefault;

	private GameObject carsUpgrad;

	private GameObject carsInfo;

	/// <summary>
	/// Lets callers build the widget references on demand, e.g. while the object is still inactive
	/// and Unity has not called Awake yet. Awake runs only if setup has not happened.
	/// </summary>
	public void Init()
	{
		if (this.crews != null)
		{
			return;
		}
		this.Awake();
	}

	private void Awake()
	{
		if (this.crews != null)
		{
			return;
		}
		// These lookups require Crew_Stat and Car_Stat children, each holding Default_info and
		// UpgradeSlots. If a name is missing, Find returns null and the .gameObject access throws.
		this.crews = base.transform.Find("Crew_Stat").gameObject;
		this.cars = base.transform.Find("Car_Stat").gameObject;
		this.crewsdefault = this.crews.transform.Find("Default_info").gameObject;
		this.crewsUpgrad = this.crews.transform.Find("UpgradeSlots").gameObject;
		this.carsdefault = this.cars.transform.Find("Default_info").gameObject;
		this.carsUpgrad = this.cars.transform.Find("UpgradeSlots").gameObject;
		this.crewUp = new UIButton[5];
		this.crewGage = new UISprite[5];
		this.lbCrewFull = new GameObject[5];
		this.crewDollar = new UILabel[5];
		this.crewlv = new UILabel[5];
		this.crewAtt = new UILabel[5];
		// The evolution button is hooked only here. upgradeCarClass itself ignores clicks once the
		// class has been raised.
		this.carsdefault.transform.Find("BTN_Evo").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "upgradeCarClass"));
		for (int i = 0; i < 5; i++)
		{
			string str = "Crew_";
			int num = i + 1;
			// D2 pads to two digits, so i = 0 looks up Crew_01 and i = 4 looks up Crew_05.
			string str2 = str + num.ToString("D2");
			Transform transform = this.crewsUpgrad.transform.Find(str2).Find("BTN_Upgrade");
			this.crewGage[i] = this.crewsUpgrad.transform.Find(str2).Find("Gage").Find("Up").GetComponent<UISprite>();
			this.lbCrewFull[i] = this.crewsUpgrad.transform.Find(str2).Find("Label_Full").gameObject;
			this.crewUp[i] = transform.GetComponent<UIButton>();
			this.crewDollar[i] = transform.Find("Label_Num").GetComponent<UILabel>();
			this.crewlv[i] = this.crewsUpgrad.transform.Find(str2).Find("Label_LV").GetComponent<UILabel>();
			this.crewAtt[i] = this.crewsUpgrad.transform.Find(str2).Find("Gage").Find("Affact_2").GetComponent<UILabel>();
			EventDelegate item = new EventDelegate(this, "upCrewPress");
			item.parameters[0] = new EventDelegate.Parameter(i);
			// Press and release go through a UIEventTrigger added here rather than onClick, so
			// holding the button can repeat purchases. Both delegates carry the slot index i.
			transform.gameObject.AddComponent<UIEventTrigger>().onPress.Add(item);
			item = new EventDelegate(this, "upCrewRelease");
			item.parameters[0] = new EventDelegate.Parameter(i);
			transform.gameObject.GetComponent<UIEventTrigger>().onRelease.Add(item);
			// Sound is tied to the press that starts buying. The button must already carry a
			// UIPlaySound, or this line throws.
			transform.gameObject.GetComponent<UIPlaySound>().trigger = UIPlaySound.Trigger.OnPress;
		}
		this.carGage = new UISprite[10];
		this.lbCarFull = new GameObject[10];
		this.carUp = new UIButton[10];
		this.carDollar = new UILabel[10];
		this.carlv = new UILabel[10];
		this.carAtt = new UILabel[10];
		for (int j = 0; j < 10; j++)
		{
			string str3 = "Part_";
			int num = j + 1;
			// Same two-digit naming for parts, Part_01 to Part_10.
			string str4 = str3 + num.ToString("D2");
			Transform transform = this.carsUpgrad.transform.Find(str4).Find("BTN_Upgrade");
			this.carGage[j] = this.carsUpgrad.transform.Find(str4).Find("Gage").Find("Up").GetComponent<UISprite>();
			this.lbCarFull[j] = this.carsUpgrad.transform.Find(str4).Find("Label_Full").gameObject;
			this.carUp[j] = transform.GetComponent<UIButton>();
			this.carDollar[j] = transform.Find("Label_Num").GetComponent<UILabel>();
			this.carlv[j] = this.carsUpgrad.transform.Find(str4).Find("Label_LV").GetComponent<UILabel>();
			this.carAtt[j] = this.carsUpgrad.transform.Find(str4).Find("Gage").Find("Affact_2").GetComponent<UILabel>();
			EventDelegate item = new EventDelegate(this, "upCarPress");
			item.parameters[0] = new EventDelegate.Parameter(j);
			transform.gameObject.AddComponent<UIEventTrigger>().onPress.Add(item);
			item = new EventDelegate(this, "upCarRelease");
			item.parameters[0] = new EventDelegate.Parameter(j);
			transform.gameObject.GetComponent<UIEventTrigger>().onRelease.Add(item);
			transform.gameObject.GetComponent<UIPlaySound>().trigger = UIPlaySound.Trigger.OnPress;
		}
		// First full draw: slot texts and gauges, then icons and the class button (which also sets
		// classCoin), then the lap bonus label that checkExp also writes.
		this.checkCrewDollar();
		this.checkCarDollar();
		this.ChangeSprite();
		BigInteger lapExp = MonoSingleton<GameManager>.instance.gameUi.getLapExp();
		this.teamInfo.transform.Find("Label_Num").GetComponent<UILabel>().text = string.Format("+{0}%", Utility.ChangeMoney(lapExp.ToString()));
	}

	private void Start()
	{
	}

	private void OnEnable()
	{
	}

	/// <summary>
	/// Light refresh that covers only button enabled states and, when classCoin is positive,
	/// whether the evolution button is affordable. A full redraw of slots and icons happens only
	/// while GV.changeUserFlag is set.
	/// </summary>
	public void checkDollar()
	{
		this.checkItemDollar();
		if (this.classCoin > 0)
		{
			this.carsdefault.transform.Find("BTN_Evo").GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkCoin(this.classCoin);
		}
		if (GV.changeUserFlag)
		{
			// The flag is cleared first so the full redraw runs once for each time the flag is
			// raised.
			GV.changeUserFlag = false;
			this.checkCrewDollar();
			this.checkCarDollar();
			this.ChangeSprite();
		}
	}

	/// <summary>
	/// Redraws every crew and car slot without touching the class button or icons.
	/// </summary>
	public void reFreshCarDollar()
	{
		this.checkCrewDollar();
		this.checkCarDollar();
	}

	private void checkCrewDollar()
	{
		for (int num = 0; num < 5; num++)
		{
			this.crewPartDetail(num);
		}
	}

	private void checkCarDollar()
	{
		for (int num = 0; num < 10; num++)
		{
			this.carPartDetail(num);
		}
	}

	/// <summary>
	/// Updates only whether each upgrade button can be pressed, using gameUi's per-slot checks.
	/// Labels and gauges are left as they are.
	/// </summary>
	private void checkItemDollar()
	{
		bool isEnabled = false;
		for (int num = 0; num < 10; num++)
		{
			isEnabled = MonoSingleton<GameManager>.instance.gameUi.carUpgradeCheck(num);
			this.carUp[num].isEnabled = isEnabled;
		}
		for (int num2 = 0; num2 < 5; num2++)
		{
			this.crewUp[num2].isEnabled = MonoSingleton<GameManager>.instance.gameUi.crewUpgradCheck(num2);
		}
	}

	/// <summary>
	/// Redraws car slot idx and returns whether it can still be upgraded; the upgrade coroutine
	/// stops on false. A gauge of 1 or more counts as full: e.g. 1.25 is drawn as 1, the Full label
	/// appears, the button is hidden and false is returned. A gauge of 0.4 shows a 40% bar and the
	/// button, and returns true.
	/// </summary>
	private bool carPartDetail(int idx)
	{
		bool flag = false;
		float num = 0f;
		int num2 = idx;
		this.carUp[num2].isEnabled = MonoSingleton<GameManager>.instance.gameUi.carUpgradeCheck(num2);
		this.carDollar[num2].text = Utility.ChangeMoney(MonoSingleton<GameManager>.instance.gameUi.carUpgradeExp(num2).ToString());
		num = MonoSingleton<GameManager>.instance.gameUi.carUpgradGageCheck(num2);
		if (num >= 1f)
		{
			num = 1f;
			this.lbCarFull[num2].SetActive(true);
			if (this.carUp[num2].transform.gameObject.activeSelf)
			{
				this.carUp[num2].transform.gameObject.SetActive(false);
			}
			flag = false;
		}
		else
		{
			this.lbCarFull[num2].SetActive(false);
			if (!this.carUp[num2].transform.gameObject.activeSelf)
			{
				this.carUp[num2].transform.gameObject.SetActive(true);
			}
			flag = true;
		}
		this.carGage[num2].fillAmount = num;
		this.carlv[num2].text = string.Format("LV{0}", MonoSingleton<GameManager>.instance.gameUi.carPartLv(num2));
		decimal num3 = MonoSingleton<GameManager>.instance.gameUi.carUpgradePercentage(num2);
		this.carAtt[num2].text = string.Format("+{0}%", Utility.FormatPriceDecimalValue(num3));
		return flag;
	}

	/// <summary>
	/// Crew version of carPartDetail with one extra case: a gauge at or below 0 is drawn as 0. For
	/// example, -0.2 leaves an empty bar, keeps the button visible and returns true.
	/// </summary>
	private bool crewPartDetail(int idx)
	{
		bool flag = false;
		float num = 0f;
		this.crewUp[idx].isEnabled = MonoSingleton<GameManager>.instance.gameUi.crewUpgradCheck(idx);
		this.crewDollar[idx].text = Utility.ChangeMoney(MonoSingleton<GameManager>.instance.gameUi.crewUpgradeExp(idx).ToString());
		num = MonoSingleton<GameManager>.instance.gameUi.crewUpgradGageCheck(idx);
		if (num >= 1f)
		{
			num = 1f;
			this.lbCrewFull[idx].SetActive(true);
			if (this.crewUp[idx].transform.gameObject.activeSelf)
			{
				this.crewUp[idx].transform.gameObject.SetActive(false);
			}
			flag = false;
		}
		else if (num <= 0f)
		{
			this.lbCrewFull[idx].SetActive(false);
			if (!this.crewUp[idx].transform.gameObject.activeSelf)
			{
				this.crewUp[idx].transform.gameObject.SetActive(true);
			}
			flag = true;
			num = 0f;
		}
		else
		{
			this.lbCrewFull[idx].SetActive(false);
			if (!this.crewUp[idx].transform.gameObject.activeSelf)
			{
				this.crewUp[idx].transform.gameObject.SetActive(true);
			}
			flag = true;
		}
		this.crewGage[idx].fillAmount = num;
		this.crewlv[idx].text = string.Format("LV{0}", MonoSingleton<GameManager>.instance.gameUi.crewPartLv(idx));
		decimal num2 = MonoSingleton<GameManager>.instance.gameUi.crewUpgradePercentage(idx);
		this.crewAtt[idx].text = string.Format("+{0}%", Utility.FormatPriceDecimalValue(num2));
		return flag;
	}

	public void closedCrewInfo()
	{
		this.crewsInfo.SetActive(false);
		this.crewsUpgrad.SetActive(true);
	}

	public void openCrewInfo()
	{
		this.crewsInfo.SetActive(true);
		this.crewsUpgrad.SetActive(false);
	}

	public void closedCarInfo()
	{
		this.carsInfo.SetActive(false);
		this.carsUpgrad.SetActive(true);
	}

	public void openCarInfo()
	{
		this.carsInfo.SetActive(true);
		this.carsUpgrad.SetActive(false);
	}

	/// <summary>
	/// Evolution click handler that does nothing once ClassUp is 1. Otherwise it calls
	/// gameUi.OnUpClass with the current price and applies the change only when the callback
	/// reports true.
	/// </summary>
	public void upgradeCarClass()
	{
		if (myAccount.instance.account.mInfo.ClassUp == 1)
		{
			return;
		}
		Transform mTr = this.carsdefault.transform.Find("BTN_Evo");
		MonoSingleton<GameManager>.instance.gameUi.OnUpClass(delegate(bool b)
		{
			if (b)
			{
				if (this.classCoin > 0)
				{
					// Coins are charged only for a positive price, so a classCoin of -1 or an
					// unset 0 charges nothing.
					MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting(this.classCoin);
				}
				myAccount.instance.account.mInfo.ClassUp = 1;
				// Account fields are updated before the car list entry, so the entry copies the
				// new class id and class name.
				myAccount.instance.account.mInfo.currentClassId++;
				// Sets the current car's item limit level from classMaxLv(0). The checkCarDollar
				// call at the end redraws the part slots afterwards.
				carStorage.setItemLimitLV(MonoSingleton<GameManager>.instance.gameUi.classMaxLv(0), myAccount.instance.account.mInfo.currentCarId);
				myAccount.instance.account.mInfo.strClass = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(myAccount.instance.account.mInfo.currentClassId);
				// Car ids map to list positions by subtracting 3000, e.g. car 3002 uses
				// mCarList[2]. The entry is read, changed and stored back.
				int num = myAccount.instance.account.mInfo.currentCarId - 3000;
				CarInfo carInfo = myAccount.instance.account.mInfo.mCarList[num];
				carInfo.ClassUp = 1;
				carInfo.strClass = myAccount.instance.account.mInfo.strClass;
				carInfo.carClass = myAccount.instance.account.mInfo.currentClassId;
				myAccount.instance.account.mInfo.mCarList[num] = carInfo;
				MonoSingleton<GameManager>.instance.gameUi.checkChangeClass();
				// Hides the button and shows the Class label, matching what ChangeSprite draws
				// when ClassUp is 1.
				mTr.gameObject.SetActive(false);
				Transform transform = this.carsdefault.transform.Find("Class");
				transform.Find("Label_Class").GetComponent<UILabel>().text = myAccount.instance.account.mInfo.strClass;
				transform.gameObject.SetActive(true);
				MonoSingleton<GameManager>.instance.mTrackMgr.changeClass();
				this.checkCarDollar();
			}
		}, this.classCoin);
	}

	public void UpCrew01(int a)
	{
	}

	public void UpCrew02()
	{
	}

	public void UpCrew03()
	{
	}

	public void UpCrew04()
	{
	}

	public void UpCrew05()
	{
	}

	public void UpCar01()
	{
	}

	public void UpCar02()
	{
	}

	public void UpCar03()
	{
	}

	public void UpCar04()
	{
	}

	public void UpCar05()
	{
	}

	public void UpCar06()
	{
	}

	public void UpCar07()
	{
	}

	public void BtnUp01()
	{
	}

	public void BtnUp02()
	{
	}

	public void BtnUp03()
	{
	}

	public void BtnDollar()
	{
	}

	public void BtnCoin()
	{
	}

	public void TeamUnLock()
	{
	}

	/// <summary>
	/// Redraws the team bonus label from gameUi.getLapExp via Utility.ChangeMoney. The upgrade
	/// coroutines call it after purchases and pass it as the purchase callback.
	/// </summary>
	public void checkExp()
	{
		BigInteger lapExp = MonoSingleton<GameManager>.instance.gameUi.getLapExp();
		this.teamInfo.transform.Find("Label_Num").GetComponent<UILabel>().text = string.Format("+{0}%", Utility.ChangeMoney(lapExp.ToString()));
	}

	/// <summary>
	/// Hold-to-repeat purchase for crew slot idx. crewUpgradeDollarMinus tries one paid upgrade,
	/// receives checkExp as a callback and returns false when it fails. If the first try fails,
	/// only button states and the bonus label are refreshed. Otherwise the slot is redrawn. Unless
	/// it is now full, the loop waits 0.5 s, then retries every 0.01 s until a try fails, and
	/// finally refreshes button states. Reaching full ends the coroutine at once; upCrewRelease
	/// still refreshes button states afterwards.
	/// </summary>
	private IEnumerator upgradeCrew(int idx)
	{
		if (!MonoSingleton<GameManager>.instance.gameUi.crewUpgradeDollarMinus(idx, delegate()
		{
			this.checkExp();
		}))
		{
			this.checkItemDollar();
			this.checkExp();
		}
		else
		{
			if (!this.crewPartDetail(idx))
			{
				yield break;
			}
			yield return new WaitForSeconds(0.5f);
			// One WaitForSeconds instance is reused for every step of the loop instead of being
			// created per step.
			WaitForSeconds wa = new WaitForSeconds(0.01f);
			for (;;)
			{
				if (!MonoSingleton<GameManager>.instance.gameUi.crewUpgradeDollarMinus(idx, delegate()
				{
					this.checkExp();
				}))
				{
					break;
				}
				if (!this.crewPartDetail(idx))
				{
					yield break;
				}
				yield return wa;
			}
			this.checkItemDollar();
			this.checkExp();
		}
		yield break;
	}

	/// <summary>
	/// Same hold-to-repeat flow as upgradeCrew, for car part idx, using carUpgradeDollarMinus and
	/// carPartDetail.
	/// </summary>
	private IEnumerator upgradeCarPart(int idx)
	{
		if (!MonoSingleton<GameManager>.instance.gameUi.carUpgradeDollarMinus(idx, delegate()
		{
			this.checkExp();
		}))
		{
			this.checkItemDollar();
			this.checkExp();
		}
		else
		{
			if (!this.carPartDetail(idx))
			{
				yield break;
			}
			yield return new WaitForSeconds(0.5f);
			WaitForSeconds wa = new WaitForSeconds(0.01f);
			for (;;)
			{
				if (!MonoSingleton<GameManager>.instance.gameUi.carUpgradeDollarMinus(idx, delegate()
				{
					this.checkExp();
				}))
				{
					break;
				}
				if (!this.carPartDetail(idx))
				{
					yield break;
				}
				yield return wa;
			}
			this.checkItemDollar();
			this.checkExp();
		}
		yield break;
	}

	/// <summary>
	/// Started by method name so upCrewRelease can stop it by name. StopCoroutine with a string
	/// reaches only coroutines that were started with a string.
	/// </summary>
	public void upCrewPress(int idx)
	{
		base.StartCoroutine("upgradeCrew", idx);
	}

	/// <summary>
	/// Stops every running upgradeCrew on this object, whatever idx it was started with, then
	/// refreshes which upgrade buttons can be pressed.
	/// </summary>
	public void upCrewRelease(int idx)
	{
		base.StopCoroutine("upgradeCrew");
		this.checkItemDollar();
	}

	/// <summary>
	/// Same pattern for car parts. Only one name is stopped, so releasing any part button ends
	/// every running part loop.
	/// </summary>
	public void upCarPress(int idx)
	{
		base.StartCoroutine("upgradeCarPart", idx);
	}

	public void upCarRelease(int idx)
	{
		base.StopCoroutine("upgradeCarPart");
		this.checkItemDollar();
	}

	/// <summary>
	/// Redraws the default info panels: crew icon, optional sponsor icon, the evolution button or
	/// the fixed Class label, car icon, and the localized car and crew names. Sprite names are the
	/// ids themselves.
	/// </summary>
	public void ChangeSprite()
	{
		int currentCrewId = myAccount.instance.account.mInfo.currentCrewId;
		UISprite component = this.crewsdefault.transform.Find("icon").GetComponent<UISprite>();
		component.spriteName = currentCrewId.ToString();
		int num = MonoSingleton<GameManager>.instance.gameUi.checkSponID();
		// A sponsor id of 5000 hides the sponsor icon; any other id is shown as the sprite with
		// that name.
		if (num != 5000)
		{
			this.crewsdefault.transform.Find("icon_Sponsor").gameObject.SetActive(true);
			this.crewsdefault.transform.Find("icon_Sponsor").GetComponent<UISprite>().spriteName = num.ToString();
		}
		else
		{
			this.crewsdefault.transform.Find("icon_Sponsor").gameObject.SetActive(false);
		}
		Transform transform = this.carsdefault.transform.Find("BTN_Evo");
		transform.Find("Label_Class").GetComponent<UILabel>().text = myAccount.instance.account.mInfo.strClass;
		// Three class states. When ClassUp is 1 or the class id is 3105, the button is hidden,
		// classCoin becomes -1 and the Class label is shown. Otherwise the button shows the price
		// from the car storage's Buy_Coin_Evo and is enabled only when gameUi.checkCoin allows it.
		if (myAccount.instance.account.mInfo.ClassUp == 1)
		{
			transform.gameObject.SetActive(false);
			this.classCoin = -1;
			this.carsdefault.transform.Find("Class").Find("Label_Class").GetComponent<UILabel>().text = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(myAccount.instance.account.mInfo.currentClassId);
			this.carsdefault.transform.Find("Class").gameObject.SetActive(true);
		}
		else if (myAccount.instance.account.mInfo.currentClassId == 3105)
		{
			transform.gameObject.SetActive(false);
			this.classCoin = -1;
			this.carsdefault.transform.Find("Class").Find("Label_Class").GetComponent<UILabel>().text = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(myAccount.instance.account.mInfo.currentClassId);
			this.carsdefault.transform.Find("Class").gameObject.SetActive(true);
		}
		else
		{
			transform.GetComponent<UIButton>().isEnabled = true;
			transform.Find("Ref").gameObject.SetActive(true);
			transform.Find("Label_Num").gameObject.SetActive(true);
			int buy_Coin_Evo = MonoSingleton<GameManager>.instance.gameUi.getCarStorage.Buy_Coin_Evo;
			this.classCoin = buy_Coin_Evo;
			transform.GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkCoin(this.classCoin);
			// N0 inserts group separators per the current culture, e.g. 12000 shows as 12,000
			// under English settings.
			transform.Find("Label_Num").GetComponent<UILabel>().text = this.classCoin.ToString("N0");
			transform.gameObject.SetActive(true);
			this.carsdefault.transform.Find("Class").gameObject.SetActive(false);
		}
		int currentCarId = myAccount.instance.account.mInfo.currentCarId;
		component = this.carsdefault.transform.Find("icon").GetComponent<UISprite>();
		component.spriteName = currentCarId.ToString();
		// Localization keys are offsets of the ids: car id + 8000 and crew id + 10000, e.g. car
		// 3002 uses key 11002.
		MonoSingleton<GameManager>.instance.ChangeUILocalization(this.carsdefault.transform.Find("Label_Name"), currentCarId + 8000);
		MonoSingleton<GameManager>.instance.ChangeUILocalization(this.crewsdefault.transform.Find("Label_2"), currentCrewId + 10000);
	}

	/// <summary>
	/// Repeats the class button logic of ChangeSprite and then redraws every car slot. It calls
	/// Awake first when carsdefault is still null.
	/// </summary>
	public void CarResetClass()
	{
		if (this.carsdefault == null)
		{
			this.Awake();
		}
		Transform transform = this.carsdefault.transform.Find("BTN_Evo");
		transform.Find("Label_Class").GetComponent<UILabel>().text = myAccount.instance.account.mInfo.strClass;
		if (myAccount.instance.account.mInfo.ClassUp == 1)
		{
			transform.gameObject.SetActive(false);
			this.classCoin = -1;
			this.carsdefault.transform.Find("Class").Find("Label_Class").GetComponent<UILabel>().text = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(myAccount.instance.account.mInfo.currentClassId);
			this.carsdefault.transform.Find("Class").gameObject.SetActive(true);
		}
		else if (myAccount.instance.account.mInfo.currentClassId == 3105)
		{
			transform.gameObject.SetActive(false);
			this.classCoin = -1;
			this.carsdefault.transform.Find("Class").Find("Label_Class").GetComponent<UILabel>().text = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(myAccount.instance.account.mInfo.currentClassId);
			this.carsdefault.transform.Find("Class").gameObject.SetActive(true);
		}
		else
		{
			transform.GetComponent<UIButton>().isEnabled = true;
			transform.Find("Ref").gameObject.SetActive(true);
			transform.Find("Label_Num").gameObject.SetActive(true);
			int buy_Coin_Evo = MonoSingleton<GameManager>.instance.gameUi.getCarStorage.Buy_Coin_Evo;
			this.classCoin = buy_Coin_Evo;
			transform.GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkCoin(this.classCoin);
			transform.Find("Label_Num").GetComponent<UILabel>().text = this.classCoin.ToString("N0");
			transform.gameObject.SetActive(true);
			this.carsdefault.transform.Find("Class").gameObject.SetActive(false);
		}
		this.checkCarDollar();
	}

	public void InitCarUpgradeButton()
	{
	}

	public void InitCrewUpgradeButton()
	{
	}
}

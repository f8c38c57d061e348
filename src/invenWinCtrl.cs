/*
 * Runs the PVP car inventory window: four tab buttons switch between the owned-car list and the
 * bronze, silver and gold purchase panels, and the list can open a compose panel (wins[4]). Each
 * purchase checks the inventory cap (otherIntValue01) and the price, then calls getPVPMgr.OnGaCha;
 * on success AddCar rolls a class from the classStatus percent table and appends the car to
 * PVPmgr's list. The public change*Value methods take an index string and store it in
 * selectCarIndex, GoldCarIndex or composeCarIndex, which the later button handlers act on. Compose
 * picks go into mListCom and CheckPercentClass turns them into a success percent. InitButton must
 * run before OnMainButton, because that method reads mainUIbutton.
 */
using UnityEngine;
using System.Collections.Generic;

public class invenWinCtrl : MonoBehaviour
{
	/// <summary>
	/// Tab buttons 0..3; index i opens wins[i] through the OnMainButton(i) listener that InitButton
	/// adds.
	/// </summary>
	public GameObject[] mainbuttons;
	/// <summary>
	/// Panels 0..3 match the tabs; wins[4] is the compose panel, which OnCompose opens and
	/// OnMainButton hides.
	/// </summary>
	public GameObject[] wins;
	public GameObject[] buttons;
	/// <summary>
	/// Stays null until InitButton fills it, so its null check doubles as the guard that stops
	/// listeners being added twice.
	/// </summary>
	UIButton[] mainUIbutton;

	public GameObject invenScrollObj;
	public GameObject invenSlotObj;
	public GameObject composeScrollObj;
	public GameObject composeSlotObj;

	public GameObject emptyObj;
	public UILabel lbCarNum;
	/// <summary>
	/// Capacity at which the inventory-plus button is hidden.
	/// </summary>
	const int INVEN_CAR_COUNT = 20;
	/// <summary>
	/// Gold coin price; changeGoldValue replaces it with the selected car's Gacha_Coin and
	/// ResourceGet sets it to 0.
	/// </summary>
	int GOLD_BUY_COIN = 50;
    /// <summary>
    /// Badge price, set only by changeGoldValue from the coin price.
    /// </summary>
    int GOLD_BUY_BADGE;
	/// <summary>
	/// Silver and bronze prices, set by ResourceGet from one fifth of the ad reward values.
	/// </summary>
	System.Numerics.BigInteger SILVER_BUY_DOLLAR = 0;
	System.Numerics.BigInteger BRONZE_BUY_EXP = 0;
	public UILabel lbCarCount;
	public GameObject invenPlus;
	public GameObject classGage;
	/// <summary>
	/// Coin cost of one extra inventory slot.
	/// </summary>
	const int INVEN_PLUS_COIN = 450;
	int mRaceId = 0;

	/// <summary>
	/// Inventory index of the car picked in the list; OnSelect makes it the main car and OnCompose
	/// uses it as the compose target.
	/// </summary>
	int selectCarIndex = 0; 
	/// <summary>
	/// Null means the inventory scroll must be rebuilt on the next OnInitInven; code that changes
	/// the car list hides it and sets it to null.
	/// </summary>
	GameObject invenScroll;
	GameObject invenGrid;
	GameObject composeScroll;
	GameObject composeGrid;
	/// <summary>
	/// -1 while nothing is picked in the compose panel; OnUpLoad and OnCompeletCom return early on
	/// that value.
	/// </summary>
	int composeCarIndex = 0;

	/// <summary>
	/// Car id chosen on the gold panel; 0 means none picked, and the gold buy handlers refuse to
	/// run on 0.
	/// </summary>
	int GoldCarIndex = 0;

	/// <summary>
	/// Inventory indices chosen as compose material for the car at selectCarIndex.
	/// </summary>
	List<int> mListCom = new List<int>();
	public UILabel lbPer;
	/// <summary>
	/// Compose success percent shown in lbPer, capped at 100.
	/// </summary>
	float xPer = 0;

	/// <summary>
	/// Set while a compose request is pending, so repeated taps on the complete button send only
	/// one request.
	/// </summary>
	bool bCompos = false;

	public void OnInvenPlus()
	{
		// The popup reports the player's choice through the callback; coins are deducted and
		// capacity raised only when it passes true.
		MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.OnInvenPlusPop(delegate(bool b)
		{
			if(b)
			{
				MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting((double)INVEN_PLUS_COIN);
				// Each confirmed purchase adds one slot; the label is refreshed as count/capacity,
				// e.g. "5/11".
				++OtherManger.instance.other.otherIntValue01;
				lbCarCount.text = string.Format("{0}/{1}", PVPmgr.instance.pvp.mListPVP.Count, OtherManger.instance.other.otherIntValue01);
				if(OtherManger.instance.other.otherIntValue01 >= INVEN_CAR_COUNT)
				{
					invenPlus.SetActive(false);
				}
			}
		}, INVEN_PLUS_COIN);
	}
	

	/// <summary>
	/// Sets the silver and bronze prices and their labels. BigInteger division truncates, so an ad
	/// reward of 1234 gives a price of 246.
	/// </summary>
	public void ResourceGet()
	{
		GOLD_BUY_COIN = 0;
		SILVER_BUY_DOLLAR = MonoSingleton<GameManager>.instance.gameUi.adDollarPlus() / 5;
		buttons[4].transform.Find("Label_Num").GetComponent<UILabel>().text = string.Format("{0}", Utility.ChangeMoney(SILVER_BUY_DOLLAR.ToString()));
		BRONZE_BUY_EXP = MonoSingleton<GameManager>.instance.gameUi.adExpPlus() / 5;
		buttons[2].transform.Find("Label_Num").GetComponent<UILabel>().text = string.Format("{0}", Utility.ChangeMoney(BRONZE_BUY_EXP.ToString()));
	}




    bool OnThrophyCheck(float x)
    {
        // Rounds x to the nearest whole number through decimal so it can become a BigInteger, then
        // returns true only when GV.bigCube is strictly greater than it, e.g. bigCube 10 and x 9.6
        // gives 10 - 10 = 0, so false.
        decimal d = (decimal)x;
        d = System.Math.Round(d, 0);
        System.Numerics.BigInteger mBigParamster = new System.Numerics.BigInteger(d);

        if (GV.bigCube - mBigParamster <= 0)
        {
            return false;
        }

        return true;
    }


	public void InitButton()
	{
		// Listeners are added only once; later calls return at once.
		if (mainUIbutton != null)
			return;

		mainUIbutton = new UIButton[4];
		for (int i = 0; i < 4; ++i)
		{
			mainUIbutton[i] = mainbuttons[i].GetComponent<UIButton>();
			// EventDelegate calls OnMainButton by name, and parameters[0] supplies the tab index,
			// so each tab button opens its own panel.
			EventDelegate evt1 = new EventDelegate(this, "OnMainButton");
			evt1.parameters[0] = new EventDelegate.Parameter(i);
			mainUIbutton[i].onClick.Add(evt1);
		}

		buttons[0].GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnSelect"));
		buttons[1].GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnCompose"));
		buttons[2].GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBronzeBuy"));
		buttons[4].GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnSliverBuy"));
		buttons[5].GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnSliverRefresh"));
		buttons[6].GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnGoldBuy"));
		// The gold price label starts empty until changeGoldValue fills it for a chosen car.
		buttons[6].transform.Find("Label_Num").GetComponent<UILabel>().text = string.Empty;
		buttons[7].GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnCompeletCom"));
        buttons[8].GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnUpLoad"));
        buttons[9].GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnUnSelect"));
        buttons[10].GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnGoldBuyBadge"));
		buttons[11].GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnGoldCashBuy"));
		OnMainButton(0);


		lbCarNum.text = PVPmgr.instance.pvp.mListPVP.Count.ToString();
		lbCarCount.text = string.Format("{0}/{1}", PVPmgr.instance.pvp.mListPVP.Count, OtherManger.instance.other.otherIntValue01);
		// Hide the plus button once capacity has reached INVEN_CAR_COUNT, the same rule
		// OnInvenPlus applies after a purchase.
		if(OtherManger.instance.other.otherIntValue01 >= INVEN_CAR_COUNT)
		{
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(invenPlus, false);
		}
		else
		{
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(invenPlus, true);
		}
	}

	//BUY Car 추가 

	void AddCar(int mode)
	{
		PVPCarInfo pvpInfo  = new PVPCarInfo();
		int carId = 0;
		pvpInfo.init();
		bool gBool = false;
        
		float[] mCarClassPercent = new float[6];
		float mMaxPercent = 100000;
        // A single roll in [0, 100000) is compared with cumulative thresholds; percentages are
        // scaled by 1000, so 12.5% becomes a width of 12500.
        int mRandFloat= (int)Well512.Next(0, (int)mMaxPercent);

        if (mode == 0)
		{

			int mCarCount = myAccount.instance.account.mInfo.mCarList.Count;
			if(mCarCount == 0)	//보유하고 있는  자동차 리스트 (사이즈1) 
			{
				Debug.LogError("");
			}
			else
			{
				// The random id is drawn from 3000 upward, with the range widened by the number of
				// owned cars; any id at or above GV.minCarId is replaced with 3022.
				carId = (int)Well512.Next(3000, 3001 + mCarCount);
				if(carId >= GV.minCarId)
				{
					carId = 3022;
				}
			}

			// Cumulative thresholds: if the six bronze percents were 50, 30, 15, 4, 1, 0 the
			// bounds would be 50000, 80000, 95000, 99000, 100000 and 100000, and a roll of 96000
			// would land in the fourth band, class A.
			mCarClassPercent[0] = (float)classStatus.Get(3500).Con_Bronze_Percent*mMaxPercent*0.01f;
			mCarClassPercent[1] = mCarClassPercent[0]+(float)classStatus.Get(3501).Con_Bronze_Percent*mMaxPercent*0.01f;
			mCarClassPercent[2] = mCarClassPercent[1]+(float)classStatus.Get(3502).Con_Bronze_Percent*mMaxPercent*0.01f;
			mCarClassPercent[3] = mCarClassPercent[2]+(float)classStatus.Get(3503).Con_Bronze_Percent*mMaxPercent*0.01f;
			mCarClassPercent[4] = mCarClassPercent[3]+(float)classStatus.Get(3504).Con_Bronze_Percent*mMaxPercent*0.01f;
			mCarClassPercent[5] = mCarClassPercent[4]+(float)classStatus.Get(3505).Con_Bronze_Percent*mMaxPercent*0.01f;
			pvpInfo.carID = carId;

		}
		else if(mode == 1)
		{
			int mCarCount = myAccount.instance.account.mInfo.mCarList.Count;
			if(mCarCount == 0)	//보유하고 있는  자동차 리스트 (사이즈1) 
			{
				Debug.LogError("");
			}
			else
			{
				carId = (int)Well512.Next(3000, 3001 + mCarCount);
				if(carId >= GV.minCarId)
				{
					carId = 3022;
				}
			}

			mCarClassPercent[0] = (float)classStatus.Get(3500).Con_Silver_Percent*mMaxPercent*0.01f;
			mCarClassPercent[1] = mCarClassPercent[0]+(float)classStatus.Get(3501).Con_Silver_Percent*mMaxPercent*0.01f;
			mCarClassPercent[2] = mCarClassPercent[1]+(float)classStatus.Get(3502).Con_Silver_Percent*mMaxPercent*0.01f;
			mCarClassPercent[3] = mCarClassPercent[2]+(float)classStatus.Get(3503).Con_Silver_Percent*mMaxPercent*0.01f;
			mCarClassPercent[4] = mCarClassPercent[3]+(float)classStatus.Get(3504).Con_Silver_Percent*mMaxPercent*0.01f;
			mCarClassPercent[5] = mCarClassPercent[4]+(float)classStatus.Get(3505).Con_Silver_Percent*mMaxPercent*0.01f;
			pvpInfo.carID = carId;

		}
		else if(mode == 2)
		{

			mCarClassPercent[0] = (float)classStatus.Get(3500).Con_Gold_Percent*mMaxPercent*0.01f;
			mCarClassPercent[1] = mCarClassPercent[0]+(float)classStatus.Get(3501).Con_Gold_Percent*mMaxPercent*0.01f;
			mCarClassPercent[2] = mCarClassPercent[1]+(float)classStatus.Get(3502).Con_Gold_Percent*mMaxPercent*0.01f;
			mCarClassPercent[3] = mCarClassPercent[2]+(float)classStatus.Get(3503).Con_Gold_Percent*mMaxPercent*0.01f;
			mCarClassPercent[4] = mCarClassPercent[3]+(float)classStatus.Get(3504).Con_Gold_Percent*mMaxPercent*0.01f;
			mCarClassPercent[5] = mCarClassPercent[4]+(float)classStatus.Get(3505).Con_Gold_Percent*mMaxPercent*0.01f;
			pvpInfo.carID = GoldCarIndex;

			// Gold cars 3027 to 3033 are the cash-purchase cars; gBool forces them to class S
			// after the roll.
			if(GoldCarIndex >= 3027 && GoldCarIndex <= 3033)
			{
				gBool = true;
			}
			else
			{
				gBool = false;
			}
		}


		// Bands are checked in order with <, except the last, which uses <=. A roll beyond every
		// threshold, for example when the percents sum to under 100, logs a warning and falls back
		// to D.
		if(mRandFloat < mCarClassPercent[0])
		{
			pvpInfo.carClass = 3100;
			pvpInfo.strClass = "D";
		}
		else if(mRandFloat < mCarClassPercent[1])
		{
			pvpInfo.carClass = 3101;
			pvpInfo.strClass = "C";
		}
		else if(mRandFloat < mCarClassPercent[2])
		{
			pvpInfo.carClass = 3102;
			pvpInfo.strClass = "B";
		}
		else if(mRandFloat < mCarClassPercent[3])
		{
			pvpInfo.carClass = 3103;
			pvpInfo.strClass = "A";
		}
		else if(mRandFloat < mCarClassPercent[4])
		{
			pvpInfo.carClass = 3104;
			pvpInfo.strClass = "S";
        }
        else if (mRandFloat <= mCarClassPercent[5])
        {
            pvpInfo.carClass = 3105;
            pvpInfo.strClass = "SS";
        }
		else
		{
			Debug.LogWarning("Class OverFlow");
			pvpInfo.carClass = 3100;
			pvpInfo.strClass = "D";
		}


		if(gBool)
		{
			pvpInfo.carClass = 3104;
			pvpInfo.strClass = "S";
		}

		// Class 3100..3105 plus 400 selects the classStatus rows 3500..3505. With Class_add_Min
		// 1.0 and a roll of 37, classAdd is 1.0 + 0.37 = 1.37.
		int mMax = classStatus.Get(pvpInfo.carClass+400).Class_add_Max;
		float mMin = classStatus.Get(pvpInfo.carClass+400).Class_add_Min;
		int mRandF = (int)Well512.Next(0, mMax);
		pvpInfo.classAdd = mMin + (mRandF*0.01f);

		mMax = classStatus.Get(pvpInfo.carClass+400).Class_minus_Max;
		mMin = classStatus.Get(pvpInfo.carClass+400).Class_minus_Min;
		mRandF = (int)Well512.Next(0, mMax);
		// classMinus moves down from its minimum: Class_minus_Min 2.0 and a roll of 15 give 1.85.
		pvpInfo.classMinus = mMin - (mRandF*0.01f);
		
		pvpInfo.colorIndex = carStatus.Get(pvpInfo.carID).Gold_Container;
		//차량 정상 부할 문에 인벤토리에 넣어줌. 각종 UI 초기화

		PVPmgr.instance.pvp.mListPVP.Add(pvpInfo);
		// The first car in an empty inventory becomes the main car, and the lobby and info button
		// are refreshed to show it.
		if(PVPmgr.instance.pvp.mListPVP.Count == 1)
		{
			PVPmgr.instance.pvp.pvpMainCarIndex = 0;
			MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.ElevatorLobbyCarCheck();
			MonoSingleton<GameManager>.instance.gameUi.mainBTN[29].GetComponent<pvpInfo>().carInfoStatus();
		}
		if(invenScroll != null)
		{
			// Force OnInitInven to rebuild the list so the new car gets a slot.
			invenScroll.SetActive(false);
			invenScroll = null;
		}
		lbCarNum.text = PVPmgr.instance.pvp.mListPVP.Count.ToString();
		lbCarCount.text = string.Format("{0}/{1}", PVPmgr.instance.pvp.mListPVP.Count, OtherManger.instance.other.otherIntValue01);
	}



	/// <summary>
	/// Sorts the car list by class and then by total upgrade level, both highest first, and keeps
	/// pvpMainCarIndex on the same car.
	/// </summary>
	public void ChangeCarSort()
	{
		int mainIndex = PVPmgr.instance.pvp.pvpMainCarIndex;
		// Holds the main car by reference, because sorting moves it; after the sort the loop finds
		// that reference again to recover its new index.
		PVPCarInfo mPVPmainCarInfo = PVPmgr.instance.pvp.mListPVP[mainIndex];

		PVPmgr.instance.pvp.mListPVP.Sort(delegate(PVPCarInfo x, PVPCarInfo y)
		{
			int mLevel;
			int value = y.carClass.CompareTo(x.carClass);
			if(value == 0)
			{
				// Seven upgrade levels are summed for the tie-break. List.Sort is not stable, so
				// cars equal on both keys may change order.
				mLevel = x.engineLv+x.bodyLv+x.intakeLv+x.gearBoxLv+x.bsTimeLv+x.bsPowerLv+x.tireLv;
				value = (y.engineLv+y.bodyLv+y.intakeLv+y.gearBoxLv+y.bsTimeLv+y.bsPowerLv+y.tireLv).CompareTo(mLevel);
			}
			return value;
		});

		for(int i = 0; i < PVPmgr.instance.pvp.mListPVP.Count; ++i)
		{
			if(mPVPmainCarInfo == PVPmgr.instance.pvp.mListPVP[i])
			{
				PVPmgr.instance.pvp.pvpMainCarIndex = i;
				break;
			}
		}

	}

	/// <summary>
	/// Makes the picked car the main car, then lets every slot refresh its selected mark before the
	/// upgrade window, lobby and info button are updated.
	/// </summary>
	void OnSelect()
	{
		PVPmgr.instance.pvp.pvpMainCarIndex = selectCarIndex;
		int mChildCount = invenGrid.transform.childCount;
		for (int i = 0; i < mChildCount; ++i)
		{
			Transform child = invenGrid.transform.GetChild(i);
			// The slot's position in the grid is passed in as its index; this matches because
			// OnInitInven creates slots in list order.
			child.GetComponent<pvpInvenCarSlot>().selectmyCar(i);

		}

		// The picked car is now the main car, so the select button has nothing left to do.
		buttons[0].SetActive(false);
		MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.subWin[3].GetComponent<upgradeWinCtrl>().SelectedCarInfo();
		MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.ElevatorLobbyCarCheck();
		MonoSingleton<GameManager>.instance.gameUi.mainBTN[29].GetComponent<pvpInfo>().carInfoStatus();

	}

	void OnInvenCarFull()
	{
		MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.OnInvenCarFull(delegate(bool b)
		{
		});
	}

	void OnBronzeBuy()
	{
		// The inventory cap is checked before the price, so a full inventory shows the full popup
		// even when the player can't afford the car.
		if (PVPmgr.instance.pvp.mListPVP.Count >= OtherManger.instance.other.otherIntValue01)
		{
			OnInvenCarFull();
			return;
		}
		if (!MonoSingleton<GameManager>.instance.gameUi.checkBigExp(BRONZE_BUY_EXP))
		{
			return;
		}
		// The button stays disabled while the gacha runs, and afterwards it is enabled only if the
		// player can still afford another buy.
		buttons[2].GetComponent<UIButton>().isEnabled = false;
		MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.OnGaCha(0, 0, delegate(bool b)
		{
			if (b) 
			{
				// Exp is deducted before AddCar here, while the silver handler adds the car first
				// and deducts afterwards; the outcome is the same because both run only on
				// success.
				MonoSingleton<GameManager>.instance.gameUi.minusBigExpCount(BRONZE_BUY_EXP);
				AddCar(0);
			}
			buttons[2].GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkBigExp(BRONZE_BUY_EXP);
		});
	}

	void OnBronzeRefresh()
	{
		
	}

	void OnSliverBuy()
	{
		if (PVPmgr.instance.pvp.mListPVP.Count >= OtherManger.instance.other.otherIntValue01)
		{
			OnInvenCarFull();
			return;
		}
		if (!MonoSingleton<GameManager>.instance.gameUi.checkBigDollar(SILVER_BUY_DOLLAR))
		{
			return;
		}
		buttons[4].GetComponent<UIButton>().isEnabled = false;
		MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.OnGaCha(1, 0, delegate(bool b)
		{
			if (b) 
			{
				AddCar(1);
				MonoSingleton<GameManager>.instance.gameUi.minusBigDollarCount(SILVER_BUY_DOLLAR);
			}
			buttons[4].GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkBigDollar(SILVER_BUY_DOLLAR);
		});
	}

	void OnSliverRefresh()
	{
		
	}

	/// <summary>
	/// Checks the coin price and runs gold gacha mode 2 with the index of the last car in the list,
	/// and re-enables the gold button whatever the result. It adds no car and deducts no coins.
	/// </summary>
	void GoldResult()
	{
		if (!MonoSingleton<GameManager>.instance.gameUi.checkCoin(GOLD_BUY_COIN))
		{
			return;
		}
		MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.OnGaCha(2, PVPmgr.instance.pvp.mListPVP.Count-1, delegate(bool b)
		{
			buttons[6].GetComponent<UIButton>().isEnabled = true;
		});

	}

	void OnGoldBuy()
	{
		if (PVPmgr.instance.pvp.mListPVP.Count >= OtherManger.instance.other.otherIntValue01)
		{
			OnInvenCarFull();
			return;
		}
		// A GoldCarIndex of 0 means no car has been picked on the gold panel since OnInitGold
		// reset it.
		if (GoldCarIndex == 0 || !MonoSingleton<GameManager>.instance.gameUi.checkCoin(GOLD_BUY_COIN))
		{
			return;
		}
		// Both gold buttons are disabled so coin and badge purchases can't overlap while one gacha
		// is running.
		buttons[6].GetComponent<UIButton>().isEnabled = false;
		buttons[10].GetComponent<UIButton>().isEnabled = false;	
		MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.OnGaCha(2, GoldCarIndex, delegate(bool b)
		{
			if (b) 
			{
				AddCar(2);
				MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting(GOLD_BUY_COIN);
			}
			buttons[6].GetComponent<UIButton>().isEnabled = true;
			buttons[10].GetComponent<UIButton>().isEnabled = true;
		});
	}

    void OnGoldBuyBadge()
    {
        if (PVPmgr.instance.pvp.mListPVP.Count >= OtherManger.instance.other.otherIntValue01)
        {
            OnInvenCarFull();
            return;
        }
        // The badge check is done here directly against mBadgeCount and GOLD_BUY_BADGE.
        if (GoldCarIndex == 0 || PVPmgr.instance.pvp.mBadgeCount - GOLD_BUY_BADGE < 0)
        {
            return;
        }

        buttons[6].GetComponent<UIButton>().isEnabled = false;
        buttons[10].GetComponent<UIButton>().isEnabled = false;		
        MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.OnGaCha(2, GoldCarIndex, delegate(bool b)
        {
            if (b)
            {
                AddCar(2);
                MonoSingleton<GameManager>.instance.gameUi.minusBagdeCount(GOLD_BUY_BADGE);
            }
            buttons[6].GetComponent<UIButton>().isEnabled = true;
            buttons[10].GetComponent<UIButton>().isEnabled = true;
        });
	}

		public void OnGoldCashBuy()
		{
			if(PVPmgr.instance.pvp.mListPVP.Count >= OtherManger.instance.other.otherIntValue01)
			{
				OnInvenCarFull();
				return;
			}

		// Only gold cars 3027 to 3033 can be bought for cash; other ids return without any action.
		if(GoldCarIndex >= 3027 && GoldCarIndex <= 3033)
		{
		// The product id is made from the car id, e.g. 3027 becomes "mgr.c30271".
		string mproductID = "mgr.c" + GoldCarIndex.ToString() + "1";
		MonoSingleton<AccountManager>.instance.googleCashPurchase(delegate(bool b)
		{
			if (b)
			{
				MonoSingleton<AccountManager>.instance._audio.playComplete();
				// After the payment succeeds the gacha runs, and AddCar adds the car only if it
				// reports success; no coins are deducted on this path.
				MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.OnGaCha(2, GoldCarIndex, delegate(bool b1)
				{
					if(b1)
					{
                        AddCar(2);
					}
				});
			}
			else
			{
				MonoSingleton<GameManager>.instance.gameUi.cashResult(false);
            }
		}, mproductID);
		}
    }


	/// <summary>
	/// Drops the inventory scroll so the next visit to the list tab builds it again from current
	/// data.
	/// </summary>
	public void OnRestartInfo()
	{
		if(invenScroll != null)
		{
			invenScroll.SetActive(false);
			invenScroll = null;
		}	
	}

	/// <summary>
	/// Resets the window to the list tab and drops any compose scroll, then shows the empty notice
	/// only when no cars are owned.
	/// </summary>
	public void OnInit()
	{
		// InitButton returns at once after the first call, so calling OnInit again does not
		// duplicate listeners.
		InitButton();

		OnMainButton(0);
		if(composeScroll != null)
		{
			composeScroll.SetActive(false);
			composeScroll = null;
		}

		if(PVPmgr.instance.pvp.mListPVP.Count == 0)
		{
			if(!emptyObj.activeSelf)
			{
				emptyObj.SetActive(true);
			}
		}
		else
		{
			if(emptyObj.activeSelf)
			{
				emptyObj.SetActive(false);
			}
		}

	} 

	/// <summary>
	/// Switches to tab idx: its button is disabled to mark it active and its panel is shown, while
	/// the other tabs and the compose panel are hidden. The tab's init method then runs; values
	/// outside 0..3 show no panel.
	/// </summary>
	void OnMainButton(int idx)
	{

		if( wins[4].activeSelf) {
			 wins[4].SetActive(false);
		}

		for (int i = 0; i < 4; ++i)
		{
			if(idx == i)
			{
				mainUIbutton[i].isEnabled = false;
				wins[i].SetActive(true);
			}
			else
			{
				mainUIbutton[i].isEnabled = true;
				wins[i].SetActive(false);
			}

		

			// OnCompose hides tab buttons 1..3, so returning to any tab shows them again.
			if(!mainUIbutton[i].transform.gameObject.activeSelf)
			{
				mainUIbutton[i].transform.gameObject.SetActive(true);
			}
		}

		
		switch (idx)
		{
		case 0:
			OnInitInven();
			break;
		case 1:
			OnInitBronze();
			//BRONZE
			break;
		case 2:
			OnInitSilver();
			break;
		case 3:
			OnInitGold();
			break;
		default:
			break;
		}

	}

	void OnInitInven()
	{
		
		// With one car or none there is nothing to select or compose, so both buttons are hidden.
		if(PVPmgr.instance.pvp.mListPVP.Count <= 1)
		{
			buttons[0].SetActive(false);
			buttons[1].SetActive(false);
		}
		else
		{
			if(!buttons[1].activeSelf)
			{
				buttons[1].SetActive(true);
			}		
		}

		if(PVPmgr.instance.pvp.mListPVP.Count == 0)
		{
			return;
		}

		if(invenScroll == null)
		{
			// The list is sorted only when the scroll is rebuilt, so slot i always shows
			// mListPVP[i] in sorted order.
			ChangeCarSort();
			invenScroll= NGUITools.AddChild(wins[0], invenScrollObj);
			invenScroll.transform.localPosition = new Vector3(0.0f, -20.0f, 0.0f);
			invenGrid = invenScroll.transform.GetChild(0).gameObject;
		}

		int mChildCount = invenGrid.transform.childCount;
		if(mChildCount == 0)
		{
			int mInvenCount = PVPmgr.instance.pvp.mListPVP.Count;
			for (int i = 0; i < mInvenCount; ++i)
			{
				GameObject invenProduct = NGUITools.AddChild(invenGrid, invenSlotObj);
				// Slots are named by index with at least two digits, e.g. 7 becomes "07"; other
				// handlers find slots by matching this name.
				invenProduct.name = i.ToString("D2");
				invenProduct.AddComponent<pvpInvenCarSlot>().InitSlotStatus(i);
			}
		}
	}

	void OnInitSilver()
	{
		if (MonoSingleton<GameManager>.instance.gameUi.checkBigDollar(SILVER_BUY_DOLLAR))
		{
			buttons[4].GetComponent<UIButton>().isEnabled = true;
		}
		else
		{
			buttons[4].GetComponent<UIButton>().isEnabled = false;
		}
	}

	void OnInitBronze()
	{
		if (MonoSingleton<GameManager>.instance.gameUi.checkBigExp(BRONZE_BUY_EXP))
		{
			buttons[2].GetComponent<UIButton>().isEnabled = true;
		}
		else
		{
			buttons[2].GetComponent<UIButton>().isEnabled = false;
		}
	}

	/// <summary>
	/// Names each gold slot by its car id (GV.minCarId + i) and clears GoldCarIndex, so a car must
	/// be picked again before the gold buttons will buy.
	/// </summary>
	void OnInitGold()
	{

		Transform grid = wins[3].transform.Find("Car_ScrollView").Find("Grid");
		int mChildCount = grid.transform.childCount;
		GoldCarIndex = 0;
		if(mChildCount != 0)
		{
			for (int i = 0; i < mChildCount; ++i)
			{
				GameObject child = grid.GetChild(i).gameObject;
				child.name = (GV.minCarId + i).ToString("D2");
				// A new pvpGoldCarSlot is added each time this runs.
				child.AddComponent<pvpGoldCarSlot>().InitSlotStatus(i);
			}
		}
	}

	void CheckInven()
	{
		
	}

	/// <summary>
	/// Records a car picked in the list. The select button is hidden when the pick is already the
	/// main car, and the compose button is hidden for class SS (3105), the top class.
	/// </summary>
	public void changeCarInvenValue(string str)
	{

		int value = 0;
		if(!int.TryParse(str, out value))
		{
			return;
		}

		if(value == PVPmgr.instance.pvp.pvpMainCarIndex)
		{
			if(buttons[0].activeSelf)
			{
				buttons[0].SetActive(false);
			}
			int mChildCount = invenGrid.transform.childCount;
			int mInvenCount = PVPmgr.instance.pvp.mListPVP.Count;
			// The loop stops at the main car's index and refreshes only that slot, relying on grid
			// children being in list order.
			for (int i = 0; i < mInvenCount; ++i)
			{
				if(i == PVPmgr.instance.pvp.pvpMainCarIndex)
				{
					invenGrid.transform.GetChild(i).GetComponent<pvpInvenCarSlot>().changeCarValue(i);
					break;
				}
			}
		}
		else
		{
			if(!buttons[0].activeSelf)
			{
				buttons[0].SetActive(true);
			}
		}

		// Runs after the select-button logic for both branches, so the compose button follows the
		// picked car's class whether or not it is the main car.
		PVPCarInfo mInvenCarInfo = PVPmgr.instance.pvp.mListPVP[value];
		if(mInvenCarInfo.carClass < 3105)
		{
			if(!buttons[1].activeSelf)
			{
				buttons[1].SetActive(true);
			}	
		}
		else
		{
			if(buttons[1].activeSelf)
			{
				buttons[1].SetActive(false);
			}
		}


		selectCarIndex = value;
	}

	/// <summary>
	/// Records the gold-panel car, marks only its slot as selected, and sets which purchase buttons
	/// and prices are shown.
	/// </summary>
	public void changeGoldValue(string str)
	{
		int value = 0;
		if(!int.TryParse(str, out value))
		{
			return;
		}
		GoldCarIndex = value;
		Transform grid = wins[3].transform.Find("Car_ScrollView").Find("Grid");
		int mChildCount = grid.transform.childCount;

		if(mChildCount != 0)
		{
			for (int i = 0; i < mChildCount; ++i)
			{
				GameObject child = grid.GetChild(i).gameObject;
				// Slot i stands for car id i + GV.minCarId, the same mapping OnInitGold uses to
				// name the slots.
				if(value == i+GV.minCarId)
				{
					child.GetComponent<pvpGoldCarSlot>().SetSelectObj(i);
				}
				else
				{
					child.GetComponent<pvpGoldCarSlot>().UnSetSeletObj(i);
				}
			}
		}

		// Cash-only cars show the cash button only and hide the class gauge; any other car gets
		// coin and badge prices.
		if(GoldCarIndex >= 3027 && GoldCarIndex <= 3033)
		{
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(buttons[6], false);
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(buttons[10], false);
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(buttons[11], true);
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(classGage, false);
		}
		else
		{
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(buttons[6], true);
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(buttons[10], true);
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(buttons[11], false);
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(classGage, true);


			GOLD_BUY_COIN = carStatus.Get(GoldCarIndex).Gacha_Coin;
			GOLD_BUY_BADGE = 300;

			// Badge price = 300 * coin / 100, rounded: a coin price of 50 gives 150, and 133 gives
			// 399.
			float tPer = (float)GOLD_BUY_COIN*0.01f;
			tPer = GOLD_BUY_BADGE * tPer;
			GOLD_BUY_BADGE = (int)Mathf.Round(tPer);

			buttons[6].GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkCoin(GOLD_BUY_COIN);
			buttons[6].transform.Find("Label_Num").GetComponent<UILabel>().text = string.Format("{0}", GOLD_BUY_COIN);

            if(PVPmgr.instance.pvp.mBadgeCount - GOLD_BUY_BADGE < 0)
            {
                buttons[10].GetComponent<UIButton>().isEnabled = false;
            }
            else
            {
                buttons[10].GetComponent<UIButton>().isEnabled = true;
			}

            buttons[10].transform.Find("Label_Num").GetComponent<UILabel>().text = string.Format("{0}", GOLD_BUY_BADGE);
		}

    }

	/// <summary>
	/// Sets the compose panel buttons for a picked material car: 7 completes, 8 adds the pick to
	/// mListCom and 9 removes it. The target and main cars can't be picked, so all three are hidden
	/// for them.
	/// </summary>
	public void changeComposeValue(string str)
	{
		int value = 0;
		if(!int.TryParse(str, out value))
		{
			return;
		}
		if(value == selectCarIndex)
		{
			if(buttons[7].activeSelf)
			{
				buttons[7].SetActive(false);
			}
			if(buttons[8].activeSelf)
			{
				buttons[8].SetActive(false);
			}
			if(buttons[9].activeSelf)
			{
				buttons[9].SetActive(false);
			}
		}
		else if(value == PVPmgr.instance.pvp.pvpMainCarIndex)
		{
			if(buttons[7].activeSelf)
			{
				buttons[7].SetActive(false);
			}
			if(buttons[8].activeSelf)
			{
				buttons[8].SetActive(false);
			}
			if(buttons[9].activeSelf)
			{
				buttons[9].SetActive(false);
			}
		}
		else
		{
			// The complete button shows only once at least one material is chosen; the add or
			// remove button then depends on whether this pick is already in mListCom.
			if(mListCom.Count == 0)
			{
				if(buttons[7].activeSelf)
				{
					buttons[7].SetActive(false);
				}
			}
			else
			{
				if(!buttons[7].activeSelf)
				{
					buttons[7].SetActive(true);
				}
				bool bCompare = false;
				for (int i = 0; i < mListCom.Count; ++i)
				{
					if(mListCom[i] == value)
					{
						bCompare = true;
						break;
					}
				}

				if(bCompare)
				{
					if(buttons[8].activeSelf)
					{
						buttons[8].SetActive(false);
					}
					if(!buttons[9].activeSelf)
					{
						buttons[9].SetActive(true);
					}
				}
				else
				{
					if(!buttons[8].activeSelf)
					{
						buttons[8].SetActive(true);
					}
					if(buttons[9].activeSelf)
					{
						buttons[9].SetActive(false);
					}
				}
			}

		}

		composeCarIndex = value;
	}

	/// <summary>
	/// Opens the compose panel for the car at selectCarIndex. It hides every tab panel and tab
	/// buttons 1..3, resets the percent and material list, and builds a fresh grid of candidate
	/// cars.
	/// </summary>
	void OnCompose()
	{
		for (int i = 0; i < 4; ++i)
		{
			mainUIbutton[i].isEnabled = true;
			wins[i].SetActive(false);
		}

		for (int i = 1; i < 4; ++i)
		{
			mainUIbutton[i].transform.gameObject.SetActive(false);
		}

		if(composeScroll != null)
		{
			composeScroll.SetActive(false);
			composeScroll = null;
		}
		// -1 marks that no material is picked yet, so OnUpLoad and OnCompeletCom do nothing until
		// changeComposeValue sets a real index.
		composeCarIndex = -1;

		lbPer.text = string.Format("{0}%", 0);
		xPer = 0.0f;
		mListCom.Clear();
		composeScroll = NGUITools.AddChild(wins[4], composeScrollObj);
		composeScroll.transform.localPosition = new Vector3(0.0f, 218.7f, 0.0f);
		composeGrid = composeScroll.transform.GetChild(0).gameObject;
		int mChildCount = composeGrid.transform.childCount;
		if(mChildCount == 0)
		{
			int mInvenCount = PVPmgr.instance.pvp.mListPVP.Count;
			for (int i = 0; i < mInvenCount; ++i)
			{
				// The target car and the main car are never offered as material.
				if(i == selectCarIndex || i == PVPmgr.instance.pvp.pvpMainCarIndex)
				{
					continue;
				}
				GameObject composeProduct = NGUITools.AddChild(composeGrid, composeSlotObj);
				composeProduct.name = i.ToString("D2");
				if(selectCarIndex == i)
				{
					composeProduct.AddComponent<pvpCompCarSlot>().InitSlotStatusTarget(i);
				}
				else
				{
					composeProduct.AddComponent<pvpCompCarSlot>().InitSlotStatus(i);
				}
			}
		}

		mChildCount = composeGrid.transform.childCount;
		// With no candidates, none of the add, remove or complete buttons is shown; otherwise add
		// is shown and the grid is laid out again.
		if(mChildCount == 0)
		{
			if(buttons[8].activeSelf)
			{
				buttons[8].SetActive(false);
			}

			if(buttons[9].activeSelf)
			{
				buttons[9].SetActive(false);
			}
			if(buttons[7].activeSelf)
			{
				buttons[7].SetActive(false);
			}
		}
		else
		{
			if(!buttons[8].activeSelf)
			{
				buttons[8].SetActive(true);
			}

			if(buttons[9].activeSelf)
			{
				buttons[9].SetActive(false);
			}

			composeGrid.GetComponent<UIGrid>().Reposition();
		}


		PVPCarInfo mPVPInfo = PVPmgr.instance.pvp.mListPVP[selectCarIndex];
		wins[4].transform.Find("MyCarInfo").Find("Class").Find("Label_Class").GetComponent<UILabel>().text = mPVPInfo.strClass;
		wins[4].transform.Find("MyCarInfo").Find("icon_car").GetComponent<UISprite>().spriteName = mPVPInfo.carID.ToString();
		// The name label uses localization key carID + 8000, e.g. car 3005 gives 8005.
		MonoSingleton<GameManager>.instance.ChangeUILocalization(wins[4].transform.Find("MyCarInfo").Find("Label_Name"), mPVPInfo.carID+8000);
		wins[4].SetActive(true);
	}

	/// <summary>
	/// Sends the target index and the material list to getPVPMgr.OnCompose. The callback drops the
	/// inventory scroll, refreshes the counters and calls OnInit, which resets the window to the
	/// list tab.
	/// </summary>
	void OnCompeletCom()
	{

		if(composeCarIndex == -1)
		{
			return;
		}
	
		if(mListCom.Count==0)
		{
			return;
		}

		if(bCompos)
		{
			return;
		}
		bCompos = true;

		MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.OnCompose(selectCarIndex, mListCom, delegate(bool b)
		{
			if(invenScroll != null)
			{
				invenScroll.SetActive(false);
				invenScroll = null;
			}	
			lbCarNum.text = PVPmgr.instance.pvp.mListPVP.Count.ToString();
			lbCarCount.text = string.Format("{0}/{1}", PVPmgr.instance.pvp.mListPVP.Count, OtherManger.instance.other.otherIntValue01);
            // bCompos is cleared only inside the callback, so no new compose can start until the
            // request answers.
            OnInit();
            bCompos = false;

			MonoSingleton<GameManager>.instance.gameUi.mainBTN[29].GetComponent<pvpInfo>().carInfoStatus();

		});
	}

	/// <summary>
	/// Adds the picked car to the materials: it marks its slot, stores it in mListCom, recomputes
	/// the percent, and swaps the add button for remove.
	/// </summary>
	void OnUpLoad()
	{
		if(composeCarIndex == -1)
		{
			return;
		}
		int mChildCount = composeGrid.transform.childCount;
		// Finds the slot by the same two-digit name OnCompose gave it, e.g. index 3 matches "03".
		string compareStr = composeCarIndex.ToString("D2");
		for (int i = 0; i < mChildCount; ++i)
		{
			if(compareStr.Equals(composeGrid.transform.GetChild(i).name) )
			{
				composeGrid.transform.GetChild(i).GetComponent<pvpCompCarSlot>().SetSelectObj();
				break;
			}
		}
		
		mListCom.Add(composeCarIndex);

		CheckPercentClass(mListCom);


		
		buttons[9].SetActive(true);		
		buttons[8].SetActive(false);
		if(!buttons[7].activeSelf)
		{
			buttons[7].SetActive(true);
		}
	}


	/// <summary>
	/// Reverses OnUpLoad for the picked car: it clears the slot mark, removes the index from
	/// mListCom and recomputes the percent. Complete is hidden once no materials remain.
	/// </summary>
	void OnUnSelect()
	{
		int mChildCount = composeGrid.transform.childCount;
		string compareStr = composeCarIndex.ToString("D2");
		for (int i = 0; i < mChildCount; ++i)
		{
			if(compareStr.Equals(composeGrid.transform.GetChild(i).name) )
			{
				composeGrid.transform.GetChild(i).GetComponent<pvpCompCarSlot>().UnSetSelectObj();
				break;
			}
		}
		
		buttons[9].SetActive(false);	
		buttons[8].SetActive(true);
		mListCom.Remove(composeCarIndex);

		CheckPercentClass(mListCom);

		if(mListCom.Count == 0)
		{
			if(buttons[7].activeSelf)
			{
				buttons[7].SetActive(false);
			}
		}
	}


	/// <summary>
	/// Success percent = sum over materials of the target row's Copose value for that material's
	/// class, plus its total upgrade level times Add_Percent, capped at 100. Example: Copose_D 10,
	/// one D car with 4 levels and Add_Percent 0.5 gives 10 + 2 = 12%.
	/// </summary>
	public void CheckPercentClass(List<int> mList)
	{
		PVPCarInfo pvpCarInfo = PVPmgr.instance.pvp.mListPVP[selectCarIndex];
		// All rates come from the target car's class row (carClass + 400), not the material's own
		// row.
		classStatus.Item mLevelUpCheck = classStatus.Get(pvpCarInfo.carClass+400);
		float mC = 0.0f;

		if(mList.Count == 0)
		{
			xPer = 0.0f;
			lbPer.text = string.Format("{0}%", xPer);
			return;
		}
		for (int i = 0; i < mList.Count; ++i)
		{
			PVPCarInfo pvpInfo = PVPmgr.instance.pvp.mListPVP[mList[i]];
			switch (pvpInfo.carClass)
			{
			case 3100:
				mC += mLevelUpCheck.Copose_D;
				break;
			case 3101:
				mC += mLevelUpCheck.Copose_C;
				break;
			case 3102:
				mC += mLevelUpCheck.Copose_B;
				break;
			case 3103:
				mC += mLevelUpCheck.Copose_A;
				break;
			case 3104:
				mC += mLevelUpCheck.Copose_S;
            break;
            case 3105:
                mC += mLevelUpCheck.Copose_SS;
                break;
            }
            int upgradeLv = pvpInfo.bodyLv + pvpInfo.engineLv + pvpInfo.tireLv + pvpInfo.intakeLv + pvpInfo.gearBoxLv + pvpInfo.bsPowerLv + pvpInfo.bsTimeLv;
            mC += upgradeLv * classStatus.Get(pvpCarInfo.carClass + 400).Add_Percent;
		}
        // Above 100 the value is capped and printed as "100%"; otherwise up to two decimals are
        // shown, e.g. 12.345 becomes "12.35%".
        if (mC > 100.0f)
        {
            xPer = 100.0f;
			lbPer.text = string.Format("{0}%", xPer);
        }
        else
		{
			xPer = mC;
			lbPer.text = string.Format("{0:0.##}%", xPer);
		}
	}

}

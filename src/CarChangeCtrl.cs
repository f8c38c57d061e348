/*
 * Runs the car-selection screen. `changeCarValue` records which car the player is viewing in
 * `mCarId` and sets up the buttons for it: buy, select or class-up. `OnCarSelect` and `OnChange_D`
 * then make that car the account's current car. `OnCarClassUp` raises the current car's class by
 * one. These handlers keep three things in step: the account's `currentCarId`, the row of 24 dot
 * indicators and the grid slots named by car id. Each car id minus 3000 gives the dot index and
 * the grid position. A successful select or purchase resets `mCarId` to 0, and the buy handler
 * ignores clicks until another car is viewed.
 */
using UnityEngine;
using System.Numerics;
using Vector3 = UnityEngine.Vector3;

public class CarChangeCtrl : MonoBehaviour
{
    /// <summary>
    /// Button order is fixed by `setInitStatus`: 0 calls `OnChange_C`, 1 is the dollar purchase, 2
    /// is back, 3 selects an owned car and 4 raises the class.
    /// </summary>
    public GameObject[] btns;
    public MainWinCtrl _epicWin;
    public GameObject mGrid;
    /// <summary>
    /// Must hold at least 24 children, one per car offset 0 to 23. In each dot, child 2 marks the
    /// current car and child 0 marks the car being viewed.
    /// </summary>
    public GameObject dots;
    public GameObject labelUsed;
    public GameObject gage;
    public UISprite spBar;
    public UILabel lbBar;
    /// <summary>
    /// Guards the one-time listener registration in `setInitStatus`, so reopening the screen does
    /// not add duplicate click handlers.
    /// </summary>
    private bool bStart = false;
    /// <summary>
    /// Set by `resetStatus` and consumed by `resetInitStatus`, so the delayed `resetPos` runs at
    /// most once per reset.
    /// </summary>
    private bool bPre = false;
    /// <summary>
    /// Price of the next class-up, read from the car storage. It is -1 when the car is already at
    /// the top class, and `OnCarClassUp` charges only when it is above 0.
    /// </summary>
    private int classCoin;
    private GameObject sp;
    /// <summary>
    /// Id of the car currently viewed, not necessarily owned. It is 0 when nothing is pending,
    /// which `OnChange_D` treats as no purchase target.
    /// </summary>
    private int mCarId;

    void Start()
    {
        
    }

    public void resetStatus()
    {
        // Clears both markers on all 24 dots before re-marking only the current car. Fewer than 24
        // dot children would make `GetChild` throw.
        for (int i = 0; i < 24; i++)
        {
            dots.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
            dots.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }

        // Car ids start at 3000, so car 3005 maps to dot index 5.
        int nCarId = myAccount.instance.account.mInfo.currentCarId - 3000;

        dots.transform.GetChild(nCarId).GetChild(2).gameObject.SetActive(true);

        bPre = true;
    }

    public void OnCarClassUp()
    {
        // A car can be classed up only once. The flag is reset to 0 when a car is bought, and
        // copied from the car's own entry when it is selected.
        if (myAccount.instance.account.mInfo.ClassUp == 1)
            return;

        // The account changes below happen only when the UI callback reports true. `classCoin` is
        // passed along so the dialog can show the price.
        MonoSingleton<GameManager>.instance.gameUi.OnUpClass((b) =>
        {
            if (b)
            {
                if (classCoin > 0)
                    MonoSingleton<GameManager>.instance.gameUi.minusCoinNoCounting(classCoin);

                myAccount.instance.account.mInfo.ClassUp = 1;
                // Class ids are consecutive, so one class-up adds one to the id. The item level
                // limits are then recomputed for the new class before the class string is rebuilt.
                myAccount.instance.account.mInfo.currentClassId++;
                carStorage.setItemLimitLV(MonoSingleton<GameManager>.instance.gameUi.classMaxLv(), myAccount.instance.account.mInfo.currentCarId);

                myAccount.instance.account.mInfo.strClass = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(myAccount.instance.account.mInfo.currentClassId);

                // The list index is taken as car id minus 3000, so `mCarList` is expected to hold
                // cars in id order starting at 3000.
                int nCarId = myAccount.instance.account.mInfo.currentCarId - 3000;
                CarInfo info = myAccount.instance.account.mInfo.mCarList[nCarId];

                info.ClassUp = 1;
                info.strClass = myAccount.instance.account.mInfo.strClass;
                info.carClass = myAccount.instance.account.mInfo.currentClassId;

                myAccount.instance.account.mInfo.mCarList[nCarId] = info;

                MonoSingleton<GameManager>.instance.gameUi.checkChangeClass();
                MonoSingleton<GameManager>.instance.gameUi.OnTeamClassUp();
                // Hides the class-up button at once, since the `ClassUp` flag now blocks a second
                // attempt.
                btns[4].gameObject.SetActive(false);
                setCarSlotStatus();

                MonoSingleton<GameManager>.instance.mTrackMgr.changeClass();

                // Recomputes the upgrade gauge because the new class limits change the denominator
                // of the progress ratio.
                float fVal = changeCarUpgradeValue(info);
                spBar.fillAmount = fVal;
                lbBar.text = string.Format("{0}%", Mathf.Round(fVal * 100));
            }
        }, classCoin);
       
    }

    public void setInitStatus()
    {
        if (!bStart)
        {
            bStart = true;
            // NGUI `EventDelegate`s are bound by method name, so renaming these handlers silently
            // breaks the buttons.
            btns[0].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnChange_C"));
            btns[1].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnChange_D"));
            btns[2].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBack"));
            btns[3].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnCarSelect"));
            btns[4].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnCarClassUp"));
            btns[3].transform.gameObject.SetActive(false);


            int nCarId = myAccount.instance.account.mInfo.currentCarId - 3000;

            // Offsets 0 and 23 are the ends of the dot row. These branches skip the missing
            // neighbour on one side, so `GetChild` is never called with -1 or 24.
            if (nCarId == 0)
            {
                dots.transform.GetChild(nCarId).GetChild(2).gameObject.SetActive(true);
                dots.transform.GetChild(nCarId + 1).GetChild(2).gameObject.SetActive(false);
            }
            else if (nCarId == 23)
            {
                dots.transform.GetChild(nCarId - 1).GetChild(2).gameObject.SetActive(false);
                dots.transform.GetChild(nCarId).GetChild(2).gameObject.SetActive(true);
            }
            else
            {
                dots.transform.GetChild(nCarId - 1).GetChild(2).gameObject.SetActive(false);
                dots.transform.GetChild(nCarId).GetChild(2).gameObject.SetActive(true);
                dots.transform.GetChild(nCarId + 1).GetChild(2).gameObject.SetActive(false);
            }
        }      


        // Every grid child gets a `carSlot`. A newly added component is first given its index
        // through `setCarSlot`, while existing ones only refresh their status.
        int nCnt = mGrid.transform.childCount;

        for (int i = 0; i < nCnt; i++)
        {
            carSlot _comp = mGrid.transform.GetChild(i).GetComponent<carSlot>();

            if (_comp == null)
            {
                _comp = mGrid.transform.GetChild(i).gameObject.AddComponent<carSlot>();
                _comp.setCarSlot(i);
                _comp.setCarStatus(i);
            }
            else
            {
                _comp.setCarStatus(i);
            }
        }

        // Caches the scroll panel, the grid's parent, which `centerOnSlot` reads the spring target
        // from.
        if (sp == null)
        {
            sp = mGrid.transform.parent.gameObject;
        }

        // Centering is delayed 0.3 seconds rather than done at once.
        Invoke("centerOnSlot", 0.3f);
    }

    void centerOnSlot()
    {
        int nId = myAccount.instance.account.mInfo.currentCarId;
        nId -= 3000;
        Vector3 p = sp.GetComponent<SpringPanel>().target;
        // Each slot is 256.57 units apart horizontally; car 3002 gives x = -513.14. The y and z of
        // the current spring target are kept, and 16 is the spring strength passed to NGUI's
        // `SpringPanel.Begin`.
        float posY = -256.57f * nId;
        SpringPanel.Begin(mGrid.transform.parent.gameObject, new Vector3(posY, p.y, p.z), 16);
    }

    public void resetInitStatus()
    {
        if (bPre)
        {
            bPre = false;
            Invoke("resetPos", 0.15f);
        }
    }

    void resetPos()
    {
    }

    /// <summary>
    /// Assumes every grid child already has a `carSlot`, which `setInitStatus` guarantees once it
    /// has run.
    /// </summary>
    public void setCarSlotStatus()
    {
        int nCnt = mGrid.transform.childCount;

        for (int i = 0; i < nCnt; i++)
        {
            carSlot _comp = mGrid.transform.GetChild(i).GetComponent<carSlot>();
            _comp.setCarStatus(i);
        }
    }

    /// <summary>
    /// Grid children are named with the full car id, such as "3004". The loop stops at the first
    /// match and toggles its "Info_Selected" marker.
    /// </summary>
    void checkmySelect(bool b)
    {
        int nCarId = myAccount.instance.account.mInfo.currentCarId;

        int nCnt = mGrid.transform.childCount;

        for (int i = 0; i < nCnt; i++)
        {
            Transform _tr = mGrid.transform.GetChild(i);

            if (_tr.name.Equals(nCarId.ToString()))
            {
                _tr.Find("Info_Selected").gameObject.SetActive(b);
                break;
            }
        }
    }

    void OnCarSelect()
    {
        // Only an owned car can be selected. If the viewed car is missing from the list, the
        // select button is hidden and nothing changes.
        CarInfo nInfo = myAccount.instance.account.mInfo.mCarList.Find(obj => obj.carId == mCarId);

        if (nInfo == null)
        {
            btns[3].SetActive(false);
            return;
        }


        // Runs while `currentCarId` still holds the old car, so the old dot and the old slot's
        // selected marker are cleared before the id is replaced.
        checkmyDot();
        checkmySelect(false);

        // Copies the owned car's class, class-up flag and info into the account so the rest of the
        // game sees the new car.
        myAccount.instance.account.mInfo.currentCarId = mCarId;
        myAccount.instance.account.mInfo.strClass = nInfo.strClass;
        myAccount.instance.account.mInfo.currentClassId = nInfo.carClass;
        myAccount.instance.account.mInfo.mCarInfo = nInfo;
        myAccount.instance.account.mInfo.ClassUp = nInfo.ClassUp;

        MonoSingleton<GameManager>.instance.gameUi.checkChangeClass();
        MonoSingleton<GameManager>.instance.mTrackMgr.changeCar();
        MonoSingleton<GameManager>.instance.gameUi.changeCarStorage();

        btns[0].SetActive(false);
        btns[1].SetActive(false);
        // Runs after the switch. `checkDot` reads `mCarId` and `checkmySelect` reads the new
        // `currentCarId`, so both now mark the newly selected car.
        checkDot();
        checkmySelect(true);

        // Resetting to 0 disables the buy handler until another car is viewed.
        mCarId = 0;
        MonoSingleton<AccountManager>.instance._audio.playComplete();

        carStorage.setItemLimitLV(MonoSingleton<GameManager>.instance.gameUi.classMaxLv(), myAccount.instance.account.mInfo.currentCarId);
        labelUsed.SetActive(true);

        float fVal = changeCarUpgradeValue(nInfo);
        spBar.fillAmount = fVal;
        lbBar.text = string.Format("{0}%", Mathf.Round(fVal*100));

        if (!gage.activeSelf)
            gage.SetActive(true);

        MonoSingleton<GameManager>.instance.gameUi.InitDurability();

        // The class-up button is shown only when the car has not been classed up and is not at
        // class 3105. Its price label uses thousands separators, so 12000 shows as "12,000".
        if (myAccount.instance.account.mInfo.ClassUp == 1)
        {
            btns[4].SetActive(false);
        }
        else
        {
            if (myAccount.instance.account.mInfo.currentClassId == 3105)
            {
                classCoin = -1;
                btns[4].SetActive(false);
            }
            else
            {
                int nId = myAccount.instance.account.mInfo.currentClassId + 1;

                classCoin = MonoSingleton<GameManager>.instance.gameUi.getCarStorage.Buy_Coin_Evo;

                btns[4].GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkCoin(classCoin);
                btns[4].transform.Find("Label_Num").GetComponent<UILabel>().text = classCoin.ToString("N0");

                btns[4].transform.Find("Label_Class").GetComponent<UILabel>().text = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(nId);

                btns[4].GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkCoin(classCoin);

                btns[4].SetActive(true);
            }          

        }
        MonoSingleton<GameManager>.instance.gameUi.btnCheckCarExp();

        // The selected car is now current, so the select button is no longer relevant.
        btns[3].SetActive(false);

    }

    /// <summary>
    /// Marks the viewed car `mCarId` as current and clears the current marker on its neighbours.
    /// The same edge handling as in `setInitStatus` keeps offsets 0 and 23 in range.
    /// </summary>
    void checkDot()
    {
        int nCarId = mCarId - 3000;

        if (nCarId == 0)
        {
            dots.transform.GetChild(nCarId).GetChild(2).gameObject.SetActive(true);
            dots.transform.GetChild(nCarId + 1).GetChild(2).gameObject.SetActive(false);
        }
        else if (nCarId == 23)
        {
            dots.transform.GetChild(nCarId - 1).GetChild(2).gameObject.SetActive(false);
            dots.transform.GetChild(nCarId).GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            dots.transform.GetChild(nCarId - 1).GetChild(2).gameObject.SetActive(false);
            dots.transform.GetChild(nCarId).GetChild(2).gameObject.SetActive(true);
            dots.transform.GetChild(nCarId + 1).GetChild(2).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the current marker on the current car and its neighbours. It is called before
    /// `currentCarId` changes, so the old dot is removed.
    /// </summary>
    void checkmyDot()
    {
        int nCarId = myAccount.instance.account.mInfo.currentCarId - 3000;

        if (nCarId == 0)
        {
            dots.transform.GetChild(nCarId).GetChild(2).gameObject.SetActive(false);
            dots.transform.GetChild(nCarId + 1).GetChild(2).gameObject.SetActive(false);
        }
        else if (nCarId == 23)
        {
            dots.transform.GetChild(nCarId - 1).GetChild(2).gameObject.SetActive(false);
            dots.transform.GetChild(nCarId).GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            dots.transform.GetChild(nCarId - 1).GetChild(2).gameObject.SetActive(false);
            dots.transform.GetChild(nCarId).GetChild(2).gameObject.SetActive(false);
            dots.transform.GetChild(nCarId + 1).GetChild(2).gameObject.SetActive(false);
        }
    }

    public void OnChange_D()
    {
        // Ignored while `GV.boostPress` is set, and when no car is being viewed.
        if (GV.boostPress)
            return;

        if (mCarId == 0)
            return;

        MonoSingleton<GameManager>.instance.gameUi.OnUseDollarCar((b) =>
        {
            if (b)
            {
				carStorage.Item _mItem = carStorage.Get(mCarId);
                // The price is `Buy_Dollar` times `Buy_Dollar_X` as `BigInteger`, for example 500
                // × 3 = 1500. It is then passed through the two `GameManager` reductions in a
                // fixed order. `changeCarValue` and `checkMainTestDollar` compute the same figure,
                // so changes must be kept in step.
                BigInteger binA = BigInteger.Parse(_mItem.Buy_Dollar.ToString());
                BigInteger binB = BigInteger.Parse(_mItem.Buy_Dollar_X.ToString());
                BigInteger bigBuy = binA * binB;
                bigBuy = MonoSingleton<GameManager>.instance.getEpicMinusAbility(bigBuy, 4006);
                bigBuy = MonoSingleton<GameManager>.instance.getMaterialMinusAbility4145(bigBuy, 4145);
                MonoSingleton<GameManager>.instance.gameUi.minusBigExpCount(bigBuy);

                // As in `OnCarSelect`, the old car's dot and selected marker are cleared while
                // `currentCarId` still points at it.
                checkmyDot();

                MonoSingleton<GameManager>.instance.increaseOtherAchievement(2, mCarId);

                checkmySelect(false);

                myAccount.instance.account.mInfo.currentCarId = mCarId;
                
                checkmySelect(true);

                // The bought car starts as a fresh `CarInfo` with initialised parts and no
                // class-up used.
                CarInfo nInfo = new CarInfo();

                nInfo.carId = mCarId;
                nInfo.partInit();

                nInfo.ClassUp = 0;
                myAccount.instance.account.mInfo.ClassUp = 0;

                labelUsed.SetActive(true);

                // The default class is taken from `GV.gDefaultCalss`. Values below 3000 are
                // replaced by the class derived from `GV.bigCube` and stored back, so later
                // purchases reuse it.
                if (GV.gDefaultCalss < 3000)
                    GV.gDefaultCalss = carStorage.checkCubeClass(GV.bigCube);

                myAccount.instance.account.mInfo.currentClassId = GV.gDefaultCalss;

                myAccount.instance.account.mInfo.strClass = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(GV.gDefaultCalss);

                nInfo.strClass = myAccount.instance.account.mInfo.strClass;

                nInfo.carClass = myAccount.instance.account.mInfo.currentClassId;

                myAccount.instance.account.mInfo.mCarInfo = nInfo;

                // Adding the car to `mCarList` makes it owned. `changeCarValue` then treats it as
                // owned, and the next id becomes purchasable.
                myAccount.instance.account.mInfo.mCarList.Add(nInfo);

                float fVal = changeCarUpgradeValue(nInfo);
                spBar.fillAmount = fVal;
                lbBar.text = string.Format("{0}%", Mathf.Round(fVal * 100));

                if (!gage.activeSelf)
                    gage.SetActive(true);

                setCarSlotStatus();

                // Drops the price-refresh callback installed by `changeCarValue`, since this car
                // is no longer for sale.
                MonoSingleton<GameManager>.instance.moneyCallback = null;
                
                // The confirmation popup opens 0.2 seconds later. Its callback finishes switching
                // the car, and `mCarId` stays set until then.
                Invoke("waitingPopUp", 0.2f);

                          

                MonoSingleton<AccountManager>.instance._audio.playComplete();

                carStorage.setItemLimitLV(MonoSingleton<GameManager>.instance.gameUi.classMaxLv(), myAccount.instance.account.mInfo.currentCarId);

                // Unlike `OnCarSelect`, this uses >= 3105, so any class at or above 3105 hides the
                // class-up button.
                if (myAccount.instance.account.mInfo.currentClassId >= 3105)
                {
                    classCoin = -1;
                    btns[4].SetActive(false);
                }
                else
                {
                    int nClassLv = myAccount.instance.account.mInfo.currentClassId + 1;

                    classCoin = MonoSingleton<GameManager>.instance.gameUi.getCarStorage.Buy_Coin_Evo;

                    btns[4].GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkCoin(classCoin);
                    btns[4].transform.Find("Label_Num").GetComponent<UILabel>().text = classCoin.ToString("N0");

                    btns[4].transform.Find("Label_Class").GetComponent<UILabel>().text = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(nClassLv);

                    btns[4].GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkCoin(classCoin);

                    btns[4].SetActive(true);
                }

                MonoSingleton<GameManager>.instance.gameUi.btnCheckCarExp();
            }

        });

       
    }

    public void OnChange_C()
    {
    }

    /// <summary>
    /// Runs only through `Invoke` after a purchase. When the popup returns true, the track,
    /// storage, durability and dollar display are refreshed, the buy buttons are hidden, and the
    /// dot moves to the bought car.
    /// </summary>
    void waitingPopUp()
    {
        MonoSingleton<GameManager>.instance.gameUi.buyCarPopup((b1) =>
        {
            if (b1)
            {
                MonoSingleton<GameManager>.instance.gameUi.checkChangeClass();
                MonoSingleton<GameManager>.instance.mTrackMgr.changeCar();
                MonoSingleton<GameManager>.instance.gameUi.changeCarStorage();
                MonoSingleton<GameManager>.instance.gameUi.carDurability(true);
                MonoSingleton<GameManager>.instance.gameUi.changecarbuyDollar();

                btns[0].SetActive(false);
                btns[1].SetActive(false);
                checkDot();

                // Clears the pending car, which also blocks a repeat purchase through
                // `OnChange_D`.
                mCarId = 0;
                MonoSingleton<AccountManager>.instance._audio.playComplete();
            }
                
        }
        );
    }


    public void OnBack()
    {
        // The back handler is one-shot: it is invoked and then cleared, so a second press does
        // nothing until another handler is assigned.
        if (MonoSingleton<GameManager>.instance.OnBack != null)
        {
            MonoSingleton<GameManager>.instance.OnBack();
            MonoSingleton<GameManager>.instance.OnBack = null;
        }
            
    }

    /// <summary>
    /// Tints the viewed car's slot background teal (20, 115, 129) when it is affordable, and grey
    /// (47, 47, 47) otherwise.
    /// </summary>
    void checkMainColor(bool b)
    {

        int mId = mCarId;

        int nCnt = mGrid.transform.childCount;

        for (int i = 0; i < nCnt; i++)
        {
            Transform _tr = mGrid.transform.GetChild(i);

            if (_tr.name.Equals(mId.ToString()))
            {
                if (b)
                    _tr.Find("Main_BG").GetComponent<UISprite>().color = new Color32(20, 115, 129, 255);
                else
                    _tr.Find("Main_BG").GetComponent<UISprite>().color = new Color(47/255f, 47/255f, 47/255f);

                break;
            }
        }
    }

    /// <summary>
    /// Writes the reduced purchase price of car `mCar` into its slot's "Ability_Stat/Label_Stat"
    /// label, formatted by `Utility.ChangeMoney`.
    /// </summary>
    void checkMainTestDollar(carStorage.Item mItem, int mCar)
    {
        
        int nCnt = mGrid.transform.childCount;

        for (int i = 0; i < nCnt; i++)
        {
            Transform _tr = mGrid.transform.GetChild(i);

            if (_tr.name.Equals(mCar.ToString()))
            {
                
                BigInteger binA = BigInteger.Parse(mItem.Buy_Dollar.ToString());
                BigInteger binB = BigInteger.Parse(mItem.Buy_Dollar_X.ToString());
                BigInteger bigBuy = binA * binB;
                bigBuy = MonoSingleton<GameManager>.instance.getEpicMinusAbility(bigBuy, 4006);
                bigBuy = MonoSingleton<GameManager>.instance.getMaterialMinusAbility4145(bigBuy, 4145);
                _tr.Find("Ability_Stat").Find("Label_Stat").GetComponent<UILabel>().text = Utility.ChangeMoney(bigBuy.ToString());

                break;
            }
        }
    }

    /// <summary>
    /// Returns upgrade progress from 0 to 1. It sums the nine part levels and divides by the sum of
    /// the nine part limits. For example, 18 levels against limits totalling 90 gives 0.2, shown as
    /// "20%".
    /// </summary>
    float changeCarUpgradeValue(CarInfo mCar)
    {
        int nCarVl = mCar.BodyLv + mCar.SpoilerLv + mCar.TireLv + mCar.engineLv + mCar.RollLv + mCar.RoofLv + mCar.R_IntakeLv + mCar.B_IntakeLv + mCar.BoostLv;
        carStorage.Item nItem = carStorage.Get(mCar.carId);

        // A zero body limit is treated as limits not yet set, so they are filled in from the car's
        // own class before the sum is taken.
        if (nItem.Body_Up_Limit == 0)
            carStorage.setItemLimitLV(MonoSingleton<GameManager>.instance.gameUi.classMaxLv(mCar.carClass), mCar.carId);

        int nCarMax = nItem.Body_Up_Limit + nItem.Engine_Up_Limit + nItem.Spoiler_Up_Limit + nItem.Tire_Up_Limit + nItem.Roll_Up_Limit + nItem.Roof_Up_Limit + nItem.R_Intake_Up_Limit + nItem.B_Intake_Up_Limit + nItem.Boost_Up_Limit;

        float fVal = (float)nCarVl / (float)nCarMax;

        return fVal;
    }

    public void changeCarValue(string str)
    {
        int nId = 0;
        // Input that is not an integer is ignored and leaves `mCarId` and all markers unchanged.
        if (!int.TryParse(str, out nId))
            return;

        mCarId = nId;

        // The viewed marker (child 0) is cleared on all 24 dots and then set only on the viewed
        // car.
        for (int i = 0; i < 24; i++)
        {
            dots.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }

        int nCarId = mCarId - 3000;

        if (nCarId == 0)
        {
            dots.transform.GetChild(nCarId).GetChild(0).gameObject.SetActive(true);
        }
        else if (nCarId == 23)
        {
            dots.transform.GetChild(nCarId).GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            dots.transform.GetChild(nCarId).GetChild(0).gameObject.SetActive(true);
        }

        // Any price-refresh callback from the previously viewed car is dropped, and the class-up
        // button is hidden until the owned-car branch decides again.
        MonoSingleton<GameManager>.instance.moneyCallback = null;

        if (btns[4].activeSelf)
            btns[4].SetActive(false);

        // Not owned: the car can be bought only when its id is one more than the car id of the
        // last entry in `mCarList`. For example, with 3004 last, 3005 is offered and 3007 hides
        // all buttons and returns.
        CarInfo nInfo = myAccount.instance.account.mInfo.mCarList.Find(obj => obj.carId == mCarId);
        if (nInfo == null)
        {
            labelUsed.SetActive(false);

            int nCarLength = myAccount.instance.account.mInfo.mCarList.Count;
            nInfo = myAccount.instance.account.mInfo.mCarList[nCarLength-1];

            if (nInfo.carId + 1 == mCarId)
            {
                btns[3].SetActive(false);
                if (gage.activeSelf)
                    gage.SetActive(false);
            }
            else
            {
                btns[0].SetActive(false);
                btns[1].SetActive(false);
                btns[3].SetActive(false);
                if (gage.activeSelf)
                    gage.SetActive(false);
                return;
            }

            if (!btns[0].activeSelf)
                btns[0].SetActive(true);

            if (!btns[1].activeSelf)
                btns[1].SetActive(true);

            carStorage.Item _mItem = carStorage.Get(mCarId);
            BigInteger binA = BigInteger.Parse(_mItem.Buy_Dollar.ToString());
            BigInteger binB = BigInteger.Parse(_mItem.Buy_Dollar_X.ToString());
            BigInteger bigBuy = binA * binB;
            bigBuy = MonoSingleton<GameManager>.instance.getEpicMinusAbility(bigBuy, 4006);
            bigBuy = MonoSingleton<GameManager>.instance.getMaterialMinusAbility4145(bigBuy, 4145);

            // The buy button is enabled only when the reduced price passes `checkBigExp`. The slot
            // colour follows the same result.
            bool bBuy = MonoSingleton<GameManager>.instance.gameUi.checkBigExp(bigBuy);
            btns[1].transform.Find("Label_Num").GetComponent<UILabel>().text = Utility.ChangeMoney(bigBuy.ToString());
            btns[1].GetComponent<UIButton>().isEnabled = bBuy;

            checkMainColor(bBuy);
            btns[1].transform.Find("Class").Find("Label_Class").GetComponent<UILabel>().text = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(GV.gDefaultCalss);

            // At default class 3105, button 0 is hidden.
            if (GV.gDefaultCalss == 3105)
            {
                if (btns[0].activeSelf)
                    btns[0].SetActive(false);
            }
            else
            {
                if (!btns[0].activeSelf)
                    btns[0].SetActive(true);
            }

            // Installed on `GameManager` so the buy button's price, enabled state and colour can
            // be re-evaluated later with the same captured price. It is cleared when another car
            // is viewed or the car is bought.
            MonoSingleton<GameManager>.instance.moneyCallback = () => {

                if (!btns[0].activeSelf)
                    btns[0].SetActive(true);

                if (!btns[1].activeSelf)
                    btns[1].SetActive(true);

                bool bBuy = MonoSingleton<GameManager>.instance.gameUi.checkBigExp(bigBuy);

                btns[1].transform.Find("Label_Num").GetComponent<UILabel>().text = Utility.ChangeMoney(bigBuy.ToString());
                btns[1].GetComponent<UIButton>().isEnabled = bBuy;

                checkMainColor(bBuy);

                btns[1].transform.Find("Class").Find("Label_Class").GetComponent<UILabel>().text = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(GV.gDefaultCalss);

                if (GV.gDefaultCalss == 3105)
                {
                    if (btns[0].activeSelf)
                        btns[0].SetActive(false);
                }
                else
                {
                    if (!btns[0].activeSelf)
                        btns[0].SetActive(true);
                }
            };

        }
        else
        {
            // Owned: a difference of 0 means the viewed car is already current, so only the in-use
            // label and the class-up button apply. Any other owned car offers the select button
            // instead.
            int gId = mCarId - myAccount.instance.account.mInfo.currentCarId;

            if (gId == 0)
            {
                btns[0].SetActive(false);
                btns[1].SetActive(false);
                btns[3].SetActive(false);

                labelUsed.SetActive(true);

                if (myAccount.instance.account.mInfo.ClassUp == 1)
                {
                    btns[4].SetActive(false);
                }
                else
                {
                    if (myAccount.instance.account.mInfo.currentClassId >= 3105)
                    {
                        classCoin = -1;
                        btns[4].SetActive(false);
                    }
                    else
                    {
                        int nClassId = myAccount.instance.account.mInfo.currentClassId + 1;

                        classCoin = MonoSingleton<GameManager>.instance.gameUi.getCarStorage.Buy_Coin_Evo;

                        btns[4].GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkCoin(classCoin);
                        btns[4].transform.Find("Label_Num").GetComponent<UILabel>().text = classCoin.ToString("N0");

                        btns[4].transform.Find("Label_Class").GetComponent<UILabel>().text = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(nClassId);

                        btns[4].GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkCoin(classCoin);

                        btns[4].SetActive(true);
                    }
                }
                             
            }
            else
            {
                btns[0].SetActive(false);
                btns[1].SetActive(false);
                btns[3].SetActive(true);
                labelUsed.SetActive(false);
            }

            // Owned cars always show their upgrade gauge. Unowned cars have it hidden in the
            // branch above.
            float fVal = changeCarUpgradeValue(nInfo);
            spBar.fillAmount = fVal;
            lbBar.text = string.Format("{0}%", Mathf.Round(fVal * 100));

            if (!gage.activeSelf)
                gage.SetActive(true);
        }
    }

}

/*
 * Runs a shop panel of six buttons. Two grant exp (one after an ad, one for coins), one grants
 * dollars after an ad, two grant timed buffs after an ad, and one trades coins for badges. Awake
 * caches each button's labels, Start binds the buttons, and initWin calls checkShop to fill the
 * reward fields and then sets each button from the saved cooldown stamps. Ad handlers save a new
 * stamp and raise a flag, and FixedUpdate counts each flagged stamp down, re-enabling its button
 * when it ends.
 */
using System;
using UnityEngine;

/// <summary>
/// 페이지 : 상점 -> 추가 보상 구매 관련
/// </summary>
public class dollarSub : MonoBehaviour
{
    /// <summary>
    /// Indexes 0 to 5 are all dereferenced in Awake and Start, so the inspector array needs at
    /// least six entries in this order: ad exp, coin exp, ad dollars, fever buff, barrier buff,
    /// badges.
    /// </summary>
    public GameObject[] btns;
    private bool bStart;
    private UILabel lbAdReward;
    private UILabel lbCoin;
    private UILabel lbTime;
    private UILabel lbReward;
    private UILabel lbTime2;
    /// <summary>
    /// Badge purchase terms. BADGE_COUNT badges are granted for BADGE_COIN coins, and both values
    /// are also shown on btns[5].
    /// </summary>
    private int BADGE_COUNT = 200;
    private int BADGE_COIN = 100;
    private UILabel lbAdReward2;
    private UILabel lbTimedura;
    private UILabel lbTimeTap;
    private UILabel lbBadgeCount;
    private UILabel lbBadgeCoin;
    /// <summary>
    /// Coin price of the btns[1] purchase. checkShop reads it from the ShopID6101 table row, and
    /// OnBuy01 deducts it.
    /// </summary>
    int mCoin;

    private void Awake() {
        // Transform.Find returns null when a child path is missing, so a renamed child in the
        // prefab makes GetComponent throw here.
        lbAdReward = btns[0].transform.Find("Reward_Dollar").Find("Label_Num").GetComponent<UILabel>();
        lbReward = btns[1].transform.Find("Label_D_Num").GetComponent<UILabel>();
        lbCoin = btns[1].transform.Find("Label_C_Num").GetComponent<UILabel>();
        lbTime = btns[0].transform.Find("Label_Time").GetComponent<UILabel>();

        lbAdReward2 = btns[2].transform.Find("Reward_Dollar").Find("Label_Num").GetComponent<UILabel>();
        lbTime2 = btns[2].transform.Find("Label_Time").GetComponent<UILabel>();
        lbTimedura = btns[3].transform.Find("Label_Time").GetComponent<UILabel>();

        lbTimeTap = btns[4].transform.Find("Label_Time").GetComponent<UILabel>();

        lbBadgeCount = btns[5].transform.Find("Label_D_Num").GetComponent<UILabel>();
        lbBadgeCoin = btns[5].transform.Find("Label_C_Num").GetComponent<UILabel>();
    }
    private void Start() {
        // NGUI resolves these delegates by method name string, so renaming an OnBuy method
        // silently breaks its button.
        btns[0].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuy00"));
        btns[1].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuy01"));
        btns[2].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuy02"));
        btns[3].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuy03"));
        btns[4].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuy04"));
        btns[5].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuy05"));

    }

    private void OnEnable() {
    }

    /// <summary>
    /// Base value for both exp rewards, refreshed by checkShop. OnBuy00 and OnBuy01 read whatever
    /// the last checkShop stored.
    /// </summary>
    System.Numerics.BigInteger rewardExp;
    /// <summary>
    /// Dollar reward paid by OnBuy02, written only at the end of checkShop.
    /// </summary>
    System.Numerics.BigInteger rewardDollar;

    /// <summary>
    /// 구매 유무에 따른 버튼 상호작용 가능 여부 확인
    /// </summary>
    public void checkShop() {
        rewardExp = GameManager.instance.gameUi.totalLabDollarBig();
        System.Numerics.BigInteger rDouble = rewardExp;
        // The float ability becomes an integer percent, truncated toward zero. For example, 0.259
        // times 100 gives 25.9, which becomes 25.
        int p = (int) (GameManager.instance.getMaterialAbility((int)materialType.수조) * 100f);
        // BigInteger division truncates. With rewardExp 1000 and p 25, rDouble becomes 1000 +
        // 25000/100 = 1250, and the 500 multiplier then shows 625000.
        rDouble += (rDouble * p / 100);
        rDouble *= 500;
        lbAdReward.text = Utility.ChangeMoney(rDouble.ToString());

        rDouble = rewardExp;
        rDouble += (rDouble * p / 100);
        // The coin purchase uses the same boosted base at 5000 times, ten times the ad reward. In
        // the example above that is 6250000.
        rDouble *= 5000;
        lbReward.text = Utility.ChangeMoney(rDouble.ToString());

        mCoin = shopStorage.Get((int)C_ShopID.ShopID6101).Up_Unit_Ratio;
        lbCoin.text = mCoin.ToString("N0");

        // This local has the same name as the field and shadows it. Every step below changes only
        // the local, and the field is set once, on the divided result.
        System.Numerics.BigInteger rewardDollar = GameManager.instance.gameUi.getTrackStorage.RewardD1Big;

        int iSpon = GameManager.instance.gameUi.checkSponID();
        // The sponsor percentage bonus is skipped when checkSponID returns Rel5000.
        if (iSpon != (int)C_Relciks.Rel5000) {
            float percent = sponStorage.Get(iSpon).C_Stat_Add_Dollar + GameManager.instance.getMaterialAbility((int)materialType.고급);
            rewardDollar = GameManager.instance.gameUi.getPercentage(rewardDollar, percent);
        }
        // A nonzero rewardAdDollar is used as a track table key, and that row's RewardD1Big is
        // added to the base.
        if (myRes.instance.mRes.rewardAdDollar != 0) {
            rewardDollar += trackStorage.Get(myRes.instance.mRes.rewardAdDollar).RewardD1Big;
        }

        // Each bonus here and on the next step is added onto the running total. Later bonuses
        // therefore also scale the amounts earlier ones added.
        rewardDollar += GameManager.instance.gameUi.getPercentage(rewardDollar, GameManager.instance.getEpicSet1Ability((int)ContentsType.CT_4004));


        rewardDollar += GameManager.instance.gameUi.getPercentage(rewardDollar, GameManager.instance.getMaterialAbility((int)materialType.지식));

        // One twentieth of the boosted amount is kept, truncated by integer division.
        this.rewardDollar = rewardDollar / 20;

        lbAdReward2.text = Utility.ChangeMoney(this.rewardDollar.ToString());

        lbBadgeCoin.text = BADGE_COIN.ToString();
        lbBadgeCount.text = BADGE_COUNT.ToString();

        // The button stays enabled only when coins strictly exceed the price. With 100 coins and a
        // price of 100 the difference is 0, so it is disabled.
        if (myRes.instance.mRes.myCoin - mCoin <= 0) {
            btns[1].transform.GetComponent<UIButton>().isEnabled = false;
        } else {
            btns[1].transform.GetComponent<UIButton>().isEnabled = true;
        }

        if (myRes.instance.mRes.myCoin - BADGE_COIN <= 0) {
            btns[5].transform.GetComponent<UIButton>().isEnabled = false;
        } else {
            btns[5].transform.GetComponent<UIButton>().isEnabled = true;
        }
    }
    /// <summary>
    /// 구매 초기화
    /// </summary>
    public void initWin() {
        // checkShop must run first because the ad and coin handlers pay out from the fields it
        // fills.
        checkShop();
        // A stamp of 0 means no cooldown is running. A nonzero stamp shows the timer label and
        // sets the flag that makes FixedUpdate count it down.
        if (myAccount.instance.account.lastViewAdTimeExp == 0) {
            lbTime.transform.gameObject.SetActive(false);
            btns[0].transform.GetComponent<UIButton>().isEnabled = true;
            btns[0].transform.Find("icon_product").gameObject.SetActive(true);
        } else {
            lbTime.transform.gameObject.SetActive(true);
            bTimeCheck = true;
            btns[0].transform.GetComponent<UIButton>().isEnabled = false;
            btns[0].transform.Find("icon_product").gameObject.SetActive(false);
        }

        if (myAccount.instance.account.lastViewAdTimeDollar == 0) {
            lbTime2.transform.gameObject.SetActive(false);
            btns[2].transform.GetComponent<UIButton>().isEnabled = true;
            btns[2].transform.Find("icon_product").gameObject.SetActive(true);
        } else {
            lbTime2.transform.gameObject.SetActive(true);
            bTimeCheck2 = true;
            btns[2].transform.GetComponent<UIButton>().isEnabled = false;
            btns[2].transform.Find("icon_product").gameObject.SetActive(false);
        }

        // The two buff buttons set their flag false explicitly in both branches, so a reopened
        // panel stops counting their old timers.
        if (myAccount.instance.account.lastViewAd1Time == 0) {
            lbTimedura.transform.gameObject.SetActive(false);
            btns[3].transform.GetComponent<UIButton>().isEnabled = true;
            bTimeCheck3 = false;
            btns[3].transform.Find("icon_product").gameObject.SetActive(true);
        } else {
            lbTimedura.transform.gameObject.SetActive(true);
            btns[3].transform.GetComponent<UIButton>().isEnabled = false;
            bTimeCheck3 = true;
            btns[3].transform.Find("icon_product").gameObject.SetActive(false);
        }

        if (myAccount.instance.account.lastViewAd2Time == 0) {
            lbTimeTap.transform.gameObject.SetActive(false);
            btns[4].transform.GetComponent<UIButton>().isEnabled = true;
            bTimeCheck4 = false;
            btns[4].transform.Find("icon_product").gameObject.SetActive(true);
        } else {
            lbTimeTap.transform.gameObject.SetActive(true);
            btns[4].transform.GetComponent<UIButton>().isEnabled = false;
            bTimeCheck4 = true;
            btns[4].transform.Find("icon_product").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 광고 시청 경험치 보상
    /// </summary>
    public void OnBuy00() {
        // ViewAdResult reports through the callback whether the ad finished. Nothing changes on
        // false, so the button stays usable.
        AccountManager.instance.ViewAdResult(b => {
            if (b) {
                lbTime.transform.gameObject.SetActive(true);
                btns[0].transform.Find("icon_product").gameObject.SetActive(false);

                Account account = myAccount.instance.account;
                // The cooldown ends Item_Period seconds after now on UnbiasedTime and is saved on
                // the account, so it survives reopening the panel.
                account.lastViewAdTimeExp = UnbiasedTime.Instance.Now().AddSeconds(shopStorage.Get((int)C_ShopID.ShopID6100).Item_Period).ToBinary();
                bTimeCheck = true;
                System.Numerics.BigInteger rDouble = rewardExp;
                // The reward is recomputed from the stored rewardExp with the current ability
                // value, not copied from the label text.
                int p = (int)(GameManager.instance.getMaterialAbility((int)materialType.수조) * 100f);
                rDouble += (rDouble * p / 100);
                rDouble *= 500;
                GameManager.instance.gameUi.plusBigExpCount(rDouble);
                btns[0].transform.GetComponent<UIButton>().isEnabled = false;
                GameManager.instance.increaseAchievement(7, 0);
                AccountManager.instance.firebaseLogEvent("OnShopDollar", "6100", 0); //FireBase Log
            }
        });
    }
    /// <summary>
    /// 추가보상구매2
    /// </summary>
    public void OnBuy02() {
        AccountManager.instance.ViewAdResult(b => {
            if (b) {
                lbTime2.transform.gameObject.SetActive(true);
                btns[2].transform.Find("icon_product").gameObject.SetActive(false);
                myAccount.instance.account.lastViewAdTimeDollar = UnbiasedTime.Instance.Now().AddSeconds(shopStorage.Get((int)C_ShopID.ShopID6102).Item_Period).ToBinary();
                bTimeCheck2 = true;
                // Pays the field computed by the last checkShop. If initWin or checkShop has not
                // run, the default BigInteger value of zero is paid.
                GameManager.instance.gameUi.plusBigDollarCount(rewardDollar);
                btns[2].transform.GetComponent<UIButton>().isEnabled = false;
                GameManager.instance.increaseAchievement(7, 0);
                AccountManager.instance.firebaseLogEvent("OnShopDollar", "6102", 0); //FireBase Log
            }
        });
    }
    /// <summary>
    /// 코인으로 구매
    /// </summary>
    public void OnBuy01() {
        // Both coin-price buttons are re-evaluated after the callback whether or not the spend
        // succeeded, because one balance gates both purchases.
        GameManager.instance.gameUi.OnUseCoin(b => {
            if (b) {
                int p = (int) (GameManager.instance.getMaterialAbility((int)materialType.수조) * 100f);
                var reward2x = rewardExp;
                 reward2x += (reward2x * p / 100);
                reward2x *= 5000;
                GameManager.instance.gameUi.plusBigExpCount(reward2x);
                // The exp is granted before the coins are deducted. Both happen only when
                // OnUseCoin reports true.
                GameManager.instance.gameUi.minusCoinNoCounting(mCoin);
                AccountManager.instance.firebaseLogEvent("OnShopDollar", "CoinToDolar", 0); //FireBase Log

            }
            if (myRes.instance.mRes.myCoin - mCoin <= 0) {
                btns[1].transform.GetComponent<UIButton>().isEnabled = false;
            } else {
                btns[1].transform.GetComponent<UIButton>().isEnabled = true;
            }
            if (myRes.instance.mRes.myCoin - BADGE_COIN <= 0) {
                btns[5].transform.GetComponent<UIButton>().isEnabled = false;
            } else {
                btns[5].transform.GetComponent<UIButton>().isEnabled = true;
            }
        }, 0);
    }
    /// <summary>
    /// 추가보상구매3
    /// </summary>
    public void OnBuy04() {
        AccountManager.instance.ViewAdResult(b => {
            if (b) {
                // Item_Stat sets how long the buff item lasts, while Item_Period sets the button
                // cooldown. The two can differ.
                myAccount.instance.account.lastViewAd2ItemTime = UnbiasedTime.Instance.Now().AddSeconds(shopStorage.Get((int)C_ShopID.ShopID6104).Item_Stat).Ticks;
                myAccount.instance.account.lastViewAd2Time = UnbiasedTime.Instance.Now().AddSeconds(shopStorage.Get((int)C_ShopID.ShopID6104).Item_Period).ToBinary();

                // When a barrier-time item is already active, the shield buff is granted only if
                // that item ends before the new buff would. Otherwise the existing item already
                // covers the window.
                if (GV.buyedItem[(int)ItemType.UtilBarrierTime] != 0) {
                    DateTime nowTime = AccountManager.instance.converterTimeStamp(myAccount.instance.account.mInfo.lastItemTime[(int)ItemType.UtilBarrierTime]);
                    DateTime checkNow = UnbiasedTime.Instance.Now().AddSeconds(shopStorage.Get((int)C_ShopID.ShopID6104).Item_Stat);
                    // A negative difference means the existing item expires earlier than now plus
                    // Item_Stat.
                    if ((nowTime - checkNow).TotalSeconds < 0) {
                        GV.buyedItem[(int)ItemType.UtilBarrierShield] = 1f;
                        GameManager.instance.gameUi.setItemClear(12);
                    }
                } else {
                    GV.buyedItem[(int)ItemType.UtilBarrierShield] = 1f;
                    GameManager.instance.gameUi.setItemClear(12);
                }
                btns[4].transform.GetComponent<UIButton>().isEnabled = false;
                GameManager.instance.increaseAchievement(7, 0);
                bTimeCheck4 = true;
                btns[4].transform.Find("icon_product").gameObject.SetActive(false);
                lbTimeTap.transform.gameObject.SetActive(true);
                AccountManager.instance.firebaseLogEvent("OnShopDollar", "6104", 0); //FireBase Log
            }
        });
    }
    /// <summary>
    /// 코인 배지 구매
    /// </summary>
    public void OnBuy05() {
        GameManager.instance.gameUi.OnUseCoin(b => {
            if (b) {
                // Grants BADGE_COUNT badges and then charges BADGE_COIN, logged under the same
                // event name as OnBuy01.
                GameManager.instance.gameUi.plusBagdeCount(BADGE_COUNT);
                GameManager.instance.gameUi.minusCoinNoCounting(BADGE_COIN);
                AccountManager.instance.firebaseLogEvent("OnShopDollar", "CoinToDolar", 0); //FireBase Log
            }
            if (myRes.instance.mRes.myCoin - mCoin <= 0) {
                btns[1].transform.GetComponent<UIButton>().isEnabled = false;
            } else {
                btns[1].transform.GetComponent<UIButton>().isEnabled = true;
            }
            if (myRes.instance.mRes.myCoin - BADGE_COIN <= 0) {
                btns[5].transform.GetComponent<UIButton>().isEnabled = false;
            } else {
                btns[5].transform.GetComponent<UIButton>().isEnabled = true;
            }
        }, 0);
    }
    /// <summary>
    /// 추가보상구매4
    /// </summary>
    public void OnBuy03() {
        AccountManager.instance.ViewAdResult(b => {
            if (b) {
                // This handler mirrors OnBuy04 but drives the fever reward buff and its own
                // cooldown stamp.
                myAccount.instance.account.lastViewAd1Time = UnbiasedTime.Instance.Now().AddSeconds(shopStorage.Get((int)C_ShopID.ShopID6103).Item_Period).Ticks;
                myAccount.instance.account.lastViewAd1ItemTime = UnbiasedTime.Instance.Now().AddSeconds(shopStorage.Get((int)C_ShopID.ShopID6103).Item_Stat).Ticks;
                // As in OnBuy04, an active fever item blocks the buff unless it ends before now
                // plus Item_Stat.
                if (GV.buyedItem[(int)ItemType.UtilFever] != 0) {
                    DateTime nowTime = AccountManager.instance.converterTimeStamp(myAccount.instance.account.mInfo.lastItemTime[(int)ItemType.UtilFever]);
                    DateTime checkNow = UnbiasedTime.Instance.Now().AddSeconds(shopStorage.Get((int)C_ShopID.ShopID6103).Item_Stat);
                    if ((nowTime - checkNow).TotalSeconds < 0) {
                        GV.buyedItem[(int)ItemType.UtilFeverReward] = 1f;
                        GameManager.instance.gameUi.setItemClear(10);
                    }
                } else {
                    GV.buyedItem[(int)ItemType.UtilFeverReward] = 1f;
                    GameManager.instance.gameUi.setItemClear(10);
                }
                btns[3].transform.GetComponent<UIButton>().isEnabled = false;
                GameManager.instance.increaseAchievement(7, 0);
                bTimeCheck3 = true;
                btns[3].transform.Find("icon_product").gameObject.SetActive(false);
                lbTimedura.transform.gameObject.SetActive(true);
                AccountManager.instance.firebaseLogEvent("OnShopDollar", "6103", 0); //FireBase Log
            }
        });
    }
    /// <summary>
    /// Scratch value shared by all four countdowns in FixedUpdate. It holds only the most recent
    /// remaining time.
    /// </summary>
    TimeSpan cTime;
    /// <summary>
    /// 시간체크
    /// </summary>
    void FixedUpdate() {
        if (bTimeCheck2) {
            cTime = AccountManager.instance.converterTimeStamp(myAccount.instance.account.lastViewAdTimeDollar) -
                UnbiasedTime.Instance.Now();
            // A remaining time of zero or less, or more than 3600 seconds, ends the cooldown. The
            // stamp is reset to 0 so initWin later treats the button as available.
            if (cTime.TotalSeconds <= 0 || cTime.TotalSeconds > 3600) {
                bTimeCheck2 = false;
                btns[2].transform.Find("icon_product").gameObject.SetActive(true);
                lbTime2.transform.gameObject.SetActive(false);
                myAccount.instance.account.lastViewAdTimeDollar = 0;
                btns[2].transform.GetComponent<UIButton>().isEnabled = true;
            } else {
                // Only the Minutes and Seconds parts are shown. That is enough because any
                // remaining time above an hour already ended the cooldown. For example, 754
                // seconds shows as 12:34.
                lbTime2.text = string.Format("{0:00}:{1:00}", cTime.Minutes, cTime.Seconds);
            }
        }
        if (bTimeCheck3) {
            cTime = AccountManager.instance.converterTimeStamp(myAccount.instance.account.lastViewAd1Time) -
                UnbiasedTime.Instance.Now();
            if (cTime.TotalSeconds <= 0 || cTime.TotalSeconds > 3600) {
                // The fever reward buff lasts only until this button's cooldown ends, and is
                // cleared here together with it.
                GV.buyedItem[(int)ItemType.UtilFeverReward] = 0; // 피버보상 버프효과 제거
                bTimeCheck3 = false;
                btns[3].transform.Find("icon_product").gameObject.SetActive(true);
                lbTimedura.transform.gameObject.SetActive(false);
                myAccount.instance.account.lastViewAd1Time = 0;
                btns[3].transform.GetComponent<UIButton>().isEnabled = true;
            } else {
                lbTimedura.text = string.Format("{0:00}:{1:00}", cTime.Minutes, cTime.Seconds);
            }
        }
        if (bTimeCheck4) {
            cTime = AccountManager.instance.converterTimeStamp(myAccount.instance.account.lastViewAd2Time) -
                UnbiasedTime.Instance.Now();
            if (cTime.TotalSeconds <= 0 || cTime.TotalSeconds > 3600) {
                bTimeCheck4 = false;
                // Likewise, the barrier shield buff is removed when this cooldown ends.
                GV.buyedItem[(int)ItemType.UtilBarrierShield] = 0; // 배리어보상 버프효과 제거
                btns[4].transform.Find("icon_product").gameObject.SetActive(true);
                lbTimeTap.transform.gameObject.SetActive(false);
                myAccount.instance.account.lastViewAd2Time = 0;
                btns[4].transform.GetComponent<UIButton>().isEnabled = true;
            } else {
                lbTimeTap.text = string.Format("{0:00}:{1:00}", cTime.Minutes, cTime.Seconds);
            }
        }
        if (bTimeCheck) {
            cTime = AccountManager.instance.converterTimeStamp(myAccount.instance.account.lastViewAdTimeExp) -
                UnbiasedTime.Instance.Now();
            // The exp ad timer uses the same expiry rule but clears no buff.
            if (cTime.TotalSeconds <= 0 || cTime.TotalSeconds > 3600) {
                bTimeCheck = false;
                btns[0].transform.Find("icon_product").gameObject.SetActive(true);
                lbTime.transform.gameObject.SetActive(false);
                myAccount.instance.account.lastViewAdTimeExp = 0;
                btns[0].transform.GetComponent<UIButton>().isEnabled = true;
            } else {
                lbTime.text = string.Format("{0:00}:{1:00}", cTime.Minutes, cTime.Seconds);
            }
        }
    }

    /// <summary>
    /// Countdown flags read by FixedUpdate. bTimeCheck tracks btns[0], bTimeCheck2 tracks btns[2],
    /// bTimeCheck3 tracks btns[3] and bTimeCheck4 tracks btns[4].
    /// </summary>
    bool bTimeCheck;
    bool bTimeCheck2;
    bool bTimeCheck3;
    bool bTimeCheck4;
}

/*
 * Drives the shop through its UI the way a player would. Each test builds a fresh lobby with a
 * chosen coin balance, finds a shop page by component type, clicks buttons through NGUIHost and
 * confirms coin pop-ups with OnCoinOk, then checks balances, labels and GV globals. Payments are
 * steered with BillingService.paid and ad cooldowns with the account's last-view time. Coupon
 * tests point the game at a local AdServer through an environment variable. Every test ends by
 * asserting that Engine.errors stayed empty.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// The balance is set after the lobby loads and before the shop opens, so the shop draws with
	/// it from its first frame.
	/// </summary>
	static GameUI Shop(double coins)
	{
		GameUI ui = TestGame.Lobby();
		myRes.instance.mRes.myCoin = coins;
		ui.OnShop();
		Engine.Frame();
		return ui;
	}

	static T Page<T>(GameUI ui) where T : Component
	{
		// Relies on each shop page being a child of shopWin named exactly after its component
		// type, such as a child called coinSub.
		return ui._mainWinCtrl.shopWin.transform.Find(typeof(T).Name).GetComponent<T>();
	}

	static GameObject BuyButton(GameObject row)
	{
		return row.transform.Find("BTN_Buy").gameObject;
	}

	static UILabel Label(Transform t, string path)
	{
		return t.Find(path).GetComponent<UILabel>();
	}

	// The player taps the offer, then OK on the coin pop-up.
	static void Buy(GameUI ui, GameObject button)
	{
		// The click only opens the coin pop-up and OnCoinOk completes the purchase, so refusals
		// are tested by clicking alone and checking that the pop-up stayed closed.
		NGUIHost.Click(button);
		ui.popWin.GetComponent<WindowCtrl>().OnCoinOk();
	}

	static string Gain(BigInteger before, BigInteger after)
	{
		// Formats the difference with the game's own money formatter, so it can be compared as
		// text with a reward label.
		return Utility.ChangeMoney((after - before).ToString());
	}

	[Fact]
	public void PaidCoinPacksGiveTheirCoinsAndEvoCubes()
	{
		GameUI ui = Shop(0);
		coinSub shop = Page<coinSub>(ui);
		// Set so the clicks below count as paid. It is reset afterwards because tests run one at a
		// time and share this static flag.
		BillingService.paid = true;
		// The click order matters: the expected total and button 4's "+0" label depend on which
		// packs were bought before button 4.
		foreach (int i in new[] { 0, 1, 2, 3, 5, 6, 4, 7, 8 })
			NGUIHost.Click(shop.btns[i]);
		BillingService.paid = false;
		// packs 6300-6305 (9,900), then 6200: 10 plus the 20% of every pack bought before it (1,980)
		Assert.Equal(11890, myRes.instance.mRes.myCoin);
		Assert.Equal(11890.ToString("N0"), ui.lbCoin.text);
		Assert.Equal("60", ui.lbEvo.text);
		Assert.Equal("+0", Label(shop.btns[4].transform, "Label_Coin_Num_Add").text);
		Assert.True(ui.popWin.transform.GetChild(4).gameObject.activeInHierarchy);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AnUnpaidCoinPackGivesNothing()
	{
		GameUI ui = Shop(0);
		coinSub shop = Page<coinSub>(ui);
		// Without BillingService.paid neither coins nor evo cubes change, pop-up child 5 shows its
		// message, and the first pack's button stays enabled.
		NGUIHost.Click(shop.btns[0]);
		NGUIHost.Click(shop.btns[7]);
		Assert.Equal(0, myRes.instance.mRes.myCoin);
		Assert.Equal(0, PVPmgr.instance.pvp.mEvoCubeCount);
		Assert.True(ui.popWin.transform.GetChild(5).gameObject.activeInHierarchy);
		Assert.Equal("18115", Label(ui.popWin.transform.GetChild(5), "Label_Text").text);
		Assert.True(shop.btns[0].GetComponent<UIButton>().isEnabled);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AdsAndCoinOffersGiveWhatTheyShow()
	{
		GameUI ui = Shop(1000);
		dollarSub ads = Page<dollarSub>(ui);
		ads.initWin();
		BigInteger exp = GV.bigExp;
		NGUIHost.Click(ads.btns[0]);
		// The expected gain is read from the button's own label, so the assert holds whatever
		// reward the table gives.
		Assert.Equal(Label(ads.btns[0].transform, "Reward_Dollar/Label_Num").text, Gain(exp, GV.bigExp));
		BigInteger dollar = GV.bigDollar;
		NGUIHost.Click(ads.btns[2]);
		Assert.Equal(Label(ads.btns[2].transform, "Reward_Dollar/Label_Num").text, Gain(dollar, GV.bigDollar));
		NGUIHost.Click(ads.btns[3]);
		NGUIHost.Click(ads.btns[4]);
		// Buttons 3 and 4 grant items instead of money, and each sets its GV.buyedItem slot to 1.
		Assert.Equal(1f, GV.buyedItem[(int)ItemType.UtilFeverReward]);
		Assert.Equal(1f, GV.buyedItem[(int)ItemType.UtilBarrierShield]);

		exp = GV.bigExp;
		// Button 1 costs coins, so it goes through Buy, and its gain is compared with its
		// Label_D_Num text.
		Buy(ui, ads.btns[1]);
		Assert.Equal(Label(ads.btns[1].transform, "Label_D_Num").text, Gain(exp, GV.bigExp));
		Buy(ui, ads.btns[5]);
		Assert.Equal("200", ui.lbBadge.text);
		// Buttons 1 and 5 together cost 50 + 100 coins from the starting 1000.
		Assert.Equal(1000 - 50 - 100, myRes.instance.mRes.myCoin);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AnAdWaitsOutItsCooldownAndCoinOffersNeedMoreCoinsThanTheirPrice()
	{
		GameUI ui = Shop(100);
		dollarSub ads = Page<dollarSub>(ui);
		ads.initWin();
		// With exactly 100 coins, button 5 does not open its pop-up, so a balance equal to the
		// price is not enough.
		NGUIHost.Click(ads.btns[5]);
		Assert.False(ui.popWin.transform.GetChild(2).gameObject.activeInHierarchy);

		NGUIHost.Click(ads.btns[0]);
		// One second into the ten-minute cooldown the label reads 09:59, and a second click adds
		// no exp.
		Engine.Run(1f);
		UILabel countdown = Label(ads.btns[0].transform, "Label_Time");
		Assert.Equal("09:59", countdown.text);
		BigInteger exp = GV.bigExp;
		NGUIHost.Click(ads.btns[0]);
		Assert.Equal(exp, GV.bigExp);

		// ten minutes on
		myAccount.instance.account.lastViewAdTimeExp = UnbiasedTime.Instance.Now().ToBinary();
		// A single frame lets the countdown read the new time; it must be hidden before the next
		// click pays out.
		Engine.Frame();
		Assert.False(countdown.gameObject.activeSelf);
		NGUIHost.Click(ads.btns[0]);
		Assert.True(GV.bigExp > exp);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AnAdBarrierOutlastingTheBarrierItemReplacesItWithTheShield()
	{
		GameUI ui = Shop(1000);
		// The barrier-time item is bought first so that the ad barrier has an item to replace.
		Buy(ui, BuyButton(Page<itemSub>(ui).btns[(int)ItemType.UtilBarrierTime]));
		dollarSub ads = Page<dollarSub>(ui);
		ads.initWin();
		NGUIHost.Click(ads.btns[4]);
		// After one second the shield slot is 1, the time slot is 0, and main button 8 counts down
		// from 09:59.
		Engine.Run(1f);
		Assert.Equal(1f, GV.buyedItem[(int)ItemType.UtilBarrierShield]);
		Assert.Equal(0f, GV.buyedItem[(int)ItemType.UtilBarrierTime]);
		Assert.Equal("09:59", ui.mainBTN[8].transform.GetChild(2).GetComponentInChildren<UILabel>().text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void BoostsRunForTheirPeriodAndUpgradesRaiseTheirLevel()
	{
		GameUI ui = Shop(1000);
		itemSub items = Page<itemSub>(ui);
		// Buys the four boosts first, then checks that the first upgrade's price label still reads
		// 10.
		for (int i = 0; i < 4; i++)
			Buy(ui, BuyButton(items.btns[i]));
		Assert.Equal("10", Label(items.btnsItem[0].transform, "BTN_Buy/Label_Num").text);
		for (int i = 0; i < 7; i++)
			Buy(ui, BuyButton(items.btnsItem[i]));
		Engine.Run(1f);
		// boosts 10 + 20 + 30 + 40; upgrades a tenth of 100 each, the last one 100
		Assert.Equal(1000 - 100 - 160, myRes.instance.mRes.myCoin);
		// Each boost slot reads 1 and its timer reads 04:59 one second in, which means a
		// five-minute run.
		for (int i = 0; i < 4; i++)
		{
			Assert.Equal(1f, GV.buyedItem[i]);
			Assert.Equal("04:59", Label(items.btns[i].transform, "Label_Time").text);
		}
		for (int i = 0; i < 7; i++)
			Assert.Equal("LV1", Label(items.btnsItem[i].transform, "Label_LV").text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ItemsRefuseTooFewCoinsAndAnUpgradeStopsAtItsMaxLevel()
	{
		GameUI ui = Shop(0);
		itemSub items = Page<itemSub>(ui);
		// With no coins, neither a boost nor an upgrade opens the coin pop-up, and the boost slot
		// stays 0.
		NGUIHost.Click(BuyButton(items.btns[0]));
		NGUIHost.Click(BuyButton(items.btnsItem[0]));
		Assert.False(ui.popWin.transform.GetChild(2).gameObject.activeInHierarchy);
		Assert.Equal(0f, GV.buyedItem[0]);

		ui.plusCoinNoCounting(1000);
		// initWin is called after adding coins so the page is drawn again with the new balance.
		items.initWin();
		// Ten purchases take the first upgrade from level 0 to LV10. At that point its buy button
		// is hidden and Label_Max is shown.
		for (int n = 0; n < 10; n++)
			Buy(ui, BuyButton(items.btnsItem[0]));
		Assert.Equal("LV10", Label(items.btnsItem[0].transform, "Label_LV").text);
		Assert.False(BuyButton(items.btnsItem[0]).activeSelf);
		Assert.True(items.btnsItem[0].transform.Find("Label_Max").gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Serves a coupon file whose valid window runs from startDays to endDays around now. For
	/// example, (-1, 1) is valid today and (-2, -1) ended yesterday. The game finds the server
	/// through COUPON_BASE_ADDRESS.
	/// </summary>
	static AdServer CouponServer(int startDays, int endDays)
	{
		AdServer server = new AdServer(null, null, null);
		server.files["/coupon_new/coupon_text.txt"] = "{\"version\": 3, \"startTime\": \"" + DateTime.Now.AddDays(startDays).ToString("yyyy-MM-dd HH:mm:ss")
			+ "\", \"endTime\": \"" + DateTime.Now.AddDays(endDays).ToString("yyyy-MM-dd HH:mm:ss") + "\", \"couponNumber\": \"speed500\", \"rewardCoin\": 500}";
		Environment.SetEnvironmentVariable("COUPON_BASE_ADDRESS", server.address);
		return server;
	}

	// Opens the coupon pop-up from the coin shop, types the code and submits it; returns the message
	// shown, and closes it.
	static string Redeem(GameUI ui, string code)
	{
		NGUIHost.Click(Page<coinSub>(ui).btns[9]);
		// Pop-up children 29, 26 and 28 are the coupon entry, the message box and the reward box
		// that this helper reads.
		couponCtrl coupon = ui.popWin.transform.GetChild(29).GetComponent<couponCtrl>();
		coupon.lbLoadCode.text = code;
		coupon.OnChangeNick();
		Transform message = ui.popWin.transform.GetChild(26);
		Transform reward = ui.popWin.transform.GetChild(28);
		// Waits up to five seconds for either outcome because the coupon is fetched from the
		// server. A reward returns its Label_Num text, anything else the message text.
		Engine.RunUntil(() => message.gameObject.activeInHierarchy || reward.gameObject.activeInHierarchy, 5f);
		string shown = message.gameObject.activeInHierarchy ? Label(message, "Label_Text").text : Label(reward, "Label_Num").text;
		// Closing the pop-up leaves the coin shop ready for the next Redeem call.
		ui.popWin.GetComponent<WindowCtrl>().OnBack();
		return shown;
	}

	[Fact]
	public void ARightCouponCodeGivesItsCoinsOnce()
	{
		AdServer server = CouponServer(-1, 1);
		GameUI ui = Shop(0);
		// The upper-case code is accepted, so matching ignores case. The same code a second time
		// gets a different message and no more coins.
		Assert.Equal("x500", Redeem(ui, "SPEED500"));
		Assert.Equal("18602", Redeem(ui, "speed500"));
		server.Stop();
		Assert.Equal(500, myRes.instance.mRes.myCoin);
		Assert.Equal("500", ui.lbCoin.text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AnEmptyWrongOrExpiredCouponCodeGetsItsOwnMessage()
	{
		AdServer server = CouponServer(-2, -1);
		GameUI ui = Shop(0);
		// An empty code and a code whose window has ended each get their own message.
		Assert.Equal("18604", Redeem(ui, ""));
		Assert.Equal("18606", Redeem(ui, "speed500"));
		server.Stop();
		// A fresh server with a valid window is started so the wrong-code case is not hidden by
		// expiry.
		server = CouponServer(-1, 1);
		Assert.Equal("18603", Redeem(ui, "speed501"));
		server.Stop();
		Assert.Equal(0, myRes.instance.mRes.myCoin);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ClaimingAReachedGoalPaysItsRewardAndMovesToTheNextMission()
	{
		GameUI ui = TestGame.Lobby();
		// Engine.log is wrapped to record lines while still passing them on. It is restored after
		// the claims so later tests get the original logger.
		List<string> heard = new List<string>();
		Action<string> log = Engine.log;
		Engine.log = s => { heard.Add(s); log(s); };
		// Raises progress on three achievements so that slots 0, 1 and 6 can be claimed.
		GameManager.instance.increaseOtherAchievement(1, 1005);
		GameManager.instance.increaseOtherAchievement(2, 3001);
		GameManager.instance.increaseAchievement(7, 0);
		ui.OnMission();
		AchieveItem slots = ui._mainWinCtrl.missionWin.GetComponent<achiveCtrl>().achieveSlot.GetComponent<AchieveItem>();
		BigInteger exp = GV.bigExp, dollar = GV.bigDollar;
		foreach (int i in new[] { 0, 1, 6 })
			NGUIHost.Click(slots.aItems[i].transform.Find("BTN_Claim").gameObject);
		Engine.log = log;
		// Together the three claims pay 1000 exp, 1000 dollars and 10 coins, and slot 0 moves on
		// from achievement 7000 to 7001.
		Assert.Equal(exp + 1000, GV.bigExp);
		Assert.Equal(dollar + 1000, GV.bigDollar);
		Assert.Equal(10, myRes.instance.mRes.myCoin);
		Assert.Equal(7001, myRes.instance.mRes.mAchieve.listSub[0].currentid);
		Assert.Equal("17001", Label(slots.aItems[0].transform, "Label_2").text);
		Assert.False(slots.aItems[0].transform.Find("BTN_Claim").gameObject.activeSelf);
		// Substring(22) strips the "achievement unlocked: " prefix, which is 22 characters long.
		Assert.Equal(new[] { "achievement_7001", "achievement_7101", "achievement_7601" }, heard.FindAll(s => s.StartsWith("achievement unlocked: ")).ConvertAll(s => s.Substring(22)));
		Assert.Empty(Engine.errors);
	}
}

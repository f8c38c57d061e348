/*
 * Runs the lobby race over simulated time and checks what the player sees: car wear and the
 * durability gauge, the tap pad's speed-up, the boost and its bought items, the gift, tappable
 * riders after a prestige, and the pit stop. Each test starts from TestGame.Lobby and advances the
 * game with Engine.Run and Engine.RunUntil. Laps come from TrainingCount, and rewards come from GV
 * globals and labels. When laps pass during a wait, their exp (totalLabDollarBig per lap) is
 * subtracted so that only the event's own reward is compared.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;
using Xunit;

public class TrackTests
{
	static int Laps { get { return myAccount.instance.account.mInfo.TrainingCount; } }

	static UISprite DurabilityGauge(GameUI ui)
	{
		return ui.leftBtn.transform.Find("BTN_CarChange").Find("Gage_Durability").Find("Up").GetComponent<UISprite>();
	}

	[Fact]
	public void AnIdleLapWearsTheCarAndShowsItsBonusForAMoment()
	{
		GameUI ui = TestGame.Lobby();
		CarInfo car = myAccount.instance.account.mInfo.mCarInfo;
		int full = car.mDurability;
		Assert.True(Engine.RunUntil(() => Laps == 1, 20f));
		// After one lap, durability is above 0 and below full, and the gauge shows the exact
		// ratio; for example, 90 of 100 gives 0.9.
		Assert.InRange(car.mDurability, 1, full - 1);
		Assert.Equal((float)car.mDurability / full, DurabilityGauge(ui).fillAmount);
		Assert.True(ui.labLabel.activeSelf);
		// The lap bonus label shows totalLabDollarBig and is hidden again within 4.5 seconds.
		Assert.Equal(Utility.ChangeMoney(ui.totalLabDollarBig().ToString()), ui.labLabel.GetComponent<LabBonusCtrl>().label.text);
		Engine.Run(4.5f);
		Assert.False(ui.labLabel.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void HoldingTheTapPadSpeedsTheCarUpAndItEasesOffOnRelease()
	{
		GameUI ui = TestGame.Lobby();
		GameObject pad = ui.mainBTN[6];
		UILabel label = pad.GetComponent<touchCollider>().lbtime;
		int laps = Laps;
		// A 30-second idle run sets the lap count that the held pad must beat.
		Engine.Run(30f);
		int idleLaps = Laps - laps;

		NGUIHost.Press(pad, true);
		Engine.Run(2f);
		// Two seconds into the hold, the label reads 1 + gTapEpic1 with two decimals; for example,
		// 0.5 shows X1.50.
		Assert.Equal(string.Format("X{0:F2}", GV.gTapEpic1 + 1), label.text);
		laps = Laps;
		Engine.Run(30f);
		Assert.True(Laps - laps > idleLaps);

		NGUIHost.Press(pad, false);
		Engine.Run(1f);
		// One second after release, GV.xDel lies strictly between 0 and gTapEpic1, so the speed
		// eases off instead of dropping at once, and the label follows it.
		Assert.InRange(GV.xDel, 0.01f, GV.gTapEpic1 - 0.01f);
		Assert.Equal(string.Format("X{0:F2}", GV.xDel + 1), label.text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheBoostRunsForItsTimeAndBoughtItemsDoubleItsPowerAndTimeOrFireIt()
	{
		GameUI ui = TestGame.Lobby();
		BoxCollider boostIcon = ui.boostBtn.transform.Find("icon_On").GetComponent<BoxCollider>();
		// The boost can be used only once the icon's collider is enabled.
		Assert.True(Engine.RunUntil(() => boostIcon.enabled, 30f));
		float start = Time.time;
		ui.OnBoost();
		float power = GV.gBoost;
		Assert.True(power > 0f);
		Assert.True(Engine.RunUntil(() => !GV.boostPress, 30f));
		// The first boost's length is measured in game time so the doubled one can be compared
		// with it.
		float time = Time.time - start;
		Assert.Equal(0f, GV.gBoost);

		// Each of the three items costs 50, so 160 coins leave 60 after power and time and 10
		// after auto.
		myRes.instance.mRes.myCoin = 160;
		WindowCtrl popup = ui.popWin.GetComponent<WindowCtrl>();
		Transform buy = ui.popWin.transform.GetChild(21).Find("Btn_Buy");
		ui.OnBuyBoostPower();
		Assert.True(buy.GetComponent<UIButton>().isEnabled);
		Assert.Equal("50", buy.Find("Label_Num").GetComponent<UILabel>().text);
		popup.OnCoinOk();
		Engine.Run(0.5f);
		// Once the power item is owned, asking for it again opens no pop-up.
		ui.OnBuyBoostPower();
		Assert.False(ui.popWin.activeSelf);
		ui.OnBuyBoostTime();
		popup.OnCoinOk();
		Assert.Equal("60", ui.lbCoin.text);
		Assert.True(ui.mainBTN[26].transform.Find("On").gameObject.activeSelf);
		Assert.True(ui.mainBTN[25].transform.Find("On").gameObject.activeSelf);

		Assert.True(Engine.RunUntil(() => boostIcon.enabled, 30f));
		start = Time.time;
		ui.OnBoost();
		Assert.Equal(2 * power, GV.gBoost, 3);
		Assert.True(Engine.RunUntil(() => !GV.boostPress, 30f));
		// The time item doubles the length, allowing up to 0.1 seconds of frame rounding below
		// twice the first run.
		Assert.InRange(Time.time - start, 2 * time - 0.1f, 2 * time);

		Engine.Run(0.5f);
		ui.OnBuyBoostAuto();
		popup.OnCoinOk();
		// The auto item fires the boost at once, and fires it again after the first one ends.
		Assert.True(GV.boostPress);
		Assert.True(Engine.RunUntil(() => !GV.boostPress, 30f));
		Assert.True(Engine.RunUntil(() => GV.boostPress, 30f));
		Assert.Equal("10", ui.lbCoin.text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ABoostItemCannotBeBoughtWithoutTheCoins()
	{
		GameUI ui = TestGame.Lobby();
		myRes.instance.mRes.myCoin = 50;
		ui.OnBuyBoostPower();
		Assert.True(ui.popWin.activeSelf);
		Assert.False(ui.popWin.transform.GetChild(21).Find("Btn_Buy").GetComponent<UIButton>().isEnabled);
		// Escape closes the pop-up; the key is held for a single frame only.
		Input.SetKey(KeyCode.Escape, true);
		Engine.Frame();
		Input.SetKey(KeyCode.Escape, false);
		Assert.False(ui.popWin.activeSelf);
		Assert.False(ui.mainBTN[26].transform.Find("On").gameObject.activeSelf);
		Assert.Equal(50, myRes.instance.mRes.myCoin);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheGiftPaysOneOfItsRewardsAndComesBackOnceItsPopUpIsTapped()
	{
		GameUI ui = TestGame.Lobby();
		// The gift button is expected within 70 seconds of game time.
		Assert.True(Engine.RunUntil(() => ui.mainBTN[19].activeSelf, 70f));
		BigInteger lap = ui.totalLabDollarBig();
		BigInteger exp = GV.bigExp;
		BigInteger dollar = GV.bigDollar;
		int laps = Laps;
		ui.OnBonusBtnClick();
		Assert.False(ui.mainBTN[19].activeSelf);
		Engine.Run(6f);
		// Exp from laps run during the wait is taken out, leaving only the gift's share.
		BigInteger giftExp = GV.bigExp - exp - lap * (Laps - laps);
		int coins = (int)myRes.instance.mRes.myCoin;
		string shown = ui.mainBTN[20].transform.Find("Label_Num").GetComponent<UILabel>().text;
		// The reward is random, so the branch follows what changed. With no pop-up the gift paid
		// 120 laps of exp; otherwise it paid 500 laps of exp, 5 to 14 coins or dollars, each shown
		// on the pop-up.
		if (!ui.mainBTN[20].activeSelf)
			Assert.Equal(lap * 120, giftExp);
		else if (giftExp > 0)
		{
			Assert.Equal(lap * 500, giftExp);
			Assert.Equal(Utility.ChangeMoney(giftExp.ToString()), shown);
		}
		else if (coins > 0)
		{
			Assert.InRange(coins, 5, 14);
			Assert.Equal(coins.ToString(), shown);
		}
		else
		{
			Assert.True(GV.bigDollar > dollar);
			Assert.Equal(Utility.ChangeMoney((GV.bigDollar - dollar).ToString()), shown);
		}
		Assert.Equal(Utility.ChangeMoney(GV.bigExp.ToString()), ui.lbExp.text);
		Assert.Equal(Utility.ChangeMoney(GV.bigDollar.ToString()), ui.lbDollar.text);
		Assert.Equal(coins.ToString("N0"), ui.lbCoin.text);
		if (ui.mainBTN[20].activeSelf)
			NGUIHost.Click(ui.mainBTN[20]);
		for (int i = 0; i < 2; i++)
		{
			Assert.True(Engine.RunUntil(() => ui.mainBTN[19].activeSelf, 60f));
			// With the roll set here the gift is expected to open its pop-up. The gift only
			// returns after that pop-up is tapped.
			PvpTests.NextRoll(9000);
			ui.OnBonusBtnClick();
			Assert.True(ui.mainBTN[20].activeSelf);
			Engine.Run(1f);
			NGUIHost.Click(ui.mainBTN[20]);
			Assert.False(ui.mainBTN[20].activeSelf);
		}
		Assert.True(Engine.RunUntil(() => ui.mainBTN[19].activeSelf, 60f));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TappingTheBossAndTheBikePaysAThousandLapsOfExpAndTheBossOpensItsStorePage()
	{
		GameUI ui = TestGame.Lobby();
		TestGame.Prestige(ui, 1016);
		List<string> heard = new List<string>();
		Action<string> log = Engine.log;
		Engine.log = line => { heard.Add(line); log(line); };
		Transform track = GameManager.instance.mTrackMgr.transform;
		BigInteger lap = ui.totalLabDollarBig();
		foreach (string rider in new[] { "boss", "bike" })
		{
			// The boss is found under track child 3 and the bike under child 2.
			GameObject target = track.GetChild(rider == "boss" ? 3 : 2).GetChild(0).GetChild(0).Find(rider).gameObject;
			Assert.True(Engine.RunUntil(() => target.activeInHierarchy, 120f));
			BigInteger exp = GV.bigExp;
			int laps = Laps;
			// A raycast hit on the rider's collider plus a mouse press simulates a tap.
			Physics.SetRaycastHit(target.GetComponent<BoxCollider>());
			Input.SetMouseButtonDown(0, true);
			Engine.Run(5f);
			// Each tap pays 1000 laps' worth of exp once the lap earnings from the five seconds
			// are removed.
			Assert.Equal(lap * 1000, GV.bigExp - exp - lap * (Laps - laps));
			Assert.Equal(Utility.ChangeMoney(GV.bigExp.ToString()), ui.lbExp.text);
		}
		Engine.log = log;
		// The boss tap is expected to open a store page, which shows up as an OpenURL line in the
		// log.
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.bossgame", heard);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AWornOutCarPitsAndComesOutRepairedWithThePitExp()
	{
		GameUI ui = TestGame.Lobby();
		CarInfo car = myAccount.instance.account.mInfo.mCarInfo;
		int full = car.mDurability;
		GameObject pitButton = ui.rightBtn.transform.Find("Btns_PitStop").gameObject;
		// Idle laps wear the car down to durability 0, and the pit button appears within 300
		// seconds.
		Assert.True(Engine.RunUntil(() => pitButton.activeSelf, 300f));
		Assert.Equal(0, car.mDurability);
		Assert.Equal(0f, DurabilityGauge(ui).fillAmount);

		BigInteger exp = GV.bigExp;
		NGUIHost.Click(pitButton);
		Assert.Equal(GameManager.GAMESTATE.PITIN, GameManager.instance.mGameState);
		Assert.True(Engine.RunUntil(() => ui.pitOutLabel.activeSelf, 60f));
		// Pitting pays 200 times totalPitStopBig, and the pit-out label shows that amount.
		BigInteger pitExp = ui.totalPitStopBig() * 200;
		Assert.Equal(pitExp, GV.bigExp - exp);
		Assert.Equal(Utility.ChangeMoney(pitExp.ToString()), ui.pitOutLabel.transform.Find("Info").Find("Label_D").GetComponent<UILabel>().text);

		// Once durability returns, the state is back to TRAININGRACE and the car is at full
		// durability with a full gauge.
		Assert.True(Engine.RunUntil(() => car.mDurability > 0, 60f));
		Assert.Equal(GameManager.GAMESTATE.TRAININGRACE, GameManager.instance.mGameState);
		Assert.False(ui.pitOutLabel.activeSelf);
		Assert.False(pitButton.activeSelf);
		Assert.Equal(full, car.mDurability);
		Assert.Equal(1f, DurabilityGauge(ui).fillAmount);
		Assert.Empty(Engine.errors);
	}
}

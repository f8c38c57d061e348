/*
 * Drives the lobby's garage, crew, sponsor, epic and material-shop screens through simulated NGUI
 * input and checks what each purchase or upgrade does to the account, the resources and the
 * visible labels. The static helpers open one window each, pass engine frames or time so the
 * window's controller is built, and return the part that the test then reads or clicks. Every test
 * starts from a fresh lobby given by TestGame.Lobby, sets the resources it needs through the
 * static GV, myRes and myAccount state, then acts and asserts. Most tests end by requiring
 * Engine.errors to be empty, so any error the game logs during the test fails it.
 */
using System.Numerics;
using UnityEngine;
using Xunit;

public class GarageTests
{
	static teamSlot TeamWindow(GameUI ui)
	{
		// One frame after OnTeam is enough here for _team to be read.
		ui.OnTeam();
		Engine.Frame();
		return ui._mainWinCtrl.teamWin.GetComponent<TeamCtrl>()._team;
	}

	static CarChangeCtrl CarWindow(GameUI ui)
	{
		// Unlike the team window, the car window is read only after half a second of engine time
		// has passed.
		ui.OCarChange();
		Engine.Run(0.5f);
		return ui._mainWinCtrl.carChangeWin.GetComponent<CarChangeCtrl>();
	}

	static TeamChangeCtrl CrewWindow(GameUI ui)
	{
		ui.OnTeamChange();
		Engine.Run(0.5f);
		return ui._mainWinCtrl.teamChangeWin.GetComponent<TeamChangeCtrl>();
	}

	static GameObject SponsorGrid(TeamChangeCtrl team)
	{
		// The second tab button switches the crew window to its sponsor list, and that list's grid
		// is returned.
		NGUIHost.Click(team.btns[1]);
		Engine.Frame();
		return team.sponTeam.GetComponent<sponTeamCtrl>().mGrid;
	}

	static epicwin EpicWindow(GameUI ui)
	{
		ui.OnEpic();
		Engine.Frame();
		return ui._mainWinCtrl.epicWin.GetComponent<EpicBtnCtrl>()._epicwin;
	}

	static treasurewin TreasureWindow(GameUI ui)
	{
		// The treasure window has no opener of its own: it is reached through the epic window's
		// second tab.
		ui.OnEpic();
		Engine.Frame();
		EpicBtnCtrl tabs = ui._mainWinCtrl.epicWin.GetComponent<EpicBtnCtrl>();
		NGUIHost.Click(tabs.btns[1]);
		Engine.Frame();
		return tabs._treasuerwin;
	}

	static Transform InventorySlot(treasurewin shop, int index)
	{
		// Slots sit in rows of four, each row named with two digits. Index 5 gives row "01" and
		// child 1, and index 3 gives row "00" and child 3.
		return shop.mGrid.transform.Find((index / 4).ToString("D2")).GetChild(index % 4);
	}

	static BigInteger Nuts()
	{
		// The shop tests set each kind to 10000, so they start from a total of 30000.
		return GV.GNuts + GV.SNuts + GV.BNuts;
	}

	static void Scroll(GameObject window, string centre, GameObject grid, int slot)
	{
		// Sends the centre object an OnTriggerEnter with the collider of the grid's child at the
		// given slot. To the window, that item looks as if it has been scrolled into focus, so its
		// buttons and prices show. A wrong centre name makes Find return null and the call throw.
		window.transform.Find(centre).gameObject.SendMessage("OnTriggerEnter", grid.transform.GetChild(slot).GetComponent<BoxCollider>());
	}

	static void Hold(Transform button, float seconds)
	{
		// The press is held for the given engine time and then released. The tests use 0.1 seconds
		// and expect exactly one upgrade from it.
		NGUIHost.Press(button.gameObject, true);
		Engine.Run(seconds);
		NGUIHost.Press(button.gameObject, false);
	}

	[Fact]
	public void PressingAnUpgradeSpendsExpAndRaisesTheCarPartAndTheCrewMember()
	{
		GameUI ui = TestGame.Lobby();
		GV.bigExp = 1000;
		teamSlot team = TeamWindow(ui);
		Transform part = team.transform.Find("Car_Stat/UpgradeSlots/Part_01");
		Transform crew = team.transform.Find("Crew_Stat/UpgradeSlots/Crew_01");
		BigInteger partCost = ui.carUpgradeExp(0);
		// Before any upgrade, the button's label must show the formatted price that
		// carUpgradeExp(0) reports.
		Assert.Equal(Utility.ChangeMoney(partCost.ToString()), part.Find("BTN_Upgrade/Label_Num").GetComponent<UILabel>().text);

		Hold(part.Find("BTN_Upgrade"), 0.1f);
		Assert.Equal(1, myAccount.instance.account.mInfo.mCarInfo.engineLv);
		// The BigInteger result is compared with an int expression, so 1000 - partCost is
		// evaluated as a BigInteger.
		Assert.Equal(1000 - partCost, GV.bigExp);
		Assert.Equal("LV1", part.Find("Label_LV").GetComponent<UILabel>().text);

		BigInteger crewCost = ui.crewUpgradeExp(0);
		Hold(crew.Find("BTN_Upgrade"), 0.1f);
		Assert.Equal(1, myAccount.instance.account.mInfo.mCrewInfo.chiefLv);
		Assert.Equal(1000 - partCost - crewCost, GV.bigExp);
		Assert.Equal("LV1", crew.Find("Label_LV").GetComponent<UILabel>().text);
		// crewUpgradeExp(0) is evaluated again after the upgrade, so the label has to follow the
		// new price and not keep the old one.
		Assert.Equal(Utility.ChangeMoney(ui.crewUpgradeExp(0).ToString()), crew.Find("BTN_Upgrade/Label_Num").GetComponent<UILabel>().text);
		Assert.Equal(Utility.ChangeMoney(GV.bigExp.ToString()), ui.lbExp.text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AnUpgradeIsRefusedWithoutTheExpAndAtThePartsLimit()
	{
		GameUI ui = TestGame.Lobby();
		// A level of 20 makes Part_01 show Label_Full and hide its button.
		myAccount.instance.account.mInfo.mCarInfo.engineLv = 20;
		teamSlot team = TeamWindow(ui);
		Transform full = team.transform.Find("Car_Stat/UpgradeSlots/Part_01");
		Transform poor = team.transform.Find("Car_Stat/UpgradeSlots/Part_02");
		// With the lobby's starting exp, Part_02's button is present but disabled.
		Assert.True(full.Find("Label_Full").gameObject.activeSelf);
		Assert.False(full.Find("BTN_Upgrade").gameObject.activeSelf);
		Assert.False(poor.Find("BTN_Upgrade").GetComponent<UIButton>().isEnabled);

		// Exp is raised only after the window is built, to show that holding a hidden button does
		// nothing even with plenty of exp.
		GV.bigExp = 1000000;
		Hold(full.Find("BTN_Upgrade"), 0.1f);
		// Exp goes back to 0 before the disabled button is held, so that refusal comes from lack
		// of exp.
		GV.bigExp = 0;
		Hold(poor.Find("BTN_Upgrade"), 0.1f);
		Assert.Equal(20, myAccount.instance.account.mInfo.mCarInfo.engineLv);
		Assert.Equal(0, myAccount.instance.account.mInfo.mCarInfo.R_IntakeLv);
		Assert.Equal("LV0", poor.Find("Label_LV").GetComponent<UILabel>().text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AClassStepSpendsCoinsRaisesTheClassAndThePartLimits()
	{
		GameUI ui = TestGame.Lobby();
		myRes.instance.mRes.myCoin = 1000;
		myAccount.instance.account.mInfo.mCarInfo.engineLv = 20;
		teamSlot team = TeamWindow(ui);
		Transform evo = team.transform.Find("Car_Stat/Default_info/BTN_Evo");
		// With 1000 coins the class step costs 100, so 900 is expected after it.
		Assert.Equal("100", evo.Find("Label_Num").GetComponent<UILabel>().text);

		NGUIHost.Click(evo.gameObject);
		// The click only opens trackWin to confirm. The step itself happens when OnUpgrade is
		// called on it.
		Assert.True(ui.trackWin.activeSelf);
		ui.trackWin.GetComponent<trackraceCtrl>().OnUpgrade();
		Assert.Equal(900, myRes.instance.mRes.myCoin);
		Assert.Equal("900", ui.lbCoin.text);
		Assert.Equal(3101, myAccount.instance.account.mInfo.currentClassId);
		Assert.Equal(3101, myAccount.instance.account.mInfo.mCarList[0].carClass);
		Assert.False(evo.gameObject.activeSelf);
		Assert.Equal(myAccount.instance.account.mInfo.strClass, team.transform.Find("Car_Stat/Default_info/Class/Label_Class").GetComponent<UILabel>().text);
		// Part_01 was at level 20 and full before the step. Its button showing again means the
		// step raised the part limit.
		Assert.True(team.transform.Find("Car_Stat/UpgradeSlots/Part_01/BTN_Upgrade").gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheCarWindowOffersTheSameClassStep()
	{
		GameUI ui = TestGame.Lobby();
		myRes.instance.mRes.myCoin = 1000;
		CarChangeCtrl cars = CarWindow(ui);
		Scroll(cars.gameObject, "Center", cars.mGrid, 0);
		Assert.True(cars.btns[4].activeSelf);
		NGUIHost.Click(cars.btns[4]);
		ui.trackWin.GetComponent<trackraceCtrl>().OnUpgrade();
		Assert.Equal(900, myRes.instance.mRes.myCoin);
		Assert.Equal(3101, myAccount.instance.account.mInfo.currentClassId);
		Assert.False(cars.btns[4].activeSelf);
		// The team window is read straight from _mainWinCtrl without OnTeam, so its class label
		// must already have been updated by the step taken in the car window.
		teamSlot team = ui._mainWinCtrl.teamWin.GetComponent<TeamCtrl>()._team;
		Assert.Equal(myAccount.instance.account.mInfo.strClass, team.transform.Find("Car_Stat/Default_info/Class/Label_Class").GetComponent<UILabel>().text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void NoClassStepWithoutTheCoinsOrAboveTheTopClass()
	{
		GameUI ui = TestGame.Lobby();
		// 50 coins is below the 100 the step costs, so the button is disabled and clicking it
		// opens nothing.
		myRes.instance.mRes.myCoin = 50;
		teamSlot team = TeamWindow(ui);
		GameObject evo = team.transform.Find("Car_Stat/Default_info/BTN_Evo").gameObject;
		Assert.False(evo.GetComponent<UIButton>().isEnabled);
		NGUIHost.Click(evo);
		Assert.False(ui.trackWin.activeSelf);

		myRes.instance.mRes.myCoin = 1000;
		// With class id 3105 the car window's class-step button stays hidden even though 1000
		// coins are there.
		myAccount.instance.account.mInfo.currentClassId = 3105;
		CarChangeCtrl cars = CarWindow(ui);
		Scroll(cars.gameObject, "Center", cars.mGrid, 0);
		Assert.False(cars.btns[4].activeSelf);
		NGUIHost.Click(cars.btns[4]);
		Assert.False(ui.trackWin.activeSelf);
		Assert.Equal(3105, myAccount.instance.account.mInfo.currentClassId);
		Assert.Equal(1000, myRes.instance.mRes.myCoin);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ACarIsBoughtWithExpAndAnOwnedCarCanBeSelectedAgain()
	{
		GameUI ui = TestGame.Lobby();
		GV.bigExp = 50000;
		CarChangeCtrl cars = CarWindow(ui);
		Scroll(cars.gameObject, "Center", cars.mGrid, 1);
		// Grid slot 1 is priced at 20000 exp, so buying it from 50000 leaves 30000.
		Assert.Equal(Utility.ChangeMoney("20000"), cars.btns[1].transform.Find("Label_Num").GetComponent<UILabel>().text);
		NGUIHost.Click(cars.btns[1]);
		// Buying takes three steps: confirming the coin popup, half a second of engine time, then
		// OnBuyFinish on trackWin.
		ui.popWin.GetComponent<WindowCtrl>().OnCoinOk();
		Engine.Run(0.5f);
		ui.trackWin.GetComponent<trackraceCtrl>().OnBuyFinish();
		Assert.Equal(30000, GV.bigExp);
		Assert.Equal(2, myAccount.instance.account.mInfo.mCarList.Count);
		Assert.Equal(3001, myAccount.instance.account.mInfo.currentCarId);
		Assert.Equal("3001", ui.getCarStorage.ID);
		Assert.True(cars.labelUsed.activeSelf);

		// The next car, at slot 2, shows a price of 30000.
		Scroll(cars.gameObject, "Center", cars.mGrid, 2);
		Assert.Equal(Utility.ChangeMoney("30000"), cars.btns[1].transform.Find("Label_Num").GetComponent<UILabel>().text);
		Scroll(cars.gameObject, "Center", cars.mGrid, 0);
		// For the car already owned at slot 0, btns[3] selects it instead of buying it.
		Assert.True(cars.btns[3].activeSelf);
		NGUIHost.Click(cars.btns[3]);
		Assert.Equal(3000, myAccount.instance.account.mInfo.currentCarId);
		// Assert.Same requires mCarInfo to be the very list entry, not a copy of it.
		Assert.Same(myAccount.instance.account.mInfo.mCarList[0], myAccount.instance.account.mInfo.mCarInfo);
		Assert.Equal("3000", ui.getCarStorage.ID);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ACarIsNotSoldWithoutTheExp()
	{
		GameUI ui = TestGame.Lobby();
		// One below the 20000 price, so the buy button is disabled and no popup opens.
		GV.bigExp = 19999;
		CarChangeCtrl cars = CarWindow(ui);
		Scroll(cars.gameObject, "Center", cars.mGrid, 1);
		Assert.False(cars.btns[1].GetComponent<UIButton>().isEnabled);
		NGUIHost.Click(cars.btns[1]);
		Assert.False(ui.popWin.activeSelf);
		Assert.Equal(19999, GV.bigExp);
		Assert.Single(myAccount.instance.account.mInfo.mCarList);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ACrewIsBoughtWithExpAndAnOwnedCrewCanBeSelectedAgain()
	{
		GameUI ui = TestGame.Lobby();
		GV.bigExp = 50000;
		TeamChangeCtrl team = CrewWindow(ui);
		GameObject grid = team.crewTeam.GetComponent<crewTeamCtrl>().mGrid;
		Scroll(team.gameObject, "Crew_Center", grid, 1);
		// The crew window's buy button is btns[3] and its select button is btns[6]. The crew
		// purchase is finished by onBuyCrew with no coin popup.
		Assert.Equal(Utility.ChangeMoney("20000"), team.btns[3].transform.Find("Label_Num").GetComponent<UILabel>().text);
		NGUIHost.Click(team.btns[3]);
		ui.trackWin.GetComponent<trackraceCtrl>().onBuyCrew();
		Assert.Equal(30000, GV.bigExp);
		Assert.Equal(2, myAccount.instance.account.mInfo.mCrewList.Count);
		Assert.Equal(2001, myAccount.instance.account.mInfo.currentCrewId);
		Assert.True(team.labelUsed.activeSelf);

		Scroll(team.gameObject, "Crew_Center", grid, 0);
		NGUIHost.Click(team.btns[6]);
		Assert.Equal(2000, myAccount.instance.account.mInfo.currentCrewId);
		Assert.Same(myAccount.instance.account.mInfo.mCrewList[0], myAccount.instance.account.mInfo.mCrewInfo);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ASponsorIsContractedForCoinsForItsPeriod()
	{
		GameUI ui = TestGame.Lobby();
		myRes.instance.mRes.myCoin = 100;
		TeamChangeCtrl team = CrewWindow(ui);
		Scroll(team.gameObject, "Spon_Center", SponsorGrid(team), 0);
		// The contract button shows the sponsor's period as "1:00". After a frame, btns[5] counts
		// it down from "0:59".
		Assert.Equal("1:00", team.btns[4].transform.Find("Label").GetComponent<UILabel>().text);
		NGUIHost.Click(team.btns[4]);
		ui.popWin.GetComponent<WindowCtrl>().OnCoinOk();
		// From 100 coins, contracting sponsor 5001 costs 10.
		Assert.Equal(90, myRes.instance.mRes.myCoin);
		Assert.Equal(5001, ui.checkSponID());
		Engine.Frame();
		Assert.True(team.btns[5].activeSelf);
		Assert.Equal("0:59", team.btns[5].transform.Find("Label_Time").GetComponent<UILabel>().text);

		// a win pays the track reward at the sponsor's rate
		trackStorage.Item track = trackStorage.Get(1000);
		Transform reward = RaceTests.RaceOnCurrentTrack(ui).Find("Reward");
		// The sponsor pays 110 percent of the win reward, using integer division. A reward of 1000
		// gives 1100.
		BigInteger sponsored = track.RewardD1Big * 110 / 100;
		Assert.Equal("+" + Utility.ChangeMoney(sponsored.ToString()), reward.Find("Label_Num_Sponsor").GetComponent<UILabel>().text);
		// Lap payments use the unsponsored reward, divided before being multiplied. A reward of
		// 1000 over 3 laps gives 333 * 2 = 666.
		BigInteger laps = track.RewardD1Big / track.Rotation_Num * (track.Rotation_Num - 1);
		Assert.Equal(laps + sponsored + BigInteger.Parse(track.Audience_Dollar.ToString()), GV.bigDollar);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void CrewAndSponsorsAreRefusedWithoutExpCoinsOrPayment()
	{
		// The default lobby gives neither enough exp for crew slot 1 nor enough coins for sponsor
		// slot 0, so both buttons are disabled.
		GameUI ui = TestGame.Lobby();
		TeamChangeCtrl team = CrewWindow(ui);
		Scroll(team.gameObject, "Crew_Center", team.crewTeam.GetComponent<crewTeamCtrl>().mGrid, 1);
		Assert.False(team.btns[3].GetComponent<UIButton>().isEnabled);
		NGUIHost.Click(team.btns[3]);
		Scroll(team.gameObject, "Spon_Center", SponsorGrid(team), 0);
		Assert.False(team.btns[4].GetComponent<UIButton>().isEnabled);
		NGUIHost.Click(team.btns[4]);
		// With BillingService.paid unset, the cash button stays shown and no sponsor is added, so
		// the sponsor id stays at 5000.
		NGUIHost.Click(team.cashBtn);
		Assert.True(team.cashBtn.activeSelf);
		Assert.Equal(2000, myAccount.instance.account.mInfo.currentCrewId);
		Assert.Single(myAccount.instance.account.mInfo.mCrewList);
		Assert.Equal(5000, ui.checkSponID());
		Assert.Empty(OtherManger.instance.other.mySponsor);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ASponsorPaidForThroughBillingIsKept()
	{
		GameUI ui = TestGame.Lobby();
		TeamChangeCtrl team = CrewWindow(ui);
		Scroll(team.gameObject, "Spon_Center", SponsorGrid(team), 1);
		// BillingService.paid is static. It is reset in finally so that a failing click cannot
		// leave it set for the tests that follow.
		BillingService.paid = true;
		try
		{
			NGUIHost.Click(team.cashBtn);
		}
		finally
		{
			BillingService.paid = false;
		}
		Assert.Equal(5002, ui.checkSponID());
		Assert.Contains(5002, OtherManger.instance.other.mySponsor);
		Assert.False(team.cashBtn.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void EpicUpgradesSpendDollarsAndRaiseTheirAbilities()
	{
		GameUI ui = TestGame.Lobby();
		GV.bigDollar = 10000;
		epicwin epic = EpicWindow(ui);
		Transform engine = epic.set1.transform.Find("Epic_01");
		Transform crew = epic.set2.transform.Find("Epic_01");
		Assert.Equal(Utility.ChangeMoney("1000"), engine.Find("BTN_Upgrade/Label_Num").GetComponent<UILabel>().text);

		Hold(engine.Find("BTN_Upgrade"), 0.1f);
		Hold(crew.Find("BTN_Upgrade"), 0.1f);
		// From 10000, the two presses spend 3000 together. The engine button shows 1000 of that,
		// so the crew one costs 2000.
		Assert.Equal(7000, GV.bigDollar);
		Assert.Equal(1, myRes.instance.mRes.listEpicSet1[0].epiclv);
		Assert.Equal(1, myRes.instance.mRes.listEpicSet2[0].epiclv);
		Assert.Equal("LV1", engine.Find("Affact_1").GetComponent<UILabel>().text);
		Assert.Equal("LV1", crew.Find("Affact_1").GetComponent<UILabel>().text);
		// The third argument asks xUnit to compare the doubles rounded to 6 decimal places.
		Assert.Equal(0.05, GameManager.instance.getEpicSet1Ability(4000, true), 6);
		Assert.Equal(0.1, GameManager.instance.getEpicSet2Ability(4050, true), 6);
		Assert.Equal(ui.set1StatString(0), engine.Find("Gage/Affact_2").GetComponent<UILabel>().text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void EpicUpgradesAreRefusedWithoutDollarsAndAtTheirLimit()
	{
		GameUI ui = TestGame.Lobby();
		// 1500 is below the 2000 that the first set-2 upgrade costs in the test above. Level 10
		// hides the set-1 button.
		GV.bigDollar = 1500;
		myRes.instance.mRes.listEpicSet1[0].epiclv = 10;
		epicwin epic = EpicWindow(ui);
		Transform full = epic.set1.transform.Find("Epic_01");
		Transform poor = epic.set2.transform.Find("Epic_01");
		Assert.False(full.Find("BTN_Upgrade").gameObject.activeSelf);
		Assert.False(poor.Find("BTN_Upgrade").GetComponent<UIButton>().isEnabled);
		Hold(full.Find("BTN_Upgrade"), 0.1f);
		Hold(poor.Find("BTN_Upgrade"), 0.1f);
		Assert.Equal(1500, GV.bigDollar);
		Assert.Equal(10, myRes.instance.mRes.listEpicSet1[0].epiclv);
		Assert.Equal(0, myRes.instance.mRes.listEpicSet2[0].epiclv);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AMaterialIsBoughtUpgradedAndSoldForNuts()
	{
		GameUI ui = TestGame.Lobby();
		GV.GNuts = GV.SNuts = GV.BNuts = 10000;
		treasurewin shop = TreasureWindow(ui);
		// Clicking an empty slot opens the offer list. Clicking the first offer and Buy, then
		// confirming, puts the material in the inventory at level 1.
		NGUIHost.Click(InventorySlot(shop, 0).Find("Own_Slot").gameObject);
		NGUIHost.Click(shop.matList.transform.GetChild(0).gameObject);
		NGUIHost.Click(shop.btnBuy);
		ui.popWin.GetComponent<WindowCtrl>().OnCoinOk();
		MatInfo mat = Assert.Single(myRes.instance.mRes.listMat);
		Assert.Equal(1, mat.MatLv);
		Assert.Equal(30000 - mat.Buy_Mat, Nuts());

		shop.OnMatBack();
		NGUIHost.Click(InventorySlot(shop, 0).Find("Own").gameObject);
		// The upgrade costs Buy_Mat again, so two payments of Buy_Mat have been spent by level 2.
		shop.OnMatUpgrade();
		Assert.Equal(2, mat.MatLv);
		Assert.Equal(30000 - 2 * mat.Buy_Mat, Nuts());
		Assert.Equal("LV2", InventorySlot(shop, 0).Find("Own/Label_LV").GetComponent<UILabel>().text);

		shop.OnMatSell();
		ui.popWin.GetComponent<WindowCtrl>().OnCoinOk();
		Assert.Empty(myRes.instance.mRes.listMat);
		// Selling refunds a fifth of the 2 * Buy_Mat spent, rounded as a decimal. A Buy_Mat of 3
		// gives 6 / 5 = 1.2, which rounds to 1. Since 2 * Buy_Mat / 5 is a multiple of 0.2, it
		// never falls on a midpoint.
		Assert.Equal(30000 - 2 * mat.Buy_Mat + (int)System.Math.Round(2 * mat.Buy_Mat / 5m), Nuts());
		Assert.True(InventorySlot(shop, 0).Find("Own_Slot").gameObject.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheInventoryGrowsAndTheOffersRefreshForCoins()
	{
		GameUI ui = TestGame.Lobby();
		myRes.instance.mRes.myCoin = 1000;
		treasurewin shop = TreasureWindow(ui);
		// Slot 3 shows Plus, so the inventory starts with three slots. Adding one costs 100 coins.
		NGUIHost.Click(InventorySlot(shop, 3).Find("Plus").gameObject);
		ui.popWin.GetComponent<WindowCtrl>().OnAddInvenOk();
		Assert.Equal(4, myRes.instance.mRes.currentInvenCount);
		Assert.Equal(900, myRes.instance.mRes.myCoin);
		Assert.True(InventorySlot(shop, 3).Find("Own_Slot").gameObject.activeSelf);
		// Index 4 is row "01", child 0, the first slot of the second row, and now carries the
		// Plus.
		Assert.True(InventorySlot(shop, 4).Find("Plus").gameObject.activeSelf);

		shop.OnMatBuy();
		// The first refresh is free. It sets materialRefreshTime and switches the refresh button
		// to its coin cost.
		shop.OnMatRefresh();
		Assert.NotEqual(0L, myAccount.instance.account.materialRefreshTime);
		Assert.True(shop.matList.transform.Find("Btn_Refresh/UseCoin").gameObject.activeSelf);
		// The offers are read from EncryptedPlayerPrefs "buyMaterial" before the paid refresh. The
		// paid refresh costs 50 coins and must change them.
		string offers = EncryptedPlayerPrefs.GetString("buyMaterial");
		shop.OnMatRefresh();
		ui.popWin.GetComponent<WindowCtrl>().OnCoinOk();
		Assert.Equal(850, myRes.instance.mRes.myCoin);
		Assert.NotEqual(offers, EncryptedPlayerPrefs.GetString("buyMaterial"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AMaterialIsNotSoldWithoutTheNutsOrIntoAFullInventory()
	{
		GameUI ui = TestGame.Lobby();
		treasurewin shop = TreasureWindow(ui);
		// The default lobby has no nuts, so the buy button is disabled and no popup opens.
		shop.OnMatBuy();
		NGUIHost.Click(shop.matList.transform.GetChild(0).gameObject);
		Assert.False(shop.btnBuy.GetComponent<UIButton>().isEnabled);
		NGUIHost.Click(shop.btnBuy);
		Assert.False(ui.popWin.activeSelf);

		GV.GNuts = GV.SNuts = GV.BNuts = 10000;
		// Three materials fill the three default slots, so the next purchase is refused.
		for (int i = 0; i < 3; i++)
			myRes.instance.mRes.listMat.Add(new MatInfo(4100, 1, "4100"));
		NGUIHost.Click(shop.matList.transform.GetChild(1).gameObject);
		NGUIHost.Click(shop.btnBuy);
		// The popup's eighth child is shown instead of a purchase, and neither the list nor the
		// nuts change.
		Assert.True(ui.popWin.transform.GetChild(7).gameObject.activeSelf);
		Assert.Equal(3, myRes.instance.mRes.listMat.Count);
		Assert.Equal(30000, Nuts());
		Assert.Empty(Engine.errors);
	}
}

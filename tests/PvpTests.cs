/*
 * Drives the PVP side of the game through its UI controllers. Chance is fixed with a one-shot roll
 * put into the Well512 stub, and rival results are fed straight into GameServer. The helpers chain
 * together: PvpLobby enters the lobby and takes the welcome gift; Garage and BronzeCar buy cars
 * with EXP; Upgrades and the evolution helpers open the part windows; Racer, DragTrack or
 * CityTrack and Race play a race to its result. Windows are reached by child indexes of popWin and
 * subWin, so the tests depend on the order of those children.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class PvpTests
{
	// The next roll of the game's random generator, as the draw would have come out.
	class Roll : System.Random
	{
		/// <summary>
		/// The value serves the first call only. Next clears it, so every later call goes to
		/// System.Random with the asked range.
		/// </summary>
		int? next;
		public Roll(int value) { next = value; }
		public override int Next(int minValue, int maxValue)
		{
			int? value = next;
			next = null;
			return value ?? base.Next(minValue, maxValue);
		}
	}

	internal static void NextRoll(int value)
	{
		// Replaces the private static random of the Well512 stub by reflection. The Roll stays in
		// place after its value is used, so later draws come from its unseeded System.Random base.
		typeof(Well512).GetField("random", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Roll(value));
	}

	// Starts the game, goes from training into the PVP lobby and takes the first visit's gift.
	static pvpmgr PvpLobby()
	{
		GameUI ui = TestGame.Lobby();
		ui.InitPVPLobbySetting();
		// Waits up to 10 seconds of engine time for the PVP object to show and the loading window
		// to close before confirming the gift popup.
		Engine.RunUntil(() => ui.pvpObj.activeSelf && !ui.loadingWin.activeSelf, 10f);
		ui.getPVPMgr.popWin.GetComponent<pvpPopCtrl>().OnOk();
		return ui.getPVPMgr;
	}

	static invenWinCtrl Garage(pvpmgr pvp)
	{
		// OnMyCar shows the garage as subWin[2]. Its invenWinCtrl holds the tabs and buttons the
		// tests press.
		pvp.OnMyCar();
		return pvp.subWin[2].GetComponent<invenWinCtrl>();
	}

	// Draws a bronze car for EXP and closes the draw's window.
	static void BronzeCar(pvpmgr pvp, invenWinCtrl garage)
	{
		NGUIHost.Click(garage.mainbuttons[1]);
		NGUIHost.Click(garage.buttons[2]);
		// The draw popup is child 4 of the PVP popWin. OnOk runs the draw, half a second lets the
		// result show, and OnFinish closes it.
		gachaCtrl gacha = pvp.popWin.transform.GetChild(4).GetComponent<gachaCtrl>();
		gacha.OnOk();
		Engine.Run(0.5f);
		gacha.OnFinish();
	}

	[Fact]
	public void TheLobbyWelcomesWithBadgesAndItsMenusOpenTheirWindows()
	{
		GameUI ui = TestGame.Lobby();
		ui.InitPVPLobbySetting();
		Assert.True(Engine.RunUntil(() => ui.pvpObj.activeSelf && !ui.loadingWin.activeSelf, 10f));
		pvpmgr pvp = ui.getPVPMgr;
		Assert.True(ui.mainBTN[29].activeSelf);
		Assert.False(ui.mainBTN[0].activeSelf);
		pvpInfo info = ui.mainBTN[29].GetComponent<pvpInfo>();
		// A new player's panel starts at score 0 and rank I.
		Assert.Equal("0", info.lbScore.text);
		Assert.Equal("I", info.lbRank.text);
		// Child 10 of popWin is the first visit's welcome. Confirming it pays 100 badges and
		// closes the popup.
		Assert.True(pvp.popWin.transform.GetChild(10).gameObject.activeSelf);
		pvp.popWin.GetComponent<pvpPopCtrl>().OnOk();
		Assert.Equal("100", ui.lbBadge.text);
		Assert.False(pvp.popWin.activeSelf);

		// With no car yet, the upgrade menu shows popup child 7 instead of opening subWin[3].
		pvp.OnCarUp();
		Assert.True(pvp.popWin.transform.GetChild(7).gameObject.activeSelf);
		Assert.False(pvp.subWin[3].activeSelf);
		pvp.popWin.GetComponent<pvpPopCtrl>().OnOk();

		// Each menu shows its own subWin and hides the one before: 1 main, 2 garage, 4 rank, 5
		// shop, 0 drag race, 6 city race. Pressing OnRaceCity a second time closes the city
		// window.
		pvp.OnMain();
		Assert.True(pvp.subWin[1].activeSelf);
		pvp.OnMyCar();
		Assert.False(pvp.subWin[1].activeSelf);
		Assert.True(pvp.subWin[2].activeSelf);
		pvp.OnRank();
		Assert.True(pvp.subWin[4].activeSelf);
		pvp.OnShop();
		Assert.True(pvp.subWin[5].activeSelf);
		pvp.OnRace();
		Assert.True(pvp.subWin[0].activeSelf);
		pvp.OnRaceCity();
		Assert.False(pvp.subWin[0].activeSelf);
		Assert.True(pvp.subWin[6].activeSelf);
		pvp.OnRaceCity();
		Assert.False(pvp.subWin[6].activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ABronzeDrawSpendsExpOnANewCarThatTakesTheLift()
	{
		pvpmgr pvp = PvpLobby();
		GV.bigExp = 1000000;
		invenWinCtrl garage = Garage(pvp);
		// Tab 1 is the bronze draw. Its price label is read before the click so it can be compared
		// with the EXP the draw really took.
		NGUIHost.Click(garage.mainbuttons[1]);
		string price = garage.buttons[2].transform.Find("Label_Num").GetComponent<UILabel>().text;
		NGUIHost.Click(garage.buttons[2]);
		gachaCtrl gacha = pvp.popWin.transform.GetChild(4).GetComponent<gachaCtrl>();
		Assert.True(gacha.popwins[0].activeSelf);
		gacha.OnOk();
		Engine.Run(1.5f);

		PVPCarInfo car = Assert.Single(PVPmgr.instance.pvp.mListPVP);
		// The label must equal ChangeMoney of the EXP spent. For example, a price of 5000 would
		// leave bigExp at 995000.
		Assert.Equal(Utility.ChangeMoney((1000000 - GV.bigExp).ToString()), price);
		Assert.True(GV.bigExp < 1000000);
		Assert.True(gacha.popresult[0].activeSelf);
		Assert.Equal(car.strClass, gacha.popresult[0].transform.Find("Result").Find("Car_Info").Find("Class").Find("Label_Class").GetComponent<UILabel>().text);
		Assert.Equal("1", garage.lbCarNum.text);
		// The new car's class also shows on the info panel. Its id names the last child under the
		// lobby's Car object, the car just placed on the lift.
		Assert.Equal(car.strClass, MonoSingleton<GameManager>.instance.gameUi.mainBTN[29].transform.GetChild(5).Find("Label_Class").GetComponent<UILabel>().text);
		Transform lift = MonoSingleton<AccountManager>.instance.pvpLobby.transform.Find("Car");
		Assert.Equal(car.carID.ToString(), lift.GetChild(lift.childCount - 1).name);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ABronzeDrawNeedsItsPriceInExp()
	{
		pvpmgr pvp = PvpLobby();
		GV.bigExp = 1000000;
		invenWinCtrl garage = Garage(pvp);
		NGUIHost.Click(garage.mainbuttons[1]);
		// EXP is emptied after the tab opens but before the buy button is pressed. No popup opens
		// and no car is added.
		GV.bigExp = 0;
		NGUIHost.Click(garage.buttons[2]);
		Assert.False(pvp.popWin.activeSelf);
		Assert.Empty(PVPmgr.instance.pvp.mListPVP);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AGoldCarSoldForCashComesOnlyWhenPaid()
	{
		pvpmgr pvp = PvpLobby();
		GameUI ui = MonoSingleton<GameManager>.instance.gameUi;
		invenWinCtrl garage = Garage(pvp);
		// Tab 3 lists gold cars. Sending OnTriggerEnter from car 3027's collider to Gold_Center
		// selects it as the scroll view would, which shows cash button 11 and hides button 6.
		NGUIHost.Click(garage.mainbuttons[3]);
		Transform grid = garage.wins[3].transform.Find("Car_ScrollView").Find("Grid");
		garage.transform.Find("Gold_Center").gameObject.SendMessage("OnTriggerEnter", grid.Find("3027").GetComponent<BoxCollider>());
		Assert.True(garage.buttons[11].activeSelf);
		Assert.False(garage.buttons[6].activeSelf);

		// Without a payment, the click opens the GameUI popup and adds no car.
		NGUIHost.Click(garage.buttons[11]);
		Assert.Empty(PVPmgr.instance.pvp.mListPVP);
		Assert.True(ui.popWin.activeSelf);

		// BillingService.paid lets the purchase go through. The finally resets it so no later test
		// starts as paid, even if the click throws.
		BillingService.paid = true;
		try
		{
			NGUIHost.Click(garage.buttons[11]);
		}
		finally
		{
			BillingService.paid = false;
		}
		// The car arrives only when the draw popup is confirmed: car 3027, class S.
		pvp.popWin.transform.GetChild(4).GetComponent<gachaCtrl>().OnOk();
		PVPCarInfo car = Assert.Single(PVPmgr.instance.pvp.mListPVP);
		Assert.Equal(3027, car.carID);
		Assert.Equal("S", car.strClass);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void NoGoldCarComesBeforeOneIsPicked()
	{
		pvpmgr pvp = PvpLobby();
		// 1000 badges rule out a lack of badges, yet with no gold car centred, buttons 6 and 10
		// open no popup.
		PVPmgr.instance.pvp.mBadgeCount = 1000;
		invenWinCtrl garage = Garage(pvp);
		NGUIHost.Click(garage.mainbuttons[3]);
		NGUIHost.Click(garage.buttons[6]);
		Assert.False(pvp.popWin.activeSelf);
		NGUIHost.Click(garage.buttons[10]);
		Assert.False(pvp.popWin.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ComposingUsesUpTheMaterialCarsAndCanRaiseTheClass()
	{
		pvpmgr pvp = PvpLobby();
		GV.bigExp = 1000000;
		invenWinCtrl garage = Garage(pvp);
		// Three bronze draws give a main car and two cars to use as material.
		for (int i = 0; i < 3; i++)
			BronzeCar(pvp, garage);
		NGUIHost.Click(garage.mainbuttons[0]);
		Transform cars = garage.wins[0].transform.GetChild(0).GetChild(0);
		int main = PVPmgr.instance.pvp.pvpMainCarIndex;
		// Items in the car list are named by their list index in two digits, so index 0 is 00.
		// Centring the main car makes it the compose target.
		garage.transform.Find("Center").gameObject.SendMessage("OnTriggerEnter", cars.Find(main.ToString("D2")).GetComponent<BoxCollider>());
		PVPCarInfo target = PVPmgr.instance.pvp.mListPVP[main];
		int targetClass = target.carClass;
		// Button 1 opens the compose window wins[4], which lists the two other cars, each named by
		// its index in mListPVP.
		NGUIHost.Click(garage.buttons[1]);
		Assert.True(garage.wins[4].activeSelf);
		Transform materials = garage.wins[4].transform.GetChild(0).GetChild(0);
		Assert.Equal(2, materials.childCount);
		PVPCarInfo material = PVPmgr.instance.pvp.mListPVP[int.Parse(materials.GetChild(0).name)];
		garage.transform.Find("Compose_Center").gameObject.SendMessage("OnTriggerEnter", materials.GetChild(0).GetComponent<BoxCollider>());
		// Once a material is centred, button 8 makes the chance label show more than 0%.
		NGUIHost.Click(garage.buttons[8]);
		Assert.NotEqual("0%", garage.lbPer.text);

		// A roll of 0 makes the compose succeed, as the next lines check. The material leaves the
		// list, three cars become two, and the target's class goes up by one.
		NextRoll(0);
		NGUIHost.Click(garage.buttons[7]);
		Transform result = pvp.popWin.transform.GetChild(3);
		Assert.True(result.Find("Success").gameObject.activeSelf);
		Assert.Equal(2, PVPmgr.instance.pvp.mListPVP.Count);
		Assert.DoesNotContain(material, PVPmgr.instance.pvp.mListPVP);
		Assert.Equal(targetClass + 1, target.carClass);
		Assert.Equal("2", garage.lbCarNum.text);
		Assert.Empty(Engine.errors);
	}

	// A lobby with one car of class D, its upgrade window open.
	static upgradeWinCtrl Upgrades(out pvpmgr pvp, int cubes)
	{
		pvp = PvpLobby();
		GV.bigExp = 1000000;
		// The roll of 0 fixes the draw, so the car comes out the same in every run.
		NextRoll(0);
		BronzeCar(pvp, Garage(pvp));
		// Cubes are set after the draw, which is paid in EXP, so the draw never touches them.
		GV.bigCube = cubes;
		pvp.OnCarUp();
		return pvp.subWin[3].GetComponent<upgradeWinCtrl>();
	}

	static GameObject PartButton(upgradeWinCtrl upgrades, int part, string name)
	{
		return upgrades.upSlotWin.transform.GetChild(part).Find(name).gameObject;
	}

	[Fact]
	public void UpgradingAPartSpendsCubes()
	{
		upgradeWinCtrl upgrades = Upgrades(out pvpmgr pvp, 1000);
		Transform body = upgrades.upSlotWin.transform.GetChild(0);
		// The body's first level costs 100 cubes, so 1000 become 900 and the level label turns to
		// LV.1.
		Assert.Equal("100", body.Find("BTN_Upgrade").Find("Label_Num").GetComponent<UILabel>().text);
		NGUIHost.Click(PartButton(upgrades, 0, "BTN_Upgrade"));
		Assert.Equal(1, PVPmgr.instance.pvp.mListPVP[0].bodyLv);
		Assert.Equal(900, GV.bigCube);
		Assert.Equal("LV.1", body.Find("Label_LV").GetComponent<UILabel>().text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void APartUpgradeNeedsMoreCubesThanItsPrice()
	{
		upgradeWinCtrl upgrades = Upgrades(out pvpmgr pvp, 100);
		// 100 cubes, exactly the price, leave the button disabled, and a click spends nothing.
		Assert.False(PartButton(upgrades, 0, "BTN_Upgrade").GetComponent<UIButton>().isEnabled);
		NGUIHost.Click(PartButton(upgrades, 0, "BTN_Upgrade"));
		Assert.Equal(0, PVPmgr.instance.pvp.mListPVP[0].bodyLv);
		Assert.Equal(100, GV.bigCube);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TireAndGearboxUpgradesCountInTheRace()
	{
		upgradeWinCtrl upgrades = Upgrades(out pvpmgr pvp, 1000);
		// Slots 2 and 3 are upgraded once each. A stored rival then lets the drag race start, so
		// the race's car status can be read.
		NGUIHost.Click(PartButton(upgrades, 2, "BTN_Upgrade"));
		NGUIHost.Click(PartButton(upgrades, 3, "BTN_Upgrade"));
		StoredRival("d", "1", slowShifts, 0);
		NGUIHost.Click(DragTrack(pvp, "0").DNextBtn);
		PVPCarInfo car = PVPmgr.instance.pvp.mListPVP[0];
		// The checks tie the race status to the car's class values. A classMinus of 5 would give a
		// tire time of 0.95, and a classAdd of 20 an rpm_decrease of 0.02.
		Assert.Equal(1f - 0.01f * car.classMinus, pvp.getPVPCarStatus.R_tireTime, 4);
		Assert.Equal(0.001f * car.classAdd, pvp.getPVPCarStatus.rpm_decrease, 6);
		Assert.Empty(Engine.errors);
	}

	// Upgrades the body to level 5, where it needs an evolution before it can go on.
	static upgradeWinCtrl BodyAtLevelFive(out pvpmgr pvp)
	{
		upgradeWinCtrl upgrades = Upgrades(out pvp, 100000);
		// 100000 cubes cover five paid levels. After the fifth, the upgrade button is hidden.
		for (int i = 0; i < 5; i++)
			NGUIHost.Click(PartButton(upgrades, 0, "BTN_Upgrade"));
		Assert.False(PartButton(upgrades, 0, "BTN_Upgrade").activeSelf);
		return upgrades;
	}

	static evoPopCtrl BodyEvolution(out pvpmgr pvp)
	{
		upgradeWinCtrl upgrades = BodyAtLevelFive(out pvp);
		NGUIHost.Click(PartButton(upgrades, 0, "BTN_Evolution"));
		// The evolution popup is child 0 of popWin.
		return pvp.popWin.transform.GetChild(0).GetComponent<evoPopCtrl>();
	}

	[Fact]
	public void EvolvingWithCubesEnoughForCertaintySucceeds()
	{
		evoPopCtrl evo = BodyEvolution(out pvpmgr pvp);
		// Ten evolution cubes are given after the popup opens. Each OnRight uses one and adds 10
		// points, so five steps take the chance from 50% to 100% and leave 5 of the 10.
		PVPmgr.instance.pvp.mEvoCubeCount = 10;
		Assert.True(evo.gameObject.activeSelf);
		Assert.Equal("100", evo.lbBadge.text);
		Assert.Equal("50%", evo.lbPer.text);
		for (int i = 0; i < 5; i++)
			evo.OnRight();
		Assert.Equal("100%", evo.lbPer.text);
		evo.OnOk();
		// Success shows popup child 5, raises bodyStar to 1 and takes all 100 welcome badges.
		Assert.True(pvp.popWin.transform.GetChild(5).gameObject.activeSelf);
		Assert.Equal(1, PVPmgr.instance.pvp.mListPVP[0].bodyStar);
		Assert.Equal(0, PVPmgr.instance.pvp.mBadgeCount);
		Assert.Equal(5, PVPmgr.instance.pvp.mEvoCubeCount);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AFailedEvolutionCostsItsBadgesAndLeavesThePart()
	{
		evoPopCtrl evo = BodyEvolution(out pvpmgr pvp);
		// A roll of 99999 makes the 50% attempt fail. The failure popup is child 6, no star is
		// added, and the 100 badges are still spent.
		NextRoll(99999);
		evo.OnOk();
		Assert.True(pvp.popWin.transform.GetChild(6).gameObject.activeSelf);
		Assert.False(pvp.popWin.transform.GetChild(5).gameObject.activeSelf);
		Assert.Equal(0, PVPmgr.instance.pvp.mListPVP[0].bodyStar);
		Assert.Equal(0, PVPmgr.instance.pvp.mBadgeCount);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AnEvolutionNeedsItsPriceInBadges()
	{
		upgradeWinCtrl upgrades = BodyAtLevelFive(out pvpmgr pvp);
		// Spending 50 of the 100 welcome badges leaves less than the 100 the evolution costs. The
		// button is disabled, and OnOk keeps the popup open and leaves the badges and the star as
		// they were.
		MonoSingleton<GameManager>.instance.gameUi.minusBagdeCount(50);
		NGUIHost.Click(PartButton(upgrades, 0, "BTN_Evolution"));
		evoPopCtrl evo = pvp.popWin.transform.GetChild(0).GetComponent<evoPopCtrl>();
		Assert.False(evo.upBtn.GetComponent<UIButton>().isEnabled);
		evo.OnOk();
		Assert.True(evo.gameObject.activeSelf);
		Assert.Equal(50, PVPmgr.instance.pvp.mBadgeCount);
		Assert.Equal(0, PVPmgr.instance.pvp.mListPVP[0].bodyStar);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ANewFlagShowsOnTheRankWindow()
	{
		pvpmgr pvp = PvpLobby();
		// The callback is ignored here. Child 2 of popWin holds the flag grid, which is given a
		// tenth of a second to fill.
		pvp.OnChangeflag(b => { });
		Transform flags = pvp.popWin.transform.GetChild(2).Find("Flag_ScrollView").GetChild(0).GetChild(0);
		Engine.Run(0.1f);
		NGUIHost.Click(flags.Find("Flag_kr").gameObject);
		// A tap marks the flag through its first child. OnChangeFlag then stores kr and closes the
		// popup, and the rank window's local button shows the kr sprite.
		Assert.True(flags.Find("Flag_kr").GetChild(0).gameObject.activeSelf);
		flags.GetComponent<flagCtrl>().OnChangeFlag();
		Assert.Equal("kr", PVPmgr.instance.pvp.userFlag);
		Assert.False(pvp.popWin.activeSelf);
		pvp.OnRank();
		Engine.Run(0.1f);
		Assert.Equal("kr", pvp.subWin[4].GetComponent<rankWinCtrl>().localBtn.transform.Find("icon_1").GetComponent<UISprite>().spriteName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ConfirmingTheFlagsWithoutATapKeepsTheFlag()
	{
		pvpmgr pvp = PvpLobby();
		PVPmgr.instance.pvp.userFlag = "jp";
		pvp.OnChangeflag(b => { });
		Transform flags = pvp.popWin.transform.GetChild(2).Find("Flag_ScrollView").GetChild(0).GetChild(0);
		Engine.Run(0.1f);
		// Confirming with no flag tapped leaves the stored jp in place.
		flags.GetComponent<flagCtrl>().OnChangeFlag();
		Assert.Equal("jp", PVPmgr.instance.pvp.userFlag);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ANicknameOfTwoToFourteenLettersCanBeTaken()
	{
		pvpmgr pvp = PvpLobby();
		string old = PVPmgr.instance.pvp.userNick;
		pvp.OnChangeNick(b => { });
		nickCtrl nick = pvp.popWin.transform.GetChild(1).GetComponent<nickCtrl>();
		// The popup starts with the current nick and the change button disabled. OnChange
		// re-checks the typed text, and a six-letter name enables the button.
		Assert.Equal(old, nick.lbNick.text);
		Assert.False(nick.loadbtn.isEnabled);
		nick.lbLoadCode.text = "Speedy";
		nick.OnChange();
		Assert.True(nick.loadbtn.isEnabled);
		nick.OnChangeNick();
		Assert.Equal("Speedy", PVPmgr.instance.pvp.userNick);
		Assert.False(pvp.popWin.activeSelf);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AOneLetterNicknameCannotBeTaken()
	{
		pvpmgr pvp = PvpLobby();
		pvp.OnChangeNick(b => { });
		nickCtrl nick = pvp.popWin.transform.GetChild(1).GetComponent<nickCtrl>();
		nick.lbLoadCode.text = "S";
		nick.OnChange();
		// A single letter keeps the button disabled.
		Assert.False(nick.loadbtn.isEnabled);
		Assert.Empty(Engine.errors);
	}

	static void StoredResult(string id, string nick, string flag, int score)
	{
		// Stores a finished race in GameServer for the given id in mode d, race 2. The title JSON
		// carries nick, flag and score, the score is passed again as text, and the replay is an
		// empty object.
		string title = "{\"carID\":3000,\"strClass\":\"D\",\"carClass\":3100,\"userFlag\":\"" + flag + "\",\"userNick\":\"" + nick + "\",\"pvpRaceId\":8001,\"pvpRaceScore\":" + score + "}";
		GameServer.ResultRace(id, "d", "2", title, score.ToString(), "{}");
	}

	static string Row(GameObject list, int row, string label)
	{
		// Rows sit two levels under the list object. row is the child index, counted from 0 at the
		// top.
		return list.transform.GetChild(0).GetChild(0).GetChild(row).Find(label).GetComponent<UILabel>().text;
	}

	[Fact]
	public void TheRankListsShowTheServersRankingWithThePlayersOwnPlace()
	{
		pvpmgr pvp = PvpLobby();
		// Four results of 500, 300, 200 (the player's own, under SignInService.userId) and 100.
		// The global list has four rows, row 1 is Bo at 300, and the player is third.
		StoredResult("a", "Ace", "us", 500);
		StoredResult("b", "Bo", "kr", 300);
		StoredResult(SignInService.userId, PVPmgr.instance.pvp.userNick, "us", 200);
		StoredResult("c", "Cy", "us", 100);
		pvp.OnRank();
		Engine.Run(0.1f);
		rankWinCtrl rank = pvp.subWin[4].GetComponent<rankWinCtrl>();
		UILabel place = rank.mySlot.transform.Find("Label_Rank").GetComponent<UILabel>();
		Assert.Equal(4, rank.globalObj.transform.GetChild(0).GetChild(0).childCount);
		Assert.Equal("Bo", Row(rank.globalObj, 1, "Label_nickName"));
		Assert.Equal("300", Row(rank.globalObj, 1, "Label_Rank_name"));
		Assert.Equal("3", place.text);

		// The local list keeps the three us results (Ace, the player and Cy), so Cy is row 2 and
		// the player moves up to second.
		NGUIHost.Click(rank.localBtn);
		Assert.True(rank.localObj.activeSelf);
		Assert.Equal(3, rank.localObj.transform.GetChild(0).GetChild(0).childCount);
		Assert.Equal("Cy", Row(rank.localObj, 2, "Label_nickName"));
		Assert.Equal("2", place.text);
		Assert.Empty(Engine.errors);
	}

	static string Gears(string key, params int[] times)
	{
		// Builds a JSON array of one-key objects with the times as strings. Gears("R1_Gear", 0, 8)
		// gives [{"R1_Gear":"0"},{"R1_Gear":"8"}].
		string[] gears = new string[times.Length];
		for (int i = 0; i < times.Length; i++)
			gears[i] = "{\"" + key + "\":\"" + times[i] + "\"}";
		return "[" + string.Join(",", gears) + "]";
	}

	// A rival's result as the server stored it, with the replay of its race: the race time of each
	// gear change and of the pit stop.
	static void StoredRival(string mode, string race, int[] shifts, int pit)
	{
		// Both replay lists use the same shift times. The title puts the rival at tier 8000 with
		// 20 points, and 20 is also the stored score.
		string replay = "{\"carID\":3001,\"strClass\":\"C\",\"carClass\":3101,\"pCrewId\":2001,\"pSponId\":5000,\"R1_GearTime\":" + Gears("R1_Gear", shifts) + ",\"R2_GearTime\":" + Gears("R2_Gear", shifts) + ",\"pitTotalTime\":" + pit + ",\"BoostEvtTime\":-1,\"userFlag\":\"kr\",\"userNick\":\"Rival\",\"userImageName\":\"null\"}";
		string title = "{\"carID\":3001,\"strClass\":\"C\",\"carClass\":3101,\"userFlag\":\"kr\",\"userNick\":\"Rival\",\"pvpRaceId\":8000,\"pvpRaceScore\":20}";
		GameServer.ResultRace("rival", mode, race, title, "20", replay);
	}

	/// <summary>
	/// Used for the rival's R1 and R2 shifts in the races the player is meant to win.
	/// </summary>
	static readonly int[] slowShifts = { 0, 8, 12, 16, 20, 24, 0 };

	// A lobby with one car of class D and the player's standing in the PVP ranks.
	static pvpmgr Racer(int raceId, int score)
	{
		pvpmgr pvp = PvpLobby();
		GV.bigExp = 1000000;
		NextRoll(0);
		BronzeCar(pvp, Garage(pvp));
		PVPmgr.instance.pvp.pvpRaceId = raceId;
		PVPmgr.instance.pvp.pvpRaceScore = score;
		return pvp;
	}

	// Picks a track in the drag race window; the slot of tiers 8000 to 8002 is "0".
	static mRaceWinCtrl DragTrack(pvpmgr pvp, string slot)
	{
		// The drag window is subWin[0]. Sending OnTriggerEnter from a slot's collider to Center
		// picks that slot as the scroll view would.
		pvp.OnRace();
		mRaceWinCtrl win = pvp.subWin[0].GetComponent<mRaceWinCtrl>();
		win.transform.Find("Center").gameObject.SendMessage("OnTriggerEnter", win.mScroll.transform.GetChild(0).Find(slot).GetComponent<BoxCollider>());
		return win;
	}

	static mRaceCityWinCtrl CityTrack(pvpmgr pvp)
	{
		// The city window is subWin[6], and this helper picks slot 1 in every call.
		pvp.OnRaceCity();
		mRaceCityWinCtrl win = pvp.subWin[6].GetComponent<mRaceCityWinCtrl>();
		win.transform.Find("Center").gameObject.SendMessage("OnTriggerEnter", win.mScroll.transform.GetChild(0).Find("1").GetComponent<BoxCollider>());
		return win;
	}

	// Races to the result: a player who shifts up (when shifting) as soon as the gear button takes it
	// and tightens each wheel nut once its gauge is full.
	static void Race(pvpmgr pvp, bool shifting)
	{
		GameObject gear = pvp.dashBoard.GetComponent<dashboardCtrl>().gearBtn.transform.GetChild(0).gameObject;
		GameObject screw = pvp.screwUI.GetComponent<screwCtrl>().screwBtn.transform.GetChild(0).gameObject;
		// The loop runs at most 300 steps of half a second, 150 seconds of engine time. The gear
		// is pressed only while the dashboard shows in the RACE state; the nut button is pressed
		// whenever the screw UI shows.
		for (int i = 0; i < 300 && !pvp.pvpResultWin.activeSelf; i++)
		{
			Engine.Run(0.5f);
			if (shifting && pvp.dashBoard.activeSelf && GV.mPVPState == PVPRACESTATE.RACE)
				NGUIHost.Press(gear, true);
			if (pvp.screwUI.activeSelf)
				NGUIHost.Press(screw, true);
		}
		// The test fails here if no result window came within that time.
		Assert.True(pvp.pvpResultWin.activeSelf);
	}

	[Fact]
	public void WinningADragRaceAgainstAStoredRivalRaisesScoreAndRank()
	{
		// Tier 8000 at 70 points with 100 cubes: the fee label reads 10, and paying leaves 90.
		pvpmgr pvp = Racer(8000, 70);
		GV.bigCube = 100;
		StoredRival("d", "1", slowShifts, 0);
		mRaceWinCtrl win = DragTrack(pvp, "0");
		Assert.Equal("10", win.DNextBtn.transform.Find("Normal").Find("Label_Num").GetComponent<UILabel>().text);
		NGUIHost.Click(win.DNextBtn);
		Assert.Equal(90, GV.bigCube);
		Race(pvp, true);

		GameManager game = MonoSingleton<GameManager>.instance;
		pvpResultCtrl result = pvp.pvpResultWin.GetComponent<pvpResultCtrl>();
		// A win against the slow rival. 90 cubes plus 20 give 110, and 70 points plus 30 reach
		// 100, moving the tier from 8000 to 8001.
		Assert.Equal(1, game.pvpRank);
		Assert.Equal("Rival", result.lbfoeName.text);
		Assert.Equal("kr", result.foeFlag.spriteName);
		Assert.Equal(PVPmgr.instance.pvp.userNick, result.lbmeName.text);
		// The player's time reads minutes, then seconds with three decimals: 0 and 12.3456 would
		// give 00:12.346.
		Assert.Equal(string.Format("{0:00}:{1:00.000}", 0, game.pvpMCar), result.lbmeTime.text);
		Assert.Equal(110, GV.bigCube);
		Assert.Equal(100, PVPmgr.instance.pvp.pvpRaceScore);
		Assert.Equal(8001, PVPmgr.instance.pvp.pvpRaceId);

		pvp.OnResultOk();
		GameUI ui = game.gameUi;
		// Back in the lobby the panel shows 100 and rank II. A second later popup child 9 opens
		// and is confirmed, and the rank list puts the player first, above the rival's 20.
		Assert.True(Engine.RunUntil(() => !ui.loadingWin.activeSelf && pvp.mainWin.activeSelf, 10f));
		pvpInfo info = ui.mainBTN[29].GetComponent<pvpInfo>();
		Assert.Equal("100", info.lbScore.text);
		Assert.Equal("II", info.lbRank.text);
		Engine.Run(1f);
		Assert.True(pvp.popWin.transform.GetChild(9).gameObject.activeSelf);
		pvp.popWin.GetComponent<pvpPopCtrl>().OnOk();
		pvp.OnRank();
		Engine.Run(0.1f);
		Assert.Equal("1", pvp.subWin[4].GetComponent<rankWinCtrl>().mySlot.transform.Find("Label_Rank").GetComponent<UILabel>().text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WinningACityRaceThroughItsPitStopPaysTheBadgePot()
	{
		// Tier 8003 at 330 points. The city race meets the rival stored for mode c, race 4, with a
		// pit stop time of 60.
		pvpmgr pvp = Racer(8003, 330);
		StoredRival("c", "4", slowShifts, 60);
		mRaceCityWinCtrl win = CityTrack(pvp);
		Assert.Equal("20", win.CNextBtn.transform.Find("Normal").Find("Label_Num").GetComponent<UILabel>().text);
		NGUIHost.Click(win.CNextBtn);
		// The fee is 20 badges, taking 100 down to 80. The win pays 40, giving 120, and adds 30
		// points to reach 360.
		Assert.Equal(80, PVPmgr.instance.pvp.mBadgeCount);
		Race(pvp, true);

		Assert.Equal(1, MonoSingleton<GameManager>.instance.pvpRank);
		Assert.Equal(120, PVPmgr.instance.pvp.mBadgeCount);
		Assert.Equal(360, PVPmgr.instance.pvp.pvpRaceScore);
		pvp.OnResultOk();
		GameUI ui = MonoSingleton<GameManager>.instance.gameUi;
		Assert.True(Engine.RunUntil(() => !ui.loadingWin.activeSelf && pvp.mainWin.activeSelf, 10f));
		Assert.Equal("360", ui.mainBTN[29].GetComponent<pvpInfo>().lbScore.text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LosingADragRaceBelowTheTiersPointsDropsTheRank()
	{
		pvpmgr pvp = Racer(8001, 100);
		GV.bigCube = 100;
		// A rival shifting at times 0 to 5 meets a player who never shifts. The result is rank 2,
		// the 10-cube fee stays spent, and 100 points minus 10 fall to 90, which drops the tier
		// from 8001 to 8000.
		StoredRival("d", "2", new[] { 0, 1, 2, 3, 4, 5, 0 }, 0);
		NGUIHost.Click(DragTrack(pvp, "0").DNextBtn);
		Race(pvp, false);

		Assert.Equal(2, MonoSingleton<GameManager>.instance.pvpRank);
		Assert.Equal(90, GV.bigCube);
		Assert.Equal(90, PVPmgr.instance.pvp.pvpRaceScore);
		Assert.Equal(8000, PVPmgr.instance.pvp.pvpRaceId);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ARaceNeedsMoreCubesOrAsManyBadgesAsItsEntryFee()
	{
		pvpmgr pvp = Racer(8003, 330);
		// Tier 8003 uses drag slot 1, and 20 cubes leave its button disabled. Taking 81 of the 100
		// badges leaves 19, short of the city fee of 20. Neither click spends anything, and the
		// race type stays Normal.
		GV.bigCube = 20;
		mRaceWinCtrl drag = DragTrack(pvp, "1");
		Assert.False(drag.DNextBtn.GetComponent<UIButton>().isEnabled);
		NGUIHost.Click(drag.DNextBtn);
		MonoSingleton<GameManager>.instance.gameUi.minusBagdeCount(81);
		mRaceCityWinCtrl city = CityTrack(pvp);
		Assert.False(city.CNextBtn.GetComponent<UIButton>().isEnabled);
		NGUIHost.Click(city.CNextBtn);
		Engine.Run(2f);
		Assert.Equal(20, GV.bigCube);
		Assert.Equal(19, PVPmgr.instance.pvp.mBadgeCount);
		Assert.Equal(raceType.Normal, GV.mRaceType);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WithNoStoredRivalTheMatchOffersBackAndReturnsTheFee()
	{
		pvpmgr pvp = Racer(8000, 0);
		GV.bigCube = 100;
		// With no stored rival, the matching screen (child 7 of the loading window) shows Back and
		// Refresh within 15 seconds. The 10-cube fee has already been taken.
		NGUIHost.Click(DragTrack(pvp, "0").DNextBtn);
		GameUI ui = MonoSingleton<GameManager>.instance.gameUi;
		Transform match = ui.loadingWin.transform.GetChild(7);
		Assert.True(Engine.RunUntil(() => match.Find("BTN_Back").gameObject.activeSelf, 15f));
		Assert.True(match.Find("BTN_Refresh").gameObject.activeSelf);
		Assert.Equal(90, GV.bigCube);
		// Going back returns the fee, taking cubes from 90 to 100, and shows the PVP lobby again.
		pvp.OnLobbyBack();
		Assert.True(Engine.RunUntil(() => !ui.loadingWin.activeSelf, 10f));
		Assert.Equal(100, GV.bigCube);
		Assert.True(ui.pvpObj.activeSelf);
		Assert.Empty(Engine.errors);
	}
}

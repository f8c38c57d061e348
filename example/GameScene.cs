// The host's part of Unity's player: the scene's root objects with their components, filled as the scene
// would fill them (Engine.LoadScene), then switched on.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class GameScene
{
	public static string dataDir = Path.Combine(AppContext.BaseDirectory, "data");

	public static readonly Type[] tables = { typeof(TableManager), typeof(pvpTableManager) };

	public static readonly Type[] roots = { typeof(GameManager), typeof(AccountManager), typeof(TableManager), typeof(pvpTableManager), typeof(GameUI), typeof(RaceMgr), typeof(EventMgr) };

	public static void Load(params Type[] roots)
	{
		Engine.Reset();
		Engine.arrayLengths["itemSub.btns"] = 4;
		Engine.arrayLengths["itemSub.btnsItem"] = 7;
		Engine.arrayLengths["coinSub.btns"] = 10;
		Engine.arrayLengths["GameManager.aiProfile"] = 9;
		Engine.arrayLengths["GameUI.mainBTN"] = 30;
		Engine.arrayLengths["invenWinCtrl.buttons"] = 12;
		Engine.arrayLengths["cameraCtrl.cityCamera"] = 11;
		Engine.arrayLengths["EventTrackMgr.pitCrewGroup"] = 4;
		Engine.arrayLengths["crewTeamCtrl.mGrid"] = 8;
		Engine.arrayLengths["sponTeamCtrl.mGrid"] = 5;
		Engine.arrayLengths["treasurewin.slotPrefabs"] = 4;
		for (int id = 1000; id <= 1104; id++)
			AnimationClip.lengths[id + "(Clone)"] = 10f;
		Engine.arrayLengths["trackraceCtrl.mGrid"] = 21;
		Engine.arrayLengths["EventWinCtrl.mGrid"] = 24;
		Engine.arrayLengths["EventRaceCtrl.mPitCrew"] = 4;
		Engine.arrayLengths["EventRaceCtrl.aPitCrew"] = 4;
		AnimationClip.lengths["R1"] = 33f;
		AnimationClip.lengths["R2"] = 33f;
		// Each track prefab holds its 20 car rigs as its first children, before its ENV_Group,
		// Light_Group and AccelArrow.
		for (int id = 1000; id <= 1100; id += 5)
			Resources.Load<GameObject>("Prefabs/Track/" + id).transform.GetChild(19);
		List<GameObject> objects = new List<GameObject>();
		foreach (Type type in roots)
		{
			GameObject go = new GameObject(type.Name);
			go.SetActive(false);
			go.AddComponent(type);
			if (type == typeof(GameUI))
				go.AddComponent<GameUIOther>();
			objects.Add(go);
		}
		Engine.LoadScene(dataDir);
		foreach (GameObject go in objects)
		{
			GameUI ui = go.GetComponent<GameUI>();
			if (ui != null)
				ui.labLabel.SetActive(false);
			if (ui != null)
				ShopAndMissionWindows(ui._mainWinCtrl);
			if (ui != null)
				GarageWindows(ui._mainWinCtrl);
			if (ui != null)
				TrackButtons(ui);
			if (ui != null)
				OptionWindows(ui);
			if (ui != null)
				PvpLobby(ui);
			if (ui != null)
				RaceWindows(ui);
			GameManager manager = go.GetComponent<GameManager>();
			if (manager != null)
				AiProfiles(manager);
			EventMgr events = go.GetComponent<EventMgr>();
			if (events != null)
				EventRaces(events);
		}
		foreach (GameObject go in objects)
			go.SetActive(true);
	}

	// The shop's pages (coins, ads, items) and the achievement slots inside the mission window, both
	// windows hidden until their lobby button opens them.
	static void ShopAndMissionWindows(MainWinCtrl main)
	{
		main.shopWin.SetActive(false);
		main.missionWin.SetActive(false);
		foreach (Type page in new[] { typeof(coinSub), typeof(dollarSub), typeof(itemSub) })
			main.shopWin.transform.Find(page.Name).gameObject.GetComponent(page);
		GameObject slots = main.missionWin.GetComponent<achiveCtrl>().achieveSlot;
		slots.transform.SetParent(main.missionWin.transform, false);
		slots.GetComponent<AchieveItem>();
	}

	// The garage windows, hidden at start: the team window's panel (TeamCtrl takes its teamSlot from
	// slot when it wakes, and teamSlot finds its own parts, so both fields stay empty), the epic
	// window's two sets with their "Epic" slots, the treasure window (its scroll is built from the
	// prefab when first shown), and the trigger at the centre of each picker, which reports the slot
	// scrolled onto it. The car picker's grid holds its 24 slots, which the picker names after their cars.
	static void GarageWindows(MainWinCtrl main)
	{
		main.teamWin.SetActive(false);
		TeamCtrl team = main.teamWin.GetComponent<TeamCtrl>();
		team._team.crews = null;
		team.slot = team._team.gameObject;
		team._team = null;
		main.epicWin.SetActive(false);
		epicwin epic = main.epicWin.transform.Find("Epic_Window").GetComponent<epicwin>();
		for (int i = 1; i <= 8; i++)
			epic.set1.transform.Find("Epic_" + i.ToString("D2"));
		for (int i = 1; i <= 5; i++)
			epic.set2.transform.Find("Epic_" + i.ToString("D2"));
		main.epicWin.transform.Find("Treasure_Window").GetComponent<treasurewin>().matScroll = null;
		Slots(main.carChangeWin.GetComponent<CarChangeCtrl>().mGrid.transform, 24, "icon_1", "Label_Name", "Ability_Stat", "Info_Selected", "Info_Locked", "Main_BG", "Class");
		main.carChangeWin.transform.Find("Center").gameObject.AddComponent<carCollider>().mParent = main.carChangeWin;
		main.teamChangeWin.transform.Find("Crew_Center").gameObject.AddComponent<crewCollider>().mParent = main.teamChangeWin;
		main.teamChangeWin.transform.Find("Spon_Center").gameObject.AddComponent<sponCollider>().mParent = main.teamChangeWin;
	}

	// The track screen: the interface camera, the train info window, the tutorial, the gift button and
	// its popup and the pit's in and out banners (hidden until they come up), the tap pad under
	// mainBTN[6], the pit-stop button, and the boost items' "On" marks, unlit until an item is bought.
	static void TrackButtons(GameUI ui)
	{
		new GameObject("UICamera").AddComponent<Camera>();
		for (int i = 17; i <= 20; i++)
			ui.mainBTN[i].SetActive(false);
		ui.pitInLabel.SetActive(false);
		ui.pitOutLabel.SetActive(false);
		ui.mainBTN[6].GetComponent<touchCollider>();
		ui.rightBtn.transform.Find("Btns_PitStop").GetComponent<PitInCtrl>();
		for (int i = 25; i <= 27; i++)
			ui.mainBTN[i].transform.Find("On").gameObject.SetActive(false);
	}

	// The popup window with its 30 pop-ups and the chat window, hidden at start, and the trigger at the
	// centre of the tutorial's pages, which reports the page scrolled onto it.
	static void OptionWindows(GameUI ui)
	{
		ui.popWin.SetActive(false);
		for (int i = 0; i < 30; i++)
			ui.popWin.transform.GetChild(i).gameObject.SetActive(false);
		ui.chatWin.SetActive(false);
		ui.mainBTN[18].transform.Find("Center").gameObject.AddComponent<totoCollider>().mParent = ui.mainBTN[18];
	}

	// The AI players' pictures, which also stand in for a player without a picture of their own.
	static void AiProfiles(GameManager manager)
	{
		for (int i = 0; i < manager.aiProfile.Length; i++)
			manager.aiProfile[i] = new Texture2D(2, 2);
	}

	// The PVP lobby, hidden until the player enters it: its menu windows, popups, result window, pit
	// screw panel and the match screen's Refresh and Back buttons hidden until needed; the popups'
	// nickname panel (which answers SetLoad), the flag buttons (each with its check mark, wired by
	// the flag list itself), the track slots of the two race pickers (six drag tiers, five city
	// tiers), the gold cars' picker (ten cars), and the trigger at the centre of each picker, which
	// reports the slot scrolled onto it.
	static void PvpLobby(GameUI ui)
	{
		ui.pvpObj.SetActive(false);
		pvpmgr pvp = ui.pvpObj.GetComponent<pvpmgr>();
		foreach (GameObject win in pvp.subWin)
			win.SetActive(false);
		pvp.popWin.SetActive(false);
		pvp.popWin.GetComponent<pvpPopCtrl>();
		pvp.popWin.transform.GetChild(1).GetComponent<nickCtrl>();
		Transform flags = pvp.popWin.transform.GetChild(2).Find("Flag_ScrollView").GetChild(0).GetChild(0);
		foreach (string flag in new[] { "us", "kr", "jp" })
		{
			GameObject button = new GameObject("Flag_" + flag);
			button.transform.SetParent(flags, false);
			flags.Find("Check").SetParent(button.transform, false);
		}
		pvp.pvpResultWin.SetActive(false);
		pvp.screwUI.SetActive(false);
		Transform match = ui.loadingWin.transform.GetChild(7);
		match.Find("BTN_Refresh").gameObject.SetActive(false);
		match.Find("BTN_Back").gameObject.SetActive(false);
		TrackSlots(pvp.subWin[0].GetComponent<mRaceWinCtrl>().mScroll, 6);
		TrackSlots(pvp.subWin[6].GetComponent<mRaceCityWinCtrl>().mScroll, 5);
		pvp.subWin[0].transform.Find("Center").gameObject.AddComponent<pvpRaceWinCollider>().mDrag = pvp.subWin[0];
		pvpRaceWinCollider city = pvp.subWin[6].transform.Find("Center").gameObject.AddComponent<pvpRaceWinCollider>();
		city.mDrag = null;
		city.mCity = pvp.subWin[6];
		invenWinCtrl garage = pvp.subWin[2].GetComponent<invenWinCtrl>();
		garage.wins[3].transform.Find("Car_ScrollView").Find("Grid").GetChild(9);
		garage.transform.Find("Center").gameObject.AddComponent<pvpInvenCarCollider>().mParent = garage.gameObject;
		pvpCompCollider compose = garage.transform.Find("Compose_Center").gameObject.AddComponent<pvpCompCollider>();
		compose.mParent = garage.gameObject;
		compose.mParent2 = null;
		garage.transform.Find("Gold_Center").gameObject.AddComponent<pvpCompCollider>().mParent2 = garage.gameObject;
	}

	// The track and event window and the two race result panels, hidden until a race shows them.
	static void RaceWindows(GameUI ui)
	{
		ui.trackWin.SetActive(false);
		ui.RaceResultSucc.SetActive(false);
		ui.raceResult.SetActive(false);
	}

	// The four event race sets, each carrying its race, hidden until an event race starts.
	static void EventRaces(EventMgr events)
	{
		foreach (GameObject race in new[] { events.drag1, events.drag2, events.drag3, events.city })
		{
			race.GetComponent<EventRaceCtrl>();
			race.SetActive(false);
		}
	}

	// A race picker's track slots, with a pvpTrackSlot added by the picker when it first fills them.
	static void TrackSlots(GameObject scroll, int count)
	{
		Slots(scroll.transform.GetChild(0), count, "Info_Locked", "RankGage", "Reward", "Reward_icon", "Sprite_Cup", "Label_LV", "Label_Rank", "Sprite_1");
	}

	// A picker's slots: each holds its parts (taken from the grid, which makes them on demand) and a
	// collider, but not its slot script, which the picker adds.
	static void Slots(Transform grid, int count, params string[] parts)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject slot = new GameObject(i.ToString());
			slot.transform.SetParent(grid, false);
			slot.AddComponent<BoxCollider>();
			foreach (string part in parts)
				grid.Find(part).SetParent(slot.transform, false);
		}
	}

	// Runs frames until the loading window is gone; on a first start the player closes the tutorial,
	// whose close button calls GameUI.tutorialEnd.
	public static GameUI ToLobby()
	{
		GameUI ui = GameManager.instance.gameUi;
		Engine.RunUntil(() => GV.gEntireLoad && !ui.loadingWin.activeSelf, 30f);
		if (ui.mainBTN[18].activeSelf)
		{
			ui.mainBTN[18].SetActive(false);
			ui.tutorialEnd();
		}
		return ui;
	}
}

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
		for (int id = 1000; id <= 1104; id++)
			AnimationClip.lengths[id + "(Clone)"] = 10f;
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
		}
		foreach (GameObject go in objects)
			go.SetActive(true);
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

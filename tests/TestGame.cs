using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
	static readonly FieldInfo[] globals = typeof(GV).GetFields(BindingFlags.Public | BindingFlags.Static);
	static object[] start;

	public static void FreshSave()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
		UnbiasedTime.offset = TimeSpan.Zero;
		// The game's global values as a new process starts with them.
		if (start == null)
			start = Array.ConvertAll(globals, f => f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null));
		for (int i = 0; i < globals.Length; i++)
			globals[i].SetValue(null, start[i] is Array a ? a.Clone() : start[i]);
	}

	// A first start in a fresh save folder, up to the lobby.
	public static GameUI Lobby()
	{
		FreshSave();
		GameScene.Load(GameScene.roots);
		return GameScene.ToLobby();
	}

	// The player has reached the track and prestiges: the menu window's prestige button, then the pop-up's OK.
	public static void Prestige(GameUI ui, int track)
	{
		myAccount.instance.account.mInfo.currentTrack = GV.gCurrentTrackId = track;
		ui.OnMain();
		NGUIHost.Click(ui._mainWinCtrl.menuWin.transform.Find("Btn_Prestige").gameObject);
		ui.popWin.GetComponent<WindowCtrl>().OnPrestigeOk();
		Assert.True(Engine.RunUntil(() => !ui.loadingWin.activeSelf, 30f));
	}
}

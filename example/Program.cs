/*
 * Runs the game without a window: builds the scene, waits for the lobby, then runs frames until
 * three more training laps are counted or the time limit passes. It then logs the race results,
 * shows the billboard ad for ten seconds, and exits with 1 if the engine recorded any error.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// The first argument is the time limit in seconds, parsed with the invariant culture so
		// "90.5" reads the same under any locale; without it the limit is 120.
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 120f;
		GameScene.Load(GameScene.roots);
		GameUI ui = GameScene.ToLobby();
		int laps = myAccount.instance.account.mInfo.TrainingCount + 3;
		Engine.RunUntil(() => myAccount.instance.account.mInfo.TrainingCount >= laps, seconds);
		Debug.Log("track " + myAccount.instance.account.mInfo.currentTrack + ", car " + myAccount.instance.account.mInfo.currentCarId
			+ ", laps " + myAccount.instance.account.mInfo.TrainingCount + ", exp " + GV.bigExp + " (" + ui.lbExp.text + "), dollar " + GV.bigDollar);
		Billboard.Show(10f);
		Engine.Quit();
		Debug.Log("game time " + Time.realtimeSinceStartup + " s, errors: " + Engine.errors.Count);
		return Engine.errors.Count == 0 ? 0 : 1;
	}
}

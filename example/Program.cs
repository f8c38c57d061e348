using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
		GameScene.Load(GameScene.tables);
		TableManager.Initialize();
		pvpTableManager.Initialize();
		Engine.RunUntil(() => TableManager.initialized && pvpTableManager.initialized, seconds);
		Debug.Log("tables: " + TableManager.initialized + ", pvp tables: " + pvpTableManager.initialized);
		return Engine.errors.Count == 0 ? 0 : 1;
	}
}

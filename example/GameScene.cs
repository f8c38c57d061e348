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

	public static void Load(params Type[] roots)
	{
		Engine.Reset();
		Engine.arrayLengths["itemSub.btns"] = 4;
		Engine.arrayLengths["itemSub.btnsItem"] = 7;
		Engine.arrayLengths["coinSub.btns"] = 10;
		Engine.arrayLengths["GameManager.aiProfile"] = 9;
		List<GameObject> objects = new List<GameObject>();
		foreach (Type type in roots)
		{
			GameObject go = new GameObject(type.Name);
			go.SetActive(false);
			go.AddComponent(type);
			objects.Add(go);
		}
		Engine.LoadScene(dataDir);
		foreach (GameObject go in objects)
			go.SetActive(true);
	}
}

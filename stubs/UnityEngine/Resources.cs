// Stand-in for UnityEngine.Resources: every asset loads as a blank one
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>
		/// Never null here: an unknown path yields a new blank asset, while Unity returns null.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object asset;
			if (loaded.TryGetValue(key, out asset))
				return asset;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				GameObject go = Engine.Placeholder(name);
				go.asset = true;
				asset = go;
				if (systemTypeInstance == typeof(Transform))
					asset = go.transform;
				else if (systemTypeInstance != typeof(GameObject))
					asset = go.AddComponent(systemTypeInstance);
			}
			else
			{
				asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
				asset.name = name;
			}
			loaded[key] = asset;
			return asset;
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		/// <summary>
		/// Unloads nothing.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}
}

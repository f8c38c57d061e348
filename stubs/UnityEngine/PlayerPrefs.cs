// Stand-in for UnityEngine.PlayerPrefs, kept in a JSON file under Application.persistentDataPath
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs == null)
					Load();
				return prefs;
			}
		}

		internal static void Load()
		{
			prefs = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
				return;
			foreach (KeyValuePair<string, JToken> pair in JObject.Parse(File.ReadAllText(FilePath)))
			{
				if (pair.Value.Type == JTokenType.Integer)
					prefs[pair.Key] = (int)pair.Value;
				else if (pair.Value.Type == JTokenType.Float)
					prefs[pair.Key] = (float)pair.Value;
				else
					prefs[pair.Key] = (string)pair.Value;
			}
		}

		static void Set(string key, object value)
		{
			Prefs[key] = value;
			// Every change is written to the file at once, whereas Unity keeps changes pending
			// until Save or quit.
			Save();
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return Prefs.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object value;
			return Prefs.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return Prefs.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Prefs.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Prefs.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			Prefs.Clear();
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
		}
	}
}

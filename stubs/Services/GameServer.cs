// Stands in for the game's own server (PVP rank list, rival replays, race results, cloud save): keeps what it is sent in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class GameServer
{
	class Player
	{
		public string id;
		public string flag;
		public int score;
		public string owner;
	}

	class Replay
	{
		public string id;
		public string mode;
		public string race;
		public int score;
		public string data;
	}

	class Store
	{
		public List<Player> players = new List<Player>();
		public List<Replay> replays = new List<Replay>();
		public Dictionary<string, Dictionary<string, string>> cloud = new Dictionary<string, Dictionary<string, string>>();
	}

	static string path
	{
		get { return Path.Combine(Application.persistentDataPath, "server.json"); }
	}

	static Store load()
	{
		if (!File.Exists(path))
			return new Store();
		return JsonConvert.DeserializeObject<Store>(File.ReadAllText(path));
	}

	static void save(Store store)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(path, JsonConvert.SerializeObject(store));
	}

	public static void ResultRace(string id, string mode, string race, string title, string score, string replay)
	{
		Store store = load();

		Player player = store.players.Find(p => p.id == id);
		if (player == null)
		{
			player = new Player { id = id };
			store.players.Add(player);
		}
		player.owner = title;
		player.flag = (string)JObject.Parse(title)["userFlag"];
		player.score = int.Parse(score);

		store.replays.RemoveAll(r => r.id == id && r.mode == mode && r.race == race);
		store.replays.Add(new Replay { id = id, mode = mode, race = race, score = player.score, data = replay });

		save(store);
	}

	public static void SetFlag(string id, string flag)
	{
		Store store = load();

		Player player = store.players.Find(p => p.id == id);
		if (player == null)
			return;

		JObject owner = JObject.Parse(player.owner);
		owner["userFlag"] = flag;
		player.owner = owner.ToString(Formatting.None);
		player.flag = flag;

		save(store);
	}

	public static string RankList(string id, string flag)
	{
		List<Player> list = load().players.Where(p => flag == null || p.flag == flag).OrderByDescending(p => p.score).ToList();

		JObject display = new JObject();
		for (int i = 0; i < list.Count && i < 100; i++)
			display[(i + 1).ToString()] = new JObject { ["score"] = list[i].score, ["owner"] = JObject.Parse(list[i].owner) };

		JObject answer = new JObject();
		answer["rank_display"] = display;
		answer["rank_myself_position"] = list.FindIndex(p => p.id == id) + 1;
		return answer.ToString(Formatting.None);
	}

	public static string PrepareRace(string id, string mode, string race, string score)
	{
		int myScore = int.Parse(score);
		Replay rival = load().replays.Where(r => r.id != id && r.mode == mode && r.race == race).OrderBy(r => Math.Abs(r.score - myScore)).FirstOrDefault();

		JObject answer = new JObject();
		answer["rival_key"] = rival == null ? string.Empty : rival.id;
		answer["rival_replay_data"] = rival == null ? new JObject() : JObject.Parse(rival.data);
		return answer.ToString(Formatting.None);
	}

	public static void SaveCloud(string id, Dictionary<string, string> data)
	{
		Store store = load();
		store.cloud[id] = data;
		save(store);
	}

	public static Dictionary<string, string> LoadCloud(string id)
	{
		Dictionary<string, string> data;
		load().cloud.TryGetValue(id, out data);
		return data;
	}
}

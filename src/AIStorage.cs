/*
 * Holds the AI table, parsed from JSON text, and serves its rows by numeric ID through a static
 * instance. Awake registers the component as that instance. SetDataFile fills the dictionary once
 * from a JSON array. The static Get turns the requested number into its string key and reads the
 * dictionary, so it works only after both Awake and SetDataFile have run. OnApplicationQuit drops
 * the instance, after which Get throws NullReferenceException.
 */
using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;

public class AIStorage : MonoBehaviour
{
	private void Awake()
	{
		AIStorage.instance = this;
	}

	public static AIStorage.Item Get(int typeID)
	{
		AIStorage.Item result;
		// The key is the decimal string of typeID, so 7 looks up "7"; a missing key throws
		// KeyNotFoundException instead of returning null.
		if (!AIStorage.instance.dictionary.TryGetValue(typeID.ToString(), out result))
		{
			throw new KeyNotFoundException(typeID + " of " + AIStorage.instance.GetType() + " was not found.");
		}
		return result;
	}

	public void SetDataFile(string data)
	{
		// This guard makes loading happen once: a call made after rows exist is ignored, so this
		// method cannot reload or replace the table.
		if (this.dictionary.Count != 0)
		{
			return;
		}
		this.dictionary.Clear();
		// The input is a bare JSON array, and wrapping it as the Data member lets it deserialize
		// into ItemCollection.
		data = "{ \"Data\" : " + data + "}";
		AIStorage.ItemCollection itemCollection = JsonReader.Deserialize<AIStorage.ItemCollection>(data);
		foreach (AIStorage.Item item in itemCollection.Data)
		{
			// Dictionary.Add throws on a repeated ID, which stops the load partway and keeps the
			// rows added before it.
			this.dictionary.Add(item.ID, item);
		}
	}

	private void ParsingToArray()
	{
		this.array = new AIStorage.Item[this.dictionary.Count];
		int num = 0;
		foreach (KeyValuePair<string, AIStorage.Item> keyValuePair in this.dictionary)
		{
			AIStorage.Item item = default(AIStorage.Item);
			item = keyValuePair.Value;
			item.ID = keyValuePair.Key;
			this.array[num++] = item;
		}
	}

	private void OnDestroy()
	{
	}

	private void OnApplicationQuit()
	{
		AIStorage.instance = null;
	}

	private static AIStorage instance;

	[SerializeField]
	private AIStorage.Item[] array;

	public Dictionary<string, AIStorage.Item> dictionary = new Dictionary<string, AIStorage.Item>();

	[Serializable]
	public class Item
	{
		public string ID;
		public int LEVEL;
		public int Crew;
		public int Car;
		public int Chief_LV;
		public int Driver_LV;
		public int Jack_LV;
		public int Tire__LV1;
		public int Tire_LV2;
		public int Gas_LV;
		public int Engine_LV;
		public int R_Intake_LV;
		public int Body_LV;
		public int Roll_LV;
		public int B_Intake_LV;
		public int Roof_LV;
		public int Tire_LV;
		public int Spoiler_LV;
		public int Gear_LV;
		public int Boost_LV;
		public int DragTime;
		public int CityTime;
		public int R_Nut_Num_Old;
		public long R_Nut_Num;
		public int AI_Class;
	}

	public class ItemCollection
	{
		public List<AIStorage.Item> Data = new List<AIStorage.Item>();
	}
}

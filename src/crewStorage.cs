/*
 * Loads the crew table from a JSON array into a dictionary keyed by each row's ID and serves rows
 * by integer ID through a static instance that Awake sets. SetDataFile loads only while the
 * dictionary is empty. Get throws KeyNotFoundException for an ID with no row, and
 * NullReferenceException when no instance is registered, either before Awake or after
 * OnApplicationQuit.
 */
using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;

public class crewStorage : MonoBehaviour
{
	private void Awake()
	{
		crewStorage.instance = this;
	}

	public static crewStorage.Item Get(int typeID)
	{
		crewStorage.Item result;
		// The integer is matched against the row's ID text, so 12 finds only a row whose ID is
		// exactly "12".
		if (!crewStorage.instance.dictionary.TryGetValue(typeID.ToString(), out result))
		{
			throw new KeyNotFoundException(typeID + " of " + crewStorage.instance.GetType() + " was not found.");
		}
		return result;
	}

	public void SetDataFile(string data)
	{
		if (this.dictionary.Count != 0)
		{
			return;
		}
		this.dictionary.Clear();
		// Wrapping the bare array as the Data member lets it deserialize into ItemCollection.
		data = "{ \"Data\" : " + data + "}";
		crewStorage.ItemCollection itemCollection = JsonReader.Deserialize<crewStorage.ItemCollection>(data);
		foreach (crewStorage.Item item in itemCollection.Data)
		{
			// A repeated ID makes Dictionary.Add throw, so the load stops with only the earlier
			// rows stored.
			this.dictionary.Add(item.ID, item);
		}
	}

	private void ParsingToArray()
	{
		this.array = new crewStorage.Item[this.dictionary.Count];
		int num = 0;
		foreach (KeyValuePair<string, crewStorage.Item> keyValuePair in this.dictionary)
		{
			crewStorage.Item item = default(crewStorage.Item);
			// Because Item is a class, writing the key into ID also changes the object held in the
			// dictionary, not only the array entry.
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
		crewStorage.instance = null;
	}

	private static crewStorage instance;

	[SerializeField]
	private crewStorage.Item[] array;

	public Dictionary<string, crewStorage.Item> dictionary = new Dictionary<string, crewStorage.Item>();

	[Serializable]
	public class Item
	{
		public string ID;

		public int Value;

		public int Pit_Bonus;

		public int Up_Dollar_Percent;

		public int Chief_Up_Limint;

		public int Driver_Up_Limint;

		public int Jack_Up_Limint;

		public int Tire_Up_Limint;

		public int Gas_Up_Limint;

		public int Chief_Stat_Default;

		public int Driver_Stat_Default;

		public int Jack_Stat_Default;

		/// <summary>
		/// Tire is the one part with two default stats, paired with Tire_Stat_Plus_1 and
		/// Tire_Stat_Plus_2, where the other parts have one of each.
		/// </summary>
		public int Tire_Stat_Default_1;

		public int Tire_Stat_Default_2;

		public int Gas_Stat_Default;

		public int Chief_Stat_Plus;

		public int Driver_Stat_Plus;

		public int Jack_Stat_Plus;

		public int Tire_Stat_Plus_1;

		public int Tire_Stat_Plus_2;

		public int Gas_Stat_Plus;

		public int Up_MultiNum;

		public float Performance_1;

		public decimal Chief_Income_Dollar;

		public decimal Driver_Income_Dollar;

		public decimal Jack_Income_Dollar;

		public decimal Tire_Income_Dollar;

		public decimal Gas_Income_Dollar;

		public decimal Chief_Up_Dollar;

		public decimal Driver_Up_Dollar;

		public decimal Jack_Up_Dollar;

		public decimal Tire_Up_Dollar;

		public decimal Gas_Up_Dollar;

		public decimal Buy_Dollar;

		public long Performance_2;

		public decimal Buy_Dollar_X;

		public decimal Income_Dollar_Percent;

		public int Speech_ID;

		public float NutGageSpeed_1;
	}

	public class ItemCollection
	{
		public List<crewStorage.Item> Data = new List<crewStorage.Item>();
	}
}

/*
 * Keeps shop rows parsed from a JSON array in a dictionary keyed by ID. The static Get reads them,
 * which depends on Awake having stored the instance and on SetDataFile having run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;


public class shopStorage : MonoBehaviour
{
	private static shopStorage instance;
	
	[SerializeField]
	private Item[] array;

	public Dictionary<string, Item> dictionary = new Dictionary<string, Item>();

	[Serializable]
	public class Item
	{
		public string ID;
		public int Item_Period;
		public int Item_Stat;
		public int Up_Unit_Ratio;
		public int Recharge_no;
		public int Bonus;
        public int Item_Multi;
        public int Item_Add;
        public int Upgrade_MAX;
        public string Cash_d;
        public string Cash_won;
        public string Cash_r;
        public string Cash_w;
        public string Cash_y;
        public string Chah_e;
    }
	
	public class ItemCollection
    {
        public List<Item> Data = new List<Item>();
    }

	void Awake()
	{
		instance = this;
	}
	
	
	public static Item Get(int typeID)
	{
		Item item;
		
		if (!instance.dictionary.TryGetValue(typeID.ToString(), out item))
		{
			throw new KeyNotFoundException(typeID + " of " + instance.GetType() + " was not found.");
		}
		
		return item;
	}
	
	
	/// <summary>
	/// Only an empty table loads: once rows exist, further calls return at once. An empty JSON
	/// array leaves the table empty, so a later call can still load.
	/// </summary>
	public void SetDataFile(string data)
	{
		if (dictionary.Count != 0)
			return;
		
		dictionary.Clear();
		data = "{ \"Data\" : " + data + "}";
		
		ItemCollection items = JsonReader.Deserialize<ItemCollection>(data);
		foreach(Item it in items.Data)
		{
			dictionary.Add(it.ID ,it);
		}
	}
	
	/// <summary>
	/// Fills the Inspector-visible array with the same Item objects held in the dictionary, setting
	/// each one's ID to its key.
	/// </summary>
	void ParsingToArray()
	{
		array = new Item[dictionary.Count];
		int i = 0;
		foreach (KeyValuePair<string, Item> entry in dictionary)
		{
			Item item = new Item ();
			item = entry.Value;
			item.ID = entry.Key;
			array[i++] = item;
		}
	}
	
	void OnDestroy()
	{
	}
	
	void OnApplicationQuit()
	{
		instance = null;
	}
}

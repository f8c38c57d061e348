/*
 * Keeps the amount table, a JSON array of rows with code-named float columns, in a dictionary
 * keyed by each row's ID string. Awake publishes the component as the static instance, and
 * SetDataFile loads the rows only while the dictionary is empty. Get turns an integer ID into its
 * string key and throws KeyNotFoundException when no row matches.
 */
using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;

public class AmountStorage : MonoBehaviour
{
	private void Awake()
	{
		AmountStorage.instance = this;
	}

	public static AmountStorage.Item Get(int typeID)
	{
		AmountStorage.Item result;
		if (!AmountStorage.instance.dictionary.TryGetValue(typeID.ToString(), out result))
		{
			throw new KeyNotFoundException(typeID + " of " + AmountStorage.instance.GetType() + " was not found.");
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
		// Wrapping the bare array as the Data member lets it deserialize into ItemCollection; a
		// repeated ID makes Add throw partway through.
		data = "{ \"Data\" : " + data + "}";
		AmountStorage.ItemCollection itemCollection = JsonReader.Deserialize<AmountStorage.ItemCollection>(data);
		foreach (AmountStorage.Item item in itemCollection.Data)
		{
			this.dictionary.Add(item.ID, item);
		}
	}

	/// <summary>
	/// Rebuilds the serialized array from the dictionary and writes each key back into its row's
	/// ID. Because Item is a class, that write also changes the object held in the dictionary.
	/// </summary>
	private void ParsingToArray()
	{
		this.array = new AmountStorage.Item[this.dictionary.Count];
		int num = 0;
		foreach (KeyValuePair<string, AmountStorage.Item> keyValuePair in this.dictionary)
		{
			AmountStorage.Item item = default(AmountStorage.Item);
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
		// Once the reference is null, any later Get throws NullReferenceException.
		AmountStorage.instance = null;
	}

	private static AmountStorage instance;

	[SerializeField]
	private AmountStorage.Item[] array;

	public Dictionary<string, AmountStorage.Item> dictionary = new Dictionary<string, AmountStorage.Item>();

	[Serializable]
	public class Item
	{
		public string ID;
		public float D_4005;
		public float D_4006;
		public float M_4135;
		public float M_4136;
		public float M_4137;
		public float M_4138;
		public float M_4139;
		public float M_4140;
		public float M_4141;
		public float M_4142;
		public float M_4143;
		public float M_4144;
		public float M_4145;
		public float M_4146;
		public float M_4147;
		public float M_4148;
		public float M_4149;
		public float M_4150;
		public float M_4151;
		public float M_4152;
		public float M_4153;
		public float M_4154;
	}

	public class ItemCollection
	{
		public List<AmountStorage.Item> Data = new List<AmountStorage.Item>();
	}
}

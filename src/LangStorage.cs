/*
 * Stores two string tables, each read from a JSON object that maps an ID string straight to an
 * entry with a String field, and returns the text for a key through static getters. SetDataFile
 * and SetDataFileText each fill their own dictionary only while it is empty, but changeData
 * replaces the main table every time. Both getters throw KeyNotFoundException for an unknown key,
 * and both need Awake to have set the instance.
 */
using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;

public class LangStorage : MonoBehaviour
{
	private void Awake()
	{
		LangStorage.instance = this;
	}

	public static string GetTableString(string typeID)
	{
		LangStorage.Item item;
		if (!LangStorage.instance.dictionary.TryGetValue(typeID, out item))
		{
			throw new KeyNotFoundException(typeID + " of " + LangStorage.instance.GetType() + " was not found.");
		}
		return item.String;
	}

	public static string GetTableTextString(string typeID)
	{
		LangStorage.ItemText itemText;
		if (!LangStorage.instance.dictionaryText.TryGetValue(typeID, out itemText))
		{
			throw new KeyNotFoundException(typeID + " of " + LangStorage.instance.GetType() + " was not found.");
		}
		return itemText.String;
	}

	public void SetDataFile(string data)
	{
		if (this.dictionary.Count != 0)
		{
			return;
		}
		// The dictionary is replaced by the one deserialized, not filled entry by entry, and the
		// JSON property names become the keys.
		this.dictionary = JsonReader.Deserialize<Dictionary<string, LangStorage.Item>>(data);
	}

	public void changeData(string data)
	{
		// Clearing empties the old dictionary object itself, so any other holder of a reference to
		// it also sees it empty.
		this.dictionary.Clear();
		this.dictionary = JsonReader.Deserialize<Dictionary<string, LangStorage.Item>>(data);
	}

	private void ParsingToArray()
	{
		this.array = new LangStorage.Item[this.dictionary.Count];
		int num = 0;
		foreach (KeyValuePair<string, LangStorage.Item> keyValuePair in this.dictionary)
		{
			LangStorage.Item item = default(LangStorage.Item);
			item = keyValuePair.Value;
			// Copies each key into its entry's ID, which also changes the entry object held in the
			// dictionary.
			item.ID = keyValuePair.Key;
			this.array[num++] = item;
		}
	}

	public void SetDataFileText(string data)
	{
		if (this.dictionaryText.Count != 0)
		{
			return;
		}
		this.dictionaryText = JsonReader.Deserialize<Dictionary<string, LangStorage.ItemText>>(data);
	}

	private void OnDestroy()
	{
	}

	private void OnApplicationQuit()
	{
		LangStorage.instance = null;
	}

	private static LangStorage instance;

	[SerializeField]
	private LangStorage.Item[] array;

	public Dictionary<string, LangStorage.Item> dictionary = new Dictionary<string, LangStorage.Item>();

	public Dictionary<string, LangStorage.ItemText> dictionaryText = new Dictionary<string, LangStorage.ItemText>();

	[Serializable]
	public class Item
	{
		public string ID;

		public string String;
	}

	[Serializable]
	public class ItemText
	{
		public string ID;

		public string String;
	}
}

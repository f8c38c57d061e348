/*
 * Stores rows parsed from a JSON array, keyed by ID. Awake publishes the instance that the static
 * Get reads, and OnApplicationQuit clears it again. SetDataFile loads the rows only while the
 * dictionary is still empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;


public class sponStorage : MonoBehaviour
{
    static sponStorage instance;

    [SerializeField]
    Item[] array;

    public Dictionary<string, Item> dictionary = new Dictionary<string, Item>();

    [Serializable]
    public class Item
    {
        public string ID;
        public int Buy_Coin;
        public int Contract_Period_Coin;
        public float C_Stat_Add_Dollar;
        public float Performance_1;
    }

    public class ItemCollection
    {
        public List<Item> Data = new List<Item>();
    }

    void Awake()
    {
        instance = this;
    }


    /// <summary>
    /// Throws KeyNotFoundException when typeID has no row. If instance is unset, before Awake or
    /// after quit, it throws NullReferenceException instead.
    /// </summary>
    public static Item Get(int typeID)
    {
        Item item;

        if (!instance.dictionary.TryGetValue(typeID.ToString(), out item))
        {
            throw new KeyNotFoundException(typeID + " of " + instance.GetType() + " was not found.");
        }

        return item;
    }


    public void SetDataFile(string data)
    {
        if (dictionary.Count != 0)
            return;

        dictionary.Clear();
        // Wrapping the array as the Data member lets JsonReader map it onto ItemCollection.Data.
        data = "{ \"Data\" : " + data + "}";

        ItemCollection items = JsonReader.Deserialize<ItemCollection>(data);
        foreach (Item it in items.Data)
        {
            dictionary.Add(it.ID, it);
        }
    }

    /// <summary>
    /// Each array slot references the dictionary's own Item rather than a copy, with ID reset to
    /// its key.
    /// </summary>
    void ParsingToArray()
    {
        array = new Item[dictionary.Count];
        int i = 0;
        foreach (KeyValuePair<string, Item> entry in dictionary)
        {
            Item item = new Item();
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

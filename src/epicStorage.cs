/*
 * Holds two upgrade tables parsed from JSON text, one of Item rows and one of MatItem rows, each
 * keyed by its ID string. Awake publishes the instance that the static Get and MatGet read, so
 * lookups only work between Awake and OnApplicationQuit. Each table is filled once by its own
 * loader.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;


public class epicStorage : MonoBehaviour
{
    private static epicStorage instance;

    [SerializeField]
    private MatItem[] array;

    public Dictionary<string, Item> dictionary = new Dictionary<string, Item>();
    public Dictionary<string, MatItem> matdictionary = new Dictionary<string, MatItem>();

    [Serializable]
    public class Item
    {
        public string ID;
        public int Up_Stat;
        public int Up_Unit;
        public int Up_Price;
        public int Up_Price_Ratio;
        public int Up_Limit;
        public int Up_MultiNum;
        public int Stat_Default;
        public int Stat_Ref;
    }

    [Serializable]
    public class MatItem
    {
        public string ID;
        public int Stat_Default;
        public int Up_Stat;
        public int Up_Unit;
        public int Buy_Mat;
        public int Up_Ratio;
        public int Up_Max;
        public int Value;
        public int Img_Name;
        public int Inven_Coin;
        public int Up_MultiNum_Buy;
        public int Unlock_Prestige_Num;
        public int Text_Name;
        public int Text_Description;
        public int Stat_Ref;

    }

    public class ItemCollection
    {
        public List<Item> Data = new List<Item>();
    }

    public class ItemMatCollection
    {
        public List<MatItem> Data = new List<MatItem>();
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The number is turned into its decimal text, so 7 finds the row whose ID is "7" but not one
    /// stored as "07". A missing row throws KeyNotFoundException.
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
    /// <summary>
    /// This is the same lookup as Get, run against the material table that setMatDataFile fills on
    /// its own.
    /// </summary>
    public static MatItem MatGet(int typeID)
    {
        MatItem item;

        if (!instance.matdictionary.TryGetValue(typeID.ToString(), out item))
        {
            throw new KeyNotFoundException(typeID + " of " + instance.GetType() + " was not found.");
        }

        return item;
    }

    /// <summary>
    /// The table only loads while it is empty, so the first load that adds rows wins and later
    /// calls are ignored. The incoming JSON array becomes the Data member, e.g. [{...}] turns into
    /// { "Data" : [{...}]}, so it deserializes into ItemCollection. A repeated ID makes
    /// Dictionary.Add throw.
    /// </summary>
    public void SetDataFile(string data)
    {
        if (dictionary.Count != 0)
            return;

        dictionary.Clear();
        data = "{ \"Data\" : " + data + "}";

        ItemCollection items = JsonReader.Deserialize<ItemCollection>(data);
        foreach (Item it in items.Data)
        {
            dictionary.Add(it.ID, it);
        }
    }

    public void setMatDataFile(string data)
    {
        if (matdictionary.Count != 0)
            return;

        matdictionary.Clear();
        data = "{ \"Data\" : " + data + "}";

        ItemMatCollection items = JsonReader.Deserialize<ItemMatCollection>(data);
        foreach (MatItem it in items.Data)
        {
            matdictionary.Add(it.ID, it);
        }
    }
    /// <summary>
    /// The new MatItem is replaced at once by the dictionary's own object. The array therefore
    /// shares instances with matdictionary, and setting ID writes back into it. Order follows
    /// dictionary enumeration.
    /// </summary>
    void ParsingToArray()
    {
        array = new MatItem[matdictionary.Count];
        int i = 0;
        foreach (KeyValuePair<string, MatItem> entry in matdictionary)
        {
            MatItem item = new MatItem();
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

/*
 * Keeps the luck item table in a dictionary filled once from JSON. Each ID string maps to one Item
 * with a price, a base Percent and ten Percent_Vip fields. Awake stores the component in a static
 * field that Get reads, and OnApplicationQuit clears it. Get therefore works only between a
 * completed SetDataFile and application quit.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;


public class luckStatus : MonoBehaviour
{
    /*   paramlist */
    private static luckStatus instance;
    [SerializeField]
    Item[] array;
    public Dictionary<string, Item> dictionary = new Dictionary<string, Item>();

	#region Data Struct
	public class ItemCollection
	{
		public List<Item> Data = new List<Item>();
	}

	[System.Serializable]
	public class Item
	{
		public string ID;
		public string Name;
		public string Text;
		public int category;
		public string Lucky_Class;
		public int Lucky_model;
		public int Res;
		public int BuyPrice;
		public int Percent;
		public int Percent_Vip1;
		public int Percent_Vip2;
		public int Percent_Vip3;
		public int Percent_Vip4;
		public int Percent_Vip5;
		public int Percent_Vip6;
		public int Percent_Vip7;
		public int Percent_Vip8;
		public int Percent_Vip9;
		public int Percent_Vip10;
}

	#endregion

   //parameter end

   void Awake() {
       instance = this;
       
   }
    /// <summary>
    /// Get(5) reads the row keyed "5". With no such row it throws KeyNotFoundException rather than
    /// returning null.
    /// </summary>
    public static Item Get(int typeID) 
    {
        Item item;
        if (!instance.dictionary.TryGetValue(typeID.ToString(), out item)) {
            throw new System.Collections.Generic.KeyNotFoundException(typeID + " of " + instance.GetType() + " was not found.");
        }
        return item;
    }

    /// <summary>
    /// load params from outside
    /// </summary>
    /// <param name="data"></param>
    public void SetDataFile(string data)
    {
        if (dictionary.Count != 0)
            return;
        // JsonFx maps the wrapped object's "Data" array onto ItemCollection.Data, one Item per
        // array element.
        data = "{ \"Data\" : " + data + "}";
        var temp = JsonReader.Deserialize<ItemCollection>(data);
        foreach (var item in temp.Data)
        {
            dictionary.Add(item.ID, item);
        }
    }


    void ParsingToArray()
    {
        // Rebuilds the inspector array with one slot per loaded row.
        array = new Item[dictionary.Count];
        int idx = 0;
        foreach(var pair in dictionary)
        {
            Item item = new Item();
            item = pair.Value;
            item.ID = pair.Key;
            array[idx++] = item;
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

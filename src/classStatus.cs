/*
 * Loads the car class table into a dictionary of Item rows keyed by their ID string and serves
 * them through a static Get. Awake records the component in a static field, SetDataFile parses the
 * table text, and Get reads through that field. Lookups work only after both have run on a live
 * component.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;


public class classStatus : MonoBehaviour
{
    /*   paramlist */
    private static classStatus instance;
    [SerializeField] Item[] array;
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
		public int Model;
	    public float Class_add_Min;
        public float Class_minus_Min;
		public int Class_add_Max;
		public int Class_minus_Max;
        public float Con_Bronze_Percent;
		public float Con_Silver_Percent;
		public float Con_Gold_Percent;
		public float Con_Bronze_Price;
		public float Con_Silver_Price;
		public int Con_Gold_Price;
		public int Evocube_Percent_D;
		public int Evocube_Percent_Add;
		public int EvoPrice;
		public int EvoPrice_X;
		public int EvoPrice_V;
		public float Copose_D;
		public float Copose_C;
		public float Copose_B;
		public float Copose_A;
		public float Copose_S;
		public float Copose_SS;
		public float Add_Percent;
	}

	#endregion
	
   //parameter end
	
   void Awake()
   {
       instance = this;

   }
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
		// A second call is ignored once any row is loaded, so the table is parsed at most once. If
		// two rows share an ID, Dictionary.Add throws and keeps the rows added before it, so later
		// calls return here.
		if (dictionary.Count != 0)
            return;
        data = "{ \"Data\" : " + data + "}";
        var temp = JsonReader.Deserialize<ItemCollection>(data);
        foreach (var item in temp.Data)
        {
            dictionary.Add(item.ID, item);
        }
    }


    /// <summary>
    /// Copies every row into the serialized array in dictionary order and sets each row's ID to its
    /// key. The array holds the same Item objects as the dictionary.
    /// </summary>
    void ParsingToArray()
    {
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

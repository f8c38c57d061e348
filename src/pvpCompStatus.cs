/*
 * Loads rows keyed by ID string from a JSON array into a dictionary and exposes them through a
 * static Get. Each row has a CarClass string and a set of float and int columns. The component
 * must have woken, and SetDataFile must have filled the dictionary, before any Get call.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;


public class pvpCompStatus : MonoBehaviour
{
    /*   paramlist */
    private static pvpCompStatus instance;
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
        public string CarClass;
        public float Copose_D;
        public float Copose_C;
        public float Copose_B;
        public float Copose_A;
        public float Copose_S;
        public float Copose_SS;
        public float Add_Percent;
        public int Item3;
        public int Item_no;
    }

	#endregion
	
   //parameter end

   void Awake() {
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
        // The guard makes loading one-shot: once any rows exist, new text is ignored rather than
        // merged.
        if (dictionary.Count != 0)
            return;
        data = "{ \"Data\" : " + data + "}";
        var temp = JsonReader.Deserialize<ItemCollection>(data);
        foreach (var item in temp.Data)
        {
            // Each row's own ID becomes its key, so two rows with the same ID stop the load with
            // an ArgumentException from Dictionary.Add.
            dictionary.Add(item.ID, item);
        }
    }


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
        // Clearing the static field on quit makes any later Get call fail at the null instance.
        instance = null;
    }

}

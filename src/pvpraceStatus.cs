/*
 * Holds the PVP race table, one Item per ID string, loaded once from a JSON array and read through
 * the static Get. Awake publishes the component and SetDataFile fills the dictionary.
 * ParsingToArray can mirror the rows into the serialized array. The same keyed pattern appears in
 * the other status components here.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;


public class pvpraceStatus : MonoBehaviour
{
    /*   paramlist */
    private static pvpraceStatus instance;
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
        public int LEVEL;
        public int EntryFee_Drag;
        public int EntryFee_City;
        public int WinPoint_Drag;
        public int DefeatPoint_Drag;
        public int DefeatPoint_City;
        public int WinPoint_City;
        public int AI_Min;
        public int AI_Max;
        public int Rank;
        public int Rank_Num;
        public int Rank_File;
        public int Rank_Point;
        public int Unlock_Drag;
        public int Unlock_City;
        public int Rank_Ref_Single;
        public int Rank_Ref;
    }
    #endregion

   //parameter end

   void Awake() {
       instance = this;
       
   }
    /// <summary>
    /// The lookup key is the decimal string of typeID, so a row with ID "07" is not found by
    /// Get(7), which looks for "7".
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
        // The wrapper gives the top-level array the "Data" name that ItemCollection expects.
        data = "{ \"Data\" : " + data + "}";
        var temp = JsonReader.Deserialize<ItemCollection>(data);
        foreach (var item in temp.Data)
        {
            dictionary.Add(item.ID, item);
        }
    }


    void ParsingToArray()
    {
        array = new Item[dictionary.Count];
        int idx = 0;
        foreach(var pair in dictionary)
        {
            // Array entries end up as the dictionary's own objects, so edits through either one
            // affect both.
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

/*
 * Loads car stat records from a JSON array and serves them by ID through a static lookup.
 * SetDataFile wraps the raw array text in an object with a "Data" member so JsonFx can deserialize
 * it into ItemCollection, then refills the dictionary keyed by each record's ID. Get turns an
 * integer ID into its string form and looks it up on the instance registered in Awake. Awake must
 * have run and SetDataFile must have been called before Get is used, and OnApplicationQuit clears
 * that instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Pathfinding.Serialization.JsonFx;

public class carStatus : MonoBehaviour
{
    [Serializable]
    public class Item
	{
        public string		ID;
        public int			G_Power;
		public int			G_Weight;
		public int			G_Grip;
		public int			G_Gearbox;
		
		public  int			G_BoostPower;
		public int			G_BoostTime;
		public int			R_Speed_G1;
		public int			R_Speed_G2;
		public int			R_Speed_G3;
		public int			R_Speed_G4;
		public int			R_Speed_G5;
		public int			R_Speed_G6;
		public int			R_Speed_G7;
		public int			R_Speed_G8;
		public int			R_Speed_G9;
		public int			R_TireTime;
		public int			R_BoostPower;
		
		public int			R_SpeedAdd_G1;
		public int			R_SpeedAdd_G2;
		public int			R_SpeedAdd_G3;
		public int			R_SpeedAdd_G4;
		public int			R_SpeedAdd_G5;
		public int			R_SpeedAdd_G6;
		public int			R_SpeedAdd_G7;
		public int			R_SpeedAdd_G8;
		public int			R_SpeedAdd_G9;
		
		public float		UP_BodyToMaxSpeed;
		public float		UP_BodyToTireTime;
		public float		UP_EngineToMaxSpeed;
		public float		UP_EngineToAddSpeed;
		public float		UP_TireToTireTime;
		public float		UP_GearboxToShiftTime;
		public float		UP_IntakeToAddSpeed;
		public int			UP_IntakeToGearbox;
		public int			UP_BtimeToBtime;
		public int			UP_BpowerToBpower;
		
		public float		G_BodyToPower;
		public float		G_BodyToWeight;
		public float		G_BodyToGrip;
		public float		G_EngineToPower;
		public float		G_TireToGrip;
		public float		G_GearboxToGearbox;
		public float		G_IntakeToPower;
		public float		G_InTakeToGearbox;
		public float		G_BpowerToBpower;
		public float		G_BtimeToBtime;

		public int			GearLmt;
		public int			UpPrice_Body;
		public int			UpPrice_Engine;
		public int			UpPrice_Tire;
		public int			UpPrice_Intake;
		public int			UpPrice_Gearbox;
		public int			UpPrice_BoostPower;
		public int			UpPrice_BoostTime;
		public int			UpPrice_X;
		public int			UpPrice_V;
		
		public float		RPM_Max_R;
		public float		RPM_Add_R_0;
		public float		RPM_Add_R_1;
		public float		RPM_Add_R_2;
		public float		RPM_Add_R_3;
		public float		RPM_Add_R_4;
		public float		RPM_Add_R_5;
		public float		RPM_Add_R_6;
		public float		RPM_Add_R_7;
		public float		RPM_Add_R_8;
		public float		RPM_Add_R_9;
		public float		RPM_Perfect_R_0;
		public float		RPM_Perfect_R_1;
		public float		RPM_Perfect_R_2;
		public float		RPM_Perfect_R_3;
		public float		RPM_Perfect_R_4;
		public float		RPM_Perfect_R_5;
		public float		RPM_Perfect_R_6;
		public float		RPM_Perfect_R_7;
		public float		RPM_Perfect_R_8;
		public float		RPM_Perfect_R_9;
		public float		RPM_Perfect_R_10;
		public float		Perfect_Range;
		public float		EarlyLate_Range;

		public int			G_Power_Max;
		public int			G_Weight_Max;
		public int 			G_Grip_Max;
		public int 			G_Gearbox_Max;
		public int 			G_BoostPower_Max;

		public int			Gacha_Coin;
		public int			Gold_Container;
	}

	/// <summary>
	/// Target type for deserialization; its Data list receives the array once SetDataFile has
	/// wrapped it.
	/// </summary>
	public class ItemCollection
	{
		public List<Item> Data = new List<Item>();
	}
    /// <summary>
    /// Serialized by Unity; ParsingToArray rebuilds it from the dictionary.
    /// </summary>
    [SerializeField]
    Item[] array;

    /// <summary>
    /// Set in Awake and read by the static Get, so Get fails with a NullReferenceException before
    /// Awake or after OnApplicationQuit.
    /// </summary>
    static carStatus instance;
    /// <summary>
    /// Keyed by the ID string exactly as it appears in the data.
    /// </summary>
    public Dictionary<string, Item> dictionary = new Dictionary<string, Item>();
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Get(3) looks up the key "3", so an ID stored as "03" would not match and the
    /// KeyNotFoundException is thrown.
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
        // The argument must be a JSON array, for example "[{...},{...}]", which becomes { "Data" :
        // [{...},{...}]}.
        data = "{ \"Data\" : " + data + "}";

        ItemCollection collection = JsonReader.Deserialize<ItemCollection>(data);

        // Cleared first so a reload replaces the old records; Add throws ArgumentException on a
        // duplicate ID, leaving the dictionary filled only up to that record.
        dictionary.Clear();
        foreach (Item item in collection.Data)
        {
            dictionary.Add(item.ID, item);
        }
        foreach (KeyValuePair<string, Item> Pair in dictionary)
        {
            Item Item = Pair.Value;
        }
    }
    /// <summary>
    /// The array holds the same Item objects as the dictionary, in enumeration order, with each ID
    /// set again from its key.
    /// </summary>
    void ParsingToArray()
    {
        array = new Item[this.dictionary.Count];
        int counter = 0;
        foreach (KeyValuePair<string, Item> pair in dictionary)
        {
            Item item = new Item();
            item = pair.Value;
            item.ID = pair.Key;
            array[counter++] = item;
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

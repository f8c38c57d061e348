/*
 * Holds per-track rows parsed from a JSON array and keyed by ID, read through the static Get once
 * Awake has stored the instance. SetDataFile fills the dictionary only on its first load that adds
 * rows. It also derives BigInteger copies, LapExpBig and RewardD1Big, from two decimal fields of
 * each row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

using System.Numerics;

public class trackStorage : MonoBehaviour
{
    static trackStorage instance;

    [SerializeField]
    Item[] array;

    public Dictionary<string, Item> dictionary = new Dictionary<string, Item>();

    [Serializable]
    public class Item
    {
        public string ID;
        public int Track_ID;
        public int Rotation_Num;
        public int Accel_Poin_1;
        public int Accel_Poin_2;
        public int Accel_Poin_3;
        public int Accel_Poin_4;
        public int Brake_Poin_1;
        public int Brake_Poin_2;
        public int Brake_Poin_3;
        public int Brake_Poin_4;
        public int Start_Poin_1;
        public int Value;
        public string Type_img;
        public int Speed_Min;
        public int Speed_Max;
        public int Speed_Accel;
        public int Speed_Decel;
        public float Speed_Add;
        public float Value_Ref_Correct;
        public float Lap_Mile;
        public int Income_Cube;
        public int Income_Cube_Percent;
        public int Income_Cube_MultiNum;
        public int FinishCam_Point;


        // 【 2020.5.10 내구도 상승속도 】
        public int Durability_Add;

        public decimal strReward_D1;
        public decimal strLap_Exp;


        public decimal Audience_Dollar;


        public decimal Value_Ref;


        // ■ Start_Pitstop
        public float AI_Pitstop_Speed;
        public float MyCar_Pitstop_Speed;
        public float AI_Pitstop_Time;
        public int AI_Pitstop_Lap;

        // ■ AI_Class
        public int AI_Class;


        // 【 2020.8.25. 레이스 리워드 스텟 】
        public BigInteger RewardD1Big;
        public BigInteger LapExpBig;

        // 【 2020.9.12. 트랙 성능 마블 종합 수정 】
        public double Performance_All;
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
	/// The lookup key is typeID's text, so 12 matches only ID "12". A missing row throws
	/// KeyNotFoundException.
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
	/// Runs only while the dictionary is empty, and rows already present make it return.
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
			// The row is added before its BigInteger fields are set. A parse failure therefore
			// leaves the dictionary partly filled, and the Count guard then rejects every later
			// load.
			dictionary.Add(it.ID ,it);

            // 【 2020.8.25. 레이스 리워드 스텟 】
            it.LapExpBig    = System.Numerics.BigInteger.Parse(it.strLap_Exp.ToString());
            // Like the line before, this parses the decimal's text. A whole value such as 1500
            // gives 1500, while a fractional one such as 12.5 prints a decimal point, which
            // BigInteger.Parse rejects with FormatException.
            it.RewardD1Big  = System.Numerics.BigInteger.Parse(it.strReward_D1.ToString());
        }
    }
	
	/// <summary>
	/// Copies references, not rows: each array slot is the dictionary's Item with its ID reset to
	/// the key.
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

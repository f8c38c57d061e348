/*
 * Holds two car tables parsed from JSON arrays: per-car rows in dictionary and class bands in
 * mClassdictionary, each keyed by ID string and read through a static instance set in Awake.
 * SetDataFile and SetDataClassFile each load once and ignore later calls while their dictionary
 * has entries. setItemLimitLV rewrites a car row's upgrade limits in place. checkCubeClass maps a
 * BigInteger amount to a class code from 3100 to 3105, using class rows 3501 to 3505.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;

public class carStorage : MonoBehaviour
{
	private void Awake()
	{
		carStorage.instance = this;
	}

	public static carStorage.Item Get(int typeID)
	{
		carStorage.Item result;
		if (!carStorage.instance.dictionary.TryGetValue(typeID.ToString(), out result))
		{
			throw new KeyNotFoundException(typeID + " of " + carStorage.instance.GetType() + " was not found.");
		}
		return result;
	}

	public static carStorage.classItem ClassGet(int typeID)
	{
		carStorage.classItem result;
		// Class rows live in their own dictionary; checkCubeClass asks for IDs 3501 to 3505, so
		// those rows must be loaded before it is called.
		if (!carStorage.instance.mClassdictionary.TryGetValue(typeID.ToString(), out result))
		{
			throw new KeyNotFoundException(typeID + " of " + carStorage.instance.GetType() + " was not found.");
		}
		return result;
	}

	public static void setItemLimitLV(int m, int typeid)
	{
		// Get returns the object stored in the dictionary, and Item is a class, so these
		// assignments change the table row that every later Get sees.
		carStorage.Item item = carStorage.Get(typeid);
		// Each limit is rebuilt from its _1 base, so calls don't add up: with Engine_Up_Limit_1 at
		// 20, m = 5 gives 25, and a later call with m = 2 gives 22, not 27.
		item.Engine_Up_Limit = item.Engine_Up_Limit_1 + m;
		item.R_Intake_Up_Limit = item.R_Intake_Up_Limit_1 + m;
		item.B_Intake_Up_Limit = item.B_Intake_Up_Limit_1 + m;
		item.Body_Up_Limit = item.Body_Up_Limit_1 + m;
		item.Roll_Up_Limit = item.Roll_Up_Limit_1 + m;
		item.Roof_Up_Limit = item.Roof_Up_Limit_1 + m;
		item.Tire_Up_Limit = item.Tire_Up_Limit_1 + m;
		item.Spoiler_Up_Limit = item.Spoiler_Up_Limit_1 + m;
		item.Gear_Up_Limit = item.Gear_Up_Limit_1 + m;
		item.Boost_Up_Limit = item.Boost_Up_Limit_1 + m;
	}

	public void SetDataFile(string data)
	{
		if (this.dictionary.Count != 0)
		{
			return;
		}
		this.dictionary.Clear();
		data = "{ \"Data\" : " + data + "}";
		carStorage.ItemCollection itemCollection = JsonReader.Deserialize<carStorage.ItemCollection>(data);
		foreach (carStorage.Item item in itemCollection.Data)
		{
			this.dictionary.Add(item.ID, item);
		}
	}

	public static int checkCubeClass(BigInteger m)
	{
		// Zero returns 3100 at once, without reading the class table.
		if (m == 0)
		{
			Utility.LogWarning(3100 + " cube " + m);
			return 3100;
		}
		carStorage.classItem classItem;
		// The amount becomes a ulong through its decimal string, so a negative value or one above
		// ulong.MaxValue makes ulong.Parse throw OverflowException.
		ulong num = ulong.Parse(m.ToString());
		int num2 = 0;
		classItem = carStorage.ClassGet(3501);
		// Amounts below row 3501's Cube_Min return 3100. Cube_Min and Cube_Max are doubles, so num
		// is converted to double for every comparison.
		if (classItem.Cube_Min > num)
		{
			Utility.LogWarning(3100 + " cube " + m);
			return 3100;
		}
		// Rows 3501 to 3504 are tried in order, each with an exclusive lower and an inclusive
		// upper bound, and the first match i gives 3100 + i. If row 3502 spans 100 to 200, num 200
		// gives 3102, but num 100 does not match that row.
		for (int i = 1; i < 5; i++)
		{
			classItem = carStorage.ClassGet(i + 3500);
			if (classItem.Cube_Min < num && classItem.Cube_Max >= num)
			{
				num2 = 3100 + i;
				break;
			}
		}
		if (num2 == 0)
		{
			// Only Cube_Min of row 3505 is checked, so any amount above it returns 3105, however
			// large.
			classItem = carStorage.ClassGet(3505);
			if (classItem.Cube_Min < num)
			{
				Utility.LogWarning(3505 + " cube " + m);
				return 3105;
			}
		}
		// Any amount still unmatched, such as one equal to a row's Cube_Min or one lying in a gap
		// between rows, returns 3100.
		if (num2 == 0)
		{
			Utility.LogWarning(3100 + " cube " + m);
			return 3100;
		}
		// Every return path writes the resulting class and the amount to the warning log.
		Utility.LogWarning(num2 + " cube " + m);
		return num2;
	}

	public void SetDataClassFile(string data)
	{
		// The class table also loads once; a repeated ID in the array makes Add throw partway
		// through.
		if (this.mClassdictionary.Count != 0)
		{
			return;
		}
		this.mClassdictionary.Clear();
		data = "{ \"Data\" : " + data + "}";
		carStorage.ClassItemCollection classItemCollection = JsonReader.Deserialize<carStorage.ClassItemCollection>(data);
		foreach (carStorage.classItem classItem in classItemCollection.Data)
		{
			this.mClassdictionary.Add(classItem.ID, classItem);
		}
	}

	private void ParsingToArray()
	{
		this.array = new carStorage.Item[this.dictionary.Count];
		int num = 0;
		foreach (KeyValuePair<string, carStorage.Item> keyValuePair in this.dictionary)
		{
			carStorage.Item item = new carStorage.Item();
			item = keyValuePair.Value;
			// Writes each key back into its row's ID; since Item is a class, this changes the
			// dictionary's object too.
			item.ID = keyValuePair.Key;
			this.array[num++] = item;
		}
	}

	private void OnDestroy()
	{
	}

	private void OnApplicationQuit()
	{
		// After quit, Get, ClassGet and the methods built on them throw NullReferenceException.
		carStorage.instance = null;
	}

	private static carStorage instance;

	[SerializeField]
	private carStorage.Item[] array;

	public Dictionary<string, carStorage.Item> dictionary = new Dictionary<string, carStorage.Item>();

	public Dictionary<string, carStorage.classItem> mClassdictionary = new Dictionary<string, carStorage.classItem>();

	[Serializable]
	public class Item
	{
		public string ID;

		public decimal Buy_Dollar;

		public decimal Engine_Up_Dollar;

		public decimal R_Intake_Up_Dollar;

		public decimal B_Intake_Up_Dollar;

		public decimal Body_Up_Dollar;

		public decimal Roll_Up_Dollar;

		public decimal Roof_Up_Dollar;

		public decimal Tire_Up_Dollar;

		public decimal Spoiler_Up_Dollar;

		public decimal Gear_Up_Dollar;

		public decimal Boost_Up_Dollar;

		public BigInteger Engine_Up_DollarBig;

		public BigInteger R_Intake_Up_DollarBig;

		public BigInteger B_Intake_Up_DollarBig;

		public BigInteger Body_Up_DollarBig;

		public BigInteger Roll_Up_DollarBig;

		public BigInteger Roof_Up_DollarBig;

		public BigInteger Tire_Up_DollarBig;

		public BigInteger Spoiler_Up_DollarBig;

		public BigInteger Gear_Up_DollarBig;

		public BigInteger Boost_Up_DollarBig;

		public decimal R_Intake_Income_Dollar;

		public decimal B_Intake_Income_Dollar;

		public decimal Body_Income_Dollar;

		public decimal Roll_Income_Dollar;

		public decimal Roof_Income_Dollar;

		public decimal Tire_Income_Dollar;

		public decimal Spoiler_Income_Dollar;

		public decimal Gear_Income_Dollar;

		public decimal Boost_Income_Dollar;

		public decimal Engine_Income_Dollar;

		public int Buy_Coin_Evo;

		public int Up_Dollar_Percent;

		/// <summary>
		/// These are the current upgrade caps, which setItemLimitLV overwrites with the matching _1
		/// field plus its argument.
		/// </summary>
		public int Engine_Up_Limit;

		public int R_Intake_Up_Limit;

		public int B_Intake_Up_Limit;

		public int Body_Up_Limit;

		public int Roll_Up_Limit;

		public int Roof_Up_Limit;

		public int Tire_Up_Limit;

		public int Spoiler_Up_Limit;

		public int Gear_Up_Limit;

		public int Boost_Up_Limit;

		public int Engine_Stat_Default;

		public int R_Intake_Stat_Default;

		public int B_Intake_Stat_Default;

		public int Body_Stat_Default;

		public int Roll_Stat_Default;

		public int Roof_Stat_Default;

		public int Tire_Stat_Default;

		public int Spoiler_Stat_Default;

		public int Gear_Stat_Default;

		public int Boost_Stat_Default;

		public int Engine_Stat_Plus;

		public int R_Intake_Stat_Plus;

		public int B_Intake_Stat_Plus;

		public int Body_Stat_Plus;

		public int Roll_Stat_Plus;

		public int Roof_Stat_Plus;

		public int Tire_Stat_Plus;

		public int Spoiler_Stat_Plus;

		public int Gear_Stat_Plus;

		public int Boost_Stat_Plus;

		/// <summary>
		/// These are the base caps that setItemLimitLV adds to; it never changes them.
		/// </summary>
		public int Engine_Up_Limit_1;

		public int R_Intake_Up_Limit_1;

		public int B_Intake_Up_Limit_1;

		public int Body_Up_Limit_1;

		public int Roll_Up_Limit_1;

		public int Roof_Up_Limit_1;

		public int Tire_Up_Limit_1;

		public int Spoiler_Up_Limit_1;

		public int Gear_Up_Limit_1;

		public int Boost_Up_Limit_1;

		public int Class_D_Plus_Exp;

		public int Class_C_Plus_Exp;

		public int Class_B_Plus_Exp;

		public int Class_A_Plus_Exp;

		public int Class_S_Plus_Exp;

		public int Class_SS_Plus_Exp;

		public int Up_MultiNum;

		public float Class_D_Plus;

		public float Class_C_Plus;

		public float Class_B_Plus;

		public float Class_A_Plus;

		public float Class_S_Plus;

		public float Class_SS_Plus;

		public float Performance_1;

		public long Performance_2;

		public decimal Buy_Dollar_X;

		public decimal Income_Dollar_Percent;

		public int Engine_Stat_Perform;

		public int R_Intake_Stat_Perform;

		public int B_Intake_Stat_Perform;

		public int Body_Stat_Perform;

		public int Roll_Stat_Perform;

		public int Roof_Stat_Perform;

		public int Tire_Stat_Perform;

		public int Spoiler_Stat_Perform;

		public int Gear_Stat_Perform;

		public int Boost_Stat_Perform;
	}

	[Serializable]
	public class classItem
	{
		public string ID;

		/// <summary>
		/// checkCubeClass treats Cube_Min as an exclusive lower bound and Cube_Max as an inclusive
		/// upper bound, and it never reads Cube_Max of row 3505.
		/// </summary>
		public double Cube_Min;

		public double Cube_Max;

		public int MaxSpeed_Add;
	}

	public class ItemCollection
	{
		public List<carStorage.Item> Data = new List<carStorage.Item>();
	}

	public class ClassItemCollection
	{
		public List<carStorage.classItem> Data = new List<carStorage.classItem>();
	}
}

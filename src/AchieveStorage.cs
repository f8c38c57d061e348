/*
 * Loads achievement rows from a JSON array into a dictionary keyed by ID and serves them through a
 * static instance set in Awake. SetDataFile also seeds the eight entries of
 * myRes.instance.mRes.mAchieve.listSub when the first entry still has a target of -1. It copies
 * each entry's goal, reward type and reward amount from the row named by that entry's currentid.
 * For this, myRes.instance must exist before SetDataFile runs.
 */
using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;

public class AchieveStorage : MonoBehaviour
{
	private void Awake()
	{
		AchieveStorage.instance = this;
	}

	public static AchieveStorage.Item Get(int typeID)
	{
		AchieveStorage.Item result;
		if (!AchieveStorage.instance.dictionary.TryGetValue(typeID.ToString(), out result))
		{
			throw new KeyNotFoundException(typeID + " of " + AchieveStorage.instance.GetType() + " was not found.");
		}
		return result;
	}

	public void SetDataFile(string data)
	{
		if (this.dictionary.Count != 0)
		{
			return;
		}
		this.dictionary.Clear();
		data = "{ \"Data\" : " + data + "}";
		AchieveStorage.ItemCollection itemCollection = JsonReader.Deserialize<AchieveStorage.ItemCollection>(data);
		foreach (AchieveStorage.Item item in itemCollection.Data)
		{
			this.dictionary.Add(item.ID, item);
		}
		// Only entry 0 is checked: if its mTarget is -1.0, all eight entries are reset, otherwise
		// none are touched. listSub needs at least eight entries and every currentid must be a
		// loaded ID, or the indexer throws.
		if (myRes.instance.mRes.mAchieve.listSub[0].mTarget == -1.0)
		{
			for (int i = 0; i < 8; i++)
			{
				// Each entry is read, changed and then written back to index i. The write-back is
				// what keeps the changes if subAchieveInfo is a value type.
				subAchieveInfo value = myRes.instance.mRes.mAchieve.listSub[i];
				AchieveStorage.Item item2 = this.dictionary[value.currentid.ToString()];
				value.unlock = false;
				value.breward = false;
				value.mCount = 0.0;
				// Progress restarts at zero and the target comes from the row, so a row with
				// Mission_Goal 50 leaves mCount 0 and mTarget 50.
				value.mTarget = item2.Mission_Goal;
				value.rType = item2.Reward_Type;
				value.reward = item2.Reward_Num;
				value.bComplete = false;
				myRes.instance.mRes.mAchieve.listSub[i] = value;
			}
		}
	}

	private void ParsingToArray()
	{
		this.array = new AchieveStorage.Item[this.dictionary.Count];
		int num = 0;
		foreach (KeyValuePair<string, AchieveStorage.Item> keyValuePair in this.dictionary)
		{
			AchieveStorage.Item item = default(AchieveStorage.Item);
			item = keyValuePair.Value;
			item.ID = keyValuePair.Key;
			this.array[num++] = item;
		}
	}

	private void OnDestroy()
	{
	}

	private void OnApplicationQuit()
	{
		AchieveStorage.instance = null;
	}

	private static AchieveStorage instance;

	[SerializeField]
	private AchieveStorage.Item[] array;

	public Dictionary<string, AchieveStorage.Item> dictionary = new Dictionary<string, AchieveStorage.Item>();

	[Serializable]
	public class Item
	{
		public string ID;
		public int A_Number;
		public int Mission_Type;
		public int Mission_Num;
		public int Reward_Type;
		public double Reward_Num;
		public int Quest_Reward;
		public string ID_Google;
		public string ID_Apple;
		public double Mission_Goal;
	}

	public class ItemCollection
	{
		public List<AchieveStorage.Item> Data = new List<AchieveStorage.Item>();
	}
}

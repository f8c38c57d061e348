/*
 * Fills one grid cell of the track-race panel, which covers five consecutive track ids. setSlot,
 * called once per cell by trackraceCtrl, names the cell and its items by id, hooks each item's
 * click to the controller's setSelect, then fills rewards, status and map info from trackStorage.
 * Status marks each item locked, racing or clear against the account's currentTrack, and an active
 * AllClear overlay makes setSelect and unSelect ignore the cell.
 */
using UnityEngine;

public class trackraceItem : MonoBehaviour 
{
	public GameObject[] raceItem;
	public GameObject mapInfo;
	public GameObject allClear;

	void Awake()
	{
	}

	public void setSlot(int idx, GameObject obj)
	{
		// idx 3 gives ids 1015-1019; the cell takes 1015 as its name, which setTrackColor matches
		// against.
		int nValue = 1000 + (idx * 5);

		transform.name = nValue.ToString();

		int nItemValue = 0;

		for(int i = 0; i < 5; i++)
		{
			GameObject child = raceItem[i];
			nItemValue = nValue + i;

			child.name = nItemValue.ToString();

			// Each call appends another delegate, so a second setSlot on the same cell would fire
			// setSelect twice per click.
			EventDelegate ev = new EventDelegate(obj.GetComponent<trackraceCtrl>(), "setSelect");
			// The item's name is bound as the string argument setSelect receives.
			ev.parameters[0] = new EventDelegate.Parameter(raceItem[i].name);
			raceItem[i].GetComponent<UIEventTrigger>().onClick.Add(ev);
		}

		ChangeTrackReward(nValue);

		setTrackStatusItem(nValue);

		trackStorage.Item item = trackStorage.Get(nValue);
		string img = item.Type_img;
		Transform tr = mapInfo.transform.Find("Sprite_Type");
		tr.GetComponent<UISprite>().spriteName = item.Type_img;

		tr = mapInfo.transform.Find("Sprite_Cup");
		img = img.Replace("T", "L");
		// The cup sprite is Track_ID followed by "L"; the label uses localization id Track_ID +
		// 9000.
		tr.GetComponent<UISprite>().spriteName = item.Track_ID.ToString() + "L";

		MonoSingleton<GameManager>.instance.ChangeUILocalization(mapInfo.transform.Find("Label_TrackName"), item.Track_ID + 9000);

	}

	/// <summary>
	/// m is the cell index, not a track id; rewards are rebuilt only when b is true, as in the
	/// prestige reset.
	/// </summary>
	public void ResetTrackRaceItem(int m, bool b = false)
	{
		int idValue = 1000 + (m * 5);
		setTrackStatusItem(idValue);

		if(b) ChangeTrackReward(idValue);
	}

	public void ResetTrackRewardItem(int m)
	{
		int idValue = 1000 + (m * 5);
		ChangeTrackReward(idValue);
	}

	/// <summary>
	/// m is the group's first id: with currentTrack 1012 and m 1010, items 1010-1011 show clear,
	/// 1012 shows race and selection, 1013-1014 are locked, and ct ends at 2.
	/// </summary>
	public void setTrackStatusItem(int m)
	{
		int value = 0;
		int ct = 0;
		for(int i = 0; i < 5; i++) 
		{
			value = m + i;
			if(value == myAccount.instance.account.mInfo.currentTrack)
			{
				raceItem[i].transform.Find("Info_Locked").gameObject.SetActive(false);
				raceItem[i].transform.Find("Info_Clear").gameObject.SetActive(false);
				raceItem[i].transform.Find("Info_Race").gameObject.SetActive(true);
				raceItem[i].transform.Find("Select").gameObject.SetActive(true);

				// Once the whole track list is cleared, the current item shows clear too.
				if(myAccount.instance.account.bTrackClear)
				{
					raceItem[i].transform.Find("Info_Locked").gameObject.SetActive(false);
					raceItem[i].transform.Find("Info_Clear").gameObject.SetActive(true);
					raceItem[i].transform.Find("Info_Race").gameObject.SetActive(false);
					raceItem[i].transform.Find("Select").gameObject.SetActive(false);
				}
			} else if(value > myAccount.instance.account.mInfo.currentTrack) {
				raceItem[i].transform.Find("Info_Locked").gameObject.SetActive(true);
				raceItem[i].transform.Find("Info_Clear").gameObject.SetActive(false);
				raceItem[i].transform.Find("Info_Race").gameObject.SetActive(false);
				raceItem[i].transform.Find("Select").gameObject.SetActive(false);
			} else {
				raceItem[i].transform.Find("Info_Locked").gameObject.SetActive(false);
				raceItem[i].transform.Find("Info_Clear").gameObject.SetActive(true);
				raceItem[i].transform.Find("Info_Race").gameObject.SetActive(false);
				raceItem[i].transform.Find("Select").gameObject.SetActive(false);
				ct++;
			}
		}


		GameObject aObj = transform.Find("AllClear").gameObject;
		// AllClear shows when all five tracks are below currentTrack, and in every cell once
		// bTrackClear is set.
		if(ct == 5)
		{
			aObj.SetActive(true);
		} else {
			if(aObj.activeSelf)
			{
				aObj.SetActive(false);
			}
			if(myAccount.instance.account.bTrackClear)
			{ 
				aObj.SetActive(true);
			}
		}
	}

	/// <summary>
	/// m is the group's first id; each of the five items gets its reward, lap count and distance.
	/// </summary>
	public void ChangeTrackReward(int m)
	{
		trackStorage.Item item;
		System.Numerics.BigInteger value;
		System.Numerics.BigInteger rValue;
		System.Numerics.BigInteger rValue2;

		for(int i = 0; i < 5; i++)
		{
			item = trackStorage.Get(m + i);
			value = item.RewardD1Big;

			// rValue applies material ability 4115 and rValue2 epic set ability 4004 to the base
			// reward; the bonus label is hidden when both are zero.
			rValue = MonoSingleton<GameManager>.instance.gameUi.getPercentage(value, MonoSingleton<GameManager>.instance.getMaterialAbility(4115), true);
			rValue2 = MonoSingleton<GameManager>.instance.gameUi.getPercentage(value, MonoSingleton<GameManager>.instance.getEpicSet1Ability(4004, true), true);
			if(rValue == 0 && rValue2 == 0) {
				raceItem[i].transform.Find("Reward").Find("Label_reward_D_Add").gameObject.SetActive(false);
			} else {
				System.Numerics.BigInteger addValue = new System.Numerics.BigInteger(0);
				// The bonus is built as percentage 4115 of (base + rValue2), plus rValue2 again;
				// the base reward stays on Label_reward_D.
				addValue = value + MonoSingleton<GameManager>.instance.gameUi.getPercentage(value, MonoSingleton<GameManager>.instance.getEpicSet1Ability(4004, true), true);
				addValue = MonoSingleton<GameManager>.instance.gameUi.getPercentage(addValue, MonoSingleton<GameManager>.instance.getMaterialAbility(4115), true);
				addValue = rValue2 + addValue;

				raceItem[i].transform.Find("Reward").Find("Label_reward_D_Add").gameObject.SetActive(true);
				raceItem[i].transform.Find("Reward").Find("Label_reward_D_Add").GetComponent<UILabel>().text = string.Format("+{0}", Utility.ChangeMoney(addValue.ToString()));
			}

			raceItem[i].transform.Find("Reward").Find("Label_reward_D").GetComponent<UILabel>().text = Utility.ChangeMoney(value.ToString());
			raceItem[i].transform.Find("Lap").Find("Label_LapNum").GetComponent<UILabel>().text = item.Rotation_Num.ToString("N0");
			// Total distance is Lap_Mile times laps padded to two digits, so 2 and 4 give
			// "08Miles".
			raceItem[i].transform.Find("Lap").Find("Label_Mile").GetComponent<UILabel>().text = string.Format("{0:00}Miles", item.Lap_Mile * item.Rotation_Num);
		}
	}

	public void setStatusItems(int mTrack)
	{
	}

	/// <summary>
	/// Returns false without highlighting when the cell is all cleared; otherwise true, even if no
	/// item name matches idx.
	/// </summary>
	public bool setSelect(string idx)
	{
		if(transform.Find("AllClear").gameObject.activeSelf) return false;
		for(int i = 0; i < 5; i++)
		{
			if(raceItem[i].name.Equals(idx))
			{
				raceItem[i].transform.Find("Select").gameObject.SetActive(true);

				break;
			}
		}
		return true;
	}

	public void unSelect(string idx = null)
	{
		// Cleared cells are skipped, matching setSelect, so their items' selection marks stay as
		// setTrackStatusItem left them.
		if(transform.Find("AllClear").gameObject.activeSelf) return;

		for(int i = 0; i < 5; i++)
		{
			if(raceItem[i].name.Equals(idx))
			{
				raceItem[i].transform.Find("Select").gameObject.SetActive(false);
				break;
			}
		}
	}
}

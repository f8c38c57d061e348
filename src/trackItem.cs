/*
 * Fills one slot of the track list UI from the track table and from the account's current track.
 * setSlot maps slot index idx to track ID 1000 + idx and sets sprites, the object name and labels
 * from that row. It then calls setStatusItems to choose the open or locked look, and
 * ChangeTrackReward to show the reward. checkTrack refreshes only the status. The slot needs child
 * objects with the exact names passed to Find, or the calls throw NullReferenceException.
 */
using System.Numerics;
using UnityEngine;

public class trackItem : MonoBehaviour
{
	public void setSlot(int idx)
	{
		int num = 1000 + idx;
		trackStorage.Item item = trackStorage.Get(num);
		string text = item.Type_img;
		Transform transform = base.transform.Find("Sprite_Type");
		transform.GetComponent<UISprite>().spriteName = text;
		transform = base.transform.Find("Sprite_Cup");
		// The cup sprite name is the ID plus "L", so idx 3 gives "1003L", and the object itself is
		// renamed "1003".
		transform.GetComponent<UISprite>().spriteName = num.ToString() + "L";
		base.transform.name = num.ToString();
		// The localization key is the track ID plus 9000, so track 1003 uses 10003.
		MonoSingleton<GameManager>.instance.ChangeUILocalization(base.transform.Find("Label_TrackName"), num + 9000);
		// The distance is lap length times lap count, padded to two integer digits, so a product
		// of 5 shows "05Miles".
		base.transform.Find("Label_Stat2").GetComponent<UILabel>().text = string.Format("{0:00}Miles", item.Lap_Mile * item.Rotation_Num);
		base.transform.Find("Label_LapNum").GetComponent<UILabel>().text = item.Rotation_Num.ToString("N0");
		this.setStatusItems(num);
		this.ChangeTrackReward(idx);
	}

	public void ChangeTrackReward(int m)
	{
		int num = 1000 + m;
		trackStorage.Item item = trackStorage.Get(num);
		BigInteger b = item.RewardD1Big;
		BigInteger b2 = GV.bigCube;
		BigInteger b3 = 100;
		// Adds GV.bigCube percent of the base, multiplying before the truncating BigInteger
		// division: base 1000 with bigCube 25 gives 1000 + 25000 / 100 = 1250.
		BigInteger rhs = b + b * b2 / b3;
		UILabel component = base.transform.Find("Reward").Find("Label_Reward").GetComponent<UILabel>();
		component.text = Utility.ChangeMoney(rhs.ToString());
	}

	public void checkTrack(int m)
	{
		int mTrack = 1000 + m;
		this.setStatusItems(mTrack);
	}

	public void setStatusItems(int mTrack)
	{
		GameObject gameObject = base.transform.Find("Reward").gameObject;
		GameObject gameObject2 = base.transform.Find("Info_Opened").gameObject;
		GameObject gameObject3 = base.transform.Find("Info_Clear").gameObject;
		GameObject gameObject4 = base.transform.Find("Info_Locked").gameObject;
		// The current track and any track with a lower ID get the same opened look, with the
		// reward shown and the colored background. A higher ID shows only Info_Locked on grey.
		// Info_Clear is set inactive in all three branches.
		if (mTrack == myAccount.instance.account.mInfo.currentTrack)
		{
			gameObject.SetActive(true);
			gameObject2.SetActive(true);
			gameObject3.SetActive(false);
			gameObject4.SetActive(false);
			base.transform.Find("Main_BG").GetComponent<UISprite>().color = new Color32(137, 1, 47, byte.MaxValue);
		}
		else if (mTrack > myAccount.instance.account.mInfo.currentTrack)
		{
			gameObject.SetActive(false);
			gameObject2.SetActive(false);
			gameObject3.SetActive(false);
			gameObject4.SetActive(true);
			base.transform.Find("Main_BG").GetComponent<UISprite>().color = new Color(0.18431373f, 0.18431373f, 0.18431373f, 1f);
		}
		else
		{
			gameObject.SetActive(true);
			gameObject2.SetActive(true);
			gameObject3.SetActive(false);
			gameObject4.SetActive(false);
			base.transform.Find("Main_BG").GetComponent<UISprite>().color = new Color32(137, 1, 47, byte.MaxValue);
		}
	}
}

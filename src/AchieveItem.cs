/*
 * Drives eight achievement rows. Awake finds each row's claim button, gauge and reward area, wires
 * the button to OnClaim with the row index, and draws the row. OnClaim pays the current step's
 * reward by rType. It then either marks the row complete or moves currentid to the next
 * AchieveStorage row, checking rows 0–2 against account progress. Row state lives in
 * myRes.instance.mRes.mAchieve.listSub. It is read by index, edited, stored back and redrawn by
 * initSlotItem, and InitSlotStatus redraws the rows whose bChange is set.
 */
using UnityEngine;
using System.Numerics;
public class AchieveItem : MonoBehaviour {
	/// <summary>
	/// Awake reads indices 0 through 7, so at least eight roots are needed, each with BTN_Claim,
	/// Gage and RewardInfo children.
	/// </summary>
	public GameObject[] aItems;
	UIButton[] itemBtn;
	Transform[] gages;
	Transform[] rewardinfos;
	void Awake () {
		itemBtn = new UIButton[8];
		gages = new Transform[8];
		rewardinfos = new Transform[8];
		// Each delegate stores its own row index in parameters[0], so OnClaim gets the index as a
		// value rather than sharing the loop variable. The first draw here already reads
		// listSub[0..7].
		for (var i=0;i<8;i++) {
			itemBtn[i] = aItems[i].transform.Find("BTN_Claim").GetComponent<UIButton>();
			var onclaim = new EventDelegate (this, "OnClaim");
			onclaim.parameters[0] = new EventDelegate.Parameter(i);
			itemBtn[i].onClick.Add(onclaim);
			gages[i] = aItems[i].transform.Find("Gage");
			rewardinfos[i] = aItems[i].transform.Find("RewardInfo");
			initSlotItem(i, true);
		}
	}
	void OnClaim (int idx) {
        // Hidden at once; initSlotItem at the end turns it back on only if the next step is
        // already claimable.
        itemBtn[idx].transform.gameObject.SetActive(false);
        
		var info = myRes.instance.mRes.mAchieve.listSub[idx];
        
		if (info.rType == 1) {
            // Reward_Num goes through decimal and its string so BigInteger.Parse gets plain
            // digits; a fractional reward makes Parse throw, and a value beyond decimal's range
            // throws on the cast.
            decimal temp = (decimal)AchieveStorage.Get(info.currentid).Reward_Num;
			BigInteger bi = BigInteger.Parse (temp.ToString());
            MonoSingleton<GameManager>.instance.gameUi.plusBigExpCount(bi);
		} else if (info.rType == 2) {
            double temp = AchieveStorage.Get(info.currentid).Reward_Num;
            MonoSingleton<GameManager>.instance.gameUi.plusCoinNoCounting(temp);
        } else {
			decimal temp = (decimal)AchieveStorage.Get(info.currentid).Reward_Num;
			BigInteger bi = BigInteger.Parse (temp.ToString());
            MonoSingleton<GameManager>.instance.gameUi.plusBigDollarCount(bi);
		}
        
		// Last step id for this row: for idx 2, no starts at 7200, and if that row's Mission_Num
		// is 5 the last id is 7204, so claiming at 7204 or beyond completes the row.
		int no = 7000 + idx * 100;
		var csv = AchieveStorage.Get(no);
		no = no + csv.Mission_Num - 1;
		if (info.currentid >= no) {
			info.breward = true;
			info.bComplete = true;
		} else {
			info.currentid++;
			csv = AchieveStorage.Get(info.currentid);
			info.breward = false;
			info.mTarget = csv.Mission_Goal;
			info.reward = csv.Reward_Num;
			info.rType = csv.Reward_Type;
			info.bChange = false;

            // Only Android and iPhone report the new step; other platforms skip it.
            if (Application.platform == RuntimePlatform.Android) {
                MonoSingleton<AccountManager>.instance.plusAchieveUnLock(csv.ID_Google);
            }
            else if(Application.platform == RuntimePlatform.IPhonePlayer) {
                MonoSingleton<AccountManager>.instance.plusAchieveUnLock(csv.ID_Apple);
            }

			if (idx == 7) {
				info.mCount = 0;
			} else if (idx == 3 || idx == 4 || idx == 5) {
				info.mCount = 0;
			} else {
				info.mCount = 0;
			}
			// Rows 0–2 may already be met by account progress. Row 0 needs mTarget strictly below
			// currentTrack, while rows 1 and 2 compare with <= against the id of the final car or
			// crew list entry, so those lists must not be empty. A step that is already met
			// becomes claimable with a full gauge.
			if (idx == 0) {
				if (info.mTarget < myAccount.instance.account.mInfo.currentTrack) {
					info.breward = true;
					info.bChange = true;
					info.mCount = info.mTarget;

                    if (Application.platform == RuntimePlatform.Android) {
                        MonoSingleton<AccountManager>.instance.plusAchieveRevealing(csv.ID_Google);
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                        MonoSingleton<AccountManager>.instance.plusAchieveRevealing(csv.ID_Apple);
                    }
                }
			} else if (idx == 1) {
				int last = myAccount.instance.account.mInfo.mCarList.Count;
				if (info.mTarget <= myAccount.instance.account.mInfo.mCarList [last-1].carId) {
					info.breward = true;
					info.bChange = true;
					info.mCount = info.mTarget;

                    if (Application.platform == RuntimePlatform.Android) {
                        MonoSingleton<AccountManager>.instance.plusAchieveRevealing(csv.ID_Google);
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                        MonoSingleton<AccountManager>.instance.plusAchieveRevealing(csv.ID_Apple);
                    }
                }
            } else if (idx == 2) {
				int last = myAccount.instance.account.mInfo.mCrewList.Count;
				if (info.mTarget <= myAccount.instance.account.mInfo.mCrewList [last-1].crewID) {
					info.breward = true;
					info.bChange = true;
					info.mCount = info.mTarget;

                    if (Application.platform == RuntimePlatform.Android) {
                        MonoSingleton<AccountManager>.instance.plusAchieveRevealing(csv.ID_Google);
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                        MonoSingleton<AccountManager>.instance.plusAchieveRevealing(csv.ID_Apple);
                    }
                }
            }
		}

		// Storing info back keeps the edits if listSub holds a value type, where info would be a
		// copy.
		myRes.instance.mRes.mAchieve.listSub [idx] = info;
		initSlotItem (idx, true);
	}
	void initSlotItem (int idx,bool b = false) {
		var info = myRes.instance.mRes.mAchieve.listSub [idx];
		if (b)
			MonoSingleton<GameManager>.instance.ChangeUILocalization(aItems[idx].transform.Find("Label_2"), 10000+info.currentid );
		// Full row: the button, the reward info and the return skip everything below, and the
		// gauge is pinned at 100%.
		if (info.breward) {
			if (info.bComplete) {
				itemBtn [idx].transform.gameObject.SetActive (false);
				aItems [idx].transform.Find ("Label_Full").gameObject.SetActive (true);
				rewardinfos [idx].gameObject.SetActive (false);
				gages [idx].Find ("Up").GetComponent<UISprite> ().fillAmount = 1;
				gages [idx].Find ("Affact_2").GetComponent<UILabel> ().text = string.Format("{0}%", 100);
				return;
			} else
				itemBtn [idx].transform.gameObject.SetActive (true);
		} else
			itemBtn [idx].transform.gameObject.SetActive (false);
		 
		float temp = 0;
		// A zero count skips the division, so a zero target cannot yield NaN. For example, 3 of 4
		// gives 0.75 and "75%", and the int cast truncates, so 0.999 shows 99%.
		if (info.mCount == 0) {
		} else {
			temp = (float)((float)info.mCount/(float)info.mTarget);
			if (temp>1)
				temp = 1;
		}
		gages [idx].Find ("Up").GetComponent<UISprite> ().fillAmount = temp;
        
		gages [idx].Find ("Affact_2").GetComponent<UILabel> ().text = string.Format("{0}%", (int)(temp*100));
		// Icon choice mirrors the reward branches in OnClaim: 1, 2, and any other value.
		if (info.rType == 1) {
			rewardinfos [idx].Find ("Ref").GetComponent<UISprite> ().spriteName = "icon_Exp";
		} else if (info.rType == 2) {
			rewardinfos [idx].Find ("Ref").GetComponent<UISprite> ().spriteName = "icon_coin";
		} else {
			rewardinfos [idx].Find ("Ref").GetComponent<UISprite> ().spriteName = "icon_dollar";
		}
		double value = AchieveStorage.Get(info.currentid).Reward_Num;
		rewardinfos [idx].Find ("Label_Num").GetComponent<UILabel> ().text = Utility.FormatPriceValuedouble(value);
	}
	public void InitSlotStatus () {
		for (var i=0;i<8;i++) {
			var info = myRes.instance.mRes.mAchieve.listSub [i];
			if (info.bChange) {
				info.bChange = false;
				// Called without b, so the localized label is not refreshed here.
				initSlotItem (i);
			}
		}
	}
}

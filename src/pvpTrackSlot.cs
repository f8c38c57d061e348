/*
 * Fills one PvP rank slot's widgets (cup sprite, level, rank numeral, progress gauge, reward
 * points, lock overlay) from the pvpraceStatus table and the player's race id and score held by
 * PVPmgr. Each slot index covers three consecutive status ids starting at 8000 + index*3, and the
 * city methods add one to the index first. A slot whose range holds the player's race id shows
 * live progress; a range already passed shows its last id as full; a range not yet reached shows
 * its first id locked and empty. InitSlotStatus_Drag or InitSlotStatus_City must run before
 * InitSlotStatusDrag or InitSlotStatusCity, because only the underscore versions look up and cache
 * the child transforms.
 */
using UnityEngine;

public class pvpTrackSlot : MonoBehaviour {

	/// <summary>
	/// Child transforms cached by InitSlotStatus_Drag and InitSlotStatus_City; InitSlotStatusDrag
	/// and InitSlotStatusCity read these fields without looking them up, so they stay null until
	/// one of the caching methods has run.
	/// </summary>
	Transform rewardobj;
	/// <summary>
	/// Whether this child is active is the lock flag that CheckDragLockStatus and
	/// CheckCityLockStatus report.
	/// </summary>
	Transform LockObj;
	Transform gageObj;
	Transform iconObj;
	/// <summary>
	/// Status id the slot last displayed in drag mode; it stays 0 until a drag Init method runs and
	/// is what getDragEntryFee returns.
	/// </summary>
	int mDragId;
	/// <summary>
	/// Status id the slot last displayed in city mode; it stays 0 until a city Init method runs and
	/// is what getCityEntryFee returns.
	/// </summary>
	int mCityId;

	/// <summary>
	/// Turns a rank number into a Roman numeral for the rank label: 1 gives "I", 2 gives "II", 3
	/// gives "III", and any other value gives no text.
	/// </summary>
	string changeNumeric(int i)
	{
		string _text = string.Empty;
		if (i == 1) 
		{
			_text = "I";
		} 
		else if (i == 2) 
		{
			_text = "II";
		} 
		else if (i == 3) 
		{
			_text = "III";
		} 
		return _text;
	}

	/// <summary>
	/// Sets Sprite_1 active when b is true and inactive when b is false.
	/// </summary>
	void checkSpriteObj(bool b)
	{

		// Needs a child named Sprite_1; if none exists, Find returns null and reading gameObject
		// throws.
		GameObject _o = this.transform.Find ("Sprite_1").gameObject;

		_o.SetActive (b);
	}
	

	/// <summary>
	/// The slot index picks three status ids; for example idx 2 covers 8006, 8007 and 8008, and the
	/// table entry shown is chosen from the player's race id.
	/// </summary>
	public void InitSlotStatus_Drag(int idx)
	{
		int _iIdx = (8000 + (idx*3));
		int resultId = 0;
		// Checks whether the player's current race id is one of this slot's three ids; resultId
		// stays 0 when none match, and 0 works as "no match" because every id here is at least
		// 8000 for any index of 0 or more.
		for (int i = 0; i < 3; i++) 
		{
			if (_iIdx + i == PVPmgr.instance.pvp.pvpRaceId) 
			{
				resultId = _iIdx + i;
				break;
			}
		}
		// The lookups run before the branches so every branch, and the later InitSlotStatusDrag
		// call, can use the cached transforms.
		LockObj = this.transform.Find("Info_Locked");
		gageObj = this.transform.Find("RankGage");
		rewardobj = this.transform.Find("Reward");
		iconObj = this.transform.Find ("Reward_icon");
	

		if (resultId == 0) 
		{
			
			// A race id above the last id of the range means the player has passed this slot; for
			// example race id 8010 with idx 2 (last id 8008) lands here.
			if (PVPmgr.instance.pvp.pvpRaceId > _iIdx + 2) 
			{
				LockObj.gameObject.SetActive(false);
				iconObj.gameObject.SetActive(true);
				// A passed slot shows its highest id, so the cup, level and numeral are those of
				// the top rank in the range.
				pvpraceStatus.Item pvpprof = pvpraceStatus.Get(_iIdx + 2);
				
				this.transform.Find("Sprite_Cup").GetComponent<UISprite>().spriteName = pvpprof.Rank_File.ToString();
				this.transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LEVEL {0}", pvpprof.LEVEL);
				this.transform.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}", changeNumeric(pvpprof.Rank_Num));
				
				// A passed slot shows a full gauge, and its label repeats Rank_Point on both
				// sides, e.g. "2,000/2,000" with the separators set by the current culture.
				gageObj.Find("Sprite_Gage").GetComponent<UISprite>().fillAmount = 1.0f;
				gageObj.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}/{1}", pvpprof.Rank_Point.ToString("N0"), pvpprof.Rank_Point.ToString("N0"));
				
				
				// The reward label shows the drag win points with the defeat points in brackets
				// after a minus sign, e.g. "30(-10)".
				rewardobj.Find("Label_Reward_Point").GetComponent<UILabel>().text = string.Format("{0}(-{1})", pvpprof.WinPoint_Drag, pvpprof.DefeatPoint_Drag);
				
				mDragId = _iIdx + 2;
				
				checkSpriteObj(false);
				
			} 
			else 
			{
				// The player has not reached this range yet: the lock overlay appears, the reward
				// icon hides, and the entry with the lowest id is shown.
				LockObj.gameObject.SetActive(true);
				iconObj.gameObject.SetActive(false);
				pvpraceStatus.Item pvpprof = pvpraceStatus.Get(_iIdx);
				
				this.transform.Find("Sprite_Cup").GetComponent<UISprite>().spriteName = pvpprof.Rank_File.ToString();
				this.transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LEVEL {0}", pvpprof.LEVEL);
				this.transform.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}", changeNumeric(pvpprof.Rank_Num));
				
				gageObj.Find("Sprite_Gage").GetComponent<UISprite>().fillAmount = 0f;
				// A locked slot shows an empty gauge, and its label gives the points span of the
				// first rank, Rank_Point minus Rank_Ref_Single.
				gageObj.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("0/{0}",(pvpprof.Rank_Point - pvpprof.Rank_Ref_Single).ToString("N0"));
				rewardobj.Find("Label_Reward_Point").GetComponent<UILabel>().text = string.Format("{0}(-{1})", pvpprof.WinPoint_Drag, pvpprof.DefeatPoint_Drag);
				
				mDragId = _iIdx;
				
				checkSpriteObj(false);

			}


		} 
		else 
		{
			// Sprite_1 is shown only on the slot that holds the player's current race id; both
			// other branches hide it.
			checkSpriteObj(true);
			
			pvpraceStatus.Item pvpprof = pvpraceStatus.Get(resultId);
			
			this.transform.Find("Sprite_Cup").GetComponent<UISprite>().spriteName = pvpprof.Rank_File.ToString();
			this.transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LEVEL {0}", pvpprof.LEVEL);
			this.transform.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}", changeNumeric(pvpprof.Rank_Num));
			
			rewardobj.Find("Label_Reward_Point").GetComponent<UILabel>().text = string.Format("{0}(-{1})", pvpprof.WinPoint_Drag, pvpprof.DefeatPoint_Drag);
			
			LockObj.gameObject.SetActive(false);
			iconObj.gameObject.SetActive(true);
			
			mDragId = resultId;
			
			// Progress is measured from the rank's reference score: score 1500 with
			// Rank_Ref_Single 1000 gives 500 points earned in this rank.
			int ttemp = PVPmgr.instance.pvp.pvpRaceScore;
			ttemp -= pvpprof.Rank_Ref_Single;
			
			// Size of the rank's span; Rank_Point 2000 minus Rank_Ref_Single 1000 gives 1000.
			int comTemp = pvpprof.Rank_Point - pvpprof.Rank_Ref_Single;
			
			// Keeps the gauge at 0 when no points are earned yet or the span is empty, which also
			// avoids dividing by zero; the label below still prints the raw values, including
			// negatives.
			if (ttemp <= 0 || comTemp <= 0) 
			{
				
				
				gageObj.Find("Sprite_Gage").GetComponent<UISprite>().fillAmount = 0f;
			} 
			else 
			{
				// With the example values, 500 / 1000 gives a fill of 0.5.
				float ff = (float)ttemp / (float)comTemp;
				
				gageObj.Find("Sprite_Gage").GetComponent<UISprite>().fillAmount = ff;
			}
			
			
			// The label shows earned over span, "500/1,000" in the example, using the N0 format.
			gageObj.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}/{1}", ttemp.ToString("N0"), comTemp.ToString("N0"));
		}
	}

	/// <summary>
	/// Works like InitSlotStatus_Drag but uses the city reward columns and stores the id in
	/// mCityId.
	/// </summary>
	public void InitSlotStatus_City(int idx)
	{
		// The index is shifted up by one before the range is worked out, so city idx 0 covers ids
		// 8003 to 8005, not 8000 to 8002.
		idx++;
		int myScore = PVPmgr.instance.pvp.pvpRaceScore;
		int _iIdx = (8000 + (idx * 3));
		int resultId = 0;
		for (int i = 0; i < 3; i++) 
		{
			if (_iIdx + i == PVPmgr.instance.pvp.pvpRaceId) 
			{
				resultId = _iIdx + i;
				break;
			}
		}
		LockObj = this.transform.Find("Info_Locked");
		gageObj = this.transform.Find("RankGage");
		rewardobj = this.transform.Find("Reward");
		iconObj = this.transform.Find ("Reward_icon");
		
		if (resultId == 0) 
		{
			
			if (PVPmgr.instance.pvp.pvpRaceId > _iIdx + 2) 
			{
				// Records the top id of the passed range as this slot's city id.
				mCityId = _iIdx + 2;
				LockObj.gameObject.SetActive(false);
				iconObj.gameObject.SetActive(true);
				pvpraceStatus.Item pvpprof = pvpraceStatus.Get(_iIdx + 2);
				
				this.transform.Find("Sprite_Cup").GetComponent<UISprite>().spriteName = pvpprof.Rank_File.ToString();
				this.transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LEVEL {0}", pvpprof.LEVEL);
				this.transform.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}", changeNumeric(pvpprof.Rank_Num));
				
				gageObj.Find("Sprite_Gage").GetComponent<UISprite>().fillAmount = 1.0f;
				gageObj.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}/{1}", pvpprof.Rank_Point.ToString("N0"), pvpprof.Rank_Point.ToString("N0"));
				
				
				// Passed and current city slots show WinPoint_City and DefeatPoint_City in the
				// same "win(-defeat)" form as the drag version.
				rewardobj.Find("Label_Reward_Point").GetComponent<UILabel>().text = string.Format("{0}(-{1})", pvpprof.WinPoint_City, pvpprof.DefeatPoint_City);
				
				checkSpriteObj(false);
				
			} 
			else 
			{
				LockObj.gameObject.SetActive(true);
				iconObj.gameObject.SetActive(false);
				pvpraceStatus.Item pvpprof = pvpraceStatus.Get(_iIdx);
				
				this.transform.Find("Sprite_Cup").GetComponent<UISprite>().spriteName = pvpprof.Rank_File.ToString();
				this.transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LEVEL {0}", pvpprof.LEVEL);
				this.transform.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}", changeNumeric(pvpprof.Rank_Num));
				
				gageObj.Find("Sprite_Gage").GetComponent<UISprite>().fillAmount = 0f;
				gageObj.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("0/{0}",(pvpprof.Rank_Point - pvpprof.Rank_Ref_Single).ToString("N0"));
				rewardobj.Find("Label_Reward_Point").GetComponent<UILabel>().text = string.Format("{0}(-{1})", pvpprof.WinPoint_City, pvpprof.DefeatPoint_City);
				
				mCityId = _iIdx;
				
				checkSpriteObj(false);
				
			}
			
			
		} 
		else 
		{
			checkSpriteObj(true);
			
			pvpraceStatus.Item pvpprof = pvpraceStatus.Get(resultId);
			
			this.transform.Find("Sprite_Cup").GetComponent<UISprite>().spriteName = pvpprof.Rank_File.ToString();
			this.transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LEVEL {0}", pvpprof.LEVEL);
			this.transform.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}", changeNumeric(pvpprof.Rank_Num));
			
			rewardobj.Find("Label_Reward_Point").GetComponent<UILabel>().text = string.Format("{0}(-{1})", pvpprof.WinPoint_City, pvpprof.DefeatPoint_City);
			
			
			LockObj.gameObject.SetActive(false);
			iconObj.gameObject.SetActive(true);
			
			
			mCityId = resultId;
			
			int ttemp = PVPmgr.instance.pvp.pvpRaceScore;
			ttemp -= pvpprof.Rank_Ref_Single;
			
			int comTemp = pvpprof.Rank_Point - pvpprof.Rank_Ref_Single;
			
			if (ttemp <= 0 || comTemp <= 0) 
			{
				
				
				gageObj.Find("Sprite_Gage").GetComponent<UISprite>().fillAmount = 0f;
			} 
			else 
			{
				float ff = (float)ttemp / (float)comTemp;
				
				gageObj.Find("Sprite_Gage").GetComponent<UISprite>().fillAmount = ff;
			}
			
			
			gageObj.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}/{1}", ttemp.ToString("N0"), comTemp.ToString("N0"));
			
		}
	}


	/// <summary>
	/// Refreshes a slot by the same rules as InitSlotStatus_Drag, except that it uses the cached
	/// transforms; calling it before any caching Init method leaves LockObj null and throws.
	/// </summary>
	public void InitSlotStatusDrag(int idx)
	{
		int _iIdx = (8000 + (idx*3));
		int resultId = 0;
		for (int i = 0; i < 3; i++) 
		{
			if (_iIdx + i == PVPmgr.instance.pvp.pvpRaceId) 
			{
				resultId = _iIdx + i;
				break;
			}
		}
			
		if (resultId == 0) 
		{
			
			if (PVPmgr.instance.pvp.pvpRaceId > _iIdx + 2) 
			{
				LockObj.gameObject.SetActive(false);
				iconObj.gameObject.SetActive(true);
				pvpraceStatus.Item pvpprof = pvpraceStatus.Get(_iIdx + 2);
					
				this.transform.Find("Sprite_Cup").GetComponent<UISprite>().spriteName = pvpprof.Rank_File.ToString();
				this.transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LEVEL {0}", pvpprof.LEVEL);
				this.transform.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}", changeNumeric(pvpprof.Rank_Num));
					
				gageObj.Find("Sprite_Gage").GetComponent<UISprite>().fillAmount = 1.0f;
				gageObj.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}/{1}", pvpprof.Rank_Point.ToString("N0"), pvpprof.Rank_Point.ToString("N0"));
					
					
				rewardobj.Find("Label_Reward_Point").GetComponent<UILabel>().text = string.Format("{0}(-{1})", pvpprof.WinPoint_Drag, pvpprof.DefeatPoint_Drag);
				// Turns on the same Reward_icon child that iconObj already refers to, this time
				// found by a fresh lookup.
				this.transform.Find("Reward_icon").gameObject.SetActive(true);
				mDragId = _iIdx + 2;
					
				checkSpriteObj(false);
					
			} 
			else 
			{
				LockObj.gameObject.SetActive(true);
				iconObj.gameObject.SetActive(false);
				pvpraceStatus.Item pvpprof = pvpraceStatus.Get(_iIdx);
					
				this.transform.Find("Sprite_Cup").GetComponent<UISprite>().spriteName = pvpprof.Rank_File.ToString();
				this.transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LEVEL {0}", pvpprof.LEVEL);
				this.transform.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}", changeNumeric(pvpprof.Rank_Num));
					
				gageObj.Find("Sprite_Gage").GetComponent<UISprite>().fillAmount = 0f;
				gageObj.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("0/{0}",(pvpprof.Rank_Point - pvpprof.Rank_Ref_Single).ToString("N0"));
				rewardobj.Find("Label_Reward_Point").GetComponent<UILabel>().text = string.Format("{0}(-{1})", pvpprof.WinPoint_Drag, pvpprof.DefeatPoint_Drag);
					
				mDragId = _iIdx;
					
				checkSpriteObj(false);
					
			}
				
				
		} 
		else
		{
			// The entry is fetched before Sprite_1 is shown, unlike in the other Init methods;
			// neither step depends on the other.
			pvpraceStatus.Item pvpprof = pvpraceStatus.Get(resultId);

			checkSpriteObj(true);
			this.transform.Find("Sprite_Cup").GetComponent<UISprite>().spriteName = pvpprof.Rank_File.ToString();
			this.transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LEVEL {0}", pvpprof.LEVEL);
			this.transform.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}", changeNumeric(pvpprof.Rank_Num));
				
			rewardobj.Find("Label_Reward_Point").GetComponent<UILabel>().text = string.Format("{0}(-{1})", pvpprof.WinPoint_Drag, pvpprof.DefeatPoint_Drag);
				
			LockObj.gameObject.SetActive(false);
			iconObj.gameObject.SetActive(true);
				
			mDragId = resultId;
				
			int ttemp = PVPmgr.instance.pvp.pvpRaceScore;
			ttemp -= pvpprof.Rank_Ref_Single;

			int comTemp = pvpprof.Rank_Point - pvpprof.Rank_Ref_Single;
				
			if (ttemp <= 0 || comTemp <= 0) 
			{
				gageObj.Find("Sprite_Gage").GetComponent<UISprite>().fillAmount = 0f;
			} 
			else 
			{
				float ff = (float)ttemp / (float)comTemp;
				
				gageObj.Find("Sprite_Gage").GetComponent<UISprite>().fillAmount = ff;
			}
				
				
			gageObj.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}/{1}", ttemp.ToString("N0"), comTemp.ToString("N0"));
		}
	}

	/// <summary>
	/// Refreshes a city slot by the same rules as InitSlotStatus_City with the same index shift,
	/// and it depends on the transforms that InitSlotStatus_City cached.
	/// </summary>
	public void InitSlotStatusCity(int idx)
	{
		// This increment must match the one in InitSlotStatus_City so the same index points to the
		// same three ids in both methods.
		idx++;
		int myScore = PVPmgr.instance.pvp.pvpRaceScore;
		int _iIdx = (8000 + (idx * 3));
		int resultId = 0;
		for (int i = 0; i < 3; i++) 
		{
			if (_iIdx + i == PVPmgr.instance.pvp.pvpRaceId) 
			{
				resultId = _iIdx + i;
				break;
			}
		}
			
		if (resultId == 0) 
		{
				
			if (PVPmgr.instance.pvp.pvpRaceId > _iIdx + 2) 
			{
				LockObj.gameObject.SetActive(false);
				iconObj.gameObject.SetActive(true);
				pvpraceStatus.Item pvpprof = pvpraceStatus.Get(_iIdx + 2);
					
				this.transform.Find("Sprite_Cup").GetComponent<UISprite>().spriteName = pvpprof.Rank_File.ToString();
				this.transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LEVEL {0}", pvpprof.LEVEL);
				this.transform.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}", changeNumeric(pvpprof.Rank_Num));
					
				gageObj.Find("Sprite_Gage").GetComponent<UISprite>().fillAmount = 1.0f;
				gageObj.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}/{1}", pvpprof.Rank_Point.ToString("N0"), pvpprof.Rank_Point.ToString("N0"));
					
					
				rewardobj.Find("Label_Reward_Point").GetComponent<UILabel>().text = string.Format("{0}(-{1})", pvpprof.WinPoint_City, pvpprof.DefeatPoint_City);
					
				mCityId = _iIdx + 2;
					
				checkSpriteObj(false);
					
			} 
			else 
			{
				LockObj.gameObject.SetActive(true);
				iconObj.gameObject.SetActive(false);
				pvpraceStatus.Item pvpprof = pvpraceStatus.Get(_iIdx);
					
				this.transform.Find("Sprite_Cup").GetComponent<UISprite>().spriteName = pvpprof.Rank_File.ToString();
				this.transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LEVEL {0}", pvpprof.LEVEL);
				this.transform.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}", changeNumeric(pvpprof.Rank_Num));
					
				gageObj.Find("Sprite_Gage").GetComponent<UISprite>().fillAmount = 0f;
				gageObj.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("0/{0}",(pvpprof.Rank_Point - pvpprof.Rank_Ref_Single).ToString("N0"));
				rewardobj.Find("Label_Reward_Point").GetComponent<UILabel>().text = string.Format("{0}(-{1})", pvpprof.WinPoint_City, pvpprof.DefeatPoint_City);
					
				mCityId = _iIdx;
					
				checkSpriteObj(false);
					
			}
				
				
		} 
		else 
		{
			checkSpriteObj(true);
				
			pvpraceStatus.Item pvpprof = pvpraceStatus.Get(resultId);
				
			this.transform.Find("Sprite_Cup").GetComponent<UISprite>().spriteName = pvpprof.Rank_File.ToString();
			this.transform.Find("Label_LV").GetComponent<UILabel>().text = string.Format("LEVEL {0}", pvpprof.LEVEL);
			this.transform.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}", changeNumeric(pvpprof.Rank_Num));
				
			rewardobj.Find("Label_Reward_Point").GetComponent<UILabel>().text = string.Format("{0}(-{1})", pvpprof.WinPoint_City, pvpprof.DefeatPoint_City);
				
			LockObj.gameObject.SetActive(false);
			iconObj.gameObject.SetActive(true);
				
			mCityId = resultId;
				
			// The gauge here is worked out the same way as in the drag methods; only the reward
			// columns and the id field differ.
			int ttemp = PVPmgr.instance.pvp.pvpRaceScore;
			ttemp -= pvpprof.Rank_Ref_Single;
				
			int comTemp = pvpprof.Rank_Point - pvpprof.Rank_Ref_Single;
				
			if (ttemp <= 0 || comTemp <= 0) 
			{			
				
				gageObj.Find("Sprite_Gage").GetComponent<UISprite>().fillAmount = 0f;
			} 
			else 
			{
				float ff = (float)ttemp / (float)comTemp;
				
				gageObj.Find("Sprite_Gage").GetComponent<UISprite>().fillAmount = ff;
			}
				
				
			gageObj.Find("Label_Rank").GetComponent<UILabel>().text = string.Format("{0}/{1}", ttemp.ToString("N0"), comTemp.ToString("N0"));
				
		}
	}


	/// <summary>
	/// Reports true only when the lock overlay is active, meaning the last Init call put the slot
	/// in its not-yet-reached state.
	/// </summary>
	public bool CheckDragLockStatus()
	{
		// A slot that no caching Init has reached counts as unlocked rather than throwing.
		if (LockObj == null) {
			return false;		
		}
			
		if(LockObj.gameObject.activeSelf)
		{
			return true;
		}
		
		return false;	
	}

	/// <summary>
	/// Reads the same LockObj as CheckDragLockStatus, so the answer reflects whichever drag or city
	/// Init ran most recently on this slot.
	/// </summary>
	public bool CheckCityLockStatus()
	{
		if (LockObj == null) 
		{
			return false;		
		}
		
		if(LockObj.gameObject.activeSelf)
		{
			return true;
		}
		
		return false;	
	}
		

	/// <summary>
	/// Returns the status id stored by the last drag Init, or 0 if none has run.
	/// </summary>
	public int getDragEntryFee()
	{
		return mDragId;
	}

	/// <summary>
	/// Returns the status id stored by the last city Init, or 0 if none has run.
	/// </summary>
	public int getCityEntryFee()
	{
		return mCityId;
	}
}

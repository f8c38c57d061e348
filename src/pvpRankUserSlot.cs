/*
 * Fills one row of a PVP ranking from a rankUserInfo: rank, class, nickname, car icon and flag.
 * When the entry has a PVP race ID, it also shows the rank tier from pvpraceStatus and the score.
 * LocalRankSetUp and alllRankSetUp set the same fields in the same way.
 */
using UnityEngine;

public class pvpRankUserSlot : MonoBehaviour {
	
	/// <summary>
	/// Maps 1, 2 and 3 to "I", "II" and "III"; any other number yields an empty string.
	/// </summary>
	string changeNumeric(int i)
	{
		string ret_val = string.Empty;
		switch(i)
		{
			case 1: 
				ret_val = "I";
				break;
			case 2:
				ret_val = "II";
				break;
			case 3:
				ret_val = "III";
				break;
		}		
		return ret_val;	
	}

	/// <summary>
	/// Localizes Label_Rank_name using a key of id plus 18224.
	/// </summary>
	void changeUIRank(int id)
	{
		GameManager.instance.ChangeUILocalization(transform.Find("Label_Rank_name"), id+18224);
	}

	public void LocalRankSetUp(rankUserInfo mItem)
	{	
		transform.Find("Label_Rank").GetComponent<UILabel>().text = mItem.rank.ToString();
		transform.Find("Label_Class").GetComponent<UILabel>().text = mItem.strClass;
		
		transform.Find("Label_nickName").GetComponent<UILabel>().text = mItem.userNick;
		transform.Find("icon_Car").GetComponent<UISprite>().spriteName = mItem.carID.ToString();

		// A flag shorter than two characters is overwritten on the passed item with the local
		// player's flag from PVPmgr.
		if(mItem.userFlag.Length < 2)
			mItem.userFlag =  PVPmgr.instance.pvp.userFlag;

		transform.Find("icon_Flag").GetComponent<UISprite>().spriteName = mItem.userFlag;	

		// With race ID 0, the rank level, rank icon and Label_Rank_name keep whatever they showed
		// before.
		if(mItem.pvpRaceId == 0)
			return;

		//랭크 부분 
		pvpraceStatus.Item mRace = pvpraceStatus.Get(mItem.pvpRaceId);
		
		transform.Find("Label_RankLV").GetComponent<UILabel>().text = changeNumeric(mRace.Rank_Num);
		transform.Find("icon_Rank").GetComponent<UISprite>().spriteName = mRace.Rank_File.ToString();		

		// The score is written with group separators and no decimals, for example 12345 as
		// "12,345" in an English culture.
		transform.Find("Label_Rank_name").GetComponent<UILabel>().text = mItem.pvpRaceScore.ToString("N0");
	}


	public void alllRankSetUp(rankUserInfo mItem)
	{	
		transform.Find("Label_Rank").GetComponent<UILabel>().text = mItem.rank.ToString();
		transform.Find("Label_Class").GetComponent<UILabel>().text = mItem.strClass;
		
		transform.Find("Label_nickName").GetComponent<UILabel>().text = mItem.userNick;
		transform.Find("icon_Car").GetComponent<UISprite>().spriteName = mItem.carID.ToString();
		
		if(mItem.userFlag.Length < 2)
			mItem.userFlag =  PVPmgr.instance.pvp.userFlag;
		
		transform.Find("icon_Flag").GetComponent<UISprite>().spriteName = mItem.userFlag;	
		
		if(mItem.pvpRaceId == 0)
			return;
		
		//랭크 부분 
		pvpraceStatus.Item mRace = pvpraceStatus.Get(mItem.pvpRaceId);
		
		transform.Find("Label_RankLV").GetComponent<UILabel>().text = changeNumeric(mRace.Rank_Num);
		transform.Find("icon_Rank").GetComponent<UISprite>().spriteName = mRace.Rank_File.ToString();		
		
		transform.Find("Label_Rank_name").GetComponent<UILabel>().text = mItem.pvpRaceScore.ToString("N0");
		
	}

}

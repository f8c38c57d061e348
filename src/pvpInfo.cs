/*
 * Fills the PVP info panel from PVPmgr data. OnInit writes the score, rank numeral and rank
 * sprite, then initialises the account view. carInfoStatus shows or hides the main car panel at
 * child 5 and fills its gauge from the car's part levels.
 */
using UnityEngine;

public class pvpInfo : MonoBehaviour
{
	
	public UILabel lbRank;
	public UILabel lbScore;
	public UISprite spScore;
	public UITexture uiTexture;

	public GameObject accountObj;

	public void OnInit()
	{
		lbScore.text = PVPmgr.instance.pvp.pvpRaceScore.ToString ();

		string str = spScore.spriteName;

		if (!str.Equals (PVPmgr.instance.pvp.userFlag)) {
			spScore.spriteName = PVPmgr.instance.pvp.userFlag;
		}

		pvpraceStatus.Item tmpRace = pvpraceStatus.Get (PVPmgr.instance.pvp.pvpRaceId);
		int trophyLv = tmpRace.Rank_Num;

		// Rank numbers 1 to 3 become Roman numerals; any other value leaves the label as it was.
		if (trophyLv == 1) {
			lbRank.text = "I";
		}
		else if (trophyLv == 2) {
			lbRank.text = "II";
		}
		else if (trophyLv == 3) {
			lbRank.text = "III";
		}

		// This overwrites the flag sprite name set just above with the rank file.
		spScore.spriteName = tmpRace.Rank_File.ToString ();

		accountObj.GetComponent<accountCtrl> ().OnInit ();
	}

	public void carInfoActivate()
	{
		GameObject tmpPof = transform.GetChild (5).gameObject;

		if (tmpPof.activeSelf == false)
			tmpPof.SetActive (true);
	}

	public void carInfoStatus()
	{
		

		if (PVPmgr.instance.pvp.mListPVP.Count == 0) {
			GameObject tmpPof = transform.GetChild (5).gameObject;

			if (tmpPof.activeSelf == true)
				tmpPof.SetActive (false);

			return;
		}

		PVPCarInfo tmp = PVPmgr.instance.pvp.mListPVP [PVPmgr.instance.pvp.pvpMainCarIndex];



		GameObject obj = transform.GetChild (5).gameObject;

		if (obj.activeSelf == false)
			obj.SetActive (true);

		float rank = tmp.bodyLv + tmp.engineLv + tmp.bsTimeLv + tmp.bsPowerLv + tmp.gearBoxLv + tmp.intakeLv + tmp.tireLv;
		// The seven levels are divided by 155, so a sum of 31 gives a fill of 0.2 and a label of
		// 20%.
		rank /= 155;

		Transform tmpScale = obj.transform.Find ("Sprite_gage");
		tmpScale.GetComponent<UISprite> ().fillAmount = rank;

		tmpScale = obj.transform.Find ("Label_Class");
		tmpScale.GetComponent<UILabel> ().text = tmp.strClass;

		tmpScale = obj.transform.Find ("Label_RankPoint");
		rank = Mathf.Round (rank * 100);
		tmpScale.GetComponent<UILabel> ().text = string.Format ("{0}%", rank);
	}
}

/*
 * Forwards each entering collider's name to mRaceWinCtrl.changeDragValue on mDrag when mDrag is
 * set, otherwise to mRaceCityWinCtrl.changeCityValue on mCity.
 */
using UnityEngine;

public class pvpRaceWinCollider : MonoBehaviour {
	public GameObject mDrag;
	public GameObject mCity;

	void OnTriggerEnter (Collider col) 
	{
		if(mDrag != null)
		{
			mDrag.GetComponent<mRaceWinCtrl>().changeDragValue(col.name);
		}
		else
		{
			mCity.GetComponent<mRaceCityWinCtrl>().changeCityValue(col.name);
		}
	}
}

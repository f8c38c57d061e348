/*
 * Passes each entering collider's name to invenWinCtrl: as a compose value on mParent when
 * mParent2 is null, otherwise as a gold value on mParent2.
 */
using UnityEngine;

public class pvpCompCollider : MonoBehaviour {
	public GameObject mParent;
	public GameObject mParent2;

	void OnTriggerEnter (Collider col) {

		if(mParent2 == null) 		
			mParent.GetComponent<invenWinCtrl>().changeComposeValue(col.name);
		else
			mParent2.GetComponent<invenWinCtrl>().changeGoldValue(col.name);
	}
}

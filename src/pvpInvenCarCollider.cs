/*
 * Passes each entering collider's name to invenWinCtrl.changeCarInvenValue on mParent.
 */
using UnityEngine;

public class pvpInvenCarCollider : MonoBehaviour {
	public GameObject mParent;

	void OnTriggerEnter (Collider col) {

		
		mParent.GetComponent<invenWinCtrl>().changeCarInvenValue(col.name);

	}
}

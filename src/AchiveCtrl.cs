/*
 * Asks the assigned slot object to run InitSlotStatus.
 */
using UnityEngine;

public class achiveCtrl : MonoBehaviour {
	public GameObject achieveSlot;

	public void initWindow()
	{
		achieveSlot.SendMessage("InitSlotStatus");
	}
}

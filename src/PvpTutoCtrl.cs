/*
 * Loops two tutorial clips on this object's Animation, Tuto_Accel then Tuto_Gear, waiting each
 * clip's length in turn; OnAniStart starts the loop and OnAniStop ends it by coroutine name.
 */
using UnityEngine;
using System.Collections;

public class pvpTutoCtrl : MonoBehaviour
{
	public void OnAniStart()
	{
		StartCoroutine("OnAni");
	}

	IEnumerator OnAni()
	{
		//Tuto_Accel
		//Tuto_Gear
		Animation mAni = this.transform.GetComponent<Animation>();

		// Rewinds both clips to their start before the loop begins.
		mAni["Tuto_Accel"].time = 0;
		mAni["Tuto_Gear"].time = 0;

		float len = mAni["Tuto_Accel"].length;
		float len2 = mAni["Tuto_Gear"].length;

		while(true)
		{
			mAni.Play("Tuto_Accel");
			yield return new WaitForSeconds(len);
			mAni.Play("Tuto_Gear");
			yield return new WaitForSeconds(len2);
		}
	}

	public void OnAniStop()
	{
		StopCoroutine("OnAni");
	}
}

/*
 * Spins an arrow continuously while enabled, resetting it to zero on each enable.
 */
using UnityEngine;
using System.Collections;

public class rebirthProgress : MonoBehaviour
{

	public Transform		mTr;

	void	OnEnable()
	{
		mTr.localEulerAngles = Vector3.zero;
		StartCoroutine("arrowMove");
	}

	void	OnDisable()
	{
		StopCoroutine("arrowMove");
	}

	IEnumerator	arrowMove()
	{
		float		angles = 0f;
		WaitForSeconds wa = new WaitForSeconds(0.1f);

		while (true)
		{
			// At 9 degrees every 0.1 s, one full turn takes 4 seconds.
			angles += 9f;
		
			mTr.localEulerAngles = new Vector3( 0f, 0f, angles);
			yield return wa;
		}
	}
}

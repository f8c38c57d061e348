/*
 * Every 0.05 s, turns a dashboard needle toward an angle taken from the normal or event speed
 * value in GV. The angle is eased with SmoothDampAngle.
 */
using UnityEngine;
using System.Collections;

public class dashScript : MonoBehaviour
{
	public Transform	arrowSpeed;

	private float		_speed;
	private float		yVelocity;
	private float		smooth = 0.01f;

	public float		deltaspeed = 1f;
	public float		xy = 1f;
	public float		xz = 1f;
	public float		speedY = 100f;

	void		DashboardIndicator()
	{
		// deltaspeed keeps the value from before the clamp, while the clamp writes 10 back into
		// GV.
		deltaspeed = GV.totalAni;
		if (GV.totalAni > 10f)
		{
			GV.totalAni = 10f;
		}

		// With the defaults xy = xz = 1 and speedY = 100, a value of 10 gives a target of 90
		// degrees and 0 gives 100.
		_speed = -(GV.totalAni * (xy / xz));

		float	angles = Mathf.SmoothDampAngle(arrowSpeed.eulerAngles.z, (_speed + speedY), ref yVelocity, smooth, Mathf.Infinity, Time.deltaTime);

		Vector3	result = new Vector3 ( 0f, 0f, angles);
		arrowSpeed.localRotation = Quaternion.Euler(result);
	}

	void		DashboardEventIndicator()
	{
		deltaspeed = GV.totalEvtAni;
		if (GV.totalEvtAni > 10f)
		{
			GV.totalEvtAni = 10f;
		}

		_speed = -(GV.totalEvtAni * (xy / xz));

		float	angles = Mathf.SmoothDampAngle(arrowSpeed.eulerAngles.z, (_speed + speedY), ref yVelocity, smooth, Mathf.Infinity, Time.deltaTime);

		Vector3	result = new Vector3 ( 0f, 0f, angles);
		arrowSpeed.localRotation = Quaternion.Euler(result);
	}

	void	OnEnable()
	{
		StartCoroutine("DashBoard");
	}

	void	OnDisable()
	{
		StopCoroutine("DashBoard");
	}

	IEnumerator DashBoard()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.05f);

			if (GV.mRaceType == raceType.Normal)
			{
				DashboardIndicator();
			}
			else
			{
				DashboardEventIndicator();
			}
		}
	}

}

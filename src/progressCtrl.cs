/*
 * When disabled, resets the gauge of every direct child that has a gasProgress component.
 */
using UnityEngine;

public class progressCtrl : MonoBehaviour
{
	void	OnDisable()
	{
		for (int i = 0, max = transform.childCount; i < max; ++i)
		{
			gasProgress c = transform.GetChild(i).GetComponent<gasProgress>();
			if (c != null)
			{
				c.ResetProgress();
			}
		}
	}
}

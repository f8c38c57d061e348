/*
 * When disabled, deactivates every direct child object.
 */
using UnityEngine;

public class screenCTrl : MonoBehaviour
{
	void	OnDisable()
	{
		for (int i = 0, max = transform.childCount; i < max; ++i)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}
}

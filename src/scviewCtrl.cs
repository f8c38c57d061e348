/*
 * Shifts the scroll view's spring target sideways by 380 units times scIndex, animating at
 * strength 8.
 */
using UnityEngine;

public class scviewCtrl : MonoBehaviour 
{
	public GameObject scrollView;

	int scIndex = 1;

	public void moveItem()
	{
		Vector3 pos = scrollView.GetComponent<SpringPanel>().target;

		float x = pos.x + (380 * scIndex);

		SpringPanel.Begin(scrollView, new Vector3(x, pos.y, pos.z), 8f);
	}
}

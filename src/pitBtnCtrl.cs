/*
 * Plays the parent's pit-in animation while enabled and stops it when disabled.
 */
using UnityEngine;

public class pitBtnCtrl : MonoBehaviour
{
	void	OnEnable()
	{
		transform.parent.GetComponent<Animation>().Play("Btn_Pitin");
	}

	void	OnDisable()
	{
		transform.parent.GetComponent<Animation>().Stop();
	}
}

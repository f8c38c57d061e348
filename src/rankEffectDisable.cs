/*
 * After SetEnable is called, deactivates its own object one second later.
 */
using UnityEngine;

public class rankEffectDisable : MonoBehaviour
{
	public void	SetEnable()
	{
		Invoke("disappearLogic", 1f);
	}

	void	disappearLogic()
	{
		gameObject.SetActive(false);
	}
}

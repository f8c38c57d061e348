/*
 * A component whose enable and disable hooks return at once without acting.
 */
using UnityEngine;

public class boostAniCtrl : MonoBehaviour
{
	void	OnEnable()
	{
		return;
	}

	void	OnDisable()
	{
		return;
	}
}

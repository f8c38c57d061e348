// Stand-in for NGUI's UIButtonColor: the base of UIButton, with the button states.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}
}

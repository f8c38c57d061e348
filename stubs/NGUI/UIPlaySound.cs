// Stand-in for NGUI's UIPlaySound: holds when its sound would play.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		Custom,
		OnEnable,
		OnDisable,
	}

	public Trigger trigger = Trigger.OnClick;
}

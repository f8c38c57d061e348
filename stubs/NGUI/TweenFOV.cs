// Stand-in for NGUI's TweenFOV: tweens its camera's field of view.
using UnityEngine;

public class TweenFOV : UITweener
{
	public float from = 45f;
	public float to = 45f;

	protected override void OnUpdate (float factor)
	{
		GetComponent<Camera>().fieldOfView = Mathf.Lerp(from, to, factor);
	}
}

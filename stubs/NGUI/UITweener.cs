// Stand-in for NGUI's UITweener: runs a tween once over its duration, then tells the receiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor = 0f;

	void Update ()
	{
		mFactor += duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
		if (mFactor >= 1f)
		{
			OnUpdate(1f);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
		}
		else OnUpdate(mFactor);
	}

	protected abstract void OnUpdate (float factor);
}

// Stand-in for NGUI's UIButton: runs its onClick list when clicked while enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] bool mIsEnabled = true;
	State mState = State.Normal;

	public bool isEnabled
	{
		get { return mIsEnabled; }
		set
		{
			mIsEnabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public void SetState (State state, bool immediate)
	{
		mState = state;
	}

	void OnClick ()
	{
		if (isEnabled)
			EventDelegate.Execute(onClick);
	}
}

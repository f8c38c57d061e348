// Stand-in for NGUI's UIEventTrigger: runs its lists on press, release and click.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnPress (bool pressed)
	{
		if (pressed)
			EventDelegate.Execute(onPress);
		else
			EventDelegate.Execute(onRelease);
	}

	void OnClick ()
	{
		EventDelegate.Execute(onClick);
	}
}

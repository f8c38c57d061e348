/*
 * Once, in Start, makes each direct child whose name contains "Mat" call OnMat with that child's
 * position among all children.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class matSlot : MonoBehaviour
{
	public GameObject defaultInfo;

	public GameObject matInfo;

	private void Start()
	{
		int childCount = base.transform.childCount;
		int i = 0;
		while (i < childCount)
		{
			Transform child = base.transform.GetChild(i);
			if (child.name.Contains("Mat"))
			{
				EventDelegate eventDelegate = new EventDelegate(this, "OnMat");
				// The index counts every child, so with children Bg, Mat_A and Mat_B the buttons
				// pass 1 and 2.
				eventDelegate.parameters[0] = new EventDelegate.Parameter(i);
				child.GetComponent<UIButton>().onClick.Add(eventDelegate);
			}
			i++;
		}
	}

	private void OnEnable()
	{
	}

	public void OnMat(int idx)
	{
	}
}

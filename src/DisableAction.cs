/*
 * A Unity component whose Start, Update and constructor all do nothing.
 */
using UnityEngine;

public class DisableAction : MonoBehaviour
{
	void Start ()
	{
	}

	/// <summary>
	/// Unity builds components through AddComponent or scene loading, not through new.
	/// </summary>
	public DisableAction ()
	{
	}

	void Update ()
	{
	}
}

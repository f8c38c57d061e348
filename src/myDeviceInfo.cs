/*
 * Serializable type with no fields; calling its Init changes no state.
 */
using System;

[Serializable]
public class myDeviceInfo
{
	public void Init()
	{
	}
}

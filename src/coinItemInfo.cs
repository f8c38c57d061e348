/*
 * Serializable pair of item level and upgrade counters, both zero by default.
 */
using System;

[Serializable]
public class coinItemInfo
{
	public int itemLv;
	public int itemUp;
}

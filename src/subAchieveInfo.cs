/*
 * Serializable progress of one achievement: count against target, reward, and status flags.
 */
using System;

[Serializable]
public class subAchieveInfo
{
	public int currentid;
	public int rType;
	public double mCount;
	public double mTarget;
	public double reward;
	public bool unlock;
	public bool breward;
	public bool bComplete;
	public bool bChange;
}

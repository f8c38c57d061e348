/*
 * Starts each player with eight achievement slots whose current ids are 7000, 7100, up to 7700,
 * each with a target of -1.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AchieveInfo
{
	public List<subAchieveInfo> listSub = new List<subAchieveInfo>();

	public AchieveInfo()
	{
		for (int i = 0; i < 8; i++)
		{
			subAchieveInfo info = new subAchieveInfo();
			info.currentid = 7000 + i * 100;
			info.mTarget = -1.0;
			listSub.Add(info);
		}
	}
}

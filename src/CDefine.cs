/*
 * Gives four skill ability ids in the 4000 range names under mySkill.CDefine.
 */
namespace mySkill
{
	public class CDefine
	{
		public enum AbilityID
		{
			Epic_Dollar = 4004,
			Add_Dollar = 4105,
			Add_Dollar_All_Set = 4115,
			Reward_EXP = 4120
		}
	}
}

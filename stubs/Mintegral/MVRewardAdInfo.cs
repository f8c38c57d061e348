// Stand-in for the Mintegral (Mobvista) ad SDK's MVRewardAdInfo: the reward of a watched ad.
using System;

namespace AssemblyCSharpMVpass
{
	[Serializable]
	public class MVRewardAdInfo
	{
		public string rewardName;
	}
}

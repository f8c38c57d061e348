// Stand-in for the Mintegral (Mobvista) ad SDK's MVRewardAdsUnity: one shared instance.
namespace AssemblyCSharpMVpass
{
	public class MVRewardAdsUnity
	{
		static MVRewardAdsUnity instance;

		public static MVRewardAdsUnity sharedInstanceForAndroid (string unitId)
		{
			if (instance == null) instance = new MVRewardAdsUnity();
			return instance;
		}
	}
}

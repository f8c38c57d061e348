// Stand-in for the Mintegral (Mobvista) ad SDK's MVUnity: there is no ad network to start.
namespace AssemblyCSharpMVpass
{
	public class MVUnity
	{
		public static void InitMVSDKInUnity (string appId, string appKey, string hostUrl)
		{
		}
	}
}

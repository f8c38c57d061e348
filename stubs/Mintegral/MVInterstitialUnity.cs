// Stand-in for the Mintegral (Mobvista) ad SDK's MVInterstitialUnity: there is no ad network to set up.
namespace AssemblyCSharpMVpass
{
	public class MVInterstitialUnity
	{
		public void InitInterstitialInUnity (string unitId, MVAdCategory adCategory)
		{
		}
	}
}

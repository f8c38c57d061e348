// Stand-in for the Mintegral (Mobvista) ad SDK's MVAdCategory.
namespace AssemblyCSharpMVpass
{
	public enum MVAdCategory
	{
		MVAD_CATEGORY_ALL,
		MVAD_CATEGORY_GAME,
		MVAD_CATEGORY_APP,
	}
}

// Stand-in for Unity Standard Assets' TargetFieldOfView.
namespace UnityStandardAssets.Cameras
{
	public class TargetFieldOfView : AbstractTargetFollower
	{
	}
}

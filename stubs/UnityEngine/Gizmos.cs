// Stand-in for UnityEngine.Gizmos: nothing is drawn
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color;

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}
}

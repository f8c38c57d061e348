// Stand-in for UnityEngine.Collider, BoxCollider, WheelCollider and Rigidbody
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
	}

	public class WheelCollider : Collider
	{
	}

	public class Rigidbody : Component
	{
	}
}

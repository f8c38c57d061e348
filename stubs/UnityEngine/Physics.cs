// Stand-in for UnityEngine.Physics, Ray and RaycastHit: nothing is hit unless the host sets a collider to hit
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;

		public Collider collider { get { return m_Collider; } }
	}

	public static class Physics
	{
		static Collider hitCollider;

		static Physics()
		{
			Engine.onReset += () => hitCollider = null;
		}

		public static void SetRaycastHit(Collider collider)
		{
			hitCollider = collider;
		}

		/// <summary>
		/// The ray is ignored: any enabled, active collider set by the host is reported as hit.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			if (hitCollider == null || !hitCollider.enabled || !hitCollider.gameObject.activeInHierarchy)
				return false;
			hitInfo.m_Collider = hitCollider;
			return true;
		}
	}
}

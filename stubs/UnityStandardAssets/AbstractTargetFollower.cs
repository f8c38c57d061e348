// Stand-in for Unity Standard Assets' AbstractTargetFollower: holds the camera's target.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
	public abstract class AbstractTargetFollower : MonoBehaviour
	{
		protected Transform m_Target;

		public virtual void SetTarget (Transform newTransform)
		{
			m_Target = newTransform;
		}
	}
}

// Stand-in for Unity Standard Assets' LookatTarget: turns its object to face the target.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
	public class LookatTarget : AbstractTargetFollower
	{
		void LateUpdate ()
		{
			if (m_Target != null)
				transform.LookAt(m_Target);
		}
	}
}

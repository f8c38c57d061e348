// Stand-in for UnityEngine.Camera: a perspective projection from its transform, field of view and pixel size
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// Starts at 1280 by 720 and changes only through SetPixelSize, never with a screen.
		/// </summary>
		int m_pixelWidth = 1280;
		int m_pixelHeight = 720;

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public int cullingMask { get; set; } = -1;

		public int pixelWidth { get { return m_pixelWidth; } }
		public int pixelHeight { get { return m_pixelHeight; } }

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> cameras = new List<Camera>();
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera.enabled && camera.gameObject.activeInHierarchy)
						cameras.Add(camera);
				}
				return cameras.ToArray();
			}
		}

		public static Camera current
		{
			get
			{
				Camera[] cameras = allCameras;
				return cameras.Length > 0 ? cameras[0] : null;
			}
		}

		public void SetPixelSize(int width, int height)
		{
			m_pixelWidth = width;
			m_pixelHeight = height;
		}

		float tanHalfFov { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float aspect { get { return (float)m_pixelWidth / m_pixelHeight; } }

		/// <summary>
		/// Perspective only: there is no orthographic mode, and the viewport rect is ignored.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float x = p.x / (p.z * tanHalfFov * aspect);
			float y = p.y / (p.z * tanHalfFov);
			return new Vector3(0.5f + 0.5f * x, 0.5f + 0.5f * y, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * m_pixelWidth, v.y * m_pixelHeight, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float x = (position.x - 0.5f) * 2f * position.z * tanHalfFov * aspect;
			float y = (position.y - 0.5f) * 2f * position.z * tanHalfFov;
			return transform.position + transform.rotation * new Vector3(x, y, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x / m_pixelWidth, position.y / m_pixelHeight, nearClipPlane));
			return new Ray(origin, origin - transform.position);
		}
	}
}

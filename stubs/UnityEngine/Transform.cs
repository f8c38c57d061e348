// Stand-in for UnityEngine.Transform
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> children = new List<Transform>();
		Vector3 m_localPosition;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		internal Transform()
		{
		}

		public Transform parent
		{
			get
			{
				// Reading parent on a placeholder object that has none creates a placeholder
				// parent named after it. In Unity a root's parent is simply null.
				if (m_parent == null && gameObject.placeholder)
					SetParent(Engine.Placeholder(name + " parent").transform, false);
				return m_parent;
			}
			set { SetParent(value, true); }
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public int childCount { get { return children.Count; } }
		public Transform root { get { return m_parent == null ? this : m_parent.root; } }

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			if (m_parent != null)
				m_parent.children.Remove(this);
			m_parent = parent;
			if (parent != null)
				parent.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				if (parent != null)
				{
					Vector3 parentScale = parent.lossyScale;
					m_localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
				}
				else
					m_localScale = worldScale;
			}
			Engine.Refresh(gameObject);
		}

		public Transform Find(string n)
		{
			return FindPath(n.Split('/'), 0);
		}

		internal Transform FindPath(string[] path, int start)
		{
			Transform current = this;
			for (int i = start; i < path.Length; i++)
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == path[i])
					{
						next = child;
						break;
					}
				}
				// A name that is missing under a placeholder object is made as a new placeholder
				// child, so the search goes on where Unity's Find would give null.
				if (next == null && current.gameObject.placeholder)
					next = current.AddPlaceholderChild(path[i]);
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		internal Transform AddPlaceholderChild(string childName)
		{
			GameObject child = new GameObject(childName);
			child.placeholder = true;
			child.transform.SetParent(this, false);
			return child.transform;
		}

		public Transform GetChild(int index)
		{
			// On a placeholder object, an index past the end adds placeholder children named by
			// their index until that index exists. Unity throws for an index out of range.
			while (gameObject.placeholder && children.Count <= index)
				AddPlaceholderChild(children.Count.ToString());
			return children[index];
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			m_localRotation = m_localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, position);
			return m_parent == null ? p : m_parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = m_parent == null ? position : m_parent.InverseTransformPoint(position);
			p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
			return new Vector3(p.x / m_localScale.x, p.y / m_localScale.y, p.z / m_localScale.z);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}

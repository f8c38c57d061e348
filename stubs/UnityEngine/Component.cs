// Stand-in for UnityEngine.Component and UnityEngine.Behaviour
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool awoken;
		internal bool started;
		internal bool onEnabled;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }

		public override string name
		{
			get { return m_gameObject.name; }
			set { m_gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponents<T>()
		{
			return m_gameObject.GetComponents<T>();
		}

		public bool CompareTag(string tag)
		{
			return m_gameObject.CompareTag(tag);
		}

		public void SendMessage(string methodName)
		{
			m_gameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			m_gameObject.SendMessage(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				m_enabled = value;
				if (m_gameObject != null)
					Engine.RefreshComponent(this);
			}
		}

		public bool isActiveAndEnabled { get { return onEnabled; } }
	}
}

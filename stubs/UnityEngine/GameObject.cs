// Stand-in for UnityEngine.GameObject
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool placeholder;
		internal bool asset;
		internal bool m_active = true;
		Transform m_transform;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			components.Add(m_transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_active; } }

		public bool activeInHierarchy
		{
			get { return m_active && !asset && !destroyed && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_active == value)
				return;
			m_active = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component component = AddComponentInternal(componentType);
			Engine.RefreshComponent(component);
			return component;
		}

		Component AddPart(Type componentType)
		{
			Component component = AddComponentInternal(componentType);
			if (Engine.IsGameType(componentType))
				Engine.FillAll(component);
			Engine.RefreshComponent(component);
			return component;
		}

		internal Component AddComponentInternal(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.m_gameObject = this;
			components.Add(component);
			Engine.components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T)
					return (T)(object)component;
			}
			// A placeholder object hands back a new component of the asked type when it has none,
			// whereas Unity's GetComponent returns null and never adds one.
			if (placeholder && CanAdd(typeof(T)))
				return (T)(object)AddPart(typeof(T));
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
			{
				if (type.IsInstanceOfType(component))
					return component;
			}
			if (placeholder && CanAdd(type))
				return AddPart(type);
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component component in components)
			{
				if (component.GetType().Name == type)
					return component;
			}
			return null;
		}

		static bool CanAdd(Type type)
		{
			return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform);
		}

		public T GetComponentInChildren<T>()
		{
			if (activeInHierarchy)
			{
				foreach (Component component in components)
				{
					if (component is T)
						return (T)(object)component;
				}
				foreach (Transform child in m_transform.children)
				{
					T found = child.gameObject.GetComponentInChildren<T>();
					if (found != null)
						return found;
				}
			}
			// A placeholder falls back to GetComponent, which can add the component; Unity's
			// GetComponentInChildren never adds one.
			if (placeholder)
				return GetComponent<T>();
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component component in components)
			{
				if (component is T)
					found.Add((T)(object)component);
			}
			// Where a placeholder has none, Engine.arrayLength new components are made and
			// returned; Unity returns an empty array instead.
			if (found.Count == 0 && placeholder && CanAdd(typeof(T)))
			{
				for (int i = 0; i < Engine.arrayLength; i++)
					found.Add((T)(object)AddPart(typeof(T)));
			}
			return found.ToArray();
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (Component component in components.ToArray())
			{
				if (!(component is MonoBehaviour) || component.destroyed)
					continue;
				MethodInfo method = Engine.FindMethod(component.GetType(), methodName, value != null ? 1 : 0);
				if (method == null)
					continue;
				received = true;
				object result = Engine.Call(component, method, method.GetParameters().Length == 1 ? new object[] { value } : null);
				if (result is IEnumerator)
					((MonoBehaviour)component).StartCoroutine((IEnumerator)result);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.name != path[0] || !go.activeInHierarchy)
					continue;
				if (path.Length == 1)
					return go;
				Transform found = go.transform.FindPath(path, 1);
				if (found != null && found.gameObject.activeInHierarchy)
					return found.gameObject;
			}
			return null;
		}
	}
}

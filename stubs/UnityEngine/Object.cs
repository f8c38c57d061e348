// Stand-in for UnityEngine.Object
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool destroyed;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.destroyed;
			bool yNull = (object)y == null || y.destroyed;
			if ((object)x == null || (object)y == null)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return (object)exists != null && !exists.destroyed;
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
				return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component component = original as Component;
			if (go == null && component == null)
			{
				T copy = (T)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			if (go == null)
				go = component.gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(go, null, map);
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			clone.name = go.name + "(Clone)";
			clone.transform.localPosition = go.transform.position;
			clone.transform.localRotation = go.transform.rotation;
			clone.transform.localScale = go.transform.lossyScale;
			Engine.Refresh(clone);
			if (component != null)
				return (T)map[component];
			return (T)(Object)clone;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject clone = new GameObject(source.name);
			clone.placeholder = source.placeholder;
			clone.m_active = source.m_active;
			clone.layer = source.layer;
			clone.tag = source.tag;
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			if (parent != null)
			{
				clone.transform.m_parent = parent;
				parent.children.Add(clone.transform);
			}
			foreach (Component component in source.components.ToArray())
			{
				if (component is Transform)
					continue;
				Component copy = clone.AddComponentInternal(component.GetType());
				if (component is Behaviour)
					((Behaviour)copy).m_enabled = ((Behaviour)component).m_enabled;
				map[component] = copy;
			}
			foreach (Transform child in source.transform.children.ToArray())
				CloneTree(child.gameObject, clone.transform, map);
			return clone;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			foreach (FieldInfo field in Engine.SerializedFields(from.GetType()))
				field.SetValue(to, CopyValue(field.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value is Object)
				return map.TryGetValue(value, out mapped) ? mapped : value;
			if (value is Array)
			{
				Array array = (Array)((Array)value).Clone();
				for (int i = 0; i < array.Length; i++)
					array.SetValue(CopyValue(array.GetValue(i), map), i);
				return array;
			}
			if (value is IList && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, map));
				return list;
			}
			// Any other reference value, such as a nested serializable class instance, is shared
			// with the original here, whereas Unity's Instantiate gives the clone its own copy of
			// serialized data.
			return value;
		}

		public static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			Engine.pendingDestroy.Add(obj);
		}

		/// <summary>
		/// Empty here, while Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				if (go is T)
					found.Add((T)(Object)go);
				foreach (Component component in go.components)
				{
					if (component is T)
						found.Add((T)(Object)component);
				}
			}
			return found.ToArray();
		}
	}
}

/*
 * Generic component singleton: instance caches the first T found in the scene, or adds a new T to
 * a new GameObject when the scene has none.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				T[] objs = FindObjectsOfType<T>();
				if (objs.Length > 0)
				{
					_instance = objs[0];
				}
				else
				{
					GameObject go = new GameObject(typeof(T).Name);
					_instance = go.AddComponent<T>();
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// A later duplicate does not replace the instance already registered.
	/// </summary>
	protected virtual void Awake()
	{
		if (_instance == null)
		{
			_instance = this as T;
		}
	}
}

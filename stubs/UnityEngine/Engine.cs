// Stand-in for the Unity player: the host's side of the engine (scene set-up and the frame loop)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances time by exactly this amount (times timeScale for game time),
		/// whatever the wall clock does, while Unity measures each frame.
		/// </summary>
		public static float frameTime = 1f / 30f;
		public static Action<string> log = Console.WriteLine;
		public static List<Exception> errors = new List<Exception>();
		public static int arrayLength = 8;
		public static Dictionary<string, int> arrayLengths = new Dictionary<string, int>();

		internal static event Action onFrame;
		internal static event Action onReset;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invocations = new List<Invocation>();
		internal static List<Object> pendingDestroy = new List<Object>();
		static List<GameObject> loading;
		static HashSet<Component> filled = new HashSet<Component>(ReferenceEqualityComparer.Instance);
		static string sceneDir = "";

		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public double time;
			public float repeatRate;
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.m_parent == null)
					DestroyNow(go);
			}
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component component in go.components)
					component.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			invocations.Clear();
			pendingDestroy.Clear();
			filled.Clear();
			Resources.loaded.Clear();
			Time.m_time = 0;
			Time.m_realtime = 0;
			Time.m_frameCount = 0;
			Time.timeScale = 1f;
			Time.m_deltaTime = frameTime;
			Time.m_unscaledDeltaTime = frameTime;
			errors.Clear();
			if (onReset != null)
				onReset();
			PlayerPrefs.Load();
		}

		public static void Frame()
		{
			Time.m_frameCount++;
			Time.m_unscaledDeltaTime = frameTime;
			Time.m_deltaTime = frameTime * Time.timeScale;
			bool started = true;
			while (started)
			{
				started = false;
				foreach (Component component in components.ToArray())
				{
					if (component.onEnabled && !component.started)
					{
						component.started = true;
						started = true;
						object result = Call(component, "Start");
						if (result is IEnumerator && component is MonoBehaviour)
							((MonoBehaviour)component).StartCoroutine((IEnumerator)result);
					}
				}
			}
			// At most one FixedUpdate runs per frame, and none while timeScale is zero, while
			// Unity runs as many as fixed steps fit, with its own fixedDeltaTime.
			if (Time.timeScale > 0f)
				CallAll("FixedUpdate");
			CallAll("Update");
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (!coroutine.done && coroutine.steppedFrame != Time.m_frameCount && Ready(coroutine))
					Step(coroutine);
			}
			foreach (Invocation invocation in invocations.ToArray())
			{
				if (Time.m_time < invocation.time || !invocations.Contains(invocation))
					continue;
				if (invocation.repeatRate > 0f)
					invocation.time += invocation.repeatRate;
				else
					invocations.Remove(invocation);
				MethodInfo method = FindMethod(invocation.owner.GetType(), invocation.methodName, 0);
				if (method == null)
					Debug.LogError("Trying to Invoke method: " + invocation.owner.GetType().Name + "." + invocation.methodName + " couldn't be called.");
				else
					Call(invocation.owner, method, null);
			}
			CallAll("LateUpdate");
			if (onFrame != null)
			{
				foreach (Action hook in onFrame.GetInvocationList())
				{
					try
					{
						hook();
					}
					catch (Exception e)
					{
						Fail(e);
					}
				}
			}
			FlushDestroy();
			Time.m_time += Time.m_deltaTime;
			Time.m_realtime += frameTime;
		}

		public static void Run(float seconds)
		{
			double end = Time.m_realtime + seconds;
			while (Time.m_realtime < end)
				Frame();
		}

		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			double end = Time.m_realtime + maxSeconds;
			while (!done() && Time.m_realtime < end)
				Frame();
			return done();
		}

		static void CallAll(string message)
		{
			foreach (Component component in components.ToArray())
			{
				if (component.started && component.onEnabled)
					Call(component, message);
			}
		}

		static bool Ready(Coroutine coroutine)
		{
			if (coroutine.waitFor is WaitForSeconds)
				return Time.m_time >= coroutine.waitUntil;
			if (coroutine.waitFor is Coroutine)
				return ((Coroutine)coroutine.waitFor).done;
			return true;
		}

		internal static void Step(Coroutine coroutine)
		{
			coroutine.steppedFrame = Time.m_frameCount;
			while (true)
			{
				IEnumerator top = coroutine.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Fail(e);
					Finish(coroutine);
					return;
				}
				if (coroutine.done)
					return;
				if (!more)
				{
					coroutine.stack.Pop();
					if (coroutine.stack.Count == 0)
					{
						Finish(coroutine);
						return;
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					coroutine.stack.Push((IEnumerator)current);
					continue;
				}
				coroutine.waitFor = current;
				if (current is WaitForSeconds)
					coroutine.waitUntil = Time.m_time + ((WaitForSeconds)current).m_Seconds;
				return;
			}
		}

		internal static void Finish(Coroutine coroutine)
		{
			coroutine.done = true;
			coroutines.Remove(coroutine);
		}

		internal static void Fail(Exception e)
		{
			Debug.LogException(e);
			errors.Add(e);
		}

		internal static MethodInfo FindMethod(Type type, string name, int argumentCount)
		{
			MethodInfo found = null;
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(Members))
				{
					if (method.Name != name || method.GetParameters().Length > 1)
						continue;
					if (method.GetParameters().Length == argumentCount)
						return method;
					if (found == null)
						found = method;
				}
			}
			return found;
		}

		static MethodInfo Message(Type type, string name)
		{
			Dictionary<string, MethodInfo> methods;
			if (!messages.TryGetValue(type, out methods))
			{
				methods = new Dictionary<string, MethodInfo>();
				messages[type] = methods;
			}
			MethodInfo method;
			if (!methods.TryGetValue(name, out method))
			{
				method = FindMethod(type, name, 0);
				if (method != null && method.GetParameters().Length != 0)
					method = null;
				methods[name] = method;
			}
			return method;
		}

		public static void Quit()
		{
			foreach (Component component in components.ToArray())
				Call(component, "OnApplicationQuit");
		}

		internal static object Call(Component component, string message)
		{
			MethodInfo method = Message(component.GetType(), message);
			if (method == null)
				return null;
			return Call(component, method, null);
		}

		internal static object Call(Component component, MethodInfo method, object[] arguments)
		{
			try
			{
				return method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			}
			catch (Exception e)
			{
				Fail(e);
				return null;
			}
		}

		internal static void Refresh(GameObject go)
		{
			foreach (Component component in go.components.ToArray())
				RefreshComponent(component);
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		internal static void RefreshComponent(Component component)
		{
			GameObject go = component.m_gameObject;
			if (component.destroyed || component is Transform)
				return;
			if (go.activeInHierarchy && !component.awoken)
			{
				component.awoken = true;
				Call(component, "Awake");
			}
			bool on = go.activeInHierarchy && component.awoken && !component.destroyed && (!(component is Behaviour) || ((Behaviour)component).m_enabled);
			if (on != component.onEnabled)
			{
				component.onEnabled = on;
				Call(component, on ? "OnEnable" : "OnDisable");
			}
			if (!go.activeInHierarchy && component is MonoBehaviour)
				((MonoBehaviour)component).StopAllCoroutines();
		}

		static void FlushDestroy()
		{
			while (pendingDestroy.Count > 0)
			{
				Object obj = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (component is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + component.name + "'.");
				return;
			}
			if (go != null)
			{
				bool wasActive = go.m_active;
				go.m_active = false;
				Refresh(go);
				go.m_active = wasActive;
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is Transform))
						DestroyNow(c);
				}
				go.transform.destroyed = true;
				if (go.transform.m_parent != null)
					go.transform.m_parent.children.Remove(go.transform);
				go.transform.m_parent = null;
				objects.Remove(go);
			}
			else if (component != null)
			{
				if (component.onEnabled)
				{
					component.onEnabled = false;
					Call(component, "OnDisable");
				}
				if (component.awoken)
					Call(component, "OnDestroy");
				component.m_gameObject.components.Remove(component);
				components.Remove(component);
				if (component is MonoBehaviour)
				{
					((MonoBehaviour)component).StopAllCoroutines();
					((MonoBehaviour)component).CancelInvoke();
				}
			}
			obj.destroyed = true;
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(Members))
				{
					if (field.IsInitOnly || field.IsNotSerialized)
						continue;
					if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
						yield return field;
				}
			}
		}

		/// <summary>
		/// Unity restores fields from the scene file, but here only null serialized fields of game
		/// scripts are filled, with JSON files under dataDir or blank placeholder objects, and
		/// objects made meanwhile stay inactive until all are filled.
		/// </summary>
		public static void LoadScene(string dataDir)
		{
			sceneDir = dataDir;
			FillAll(components.ToArray());
			FlushDestroy();
		}

		internal static void FillAll(params Component[] start)
		{
			bool outer = loading == null;
			if (outer)
				loading = new List<GameObject>();
			bool more = true;
			while (more)
			{
				more = false;
				foreach (Component component in components.ToArray())
				{
					if ((Array.IndexOf(start, component) >= 0 || loading.Contains(component.gameObject)) && IsGameType(component.GetType()) && filled.Add(component))
					{
						Fill(component, sceneDir);
						more = true;
					}
				}
			}
			if (!outer)
				return;
			List<GameObject> created = loading;
			loading = null;
			foreach (GameObject go in created)
				go.SetActive(true);
		}

		internal static bool IsGameType(Type type)
		{
			return type.Assembly != typeof(Engine).Assembly;
		}

		static void Fill(Component component, string dataDir)
		{
			foreach (FieldInfo field in SerializedFields(component.GetType()))
			{
				if (field.GetValue(component) != null)
					continue;
				Type type = field.FieldType;
				object value = null;
				if (type == typeof(TextAsset))
				{
					// For example, a TextAsset field config on a script Player reads
					// dataDir/Player.config.json, and a missing file leaves the field null.
					string path = Path.Combine(dataDir, component.GetType().Name + "." + field.Name + ".json");
					if (File.Exists(path))
					{
						value = new TextAsset(File.ReadAllText(path));
						((TextAsset)value).name = field.Name;
					}
				}
				else if (type.IsArray)
				{
					int length;
					// Length comes from arrayLengths under the script's own type name, then the
					// declaring type's name, then arrayLength: with Enemy.waypoints set to 3, a
					// GameObject array gets three placeholders named waypoints 0 to waypoints 2.
					if (!arrayLengths.TryGetValue(component.GetType().Name + "." + field.Name, out length) && !arrayLengths.TryGetValue(field.DeclaringType.Name + "." + field.Name, out length))
						length = arrayLength;
					Type elementType = type.GetElementType();
					Array array = Array.CreateInstance(elementType, length);
					for (int i = 0; i < length; i++)
						array.SetValue(Blank(elementType, field.Name + " " + i, true), i);
					value = array;
				}
				else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
					value = Activator.CreateInstance(type);
				else
					value = Blank(type, field.Name, false);
				int children;
				if (value is GameObject && arrayLengths.TryGetValue(component.GetType().Name + "." + field.Name, out children))
					((GameObject)value).transform.GetChild(children - 1);
				if (value != null)
					field.SetValue(component, value);
			}
		}

		static object Blank(Type type, string name, bool element)
		{
			if (type == typeof(string))
				return "";
			if (type == typeof(GameObject))
				return Placeholder(name);
			if (type == typeof(Transform))
				return Placeholder(name).transform;
			if (!typeof(Component).IsAssignableFrom(type))
				return null;
			// A single field of a game script's type is wired to the first existing component of
			// that type, so several fields can share one object, while array elements always get
			// fresh placeholders.
			if (IsGameType(type) && !element)
			{
				foreach (Component component in components)
				{
					if (type.IsInstanceOfType(component))
						return component;
				}
				if (type.IsAbstract)
					return null;
				return Placeholder(type.Name).AddComponent(type);
			}
			if (type.IsAbstract)
				return null;
			return Placeholder(name).AddComponent(type);
		}

		internal static GameObject Placeholder(string name)
		{
			GameObject go = new GameObject(name);
			go.placeholder = true;
			// During a fill, placeholders start inactive and are activated together at its end, so
			// their Awake and OnEnable run after their own fields are filled.
			if (loading != null)
			{
				go.m_active = false;
				loading.Add(go);
			}
			return go;
		}
	}
}

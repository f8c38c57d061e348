// Stand-in for UnityEngine.Input: nothing pressed unless the host says so
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only two key codes exist here, with the same values as in Unity.
	/// </summary>
	public enum KeyCode
	{
		Escape = 27,
		A = 97
	}

	public static class Input
	{
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static HashSet<int> mouseButtonsDown = new HashSet<int>();
		static Vector3 m_mousePosition;

		static Input()
		{
			Engine.onFrame += EndFrame;
			Engine.onReset += Clear;
		}

		public static Vector3 mousePosition { get { return m_mousePosition; } }

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return mouseButtonsDown.Contains(button);
		}

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed)
				keys.Add(key);
			else
				keys.Remove(key);
		}

		public static void SetMouseButtonDown(int button, bool down)
		{
			if (down)
				mouseButtonsDown.Add(button);
			else
				mouseButtonsDown.Remove(button);
		}

		public static void SetMousePosition(Vector3 position)
		{
			m_mousePosition = position;
		}

		static void EndFrame()
		{
			mouseButtonsDown.Clear();
		}

		static void Clear()
		{
			keys.Clear();
			EndFrame();
			m_mousePosition = Vector3.zero;
		}
	}
}

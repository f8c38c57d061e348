// Stand-in for UnityEngine.Time
namespace UnityEngine
{
	public static class Time
	{
		internal static double m_time;
		internal static double m_realtime;
		internal static float m_deltaTime = Engine.frameTime;
		internal static float m_unscaledDeltaTime = Engine.frameTime;
		internal static int m_frameCount;

		public static float timeScale = 1f;

		public static float time { get { return (float)m_time; } }
		public static float deltaTime { get { return m_deltaTime; } }
		public static float unscaledDeltaTime { get { return m_unscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return (float)m_realtime; } }
	}
}

// Stand-in for UnityEngine.Debug
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// Prints plain text through Engine.log, so warnings and errors differ only by their
		/// prefix.
		/// </summary>
		public static void Log(object message)
		{
			Engine.log(message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message)
		{
			Engine.log("Warning: " + (message == null ? "Null" : message.ToString()));
		}

		public static void LogError(object message)
		{
			Engine.log("Error: " + (message == null ? "Null" : message.ToString()));
		}

		public static void LogException(Exception exception)
		{
			LogError(exception);
		}
	}
}

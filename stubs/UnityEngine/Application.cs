// Stand-in for UnityEngine.Application
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Directory.GetCurrentDirectory(), "save");
				return path;
			}
		}

		/// <summary>
		/// Always Android and never the editor, whatever machine runs the code.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}

		/// <summary>
		/// Only logs the call, and the process keeps running.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
		}

		public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
		{
			delegateMethod("", false, "");
			return true;
		}
	}
}

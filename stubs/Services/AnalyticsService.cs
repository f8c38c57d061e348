// Stands in for Firebase Analytics and the Play Games / Game Center achievements: logs what it is sent.
using UnityEngine;

public static class AnalyticsService
{
	public static void Login(string userId)
	{
		Debug.Log("analytics: login " + userId);
	}

	public static void LogEvent(string name, string parameter, double value)
	{
		Debug.Log("analytics: " + name + " " + parameter + " " + value);
	}

	public static void RevealAchievement(string id)
	{
		Debug.Log("achievement revealed: " + id);
	}

	public static void UnlockAchievement(string id)
	{
		Debug.Log("achievement unlocked: " + id);
	}
}

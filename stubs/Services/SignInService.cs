// Stands in for Google Play Games and Game Center sign-in: signs the player in as a local guest.
using System;
using UnityEngine;

public static class SignInService
{
	public static string userId;

	public static void Authenticate(Action<bool> callback)
	{
		if (!PlayerPrefs.HasKey("client_player_id"))
			PlayerPrefs.SetString("client_player_id", "guest-" + Guid.NewGuid().ToString("N"));

		userId = PlayerPrefs.GetString("client_player_id");
		Debug.Log("sign-in: guest " + userId);
		callback(true);
	}
}

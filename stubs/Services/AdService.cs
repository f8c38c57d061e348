// Stands in for the rewarded video ads and the Tapjoy offerwall: every ad is watched to the end.
using System;
using UnityEngine;

public static class AdService
{
	public static int offerwallCoins;

	public static void ShowRewarded(Action<bool> callback)
	{
		Debug.Log("ads: rewarded ad watched");
		callback(true);
	}

	public static int SpendOfferwallCoins()
	{
		int coins = offerwallCoins;
		offerwallCoins = 0;
		Debug.Log("ads: offerwall coins " + coins);
		return coins;
	}
}

// Stands in for the store billing (Google Play / App Store purchases): answers unpaid unless a test sets paid.
using System;
using UnityEngine;

public static class BillingService
{
	public static bool paid;

	public static void Purchase(string productId, Action<bool> callback)
	{
		Debug.Log("billing: " + productId + (paid ? " paid" : " not paid"));
		callback(paid);
	}
}

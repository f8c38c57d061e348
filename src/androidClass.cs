/*
 * Static wrapper that ends the app through Application.Quit.
 */
using UnityEngine;

public static class androidClass
{
	public static void Quit()
	{
		Application.Quit();
	}
}

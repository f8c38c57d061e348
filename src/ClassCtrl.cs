/*
 * Fills six labels with Cube_Min of class entries 3500 to 3505.
 */
using UnityEngine;

public class classCtrl : MonoBehaviour {
	public UILabel[] lbs;

	public void setInit()
	{
		for (int i = 0; i < 6; ++i)
		{
			var info = carStorage.ClassGet(3500 + i);
			lbs[i].text = info.Cube_Min.ToString("N0");
		}
	}
}

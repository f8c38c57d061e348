// Stand-in for the Color Picker asset's ColorPicker: there is no screen to draw it on.
using UnityEngine;

public class ColorPicker : MonoBehaviour
{
	public bool useExternalDrawer = false;
	public int drawOrder = 0;

	public void _DrawGUI ()
	{
	}
}

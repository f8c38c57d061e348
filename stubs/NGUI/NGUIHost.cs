// The host's tap on an NGUI object: what NGUI's UICamera sends to the object under the finger.
using UnityEngine;

public static class NGUIHost
{
	public static void Click (GameObject go)
	{
		Press(go, true);
		Press(go, false);
		if (Hit(go))
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	public static void Press (GameObject go, bool pressed)
	{
		if (Hit(go))
			go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
	}

	static bool Hit (GameObject go)
	{
		UIButton button = go.GetComponent<UIButton>();
		return button == null || button.isEnabled;
	}
}

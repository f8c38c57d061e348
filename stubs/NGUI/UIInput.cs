// Stand-in for NGUI's UIInput: holds the typed text.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	[SerializeField] string mValue = "";

	public string value { get { return mValue; } set { mValue = value; } }
}

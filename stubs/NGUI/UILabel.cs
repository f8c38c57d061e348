// Stand-in for NGUI's UILabel: holds its text.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value; } }
}

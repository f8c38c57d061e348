// Stand-in for NGUI's UISprite: holds its sprite name.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] string mSpriteName = "";

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

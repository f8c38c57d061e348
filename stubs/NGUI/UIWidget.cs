// Stand-in for NGUI's UIWidget: holds its color and size.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }

	/// <summary>
	/// Stored unclamped; NGUI clamps to the widget's minimum size.
	/// </summary>
	public int width { get { return mWidth; } set { mWidth = value; } }

	public int height { get { return mHeight; } set { mHeight = value; } }

	public void SetDimensions (int w, int h)
	{
		mWidth = w;
		mHeight = h;
	}
}

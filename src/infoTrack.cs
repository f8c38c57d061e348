using UnityEngine;

/// <summary>
/// The lobby's track panel: shows the image of the player's current track.
/// </summary>
public class infoTrack : MonoBehaviour
{
	public void setInit()
	{
		trackStorage.Item item = trackStorage.Get(myAccount.instance.account.mInfo.currentTrack);
		transform.Find("Sprite_Track").GetComponent<UISprite>().spriteName = item.Type_img;
	}
}

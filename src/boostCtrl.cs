/*
 * Puts the boost button back in its ready state by enabling the icon_On collider and filling both
 * assigned sprites.
 */
using UnityEngine;

public class boostCtrl : MonoBehaviour
{
	public UISprite icon;
	public UISprite icon1;

	void	OnDisable()
	{
		return;
	}

	public void	setInit()
	{
		transform.Find("icon_On").GetComponent<BoxCollider>().enabled = true;
		icon.fillAmount = icon1.fillAmount = 1f;
	}
}

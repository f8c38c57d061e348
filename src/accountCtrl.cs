using UnityEngine;

/// <summary>
/// The player's account card in the PVP info panel: nickname and picture.
/// </summary>
public class accountCtrl : MonoBehaviour
{
	public void OnInit()
	{
		transform.Find("Label_Name").GetComponent<UILabel>().text = PVPmgr.instance.pvp.userNick;
		transform.Find("Texture_Pic").GetComponent<UITexture>().mainTexture = MonoSingleton<AccountManager>.instance.getMyTexture;
	}
}

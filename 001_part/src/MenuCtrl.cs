using UnityEngine;

/// <summary>
/// The main menu window. Prestige opens from track 1015.
/// </summary>
public class MenuCtrl : MonoBehaviour
{
	public void PrestigeRefresh()
	{
		transform.Find("Btn_Prestige").GetComponent<UIButton>().isEnabled = myAccount.instance.account.mInfo.currentTrack >= 1015;
		transform.Find("Btn_Prestige").Find("Label_Num").GetComponent<UILabel>().text = myRes.instance.mRes.prestigeCount.ToString();
	}
}

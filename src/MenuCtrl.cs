/*
 * Wires the prestige button once in Awake, keeps its enabled state and count label current, and on
 * click asks GameUI to confirm a prestige before resources change.
 */
using UnityEngine;

/// <summary>
/// The main menu window. Prestige opens from track 1015.
/// </summary>
public class MenuCtrl : MonoBehaviour
{
	void Awake()
	{
		transform.Find("Btn_Prestige").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnPrestige"));
	}

	public void PrestigeRefresh()
	{
		transform.Find("Btn_Prestige").GetComponent<UIButton>().isEnabled = myAccount.instance.account.mInfo.currentTrack >= 1015;
		transform.Find("Btn_Prestige").Find("Label_Num").GetComponent<UILabel>().text = myRes.instance.mRes.prestigeCount.ToString();
	}

	public void OnPrestige()
	{
		// The counters change only when the callback reports true; rewardAdDollar takes the
		// current track number, and InitPrestigeLoad runs only after both updates.
		GameManager.instance.gameUi.OnUsePrestige(b => {
			if (b) {
				myRes.instance.mRes.prestigeCount++;
				myRes.instance.mRes.rewardAdDollar = myAccount.instance.account.mInfo.currentTrack;
				GameManager.instance.gameUi.InitPrestigeLoad();
			}
		});
	}
}

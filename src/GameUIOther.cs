using UnityEngine;

/// <summary>
/// Lobby extras that sit beside GameUI on the same object.
/// </summary>
public class GameUIOther : MonoBehaviour
{
	public GameObject snsObj;

	public void setSnsObj(bool b)
	{
		snsObj.SetActive(b);
	}

	/// <summary>
	/// PVP opens from the second prestige on.
	/// </summary>
	public void PVPEnterCheck()
	{
		GetComponent<GameUI>().mainBTN[28].GetComponent<UIButton>().isEnabled = myRes.instance.mRes.prestigeCount >= 2;
	}

	/// <summary>
	/// The device's local notification queue is kept in the prefs: the reminder is set with the
	/// unbiased time on leaving and cancelled on the next start.
	/// </summary>
	public void setLocalPushUnBiasTime()
	{
		EncryptedPlayerPrefs.SetString("LocalPush", UnbiasedTime.Instance.Now().ToBinary().ToString());
	}

	public void cancleLocalPushBiasTime()
	{
		EncryptedPlayerPrefs.DeleteKey("LocalPush");
	}
}

using UnityEngine;

/// <summary>
/// The pit-stop button. It shows the experience a pit stop pays and, when pressed, sends the car
/// into the pit.
/// </summary>
public class PitInCtrl : MonoBehaviour
{
	public void reCountPitDollar()
	{
		System.Numerics.BigInteger pitExp = MonoSingleton<GameManager>.instance.gameUi.totalPitStopBig() * 200;
		transform.Find("Label_Num").GetComponent<UILabel>().text = Utility.ChangeMoney(pitExp.ToString());
	}

	void OnClick()
	{
		MonoSingleton<GameManager>.instance.mTrackMgr.PitInAnimation(gameObject);
	}
}

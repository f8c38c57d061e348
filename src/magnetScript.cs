using UnityEngine;

/// <summary>
/// The 20-coin burst of mangetChildScript: coins spread around this point and then fly to the
/// exp counter. Coin 0 pays the exp on arrival at its spread point, and coin 19 hides the burst.
/// </summary>
public class magnetScript : MonoBehaviour
{
	public void seExpTimeLerping(float x, float y)
	{
		Vector3 target = MonoSingleton<GameManager>.instance.gameUi.lbExp.transform.position;
		for (int i = 0; i < 20; i++)
		{
			mangetChildScript coin = transform.GetChild(i).GetComponent<mangetChildScript>();
			coin.transform.localPosition = Vector3.zero;
			coin.setLerpingTime(x, y);
			coin.setStartPos(new Vector3(Random.Range(-100f, 100f), Random.Range(-100f, 100f), 0f), target, i);
		}
	}
}

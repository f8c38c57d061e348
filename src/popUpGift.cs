using UnityEngine;
using System.Numerics;

/// <summary>
/// The bonus gift popup: shows the gift's amount and pays it, and closes when tapped.
/// </summary>
public class popUpGift : MonoBehaviour
{
	public void bonusBadge(int badgeCount)
	{
		showGift(badgeCount.ToString());
		MonoSingleton<GameManager>.instance.gameUi.plusBagdeCount(badgeCount);
	}

	public void bonusCoin(int mBonusCoin)
	{
		showGift(mBonusCoin.ToString());
		MonoSingleton<GameManager>.instance.gameUi.plusCoinNoCounting(mBonusCoin);
	}

	public void bonusExp(BigInteger mBonusExp)
	{
		showGift(Utility.ChangeMoney(mBonusExp.ToString()));
		MonoSingleton<GameManager>.instance.gameUi.plusBigExpCount(mBonusExp);
	}

	public void bonusDollar(BigInteger tempBonus)
	{
		showGift(Utility.ChangeMoney(tempBonus.ToString()));
		MonoSingleton<GameManager>.instance.gameUi.plusBigDollarCount(tempBonus);
	}

	/// <summary>
	/// Trophies are cubes, the currency the drag entry fee is paid in.
	/// </summary>
	public void bonusThrophy(int trophyCount)
	{
		showGift(trophyCount.ToString());
		GV.bigCube += trophyCount;
	}

	void showGift(string amount)
	{
		transform.Find("Label_Num").GetComponent<UILabel>().text = amount;
		gameObject.SetActive(true);
	}

	void OnClick()
	{
		gameObject.SetActive(false);
	}
}

/*
 * Runs a shop panel of ten buttons: seven coin packs, two cube packs and a coupon button. Start
 * binds each button's click to an OnBuy method by name and fills the amount labels from
 * shopStorage entries. Buttons 0 to 8 disable their button, call googleCashPurchase with a product
 * string, and in the callback credit the amount, report the outcome through cashResult and
 * re-enable the button. Coin packs 0 to 3, 5 and 6 also add a fifth of their amount to the shared
 * myRes.instance.mRes.totalBuyCoin, which button 4's purchase pays out on top of its own amount
 * and then resets.
 */
using UnityEngine;

public class coinSub : MonoBehaviour
{
	/// <summary>
	/// Indexes are fixed: Start and the handlers read btns[0] to btns[9], so the array needs at
	/// least ten entries. Entries 0 to 6 need a "Label_Coin_Num" child, entry 4 also
	/// "Label_Coin_Num_Add", and entries 7 and 8 "Label_Cube_Num".
	/// </summary>
	public GameObject[] btns;

	bool bStart;

	// Use this for initialization
	void Start()
	{
		// Each handler is bound by its method name as a string, so renaming an OnBuy method would
		// not be caught by the compiler.
		btns[0].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuy00"));
		btns[1].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuy01"));
		btns[2].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuy02"));
		btns[3].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuy03"));
		btns[4].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuy04"));
		btns[5].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuy05"));
		btns[6].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuy06"));

		// Each label shows the Recharge_no of the shopStorage entry that the matching handler
		// credits; button 4 reads entry 6200 while buttons 5 and 6 read 6304 and 6305. "N0" prints
		// whole numbers with group separators, e.g. 12000 as "12,000" in an English culture.
		btns[0].transform.Find("Label_Coin_Num").GetComponent<UILabel>().text = shopStorage.Get(6300).Recharge_no.ToString("N0");
		btns[1].transform.Find("Label_Coin_Num").GetComponent<UILabel>().text = shopStorage.Get(6301).Recharge_no.ToString("N0");
		btns[2].transform.Find("Label_Coin_Num").GetComponent<UILabel>().text = shopStorage.Get(6302).Recharge_no.ToString("N0");
		btns[3].transform.Find("Label_Coin_Num").GetComponent<UILabel>().text = shopStorage.Get(6303).Recharge_no.ToString("N0");
		btns[4].transform.Find("Label_Coin_Num").GetComponent<UILabel>().text = shopStorage.Get(6200).Recharge_no.ToString("N0");
		btns[5].transform.Find("Label_Coin_Num").GetComponent<UILabel>().text = shopStorage.Get(6304).Recharge_no.ToString("N0");
		btns[6].transform.Find("Label_Coin_Num").GetComponent<UILabel>().text = shopStorage.Get(6305).Recharge_no.ToString("N0");

		// Button 4's extra label shows the bonus stored so far, as "+0" when nothing has been
		// stored.
		if (myRes.instance.mRes.totalBuyCoin == 0)
			btns[4].transform.Find("Label_Coin_Num_Add").GetComponent<UILabel>().text = string.Format("+{0}", 0);
		else
			btns[4].transform.Find("Label_Coin_Num_Add").GetComponent<UILabel>().text = string.Format("+{0}", myRes.instance.mRes.totalBuyCoin.ToString("N0"));

		// Cube labels come from entries 6500 and 6501, the same entries that OnBuy07 and OnBuy08
		// credit.
		btns[7].transform.Find("Label_Cube_Num").GetComponent<UILabel>().text = shopStorage.Get(6500).Recharge_no.ToString("N0");
		btns[7].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuy07"));

		btns[8].transform.Find("Label_Cube_Num").GetComponent<UILabel>().text = shopStorage.Get(6501).Recharge_no.ToString("N0");
		btns[8].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuy08"));

		// Button 9 gets only a click handler; no label is filled for it.
		btns[9].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnBuy09"));
	}

	public void initWin()
	{
	}

	public void OnBuy00()
	{
		// Disabling the button keeps the same pack from being started again while this purchase is
		// pending; the callback turns it back on whether the purchase failed or succeeded.
		btns[0].transform.GetComponent<UIButton>().isEnabled = false;
		// The lambda runs as the purchase callback with b as the outcome; the string after it
		// names the product being bought.
		MonoSingleton<AccountManager>.instance.googleCashPurchase((bool b) =>
		{
			if (b == false)
			{
				MonoSingleton<GameManager>.instance.gameUi.cashResult(false);
			}
			else
			{
				// The amount is read from shopStorage when the callback runs, so the credit
				// matches the table entry shown on the label.
				int Recharge_no = shopStorage.Get(6300).Recharge_no;
				MonoSingleton<GameManager>.instance.gameUi.plusCoinNoCounting(Recharge_no);
				MonoSingleton<GameManager>.instance.gameUi.cashResult(true);

				// A fifth of the pack is stored as bonus and truncated by the int cast: 1000 coins
				// store 200, and 1234 coins give about 246.8, which stores 246.
				float fPauCoinC = Recharge_no * 0.2f;
				myRes.instance.mRes.totalBuyCoin += (int)fPauCoinC;
				// Refreshes button 4's bonus label so the new total is visible without reopening
				// the panel.
				btns[4].transform.Find("Label_Coin_Num_Add").GetComponent<UILabel>().text = string.Format("+{0}", myRes.instance.mRes.totalBuyCoin.ToString("N0"));
			}

			btns[0].transform.GetComponent<UIButton>().isEnabled = true;
		}, "mgr.c6300");
	}

	public void OnBuy01()
	{
		btns[1].transform.GetComponent<UIButton>().isEnabled = false;
		MonoSingleton<AccountManager>.instance.googleCashPurchase((bool b) =>
		{
			if (b == false)
			{
				MonoSingleton<GameManager>.instance.gameUi.cashResult(false);
			}
			else
			{
				int Recharge_no = shopStorage.Get(6301).Recharge_no;
				MonoSingleton<GameManager>.instance.gameUi.plusCoinNoCounting(Recharge_no);
				MonoSingleton<GameManager>.instance.gameUi.cashResult(true);

				float fPauCoinC = Recharge_no * 0.2f;
				myRes.instance.mRes.totalBuyCoin += (int)fPauCoinC;
				btns[4].transform.Find("Label_Coin_Num_Add").GetComponent<UILabel>().text = string.Format("+{0}", myRes.instance.mRes.totalBuyCoin.ToString("N0"));
			}

			btns[1].transform.GetComponent<UIButton>().isEnabled = true;
		}, "mgr.c6301");
	}

	public void OnBuy02()
	{
		btns[2].transform.GetComponent<UIButton>().isEnabled = false;
		MonoSingleton<AccountManager>.instance.googleCashPurchase((bool b) =>
		{
			if (b == false)
			{
				MonoSingleton<GameManager>.instance.gameUi.cashResult(false);
			}
			else
			{
				int Recharge_no = shopStorage.Get(6302).Recharge_no;
				MonoSingleton<GameManager>.instance.gameUi.plusCoinNoCounting(Recharge_no);
				MonoSingleton<GameManager>.instance.gameUi.cashResult(true);

				float fPauCoinC = Recharge_no * 0.2f;
				myRes.instance.mRes.totalBuyCoin += (int)fPauCoinC;
				btns[4].transform.Find("Label_Coin_Num_Add").GetComponent<UILabel>().text = string.Format("+{0}", myRes.instance.mRes.totalBuyCoin.ToString("N0"));
			}

			btns[2].transform.GetComponent<UIButton>().isEnabled = true;
		}, "mgr.c6302");
	}

	public void OnBuy03()
	{
		btns[3].transform.GetComponent<UIButton>().isEnabled = false;
		MonoSingleton<AccountManager>.instance.googleCashPurchase((bool b) =>
		{
			if (b == false)
			{
				MonoSingleton<GameManager>.instance.gameUi.cashResult(false);
			}
			else
			{
				int Recharge_no = shopStorage.Get(6303).Recharge_no;
				MonoSingleton<GameManager>.instance.gameUi.plusCoinNoCounting(Recharge_no);
				MonoSingleton<GameManager>.instance.gameUi.cashResult(true);

				float fPauCoinC = Recharge_no * 0.2f;
				myRes.instance.mRes.totalBuyCoin += (int)fPauCoinC;
				btns[4].transform.Find("Label_Coin_Num_Add").GetComponent<UILabel>().text = string.Format("+{0}", myRes.instance.mRes.totalBuyCoin.ToString("N0"));
			}

			btns[3].transform.GetComponent<UIButton>().isEnabled = true;
		}, "mgr.c6303");
	}

	public void OnBuy04()
	{
		btns[4].transform.GetComponent<UIButton>().isEnabled = false;
		MonoSingleton<AccountManager>.instance.googleCashPurchase((bool b) =>
		{
			if (b == false)
			{
				MonoSingleton<GameManager>.instance.gameUi.cashResult(false);
			}
			else
			{
				// Pays entry 6200's amount plus all stored bonus in one credit: with 5000 in the
				// table and 446 stored, 5446 coins are added.
				int Recharge_no = shopStorage.Get(6200).Recharge_no + myRes.instance.mRes.totalBuyCoin;
				MonoSingleton<GameManager>.instance.gameUi.plusCoinNoCounting(Recharge_no);
				MonoSingleton<GameManager>.instance.gameUi.cashResult(true);
				// Clearing the total after the payout keeps the same bonus from being paid twice;
				// this pack adds nothing to the bonus itself.
				myRes.instance.mRes.totalBuyCoin = 0;
				btns[4].transform.Find("Label_Coin_Num_Add").GetComponent<UILabel>().text = string.Format("+{0}", 0);
			}

			btns[4].transform.GetComponent<UIButton>().isEnabled = true;
		}, "mgr.c6201");
	}

	public void OnBuy05()
	{
		btns[5].transform.GetComponent<UIButton>().isEnabled = false;
		MonoSingleton<AccountManager>.instance.googleCashPurchase((bool b) =>
		{
			if (b == false)
			{
				MonoSingleton<GameManager>.instance.gameUi.cashResult(false);
			}
			else
			{
				int Recharge_no = shopStorage.Get(6304).Recharge_no;
				MonoSingleton<GameManager>.instance.gameUi.plusCoinNoCounting(Recharge_no);
				MonoSingleton<GameManager>.instance.gameUi.cashResult(true);

				float fPauCoinC = Recharge_no * 0.2f;
				myRes.instance.mRes.totalBuyCoin += (int)fPauCoinC;
				btns[4].transform.Find("Label_Coin_Num_Add").GetComponent<UILabel>().text = string.Format("+{0}", myRes.instance.mRes.totalBuyCoin.ToString("N0"));
			}

			btns[5].transform.GetComponent<UIButton>().isEnabled = true;
		}, "mgr.c6304");
	}

	public void OnBuy06()
	{
		btns[6].transform.GetComponent<UIButton>().isEnabled = false;
		MonoSingleton<AccountManager>.instance.googleCashPurchase((bool b) =>
		{
			if (b == false)
			{
				MonoSingleton<GameManager>.instance.gameUi.cashResult(false);
			}
			else
			{
				int Recharge_no = shopStorage.Get(6305).Recharge_no;
				MonoSingleton<GameManager>.instance.gameUi.plusCoinNoCounting(Recharge_no);
				MonoSingleton<GameManager>.instance.gameUi.cashResult(true);

				float fPauCoinC = Recharge_no * 0.2f;
				myRes.instance.mRes.totalBuyCoin += (int)fPauCoinC;
				btns[4].transform.Find("Label_Coin_Num_Add").GetComponent<UILabel>().text = string.Format("+{0}", myRes.instance.mRes.totalBuyCoin.ToString("N0"));
			}

			btns[6].transform.GetComponent<UIButton>().isEnabled = true;
		}, "mgr.c6305");
	}

	public void OnBuy07()
	{
		btns[7].transform.GetComponent<UIButton>().isEnabled = false;
		MonoSingleton<AccountManager>.instance.googleCashPurchase((bool b) =>
		{
			if (b == false)
			{
				MonoSingleton<GameManager>.instance.gameUi.cashResult(false);
			}
			else
			{
				int Recharge_no = shopStorage.Get(6500).Recharge_no;
				// Cube packs credit through plusEvoCubeCount instead of the coin counter and leave
				// totalBuyCoin unchanged.
				MonoSingleton<GameManager>.instance.gameUi.plusEvoCubeCount(Recharge_no);
				MonoSingleton<GameManager>.instance.gameUi.cashResult(true);
			}

			btns[7].transform.GetComponent<UIButton>().isEnabled = true;
		}, "mgr.c6500");
	}

	public void OnBuy08()
	{
		btns[8].transform.GetComponent<UIButton>().isEnabled = false;
		MonoSingleton<AccountManager>.instance.googleCashPurchase((bool b) =>
		{
			if (b == false)
			{
				MonoSingleton<GameManager>.instance.gameUi.cashResult(false);
			}
			else
			{
				int Recharge_no = shopStorage.Get(6501).Recharge_no;
				MonoSingleton<GameManager>.instance.gameUi.plusEvoCubeCount(Recharge_no);
				MonoSingleton<GameManager>.instance.gameUi.cashResult(true);
			}

			btns[8].transform.GetComponent<UIButton>().isEnabled = true;
		}, "mgr.c6501");
	}

	public void OnBuy09()
	{
		btns[9].transform.GetComponent<UIButton>().isEnabled = false;
		// The coupon path passes 100 to OnUseCoupon and ignores the outcome flag, re-enabling the
		// button once its callback runs.
		MonoSingleton<GameManager>.instance.gameUi.OnUseCoupon((bool b) =>
		{
			btns[9].transform.GetComponent<UIButton>().isEnabled = true;
		}, 100);
	}
}

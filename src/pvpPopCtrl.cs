/*
 * Hosts a set of popups as children of one object, chosen by child index, each reporting a bool
 * result through finishCallback. Each opener saves GameManager's OnBack into backCall and installs
 * a handler that reports false, hides the whole popup and schedules setActionCallback to restore
 * the saved handler after 0.1 seconds. OnOk and OnCanle report true or false, then run and clear
 * OnBack, so confirming also closes the popup. Disabling the object hides every child, so the next
 * opener shows only its own panel.
 */
using UnityEngine;
using System;

public class pvpPopCtrl : MonoBehaviour
{
	/// <summary>
	/// Set by each opener and cleared after one report, so a result is delivered once per opening.
	/// </summary>
	Action<bool> finishCallback = null;

	/// <summary>
	/// Holds the OnBack handler that was active before the popup opened; setActionCallback puts it
	/// back.
	/// </summary>
	System.Action backCall = null;

	void OnDisable()
	{
		for( int i = 0; i < transform.childCount; ++i )
		{
			if (transform.GetChild (i).gameObject.activeSelf == true)
				transform.GetChild (i).gameObject.SetActive (false);
		}
	}

	public void OnInvenPlus(Action<bool> callback,int coin)
	{
		finishCallback = callback;

		// Saving before replacing lets the previous back behaviour return when this popup closes.
		backCall = MonoSingleton<GameManager>.instance.OnBack;
		MonoSingleton<GameManager>.instance.OnBack = () => {
			if (finishCallback != null) {
				finishCallback (false);
			}
			finishCallback = null;

            // The restore is delayed rather than done at once; if backCall is null, OnBack keeps
            // whatever value it has at that point.
            Invoke("setActionCallback", 0.1f);
            this.gameObject.SetActive(false);
		};

        
        Transform tmpPof = transform.GetChild(13).Find("Btn_Expend");
        tmpPof.Find("Label_Num").GetComponent<UILabel>().text = coin.ToString();

        // The spend button is enabled only when checkCoin passes for the shown price.
        tmpPof.GetComponent<UIButton>().isEnabled = MonoSingleton<GameManager>.instance.gameUi.checkCoin(coin);

        transform.GetChild(13).gameObject.SetActive (true);

        
    }

    private void setActionCallback()
    {
        if (backCall != null)
        {
            MonoSingleton<GameManager>.instance.OnBack = backCall;
        }
    }

	public void EvoResult(int idx,Action<bool> callback)
	{
		finishCallback = callback;

		backCall = MonoSingleton<GameManager>.instance.OnBack;
		MonoSingleton<GameManager>.instance.OnBack = () => {
			if (finishCallback != null) {
				finishCallback (false);
			}
			finishCallback = null;
            
            Invoke("setActionCallback", 0.1f);
            this.gameObject.SetActive(false);
		};

		// 0 shows the success panel at child 5 and 1 shows the failure panel at child 6; any other
		// value only installs the back handler.
		if (idx == 0) {
			transform.GetChild (5).GetComponent<evoSucces> ().OnInit ();
		} else if (idx == 1) {
			transform.GetChild (6).GetComponent<evoFail> ().OnInit ();
		}
	}

	public void OnEmptyCar(Action<bool> callback)
	{
		finishCallback = callback;

		backCall = MonoSingleton<GameManager>.instance.OnBack;
		MonoSingleton<GameManager>.instance.OnBack = () => {
			if (finishCallback != null) {
				finishCallback (false);
			}
			finishCallback = null;
            Invoke("setActionCallback", 0.1f);
            this.gameObject.SetActive(false);
		};

		transform.GetChild (7).gameObject.SetActive (true);
	}

	public void OnChangeflag(Action<bool> callback)
	{
		finishCallback = callback;

		backCall = MonoSingleton<GameManager>.instance.OnBack;
		MonoSingleton<GameManager>.instance.OnBack = () => {
			if (finishCallback != null) {
				finishCallback (false);
			}
			finishCallback = null;
            Invoke("setActionCallback", 0.1f);
            this.gameObject.SetActive(false);
		};

		Transform tmp = transform.GetChild(2);
		// The flagCtrl sits on the first grandchild of the scroll view's first child.
		tmp = tmp.Find("Flag_ScrollView").GetChild(0).GetChild(0);

		tmp.GetComponent<flagCtrl>().OnInit();
		transform.GetChild(2).gameObject.SetActive(true);
    }

	public void OnChangeNick(Action<bool> callback)
	{
		finishCallback = callback;

		backCall = MonoSingleton<GameManager>.instance.OnBack;
		MonoSingleton<GameManager>.instance.OnBack = () => {
			if (finishCallback != null) {
				finishCallback (false);
			}
			finishCallback = null;
            Invoke("setActionCallback", 0.1f);
            this.gameObject.SetActive(false);
		};

		transform.GetChild (1).gameObject.SetActive (true);
		// SendMessage calls a SetLoad method on the components of child 1.
		transform.GetChild (1).gameObject.SendMessage ("SetLoad");
	}

	public void GaChaPVPResult(int idx,int carindex, Action<bool> callback)
	{
		// Unlike the other openers, this leaves finishCallback and OnBack untouched and passes
		// callback straight to gachaCtrl.
		Transform tmpPof = transform.GetChild (4);
		tmpPof.GetComponent<gachaCtrl> ().gachaResult (idx, carindex, callback);
	}

	public void GaChaResult( int idx,int carindex, Action<bool> callback)
	{
		finishCallback = callback;

		backCall = MonoSingleton<GameManager>.instance.OnBack;
		MonoSingleton<GameManager>.instance.OnBack = () => {
			if (finishCallback != null) {
				finishCallback (false);
			}
			finishCallback = null;
            Invoke("setActionCallback", 0.1f);
            this.gameObject.SetActive(false);
		};

		// carindex indexes the PVP car list, so it has to be within the list's range.
		PVPCarInfo ii = PVPmgr.instance.pvp.mListPVP [carindex];
		Transform tmp = transform.GetChild (4);

		// All three tier panels are hidden first so that only the one chosen below shows; an idx
		// outside 0 to 2 leaves them all hidden.
		transform.GetChild (4).Find ("Gold").gameObject.SetActive (false);
		transform.GetChild (4).Find ("Silver").gameObject.SetActive (false);
		transform.GetChild (4).Find ("Bronze").gameObject.SetActive (false);

		Animation anim = transform.GetChild (4).GetComponent<Animation> ();
		
		if( idx == 0 )
		{
			tmp = tmp.Find ("Bronze").Find ("Result").Find ("Car_Info");

			tmp.Find ("icon_1").GetComponent<UISprite> ().spriteName = ii.carID.ToString();

			tmp.Find ("Class").transform.Find ("Label_Class").GetComponent<UILabel> ().text = ii.strClass;

			transform.GetChild (4).Find ("Bronze").gameObject.SetActive (true);
			transform.GetChild (4).gameObject.SetActive (true);
			anim.Play ("gacha_Bronze");
		}
		else if( idx == 1 )
		{
			tmp = tmp.Find ("Silver").Find ("Result").Find ("Car_Info");
			tmp.Find ("icon_1").GetComponent<UISprite> ().spriteName = ii.carID.ToString();

			tmp.Find ("Class").transform.Find ("Label_Class").GetComponent<UILabel> ().text = ii.strClass;

			transform.GetChild (4).Find ("Silver").gameObject.SetActive (true);
			transform.GetChild (4).gameObject.SetActive (true);
			anim.Play ("gacha_Silver");
		}
		else if( idx == 2 )
		{
			// Only the gold tier moves its Conferm child back to its parent's origin before
			// showing.
			tmp.Find ("Gold").Find ("Conferm").localPosition = Vector3.zero;

			tmp = tmp.Find ("Gold").Find ("Result").Find ("Car_Info");
			tmp.Find ("icon_1").GetComponent<UISprite> ().spriteName = ii.carID.ToString();

			tmp.Find ("Class").transform.Find ("Label_Class").GetComponent<UILabel> ().text = ii.strClass;

			transform.GetChild (4).Find ("Gold").gameObject.SetActive (true);
			transform.GetChild (4).gameObject.SetActive (true);
			anim.Play ("gacha_Gold");
		}
	}

	public void OnOk()
	{
		// Reporting true and clearing first means the OnBack handler below finds finishCallback
		// null and does not also report false.
		if (finishCallback != null) {
			finishCallback (true);
		}
		finishCallback = null;

		if (MonoSingleton<GameManager>.instance.OnBack != null) {
			MonoSingleton<GameManager>.instance.OnBack ();
			// OnBack is cleared after running, but the handler it ran has already scheduled
			// setActionCallback to put backCall back.
			MonoSingleton<GameManager>.instance.OnBack = null;
		}
	}

	public void OnCanle()
	{
		

		// Same order as OnOk, but the result reported is false.
		if (finishCallback != null) {
			finishCallback (false);
		}
		finishCallback = null;

		if (MonoSingleton<GameManager>.instance.OnBack != null) {
			MonoSingleton<GameManager>.instance.OnBack ();
			MonoSingleton<GameManager>.instance.OnBack = null;
		}
	}

	/// <summary>
	/// The three tier buttons all confirm through OnOk.
	/// </summary>
	public void OnBronze()
	{
		OnOk ();
	}

	public void OnSilver()
	{
		OnOk ();
	}

	public void OnGold()
	{
		OnOk ();
	}

	public void OnHelpWin(Action<bool> callback)
	{
		finishCallback = callback;

		backCall = MonoSingleton<GameManager>.instance.OnBack;
		MonoSingleton<GameManager>.instance.OnBack = () => {
			if (finishCallback != null) {
				finishCallback (false);
			}
			finishCallback = null;
			// The tutorial animation is stopped before the popup hides.
			transform.GetChild (8).GetComponent<pvpTutoCtrl> ().OnAniStop ();
            Invoke("setActionCallback", 0.1f);
            this.gameObject.SetActive(false);
		};

		transform.GetChild (8).gameObject.SetActive (true);
		transform.GetChild (8).GetComponent<pvpTutoCtrl> ().OnAniStart ();
	}

	public void OnUpBadge(Action<bool> callback)
	{
		finishCallback = callback;

		backCall = MonoSingleton<GameManager>.instance.OnBack;
		MonoSingleton<GameManager>.instance.OnBack = () => {
			if (finishCallback != null) {
				finishCallback (false);
			}
			finishCallback = null;
            Invoke("setActionCallback", 0.1f);
            this.gameObject.SetActive(false);
		};

		Transform tmp = transform.GetChild (9).Find ("info");

		pvpraceStatus.Item tmpRace = pvpraceStatus.Get (PVPmgr.instance.pvp.pvpRaceId);
		int trophyLv = tmpRace.Rank_Num;

		// Same 1 to 3 Roman numeral mapping as the info panel; any other rank leaves the label
		// unchanged.
		if (trophyLv == 1) {
			tmp.Find ("Label_Rank").GetComponent<UILabel> ().text = "I";
		}
		else if (trophyLv == 2) {
			tmp.Find ("Label_Rank").GetComponent<UILabel> ().text = "II";
		}
		else if (trophyLv == 3) {
			tmp.Find ("Label_Rank").GetComponent<UILabel> ().text = "III";
		}

		tmp.Find ("Sprite_1").GetComponent<UISprite> ().spriteName = tmpRace.Rank_File.ToString ();

		tmp.Find ("Label_LV").GetComponent<UILabel> ().text = string.Format ("LEVEL {0}", tmpRace.LEVEL);

		transform.GetChild (9).gameObject.SetActive (true);
		transform.GetChild (9).GetComponent<Animation> ().Play ("Upgrade_Rank_1");

        // The rank-up sound plays as the panel and its animation start.
        MonoSingleton<AccountManager>.instance._audio.playRankUp();
	}

	public void OnFirstUp(Action<bool> callback)
	{
		finishCallback = callback;

		backCall = MonoSingleton<GameManager>.instance.OnBack;
		MonoSingleton<GameManager>.instance.OnBack = () => {
			if (finishCallback != null) {
				finishCallback (false);
			}
			finishCallback = null;
            Invoke("setActionCallback", 0.1f);
            this.gameObject.SetActive(false);
		};

		// Child 10 is shown with no other setup; its result comes from OnOk or OnCanle.
		transform.GetChild (10).gameObject.SetActive (true);
	}

	public void OnCarFull(Action<bool> callback)
	{
		finishCallback = callback;

		backCall = MonoSingleton<GameManager>.instance.OnBack;
		MonoSingleton<GameManager>.instance.OnBack = () => {
			if (finishCallback != null) {
				finishCallback (false);
			}
			finishCallback = null;
            
            Invoke("setActionCallback", 0.1f);
            this.gameObject.SetActive(false);
		};

		transform.GetChild (11).gameObject.SetActive (true);
	}
}

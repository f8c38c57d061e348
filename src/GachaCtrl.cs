/*
 * Shows a confirmation popup for one of three tiers (index 0 to 2), then a result popup filled
 * from the newest entry in PVPmgr's list. While the confirmation is open, GameManager.OnBack is
 * swapped for a handler that reports false to the caller and closes the parent. OnOk reports true,
 * hides the confirmation and, 0.1 s later through Invoke, restores the saved back handler and
 * fills and animates the result popup. OnFinish closes the parent and forwards a pending cash
 * result.
 */
using UnityEngine;

public class gachaCtrl : MonoBehaviour
{
	public GameObject[] popwins;
	public GameObject[] popresult;


	/// <summary>
	/// Caller's callback; it is nulled right after being called, so it fires at most once per
	/// gachaResult.
	/// </summary>
	System.Action<bool> finishCallback = null;
	/// <summary>
	/// Back handler saved by gachaResult and put back by setActionCallback.
	/// </summary>
	System.Action backCall = null;


	/// <summary>
	/// Tier index set by gachaResult; indexes popwins and popresult in OnOk and setResultGacha.
	/// </summary>
	int selectIdx = 0;
	/// <summary>
	/// Set only in the gold branch of setResultGacha and consumed once by OnFinish.
	/// </summary>
	bool bCash = false;

	/// <summary>
	/// Hides three entries of each array, so both arrays need at least three elements.
	/// </summary>
	private void OnDisable()
	{
		popwins[ 0].SetActive( false);
		popwins[ 1].SetActive( false);
		popwins[ 2].SetActive( false);
		popresult[ 0].SetActive( false);
		popresult[ 1].SetActive( false);
		popresult[ 2].SetActive( false);
	}

	public void gachaResult( int idx, int carindex, System.Action<bool> callback)
	{
		finishCallback = callback;
		// The current handler is saved before it is replaced so setActionCallback can restore it.
		backCall = GameManager.instance.OnBack;
		GameManager.instance.OnBack = delegate {
			if( finishCallback != null) finishCallback( false);
			finishCallback = null;
			// Invoke looks the method up by name, so renaming setActionCallback breaks this
			// silently.
			Invoke( "setActionCallback", 0.1f);
			
			transform.parent.gameObject.SetActive( false);
			return;
		};
		transform.parent.gameObject.SetActive( true);
		gameObject.SetActive( true);
		selectIdx = idx;
		// A carindex of 0 leaves the confirmation car display untouched; otherwise the sprite is
		// named after the index, e.g. 3030 becomes "3030".
		if( carindex != 0)
		{
			// Indices 3027 to 3033 show Label_Class and hide icon_q; all others do the reverse.
			if( carindex >= 3027 && carindex <= 3033)
			{
				popwins[ idx].transform.Find( "Conferm").Find( "Car_Info").Find( "icon_q").gameObject.SetActive( false);
				popwins[ idx].transform.Find( "Conferm").Find( "Car_Info").Find( "Label_Class").gameObject.SetActive( true);
			}
			else
			{
				popwins[ idx].transform.Find( "Conferm").Find( "Car_Info").Find( "icon_q").gameObject.SetActive( true);
				popwins[ idx].transform.Find( "Conferm").Find( "Car_Info").Find( "Label_Class").gameObject.SetActive( false);
			}
			popwins[ idx].transform.Find( "Conferm").Find( "Car_Select").Find( "icon_1").GetComponent< UISprite>().spriteName = carindex.ToString();
		}
		popwins[ idx].SetActive( true);
	}

	void setActionCallback()
	{
		if( backCall != null) GameManager.instance.OnBack = backCall;
	}
	public void OnOk()
	{

		if( finishCallback != null) finishCallback( true);
		finishCallback = null;
		// OnBack stays null until setActionCallback restores it 0.1 s later.
		GameManager.instance.OnBack = null;
		Invoke( "setActionCallback", 0.1f);
		// Runs after the same delay and reads the last list entry, so mListPVP must hold at least
		// one car by then.
		Invoke( "setResultGacha", 0.1f);


		popwins[ selectIdx].SetActive( false);

	}
	void setResultGacha()
	{
		int count = PVPmgr.instance.pvp.mListPVP.Count;
		PVPCarInfo carinfo = PVPmgr.instance.pvp.mListPVP[ count- 1];

		Transform btn = transform.GetChild( 4);
		Animation ani = GetComponent< Animation>();

		popresult[ selectIdx].SetActive( true);
		btn = popresult[ selectIdx].transform.Find( "Result").Find( "Car_Info");
		if( selectIdx == 0)
		{
			btn.Find( "icon_1").GetComponent< UISprite>().spriteName = carinfo.carID.ToString();
			btn.Find( "Class").Find( "Label_Class").GetComponent< UILabel>().text = carinfo.strClass;
			Transform name = popresult[ selectIdx].transform.Find( "Result").Find( "BG_Group").Find( "Label_Name");
			// The localization key is 8000 plus the car ID, e.g. ID 3030 gives 11030.
			GameManager.instance.ChangeUILocalization( name, 8000 + carinfo.carID);
			ani.Play( "gacha_Bronze");
		}
		else if( selectIdx == 1)
		{
			btn.Find( "icon_1").GetComponent< UISprite>().spriteName = carinfo.carID.ToString();
			btn.Find( "Class").Find( "Label_Class").GetComponent< UILabel>().text = carinfo.strClass;
			Transform name = popresult[ selectIdx].transform.Find( "Result").Find( "BG_Group").Find( "Label_Name");
			GameManager.instance.ChangeUILocalization( name, 8000 + carinfo.carID);
			ani.Play( "gacha_Silver");
		}
		else if( selectIdx == 2)
		{
			// Only the gold tier also sets the Conferm car icon inside its result popup.
			popresult[ selectIdx].transform.Find( "Conferm").Find( "Car_Select").Find( "icon_1").GetComponent< UISprite>().spriteName = carinfo.carID.ToString();
			Transform name = popresult[ selectIdx].transform.Find( "Result").Find( "BG_Group").Find( "Label_Name");
			GameManager.instance.ChangeUILocalization( name, 8000 + carinfo.carID);
			btn.Find( "icon_1").GetComponent< UISprite>().spriteName = carinfo.carID.ToString();
			btn.Find( "Class").Find( "Label_Class").GetComponent< UILabel>().text = carinfo.strClass;
			// Cars 3027 to 3033 swap which Car_Info icon is visible and mark bCash so OnFinish
			// calls cashResult.
			if( carinfo.carID >= 3027 && carinfo.carID <= 3033)
			{
				popresult[ selectIdx].transform.Find( "Conferm").Find( "Car_Info").Find( "icon_1 (2)").gameObject.SetActive( false);
				popresult[ selectIdx].transform.Find( "Conferm").Find( "Car_Info").Find( "icon_1 (4)").GetChild( 0).gameObject.SetActive( true);
				bCash = true;
			}
			else
			{
				popresult[ selectIdx].transform.Find( "Conferm").Find( "Car_Info").Find( "icon_1 (2)").gameObject.SetActive( true);
				popresult[ selectIdx].transform.Find( "Conferm").Find( "Car_Info").Find( "icon_1 (4)").GetChild( 0).gameObject.SetActive( false);
				bCash = false;
			}

			ani.Play( "gacha_Gold");
		}
	}
	public void OnFinish()
	{
		// The flag is cleared before cashResult, so a second OnFinish does not repeat the call.
		if( bCash == true)
		{
			bCash = false;
			GameManager.instance.gameUi.cashResult( true);
		}
		transform.parent.gameObject.SetActive( false);
	}
}

/*
 * Runs the popup for evolving one part of the main PVP car. EvoResult opens it and works out the
 * badge price and base success percent from class data and the part's star level. The left and
 * right buttons add evo cubes, each raising the percent by DeltaAdd. OnOk spends badges and cubes,
 * draws a random roll, reports the outcome through the callback and shows pvpPopCtrl's result.
 * Cancel and back report false. The back handler that was there before is put back 0.1 s later.
 */
using UnityEngine;

public class evoPopCtrl : MonoBehaviour {

	public GameObject leftBtn;
	public GameObject rightBtn;
	public GameObject upBtn;

	public UILabel lbCube;
	public UILabel lbBadge;
	public UILabel lbPart;
	public UILabel lbPer;

	public UISprite evoGage;
	public UISprite spPart;
	/// <summary>
	/// Number of evo cubes the player has added.
	/// </summary>
	private int clickCnt = 0;

	private int buyBagde = 0;
	public UILabel myBagde;
	public UILabel myEvoCube;

	private const int EVO_COST = 50;

	private System.Action<bool> finishCallback;
	private System.Action backCall;

	/// <summary>
	/// 0 until OnOk decides, which tells the back handler whether to close the parent or only this
	/// panel.
	/// </summary>
	private int mSuccess = 0; //1 - Success, 2 - Fail

	private int DeltaAdd =0;
	private int perBase = 0;

	public void OnLeft() {
		clickCnt -= 1;
		if ( clickCnt <= 0 ){
			clickCnt =0;
			if ( leftBtn.activeSelf ){
				leftBtn.SetActive(false);
			}
		}
		if ( !rightBtn.activeSelf )
			rightBtn.SetActive(true);

		CheckStatus();
	}

	public void OnRight() {
		clickCnt += 1;
		// The right button hides once no cubes would remain, or once the percent passes 100.
		if ( PVPmgr.instance.pvp.mEvoCubeCount - clickCnt <= 0){
			if ( rightBtn.activeSelf ){
				rightBtn.SetActive(false);
			}
		}
		if ( perBase + DeltaAdd * clickCnt > 100 )
		{
			if ( rightBtn.activeSelf ){
				rightBtn.SetActive(false);
			}	
		}
		if ( !leftBtn.activeSelf )
			leftBtn.SetActive(true);

		CheckStatus();
	}

	void CheckStatus() {
		// The displayed percent is capped at 100. For example, base 30 plus 3 cubes at 25 each
		// shows 100 rather than 105.
		int per = perBase + DeltaAdd * clickCnt;
		if ( per > 100)
			per = 100;
		evoGage.fillAmount = per / 100f;
		lbPer.text = string.Format("{0}%",per);
		lbCube.text = string.Format("+{0}",clickCnt);
		myEvoCube.text = string.Format("{0}",PVPmgr.instance.pvp.mEvoCubeCount - clickCnt);
	}

	public void OnInit() {

	}

	/// <summary>
	/// Calls the current back handler, which is this popup's own, before clearing it. That handler
	/// schedules the restore of the previous one 0.1 s later.
	/// </summary>
	public void OnCancel() {
		if ( finishCallback != null )
			finishCallback(false);

		finishCallback = null;
		if ( GameManager.instance.OnBack != null ) {
			GameManager.instance.OnBack();
			GameManager.instance.OnBack = null;
		}
	}

	public void OnOk() {
		if ( PVPmgr.instance.pvp.mBadgeCount - buyBagde < 0 ) {
			//not enough badge!!
			return;
		}

		GameManager.instance.gameUi.minusBagdeCount(buyBagde);
		GameManager.instance.gameUi.minusEvoCubeCount(clickCnt);


		// The roll succeeds when a draw from 0 to 100000 falls below percent × 1000; 35% succeeds
		// below 35000.
		int totalPer = perBase + DeltaAdd * clickCnt;
		
		int mRnd = (int)Well512.Next(0,100000);
		float iPer = totalPer * 0.01f * 100000f;
		if ( mRnd < iPer ) {
			if ( finishCallback != null ) 
				finishCallback(true);
			
			finishCallback = null;
			mSuccess = 1;
		}else{
			if ( finishCallback != null )
				finishCallback(false);
			
			finishCallback = null;
			mSuccess = 2;
		}
		if ( GameManager.instance.OnBack != null )
		{
			// Back is cleared while the result popup is up; setActionCallback restores it after
			// the result closes.
			GameManager.instance.OnBack = null;
		}

		transform.gameObject.SetActive(false);

		if ( mSuccess == 1 ) {
			NGUITools.FindInParents<pvpPopCtrl>(gameObject).EvoResult(0, (b)=>{
				Invoke ("setActionCallback", 0.1f);
				transform.parent.gameObject.SetActive (false);
			});
		}else{
			NGUITools.FindInParents<pvpPopCtrl>(gameObject).EvoResult(1, (b)=>{
				Invoke ("setActionCallback", 0.1f);
				transform.parent.gameObject.SetActive (false);
			});
		}
	}

	void setActionCallback() {
		if ( backCall != null )
		{
			GameManager.instance.OnBack = backCall;
		}
	}

	public void EvoResult(int idx, int carindex, System.Action<bool> callback) {
		// Maps idx 0–6 to body, engine, tire, gearbox, intake, nitro power and nitro time.
		PVPCarInfo _pvpcar = PVPmgr.instance.pvp.mListPVP[PVPmgr.instance.pvp.pvpMainCarIndex];
		classStatus.Item _classInfo = classStatus.Get(_pvpcar.carClass + 400);

		int type = idx + 5000;

		int curEvoStar = 0;
		string strType = null;
		int partName = 0;
		int expectStar = 0;
		switch(type) {
		case 5000:
			curEvoStar = _pvpcar.bodyStar;
			strType = "Upgrade_icon_Body";
			partName = 16008;
			break;
		case 5001:
			curEvoStar = _pvpcar.engineStar;
			strType = "Upgrade_icon_Engine";
			partName = 16005;
			break;
		case 5002:
			curEvoStar = _pvpcar.tireStar;
			strType = "Upgrade_icon_Tire";
			partName = 16011;
			break;
		case 5003:
			curEvoStar = _pvpcar.gearBoxStar;
			strType = "Upgrade_icon_Gearbox";
			partName = 16013;
			break;
		case 5004:
			curEvoStar = _pvpcar.intakeStar;
			strType = "Upgrade_icon_Intake";
			partName = 16006;
			break;
		case 5005:
			curEvoStar = _pvpcar.bsPowerStar;
			strType = "Upgrade_icon_Nitro";
			partName = 18222;
			break;
		case 5006:
			curEvoStar = _pvpcar.bsTimeStar;
			strType = "Upgrade_icon_NitroTime";
			partName = 18223;
			break;
		}

		// Price grows with the star level: EvoPrice 100, star 2, EvoPrice_X 2 and EvoPrice_V 500
		// give 100 + 100·4·500·0.001 = 300 badges.
		float price = 0f;
		if ( curEvoStar == 0 )
			price = _classInfo.EvoPrice;
		else
			price = _classInfo.EvoPrice + (_classInfo.EvoPrice * Mathf.Pow(curEvoStar, _classInfo.EvoPrice_X) * _classInfo.EvoPrice_V * 0.001f); 

		buyBagde = (int)price;
		lbBadge.text = buyBagde.ToString();

		mSuccess = 0;
		clickCnt = 0;
		lbCube.text = string.Format("{0}",clickCnt);
		if ( PVPmgr.instance.pvp.mEvoCubeCount == 0){
			leftBtn.SetActive(false);
			rightBtn.SetActive(false);
		}else{
			if ( leftBtn.activeSelf)
				leftBtn.SetActive(false);
			if ( !rightBtn.activeSelf)
				rightBtn.SetActive(true);
		}

		evoGage.fillAmount = _classInfo.Evocube_Percent_D / 100f;
		perBase = _classInfo.Evocube_Percent_D;

		string name = Localization.Get(partName.ToString());
		lbPart.text = name;
		spPart.spriteName = strType;

		DeltaAdd = _classInfo.Evocube_Percent_Add;

		lbPer.text = string.Format("{0}%",perBase);

		finishCallback = callback;
		// Saves the current back handler and installs one that reports failure and closes the
		// popup.
		backCall = GameManager.instance.OnBack;
		GameManager.instance.OnBack =()=>{
			if ( finishCallback != null )
				finishCallback(false);

			finishCallback = null;

			Invoke ("setActionCallback", 0.1f);
			if ( mSuccess == 0 )
			{
				transform.parent.gameObject.SetActive(false);
			}else{
				transform.gameObject.SetActive(false);
			}
		};
		transform.gameObject.SetActive(true);

		// The upgrade button is disabled when badges are short of the price.
		if ( PVPmgr.instance.pvp.mBadgeCount - buyBagde < 0){
			upBtn.GetComponent<UIButton>().isEnabled = false;
		}else{
			upBtn.GetComponent<UIButton>().isEnabled = true;
		}
	}
}

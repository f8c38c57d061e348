/*
 * Drives a car part upgrade window with seven part slots, each holding an upgrade button, an
 * evolution (star) button, a level label, a gauge and a cost label, plus an info panel for the
 * current car's stats. OnInit wires the slots and click handlers once, enables upgrade buttons by
 * affordability and refreshes the overall completion percentage. An upgrade press spends from
 * GV.bigCube, raises one level on the main car record in PVPmgr, then refreshes cost, buttons and
 * the affected stat gauges. A star press waits for an asynchronous OnEvo callback before raising a
 * star count. Slot index i maps to part code i+5000 throughout.
 */
using UnityEngine;
using System;


public class upgradeWinCtrl : MonoBehaviour {

	public GameObject infoWin;
	public GameObject upSlotWin;
	/// <summary>
	/// A null value means the window is not wired yet; both OnStautusInit and SelectedCarInfo test
	/// it as the initialized flag.
	/// </summary>
	Transform[] partSlots;

	/// <summary>
	/// Builds every per-slot array in one pass from the first seven children of upSlotWin, so child
	/// order fixes which slot index each part gets.
	/// </summary>
	void OnStautusInit()
	{
		
		
		if(partSlots == null)
		{
			partSlots = new Transform[7];

			partUpButton = new UIButton[7];
			
			partStarButton = new UIButton[7];
			
			partValue = new UILabel[7];
			
			maxLabel = new Transform[7];
			
			partGage = new UISprite[7];
			
			lvLabel = new UILabel[7];

			EventDelegate tmp;
			
			// Each child is found by name, so a renamed or missing child makes the chained Find or
			// GetComponent call throw a NullReferenceException here.
			for(int i = 0; i<7; i++)
			{
				
				partSlots[i] = upSlotWin.transform.GetChild(i);
				partUpButton[i] = partSlots[i].Find("BTN_Upgrade").GetComponent<UIButton>();
				partSlots[i].Find("BTN_Upgrade").GetComponent<UIPlaySound>().trigger = UIPlaySound.Trigger.OnPress;
				partStarButton[i] = partSlots[i].Find("BTN_Evolution").GetComponent<UIButton>();
				partValue[i] = partSlots[i].Find("BTN_Upgrade").Find("Label_Num").GetComponent<UILabel>();
				maxLabel[i] = partSlots[i].Find("Label_Full");
				partGage[i] = partSlots[i].Find("Gage").Find("Up").GetComponent<UISprite>();
				lvLabel[i] = partSlots[i].Find("Label_LV").GetComponent<UILabel>();
				
				// The string must match the handler's method name, and the slot index is bound as
				// its single argument so one handler serves all seven buttons.
				tmp = new EventDelegate(this, "OnUpPartPress");
				tmp.parameters[0] = new EventDelegate.Parameter(i);
				// AddComponent attaches a new trigger each time, and this only runs while
				// partSlots is null, so each button gets one trigger.
				partUpButton[i].transform.gameObject.AddComponent<UIEventTrigger>().onClick.Add(tmp);
								
				tmp = new EventDelegate(this, "OnStarUpPress");
				tmp.parameters[0] = new EventDelegate.Parameter(i);
				partStarButton[i].transform.gameObject.AddComponent<UIEventTrigger>().onClick.Add(tmp);
				
			}

			// Must come after the arrays are filled, because SelectedCarInfo returns early while
			// partSlots is null.
			SelectedCarInfo();
		}
		
	}
	
	/// <summary>
	/// Sets the icon sprite named by the car ID and localizes the name with key carID+8000, so car
	/// 12 uses key 8012.
	/// </summary>
	void ChangeCarInfo(PVPCarInfo car)
	{
		Transform carStats = infoWin.transform.Find("Car_Stat");

		carStats.Find("icon").GetComponent<UISprite>().spriteName = car.carID.ToString();
		MonoSingleton<GameManager>.instance.ChangeUILocalization( carStats.Find("Label_Name"), car.carID+8000);
		
		carStats.Find ("Class").Find("Label_Class").GetComponent<UILabel>().text = car.strClass;
		
	}
	
	/// <summary>
	/// Sums the seven part levels and divides by 155, the sum of five caps of 25 and two caps of
	/// 15; a total of 31 levels gives fill 0.2 and label "20%".
	/// </summary>
	void OnCarStats()
	{
		
		PVPCarInfo carInfo = MonoSingleton<GameManager>.instance.getCurrentCarInfo(0);
		float totalPercent = carInfo.bodyLv+carInfo.engineLv+carInfo.bsTimeLv+carInfo.bsPowerLv+carInfo.gearBoxLv+carInfo.intakeLv+carInfo.tireLv;
		totalPercent /= 155f;

		Transform gage =infoWin.transform.Find("Gage");
		gage.Find("Percent").Find("Gage_Stat").GetComponent<UISprite>().fillAmount = totalPercent;
		// Rounding happens after the fill is set, so the sprite keeps the exact fraction and only
		// the label shows a whole percent.
		totalPercent = Mathf.Round(totalPercent*100);
		gage.Find("Percent").Find("Label_Stat").GetComponent<UILabel>().text = string.Format("{0}%",totalPercent);
		
	}
	
	/// <summary>
	/// Takes a stat code 5000 to 5006, not a slot index, computes that stat from the car table base
	/// value plus per-level contributions with levels capped, scales it by the class multiplier and
	/// divides by the table maximum for the fill. Example for 5000: G_Power 100, G_BodyToPower 2,
	/// bodyLv 30 capped to 25 gives 150; classAdd 1.2 gives 180; with max 360 the fill is 0.5.
	/// </summary>
	void changeCarGage(PVPCarInfo car, int idx)
	{
		

		Transform gage =infoWin.transform.Find("Gage");
		Transform target = null;
		
		carStatus.Item mItem = carStatus.Get(car.carID);
		int maxSlotLv = 25;
		int maxStat = 0;
		float gageVal = 0f;
		float statVal = 0f;
		float addVal = 0f;
		float val = 0f;

		// For 5006 no case assigns target, so it stays null and the final label block is skipped
		// for that code.
		switch(idx)
		{
			case 5000:
				target = gage.Find("Power");
				int bodyLv = car.bodyLv;
				int engineLv = car.engineLv;
				int intakeLv = car.intakeLv;
				if(bodyLv >= maxSlotLv){bodyLv = maxSlotLv;}
				if(engineLv >= maxSlotLv){engineLv = maxSlotLv;}
				if(intakeLv >= maxSlotLv){intakeLv = maxSlotLv;}
				val =  mItem.G_Power + (mItem.G_BodyToPower * bodyLv) +  (mItem.G_EngineToPower* engineLv) + (mItem.G_IntakeToPower*intakeLv);
				addVal = val * car.classAdd;
				maxStat = mItem.G_Power_Max;
				gageVal = addVal/maxStat;
				break;
			case 5001:
				target = gage.Find("Weight");
				int bodyLv2 = car.bodyLv;
				if(bodyLv2 >= maxSlotLv){bodyLv2 = maxSlotLv;}
				// Body level is subtracted here, so a higher body level lowers the shown weight.
				val =  mItem.G_Weight - (mItem.G_BodyToWeight * bodyLv2);
				addVal = val * car.classMinus;//차량무게는 등급이 높아질수록 낮아져야하므로 마이너스 시킴
				maxStat = mItem.G_Weight_Max;
				gageVal = addVal/maxStat;
				break;
			case 5002:
				int bodyLv3 = car.bodyLv;
				int tireLv = car.tireLv;
				if(bodyLv3 >= maxSlotLv){bodyLv3 = maxSlotLv;}
				if(tireLv >= maxSlotLv){tireLv = maxSlotLv;}
				target = gage.Find("Grip");
				
				///  그립력 = 기본 그립력 + (차체강화수치 * x) + (타이어 강화수치 * y) * A
				val =  mItem.G_Grip + (mItem.G_BodyToGrip * bodyLv3) + (mItem.G_TireToGrip* tireLv);
				addVal = val * car.classAdd;
				maxStat = mItem.G_Grip_Max;
				gageVal = addVal/maxStat;
				break;
			case 5003:
				int transLv = car.gearBoxLv;
				int intakeLv3 = car.intakeLv;
				if(transLv >= maxSlotLv){transLv = maxSlotLv;}
				if(intakeLv3 >= maxSlotLv){intakeLv3 = maxSlotLv;}
				target = gage.Find("Gearbox");
				// 기어변속력 = 기본 변속력 저항값 + (변속기 강화 수치 * )
				val =  mItem.G_Gearbox + (mItem.G_GearboxToGearbox * transLv) + (mItem.G_InTakeToGearbox* intakeLv3);
				addVal = val * car.classAdd;
				maxStat = mItem.G_Gearbox_Max;
				gageVal = addVal/maxStat;
				break;
			case 5004:
				target = gage.Find("Boos");
				int btlv = car.bsPowerLv;
				// Boost stats cap at 15 levels instead of 25.
				maxSlotLv = 15;
				if(btlv >= maxSlotLv){btlv = maxSlotLv;}
				val = mItem.G_BoostPower  + (mItem.G_BpowerToBpower* btlv);
				addVal = val * car.classAdd;
				maxStat = mItem.G_BoostPower_Max;
				gageVal = addVal/maxStat;
				break;
			case 5005:
				// Shares the boost gauge with 5004 but writes only the time label, leaving that
				// gauge's fill and stat label to 5004.
				target = gage.Find("Boos");
				int bttlv = car.bsTimeLv;
				maxSlotLv = 15;
				if(bttlv >= maxSlotLv){bttlv = maxSlotLv;}
				float ctTime = mItem.G_BoostTime  + (mItem.G_BtimeToBtime* bttlv);
				ctTime *=car.classAdd;
				// Scaled by 0.001 and shown with format #.#, so 2500 with classAdd 1.0 shows
				// "(2.5s)".
				ctTime *= 0.001f;
				target.Find ("Label_Stat_time").GetComponent<UILabel>().text = string.Format("({0:#.#}s)",ctTime);
				break;
			case 5006:
				break;
		}
		
		//적용공식*소수점 쳐리하기
		if(idx != 5005 && idx != 5006)
		{
			// Only the label is rounded; the fill uses the unrounded ratio computed above.
			addVal = Mathf.Round (addVal);
			target.Find ("Label_Stat").GetComponent<UILabel>().text = string.Format("{0}",addVal );
			target.Find ("Gage_Stat").GetComponent<UISprite>().fillAmount = gageVal;
		}
	}
	
	
	/// <summary>
	/// Does nothing until the slots are wired, then refreshes each slot's buttons and cost and
	/// calls changeCarGage for each code 5000 to 5006.
	/// </summary>
	public void SelectedCarInfo()
	{
		if(partSlots == null)
		{
			return;
		}
		PVPCarInfo mCarInfo = MonoSingleton<GameManager>.instance.getCurrentCarInfo(0);
		carStatus.Item mItem = carStatus.Get(mCarInfo.carID);
		ChangeCarInfo(mCarInfo);
		
		for(int i=0; i<7; i++)
		{
			partUpStarUpCheck(mCarInfo, mItem,i);
			OnUpPartCost(mCarInfo, mItem,i);
			changeCarGage(mCarInfo, i+5000);
		}
		
	}
	
	/// <summary>
	/// Set by OnRestartWin so the next OnInit reloads slot data for the current car before the
	/// other refresh steps.
	/// </summary>
	bool bPre = false;
	
	public void OnRestartWin()
	{
		bPre = true;
	}
	
 	/// <summary>
 	/// On the first call partSlots is null, so SelectedCarInfo returns at once and OnStautusInit
 	/// does the fill instead; OnPartDollarCheck then relies on partCost values written by
 	/// OnUpPartCost.
 	/// </summary>
 	public void OnInit()
	{
		if( bPre )
		{
			SelectedCarInfo();
			bPre = false;	
		}

		OnStautusInit();
		OnPartDollarCheck();
		OnCarStats();
	}
	
	/// <summary>
	/// Uses the stored prices from the last OnUpPartCost rather than recomputing them, so balance
	/// changes made elsewhere show up here.
	/// </summary>
	void OnPartDollarCheck()
	{
		for(int i=0; i<7; i++)
		{
			partUpButton[i].isEnabled = OnThrophyCheck(partCost[i]);		
		}
		
	}
	
	/// <summary>
	/// Last computed price for each slot, stored unrounded; written by OnUpPartCost and read by the
	/// affordability check and the deduction.
	/// </summary>
	float[] partCost = new float[7];
	/// <summary>
	/// Re-checks affordability, raises the level chosen by the part code on the main car record,
	/// writes that record back to the list, spends the cost and refreshes the slot, the buttons,
	/// the overall percentage and the linked gauges.
	/// </summary>
	void OnUpPartPress(int idx)
	{
		if( ! OnThrophyCheck( partCost[idx] )) { return; }//돈이 부족하면 업그레이드 불가능
		
		int partIdx = idx+5000;
		PVPCarInfo carinfo;
		
		carinfo = PVPmgr.instance.pvp.mListPVP[ PVPmgr.instance.pvp.pvpMainCarIndex ];

		switch(partIdx)
		{
			case 5000:
			carinfo.bodyLv ++;
			break;
			case 5001:
			carinfo.engineLv ++;
			break;
			case 5002:
			carinfo.tireLv ++;
			break;
			case 5003:
			carinfo.gearBoxLv ++;
			break;
			case 5004:
			carinfo.intakeLv ++;
			break;
			case 5005:
			carinfo.bsPowerLv ++;
			break;
			case 5006:
			carinfo.bsTimeLv ++;
			break;
			
		}
		
		PVPmgr.instance.pvp.mListPVP[ PVPmgr.instance.pvp.pvpMainCarIndex ] = carinfo;//에이스를 대표로 저장
		// Spends the price stored for the level just left; it must run before OnUpPartCost below
		// overwrites partCost with the next level's price.
		OnThrophyMinius(partCost[idx]);
		carStatus.Item mItem = carStatus.Get(carinfo.carID);
		partUpStarUpCheck(carinfo, mItem, idx);
		OnUpPartCost(carinfo, mItem, idx);
		OnPartDollarCheck();
		OnCarStats();
		
		//파츠에 차량정보창이 있으므로 차량선택에 업데이트
		MonoSingleton<GameManager>.instance.gameUi.mainBTN[29].GetComponent<pvpInfo>().carInfoStatus();
		// Maps the upgraded part code to the stat gauge codes it redraws; the upgrade by code 5000
		// redraws three gauges.
		switch(partIdx)
		{
			//차량업데이트가 파츠강화(무게,파워,그립력), 변속기(변속력), 인테이크(변속력,파워), 터보 (터보력,터보시간)
			case 5000:
			changeCarGage(carinfo,5000);
			changeCarGage(carinfo,5001);
			changeCarGage(carinfo,5002);
			break;
			case 5001:
			changeCarGage(carinfo,5000);
			break;
			case 5002:
			changeCarGage(carinfo,5002);
			break;
			case 5003:
			changeCarGage(carinfo,5003);
			break;
			case 5004:
			changeCarGage(carinfo,5000);
			changeCarGage(carinfo,5003);
			break;
			case 5005:
			changeCarGage(carinfo,5004);
			break;
			case 5006:
			changeCarGage(carinfo,5005);
			break;
			
		}
	}
	
	/// <summary>
	/// Disables the star button while the OnEvo request is pending and passes the last list index
	/// as its second argument. The callback re-enables the button whatever the result, and only on
	/// success raises the star count and rechecks the slot.
	/// </summary>
	void OnStarUpPress(int idx)
	{
		partStarButton[idx].isEnabled = false;
		//서버 인증절차거침
		MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.OnEvo(idx, PVPmgr.instance.pvp.mListPVP.Count-1, delegate( bool b)
					{
			partStarButton[idx].isEnabled = true;
			if( !b ){ return; }
			
			int partIdx = idx+5000;
			PVPCarInfo carinfo;
			
			carinfo = PVPmgr.instance.pvp.mListPVP[ PVPmgr.instance.pvp.pvpMainCarIndex ];		
			switch(partIdx)
			{
			case 5000:
				carinfo.bodyStar ++;
				break;
			case 5001:
				carinfo.engineStar ++;
				break;
			case 5002:
				carinfo.tireStar ++;
				break;
			case 5003:
				carinfo.gearBoxStar ++;
				break;
			case 5004:
				carinfo.intakeStar ++;
				break;
			case 5005:
				carinfo.bsPowerStar ++;
				break;
			case 5006:
				carinfo.bsTimeStar ++;
				break;			
			}
			
			PVPmgr.instance.pvp.mListPVP[ PVPmgr.instance.pvp.pvpMainCarIndex ] = carinfo;//에이스를 대표로 저장
			carStatus.Item mItem = carStatus.Get(carinfo.carID);
			partUpStarUpCheck(carinfo, mItem, idx);
		}
		);
	}
	
	UIButton[] partStarButton;
	UIButton[] partUpButton;
	UILabel[] partValue;
	UILabel[] partStarValue;	
	UISprite[] partGage;
	Transform[] maxLabel;
	UILabel[] lvLabel;
	/// <summary>
	/// Shows either the upgrade or the star button for a slot. At the level cap it hides both and
	/// shows the full label. At each multiple of 5 the upgrade button shows only when stars equal
	/// level/5: level 10 with 1 star shows the star button, and after reaching 2 stars it shows
	/// upgrade.
	/// </summary>
	void partUpStarUpCheck(PVPCarInfo carinfo, carStatus.Item mItem,  int idx)
	{
		int partIdx = idx+5000;
		int remainder = 0;
		GameObject tmpUp = null;
		
		int maxSlotLv = 25;
		
		
		int partLevel = 0;
		int partStar = 0;
		switch(partIdx)
		{
			case 5000:
			partLevel = carinfo.bodyLv;
			partStar = carinfo.bodyStar;
			break;
			case 5001:
			partLevel = carinfo.engineLv;
			partStar = carinfo.engineStar;
			break;
			case 5002:
			partLevel = carinfo.tireLv;
			partStar = carinfo.tireStar;
			break;
			case 5003:
			partLevel = carinfo.gearBoxLv;
			partStar = carinfo.gearBoxStar;
			break;
			case 5004:
			partLevel = carinfo.intakeLv;
			partStar = carinfo.intakeStar;
			break;
			case 5005:
			maxSlotLv = 15;
			partLevel = carinfo.bsPowerLv;
			partStar = carinfo.bsPowerStar;
			break;
			case 5006:
			maxSlotLv = 15;
			partLevel = carinfo.bsTimeLv;
			partStar = carinfo.bsTimeStar;
			break;			
		}
		
		lvLabel[idx].text = string.Format("LV.{0}",partLevel);
		// Level 10 of a 25 cap fills 0.4 of the slot gauge.
		partGage[idx].fillAmount = (float)partLevel/(float)maxSlotLv;
		
		if(partLevel >= maxSlotLv)
		{
			
			if( !maxLabel[idx].gameObject.activeSelf )
				maxLabel[idx].gameObject.SetActive(true);
			
			partUpButton[idx].transform.gameObject.SetActive(false);
			partStarButton[idx].transform.gameObject.SetActive(false);
			return;
		}
		else
		{
			if( maxLabel[idx].gameObject.activeSelf )
				maxLabel[idx].gameObject.SetActive(false);
		}
		
		
		
		
		// A level of -1 stops here, after the label and gauge update, leaving both buttons as they
		// were.
		if( partLevel == -1 )
		{
			return;
		}

		tmpUp = partUpButton[idx].transform.gameObject;
		remainder = partLevel%5;
		int quotient = partLevel/5;//몫
		// Buttons are switched only when the upgrade button's active state has to change, and the
		// star button is always set to the opposite.
		if(remainder == 0)
		{
			if(quotient == partStar)
			{
				if(!tmpUp.activeSelf)
				{
					tmpUp.SetActive(true);
					partStarButton[idx].transform.gameObject.SetActive(false);
				}

			}
			else{
				if(tmpUp.activeSelf)
				{
					tmpUp.SetActive(false);
					partStarButton[idx].transform.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			if(!tmpUp.activeSelf)
			{
				tmpUp.SetActive(true);
			    partStarButton[idx].transform.gameObject.SetActive(false);
			}
		}

		
	}
	
	/// <summary>
	/// Rounds the float price to a whole number via decimal, parses it as BigInteger and returns
	/// true only when the balance is strictly greater, so a balance of 100 against a price of 100
	/// fails.
	/// </summary>
	bool OnThrophyCheck(float x)
	{
		var d = (decimal)x;
		d = Math.Round(d, 0);
		System.Numerics.BigInteger bigNum = System.Numerics.BigInteger.Parse(d.ToString());
		
		if(GV.bigCube - bigNum <= 0)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Runs the same strict check, then subtracts the price and recomputes GV.gDefaultCalss from
	/// the new balance.
	/// </summary>
	bool OnThrophyMinius(float x)
	{
		var d = (decimal)x;
		d = Math.Round(d, 0);
		System.Numerics.BigInteger bigNum = System.Numerics.BigInteger.Parse(d.ToString());
		
		if(GV.bigCube - bigNum <= 0)
		{
			return false;
		}
		GV.bigCube -= bigNum;
		GV.gDefaultCalss = carStorage.checkCubeClass(GV.bigCube);
		
		return true;
	}
	
	/// <summary>
	/// Level 0 costs the base price; higher levels cost base + base * level^((UpPrice_X+level)/2) *
	/// UpPrice_V * 0.001. With base 100, X 2, V 10 and level 2: 2^2 = 4, so 100 + 100*4*10*0.001 =
	/// 104.
	/// </summary>
	void OnUpPartCost(PVPCarInfo carinfo, carStatus.Item mItem, int idx)
	{
		int partIdx = idx+5000;
		
		float result=0;
		int partLevel = 0;
		
		
		
		switch(partIdx)
		{
			case 5000:
			if(carinfo.bodyLv == 0)
			{
			result = 	mItem.UpPrice_Body;
			}
			else
			{
				result = mItem.UpPrice_Body+mItem.UpPrice_Body*Mathf.Pow(carinfo.bodyLv,(mItem.UpPrice_X+carinfo.bodyLv)*0.5f)*mItem.UpPrice_V*0.001f;
			}
			break;
			case 5001:
			if(carinfo.engineLv == 0)
			{
			result = 	mItem.UpPrice_Engine;
			}
			else
			{
				result = mItem.UpPrice_Engine+mItem.UpPrice_Engine*Mathf.Pow(carinfo.engineLv,(mItem.UpPrice_X+carinfo.engineLv)*0.5f)*mItem.UpPrice_V*0.001f;
			}
			break;
			case 5002:
			if(carinfo.tireLv == 0)
			{
			result = 	mItem.UpPrice_Tire;
			}
			else
			{
				result = mItem.UpPrice_Tire+mItem.UpPrice_Tire*Mathf.Pow(carinfo.tireLv,(mItem.UpPrice_X+carinfo.tireLv)*0.5f)*mItem.UpPrice_V*0.001f;
			}
			break;
			case 5003:
			if(carinfo.gearBoxLv == 0)
			{
			result = 	mItem.UpPrice_Gearbox;
			}
			else
			{
				result = mItem.UpPrice_Gearbox+mItem.UpPrice_Gearbox*Mathf.Pow(carinfo.gearBoxLv,(mItem.UpPrice_X+carinfo.gearBoxLv)*0.5f)*mItem.UpPrice_V*0.001f;
			}
			break;
			case 5004:
			if(carinfo.intakeLv == 0)
			{
			result = 	mItem.UpPrice_Intake;
			}
			else
			{
				result = mItem.UpPrice_Intake+mItem.UpPrice_Intake*Mathf.Pow(carinfo.intakeLv,(mItem.UpPrice_X+carinfo.intakeLv)*0.5f)*mItem.UpPrice_V*0.001f;
			}
			break;
			case 5005:
			if(carinfo.bsPowerLv == 0)
			{
			result = 	mItem.UpPrice_BoostPower;
			}
			else
			{
				result = mItem.UpPrice_BoostPower+mItem.UpPrice_BoostPower*Mathf.Pow(carinfo.bsPowerLv,(mItem.UpPrice_X+carinfo.bsPowerLv)*0.5f)*mItem.UpPrice_V*0.001f;
			}
			break;
			case 5006:
			if(carinfo.bsTimeLv == 0)
			{
			result = 	mItem.UpPrice_BoostTime;
			}
			else
			{
				result = mItem.UpPrice_BoostTime+mItem.UpPrice_BoostTime*Mathf.Pow(carinfo.bsTimeLv,(mItem.UpPrice_X+carinfo.bsTimeLv)*0.5f)*mItem.UpPrice_V*0.001f;
			}
			break;
		}
			// Enables the button by affordability, shows the rounded price through
			// Utility.ChangeMoney and stores the unrounded price for the later check and
			// deduction.
			partUpButton[idx].isEnabled = OnThrophyCheck(result);

			decimal d = (decimal)result;
			d = Math.Round(d, 0);
			partValue[idx].text = string.Format("{0}",Utility.ChangeMoney(d.ToString ()));
			partCost[idx] = result;
	}

	void OnUpPartRelease(int idx)
	{
	}
}

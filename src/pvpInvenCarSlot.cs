/*
 * Shows one of the player's PVP cars from PVPmgr's list: its icon, localized name, class, an
 * Info_Selected marker for the main car, an upgrade gauge, and five stat gauges plus a boost-time
 * label. InitSlotStatus fills everything, while changeCarValue redraws only the two kinds of
 * gauge. Each stat adds the capped part levels, times per-level gains from carStatus, to the car's
 * base stat, then applies the car's class multiplier.
 */
using UnityEngine;

public class pvpInvenCarSlot : MonoBehaviour {
	GameObject selectObj;

	public void InitSlotStatus(int idx)
	{
		PVPCarInfo mKart  = PVPmgr.instance.pvp.mListPVP[idx];

		transform.Find("icon_1").GetComponent<UISprite>().spriteName = mKart.carID.ToString();
		GameManager.instance.ChangeUILocalization(transform.Find("Label_Name"), mKart.carID+8000);

		transform.Find("Class").Find("Label_Class").GetComponent<UILabel>().text = mKart.strClass;
		selectmyCar(idx);
				
		// The seven levels are summed over 155. For example, a total of 62 gives a fill of 0.4 and
		// "40%".
		float get_value = mKart.bodyLv    + 
								mKart.engineLv  + 
								mKart.bsTimeLv  + 
								mKart.bsPowerLv + 
						mKart.gearBoxLv + 
						mKart.intakeLv + 
						mKart.tireLv;
				

		get_value = get_value / 155;
		Transform sub_view = transform.Find("UpgradeGage");
		sub_view.Find("gage").GetComponent<UISprite>().fillAmount = get_value;

		get_value = Mathf.Round(get_value * 100);
		sub_view.Find("Label_Percent").GetComponent<UILabel>().text = string.Format("{0}%", get_value);

		ChangeGageValue(idx);
	}

	/// <summary>
	/// The marker is shown only when idx equals pvpMainCarIndex and hidden otherwise, so calling
	/// this again after the main car changes refreshes the slot.
	/// </summary>
	public void selectmyCar(int idx)
	{
		if(selectObj == null)
			selectObj = transform.Find("Info_Selected").gameObject;

		if(PVPmgr.instance.pvp.pvpMainCarIndex == idx)
		{
			selectObj.SetActive(true);
		}
		else
		{
			if(selectObj.activeSelf)
			{
				selectObj.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Redraws the upgrade and stat gauges the same way InitSlotStatus does, leaving the icon,
	/// name, class and marker untouched.
	/// </summary>
	public void changeCarValue(int idx)
	{
		PVPCarInfo mKart  = PVPmgr.instance.pvp.mListPVP[idx];
		
		float get_value = mKart.bodyLv    + 
						  mKart.engineLv  + 
						  mKart.bsTimeLv  + 
						  mKart.bsPowerLv + 
						  mKart.gearBoxLv + 
						  mKart.intakeLv + 
						  mKart.tireLv;
		
		
		get_value = get_value / 155;
		Transform sub_view = transform.Find("UpgradeGage");
		sub_view.Find("gage").GetComponent<UISprite>().fillAmount = get_value;
		
		get_value = Mathf.Round(get_value * 100);
		sub_view.Find("Label_Percent").GetComponent<UILabel>().text = string.Format("{0}%", get_value);
		
		ChangeGageValue(idx);
	}

	//특화도 값 
	void ChangeGageValue(int idx)
	{
		PVPCarInfo node = PVPmgr.instance.pvp.mListPVP[idx];

		Transform grage = null;
		Transform sub_view = transform.Find("Gage");
		carStatus.Item mItem = carStatus.Get(node.carID);
		
		int max_lv = 25;
		int maxv = 0;
		int body_lv = 0;	
		int engine_lv = 0;
		
		int tire_lv = 0;
		int gearbox_lv = 0;
		
		int bs_power = 0;
		int bs_time = 0;
		
		float value = 0;
		float get_value = 0f;
		float plus_total = 0f;
		
		for(int i = 5000; i<= 5005; i++)
		{
			switch(i)
			{
				case 5000 :
					grage = sub_view.Find("Power");
					
					body_lv = node.bodyLv;
					engine_lv = node.engineLv;
					
					int intake_lv = node.intakeLv;
					
					// Levels at or above 25 count as 25. For example, body 30, engine 10 and
					// intake 25 are used as 25, 10 and 25.
					if(body_lv >= max_lv) 
						body_lv = max_lv;
					if(engine_lv >= max_lv) 
						engine_lv = max_lv;
					if(intake_lv >= max_lv) 
						intake_lv = max_lv;
					
					value = mItem.G_Power + mItem.G_BodyToPower *body_lv+ mItem.G_EngineToPower * engine_lv + mItem.G_IntakeToPower * intake_lv;
					
					maxv = mItem.G_Power_Max;

					plus_total = value *node.classAdd;
					get_value =(float)plus_total / maxv;
					break;
				case 5001 :
					
					body_lv = node.bodyLv;
					if(body_lv >= max_lv) 
						body_lv = max_lv;
					
					grage = sub_view.Find("Weight");
					// Here the body level lowers the value instead of raising it, and classMinus
					// is applied instead of classAdd.
					value = mItem.G_Weight - mItem.G_BodyToWeight *body_lv;
					
					maxv = mItem.G_Weight_Max;
					
					plus_total = value * node.classMinus;
					get_value = (float)plus_total / maxv;
					break;
				case 5002 :
					body_lv = node.bodyLv;
					tire_lv = node.tireLv;
					
					if(body_lv >= max_lv) 
						body_lv = max_lv;
					
					if(tire_lv >= max_lv) 
						tire_lv = max_lv;
					
					grage = sub_view.Find("Grip");
					value = mItem.G_Grip + mItem.G_BodyToGrip * body_lv + mItem.G_TireToGrip * tire_lv;
					
					maxv = mItem.G_Grip_Max;
					
					plus_total = value * node.classAdd;
					get_value = (float)plus_total / maxv;
					
					break;
				case 5003 :
					
					gearbox_lv = node.gearBoxLv;
					// The gearbox stat uses the gearbox level and the intake level, both capped at
					// 25.
					tire_lv = node.intakeLv;
					
					if(gearbox_lv >= max_lv) 
						gearbox_lv = max_lv;
					
					if(tire_lv >= max_lv) 
						tire_lv = max_lv;
					
					grage = sub_view.Find("Gearbox");
					value = mItem.G_Gearbox +  mItem.G_GearboxToGearbox * gearbox_lv + mItem.G_InTakeToGearbox * tire_lv;

					maxv = mItem.G_Gearbox_Max;
					
					plus_total = value * node.classAdd;
					get_value = (float)plus_total / maxv;
					
					break;
				case 5004 :
					
					bs_power = node.bsPowerLv;
					// Boost levels cap at 15. Because the loop runs in key order, max_lv is still
					// 15 for the 5005 case that follows.
					max_lv = 15;
					if(bs_power >= max_lv)
						bs_power = max_lv;
					
					grage = sub_view.Find("Boos");
					value = mItem.G_BoostPower + mItem.G_BpowerToBpower * bs_power;
					
					maxv = mItem.G_BoostPower_Max;
					
					plus_total = value * node.classAdd;
					get_value = (float)plus_total / maxv;
					
					break;
				case 5005 :
					
					grage = sub_view.Find("Boos");
					bs_time = node.bsTimeLv;
					max_lv = 15;
					if(bs_time >= max_lv) bs_time = max_lv;
					
					float bossTime = mItem.G_BoostTime + mItem.G_BtimeToBtime * bs_time;
					
					// Boost time is scaled by classAdd and then by 0.001 for its "(x.xs)" label.
					// It sets no gauge, so the tail skips this key.
					bossTime *= node.classAdd;
					bossTime *= 0.001f;
					grage.Find("Label_Stat_time").GetComponent<UILabel>().text = string.Format("({0:#.#}s)", bossTime);
					
					break;
			}
			
			if(i== 5005 || i == 5006)
				continue;
			
			// The label shows the class-adjusted total rounded, for example 123.6 as "124", while
			// the fill uses the unrounded fraction computed in the case.
			plus_total = Mathf.Round(plus_total);
			grage.Find("Label_Stat").GetComponent<UILabel>().text = string.Format("{0}", plus_total);
			grage.Find("Gage_Stat").GetComponent<UISprite>().fillAmount = get_value;
			
		}
		
	}

}

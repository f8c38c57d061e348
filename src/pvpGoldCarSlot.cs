/*
 * Shows a car whose ID is the slot index plus 3024: its icon, localized name, five stat gauges and
 * a boost-time label built from carStatus base values. Every part level used here is zero, so each
 * stat is a base value times a multiplier. IDs 3027 through 3033 take their multipliers from
 * classStatus entry 3504 and get an "S" class label; all other IDs use 1. Selection shows or hides
 * a Select child cached in seletObj, which every method that touches it looks up on demand.
 */
using UnityEngine;

public class pvpGoldCarSlot : MonoBehaviour {
	GameObject seletObj;

	public void InitSlotStatus(int idx)
	{
		int carIdx = idx + 3024; 
		carStatus.Item mItem = carStatus.Get (carIdx);
			
		transform.Find("icon_1").GetComponent<UISprite>().spriteName = carIdx.ToString();
		GameManager.instance.ChangeUILocalization(transform.Find("Label_Name"), carIdx+8000);
		
		if(seletObj == null)
			seletObj = transform.Find("Select").gameObject;
		transform.Find("Class").gameObject.SetActive(true);

		// For example, idx 3 gives ID 3027 and takes this branch, while idx 0 gives 3024 and falls
		// to the else, which leaves the class label text unchanged.
		if(carIdx >= 3027 && carIdx <= 3033)
		{			
			//클래스 부분

			float data_a = classStatus.Get(3504).Class_add_Min;
			float data_m = classStatus.Get(3504).Class_minus_Min;
			
			transform.Find("Class").Find("Label_Class").GetComponent<UILabel>().text = "S";
			ChangeGageValue(mItem, data_a, data_m);
		}
		else
			ChangeGageValue(mItem, 1f, 1f);
	}
	
	public void SetSelectObj(int idx)
	{
		if(seletObj == null)
			seletObj = transform.Find("Select").gameObject;

		if(!seletObj.activeSelf)
			seletObj.SetActive(true);
	}

	public void UnSetSeletObj(int idx)
	{
		if(seletObj == null)
			seletObj = transform.Find("Select").gameObject;

		if(seletObj.activeSelf)
			seletObj.SetActive(false);
	}
	
	/// <summary>
	/// Walks keys 5000 to 5005 through a switch, one key per stat. Each case picks its child under
	/// Gage and computes value and its fraction of that stat's max. The shared tail after the
	/// switch then writes the rounded value and the fill. Power, grip, gearbox and boost power are
	/// scaled by plus; weight is scaled by minus.
	/// </summary>
	void ChangeGageValue(carStatus.Item mItem, float plus, float minus)
	{
		Transform grage = null;
		Transform node = transform.Find("Gage");
		
		int max_lv = 25;
		int maxv = 0;
		int body_lv = 0;	
		int engine_lv = 0;
		
		int tire_lv = 0;
		int gearbox_lv = 0;
		
		int bs_power = 0;
		int bs_time = 0;
		float  bossTime = 0;
		
		float value = 0;
		float get_value = 0f;
		float plus_total = 0f;
		
		for(int i = 5000; i<= 5005; i++)
		{
			switch(i)
			{
				case 5000 :
					grage = node.Find("Power");
					
					body_lv = 0;
					engine_lv = 0;
					
					int intake_lv2 = 0;
					
					value = mItem.G_Power + mItem.G_BodyToPower *body_lv+ mItem.G_EngineToPower * engine_lv + mItem.G_IntakeToPower * intake_lv2;
					maxv = mItem.G_Power_Max;
					
					value = value * plus;
					get_value = (float)value / maxv;
					break;

				case 5001 :
					body_lv = 0;
					
					grage = node.Find("Weight");
					value = mItem.G_Weight - mItem.G_BodyToWeight *body_lv;
					value = value *  minus;
					maxv = mItem.G_Weight_Max;
					
					get_value = (float)value / maxv;
					break;
				case 5002 :
					body_lv = 0;	
					tire_lv = 0;
					
					grage = node.Find("Grip");
					value = mItem.G_Grip + mItem.G_BodyToGrip * body_lv + mItem.G_TireToGrip * tire_lv;
					maxv = mItem.G_Grip_Max;

					value = value * plus;
					get_value = (float)value / maxv;
					
					break;
				case 5003 :
					
					tire_lv = 0;
					gearbox_lv = 0;
					
					grage = node.Find("Gearbox");
					value = mItem.G_Gearbox +  mItem.G_GearboxToGearbox * gearbox_lv + mItem.G_InTakeToGearbox * tire_lv;
					maxv = mItem.G_Gearbox_Max;
					
					value = value * plus;
					get_value = (float)value / maxv;
					
					break;
				case 5004 :
					
					bs_power = 0;
					
					grage = node.Find("Boos");
					value = mItem.G_BoostPower + mItem.G_BpowerToBpower * bs_power;
					value = value * plus;
					maxv = mItem.G_BoostPower_Max;
					
					get_value = (float)value / maxv;
					
					break;
				case 5005 :
					
					// This key shares the Boos node with boost power but writes only
					// Label_Stat_time, and the shared tail below skips it.
					grage = node.Find("Boos");
					bs_time = 0;
				
					bossTime =  mItem.G_BoostTime + mItem.G_BtimeToBtime * bs_time;
					bossTime *= plus;
					// For example, a base of 1500 with plus 1 gives 1500 × 0.001 = 1.5, shown as
					// "(1.5s)".
					bossTime *= 0.001f;
					grage.Find("Label_Stat_time").GetComponent<UILabel>().text = string.Format("({0:#.#}s)", bossTime);
					
					break;
			}

			if(i== 5005)
				continue;
			
			value = Mathf.Round(value);
			grage.Find("Label_Stat").GetComponent<UILabel>().text = value.ToString();
			grage.Find("Gage_Stat").GetComponent<UISprite>().fillAmount = get_value;	
		}
		
	}
}

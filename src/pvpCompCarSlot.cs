/*
 * Fills one PVP car slot from the car at a given index in PVPmgr's list: the class label, an icon
 * sprite named by car ID, a localized name and, in InitSlotStatus only, an upgrade gauge. Both
 * init methods cache the Select child in selectobj and hide it. SetSelectObj and UnSetSelectObj
 * toggle it and look it up themselves, so they work even before any init has run.
 */
using UnityEngine;

public class pvpCompCarSlot : MonoBehaviour {
	Transform selectobj;

	public void InitSlotStatus(int idx)
	{
		PVPCarInfo mKart  = PVPmgr.instance.pvp.mListPVP[idx];
		
		transform.Find("Class").Find("Label_Class").GetComponent<UILabel>().text = mKart.strClass;
		transform.Find("icon_1").GetComponent<UISprite>().spriteName = mKart.carID.ToString();

		GameManager.instance.ChangeUILocalization(transform.Find("Label_Name"), mKart.carID+8000);

		selectobj = transform.Find("Select");
		if (selectobj.gameObject.activeSelf)
			selectobj.gameObject.SetActive(false);
		
		// The seven part levels are summed and divided by 155 to give the gauge fill. For example,
		// a total of 31 gives 0.2 and the label "20%".
		float get_value = mKart.bodyLv    +
							mKart.engineLv  +
							mKart.bsTimeLv  +
							mKart.bsPowerLv +
							mKart.gearBoxLv +
							mKart.intakeLv  +
							mKart.tireLv;
		
		get_value = get_value / 155;
		Transform sub_view = transform.Find("UpgradeGage");
		sub_view.Find("gage").GetComponent<UISprite>().fillAmount = get_value;
		
		// The fill is set before rounding, so the bar keeps the exact fraction and only the label
		// is rounded.
		get_value = Mathf.Round(get_value * 100);
		sub_view.Find("Label_Percent").GetComponent<UILabel>().text = string.Format("{0}%", get_value);
	}

	public void InitSlotStatusTarget(int idx)
	{
		PVPCarInfo mKart  = PVPmgr.instance.pvp.mListPVP[idx];
		
		transform.Find("Class").Find("Label_Class").GetComponent<UILabel>().text = mKart.strClass;
		transform.Find("icon_1").GetComponent<UISprite>().spriteName = mKart.carID.ToString();
		
		GameManager.instance.ChangeUILocalization(transform.Find("Label_Name"), mKart.carID+8000);
		
		selectobj = transform.Find("Select");
		if (selectobj.gameObject.activeSelf)
			selectobj.gameObject.SetActive(false);
	}

	public void SetSelectObj()
	{
		if (selectobj == null)
			selectobj = transform.Find("Select");

		if (!selectobj.gameObject.activeSelf)
			selectobj.gameObject.SetActive(true);		
	}
	
	public void UnSetSelectObj()
	{
		if (selectobj == null)
			selectobj = transform.Find("Select");

		if (selectobj.gameObject.activeSelf)
			selectobj.gameObject.SetActive(false);		
	}
}

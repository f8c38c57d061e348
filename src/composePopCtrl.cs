using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Merges the material cars into the target car, with the chance invenWinCtrl shows. A success
/// raises the target one class; the material cars are used up either way.
/// </summary>
public class composePopCtrl : MonoBehaviour
{
	Action backCall = null;

	public void composeResult(int targetindex, List<int> selectindex, Action<bool> callback)
	{
		PVPCarInfo target = PVPmgr.instance.pvp.mListPVP[targetindex];
		classStatus.Item mLevelUpCheck = classStatus.Get(target.carClass + 400);
		float mC = 0.0f;
		for (int i = 0; i < selectindex.Count; ++i)
		{
			PVPCarInfo pvpInfo = PVPmgr.instance.pvp.mListPVP[selectindex[i]];
			switch (pvpInfo.carClass)
			{
			case 3100:
				mC += mLevelUpCheck.Copose_D;
				break;
			case 3101:
				mC += mLevelUpCheck.Copose_C;
				break;
			case 3102:
				mC += mLevelUpCheck.Copose_B;
				break;
			case 3103:
				mC += mLevelUpCheck.Copose_A;
				break;
			case 3104:
				mC += mLevelUpCheck.Copose_S;
				break;
			case 3105:
				mC += mLevelUpCheck.Copose_SS;
				break;
			}
			int upgradeLv = pvpInfo.bodyLv + pvpInfo.engineLv + pvpInfo.tireLv + pvpInfo.intakeLv + pvpInfo.gearBoxLv + pvpInfo.bsPowerLv + pvpInfo.bsTimeLv;
			mC += upgradeLv * mLevelUpCheck.Add_Percent;
		}

		// A 45% chance succeeds below 45000 of 100000.
		int mRnd = (int)Well512.Next(0, 100000);
		bool bSuccess = mRnd < mC * 0.01f * 100000f && target.carClass < 3105;
		if (bSuccess)
		{
			target.carClass++;
			target.strClass = GameManager.instance.converterStrClasstoClassId(target.carClass);
			// A new class rolls its own stat factors.
			int mMax = classStatus.Get(target.carClass + 400).Class_add_Max;
			float mMin = classStatus.Get(target.carClass + 400).Class_add_Min;
			target.classAdd = mMin + ((int)Well512.Next(0, mMax) * 0.01f);
			mMax = classStatus.Get(target.carClass + 400).Class_minus_Max;
			mMin = classStatus.Get(target.carClass + 400).Class_minus_Min;
			target.classMinus = mMin - ((int)Well512.Next(0, mMax) * 0.01f);
		}

		// Removed from the highest index down; the main car keeps pointing at the same car.
		List<int> used = new List<int>(selectindex);
		used.Sort();
		for (int i = used.Count - 1; i >= 0; --i)
		{
			PVPmgr.instance.pvp.mListPVP.RemoveAt(used[i]);
			if (used[i] < PVPmgr.instance.pvp.pvpMainCarIndex)
			{
				PVPmgr.instance.pvp.pvpMainCarIndex--;
			}
		}

		transform.Find("Success").gameObject.SetActive(bSuccess);
		transform.Find("Fail").gameObject.SetActive(!bSuccess);
		gameObject.SetActive(true);

		backCall = GameManager.instance.OnBack;
		GameManager.instance.OnBack = delegate {
			Invoke("setActionCallback", 0.1f);
			transform.parent.gameObject.SetActive(false);
		};

		callback(bSuccess);
	}

	void setActionCallback()
	{
		if (backCall != null) GameManager.instance.OnBack = backCall;
	}
}

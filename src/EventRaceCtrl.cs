/*
 * Sets up and starts one event race. InitTrackSetting takes either the PVP path or the normal city
 * or drag path, according to GV.mRaceType. Both paths build both cars, give each car its
 * controller, start the matching ready coroutine on the camera and set bReady. Update waits until
 * the camera's isAnimation is true, then starts both cars once.
 */
using UnityEngine;

public class EventRaceCtrl : EventRace
{
	CarControl mCtrl;
	CarControl aCtrl;
	mPVPCarCtrl mPVP;
	aPVPCarCtrl aPVP;
	bool bReady;

	public override void InitTrackSetting()
	{
		if (GV.mRaceType == raceType.PVPCity || GV.mRaceType == raceType.PVPDrag)
		{
			InitPVPSetting();
			return;
		}
		// The cars and crews have to exist before the controllers below are handed mCar, aCar and
		// the pit animations.
		setCars();
		setCrews();
		mCtrl = mCarPos.GetComponent<mCarCtrl>();
		aCtrl = aCarPos.GetComponent<aCarCtrl>();
		if (GV.mRaceType == raceType.CityRace)
		{
			mCtrl.citySetting(mCar, _camArr);
			aCtrl.citySetting(aCar);
			addObjectCityCollider();
			// The coroutine is started by its name string on the camera, so the name has to match
			// exactly.
			_camArr.StartCoroutine("StartCityReady");
		}
		else
		{
			mCtrl.dragSetting(mCar, _camArr);
			aCtrl.dragSetting(aCar);
			addObjectDragCollider();
			_camArr.StartCoroutine("StartDragReady");
		}
		mCtrl.setPitCrewAnimation(pitmCrewAni);
		aCtrl.setPitCrewAnimation(pitAiCrewAni);
		_camArr.setTargetCamera(mCar.transform);
		bReady = true;
	}

	// The rival's car comes from its stored replay; the countdown starts once the match screen has
	// shown both players.
	void InitPVPSetting()
	{
		pvpAICarStat rival = MonoSingleton<GameManager>.instance.gameUi.getPVPMgr.getPVPACarStatus;
		GV.AiCarId = rival.pCarInfo.carID;
		GV.AiClassId = rival.pCarInfo.carClass;
		GV.AiCrewId = rival.pCrewId;
		GV.AiSponId = rival.pSponId;
		myCarMake();
		otherCarMake();
		mPVP = mCarPos.GetComponent<mPVPCarCtrl>();
		aPVP = aCarPos.GetComponent<aPVPCarCtrl>();
		mPVP.pvpSetting(mCar, _camArr, mCarPos.transform, null);
		aPVP.pvpSetting(aCar, aCarPos.transform);
		// Drag PVP has no crews; only city PVP sets crews, attaches pit-crew animations and
		// switches to the city ready coroutine.
		string ready = "StartDragPVPReady";
		if (GV.mRaceType == raceType.PVPCity)
		{
			setCrews();
			mPVP.setPitCrewAnimation(pitmCrewAni);
			aPVP.setPitCrewAnimation(pitAiCrewAni);
			ready = "StartCityPVPReady";
		}
		addObjectPVPCollider();
		_camArr.setTargetPVPCamera(mCar.transform);
		// isAnimation is cleared here, so Update holds the start until it turns true again after
		// the match screen's callback.
		_camArr.isAnimation = false;
		MonoSingleton<GameManager>.instance.gameUi.CompletePVPRaceMatch(() => _camArr.StartCoroutine(ready));
		bReady = true;
	}

	void Update()
	{
		if (!bReady || !_camArr.isAnimation)
			return;
		// bReady is cleared on the first pass that gets through, so each InitTrackSetting starts
		// the cars only once.
		bReady = false;
		if (GV.mRaceType == raceType.PVPCity || GV.mRaceType == raceType.PVPDrag)
		{
			mPVP.startPVPRace();
			aPVP.startPVPRace();
		}
		else if (GV.mRaceType == raceType.CityRace)
			RaceCityStart();
		else
			RaceDragStart();
	}

	public override void RaceCityStart()
	{
		mCtrl.RaceStartCar();
		aCtrl.RaceStartCar();
	}

	public override void RaceDragStart()
	{
		mCtrl.RaceStartCar();
		aCtrl.RaceStartCar();
	}

	public override void RaceCityFinish()
	{
		mCtrl.RaceEndCar();
		aCtrl.RaceEndCar();
	}

	public override void RaceDragFinish()
	{
		mCtrl.RaceEndCar();
		aCtrl.RaceEndCar();
	}
}

/*
 * Drives the player's car through a PVP race by playing clips on its Animation component and
 * reacting each frame when a clip ends. startPVPRace picks the city or drag coroutine, which plays
 * tire-spin smoke, waits out the launch delays, then plays R1 and sets aniClipName. LateUpdate
 * runs AnimationUpdate, which applies the GameManager animation speed to the current clip and
 * moves the minimap icon. When R1 ends, a drag race finishes. In city mode the pit runs next:
 * PitIn, crew animations gated by the screw UI, then PitOutAnimation plays R2, whose end records
 * the time and checks the result. pvpSetting and setPitCrewAnimation must be called first, because
 * most steps use mCarObj, _cam, _pvpmgr and pitmCrewAni.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mPVPCarCtrl : MonoBehaviour {
	protected        Animation    mAni;
	protected        Animation[]  pitmCrewAni  = null;
	protected        Animation    mCarAni;
	protected        GameObject   mCarObj;
	protected        Transform    flWheel;
	protected        Transform    frWheel;
	protected        Transform    rlWheel;
	protected        Transform    rrWheel;
	/// <summary>
	/// Gates rotateWheel; true while the car is driving and false once it stops in the pit or at
	/// the finish.
	/// </summary>
	protected        bool         bWheel;
	private          cameraCtrl   _cam;
	private          pvpmgr       _pvpmgr;
	/// <summary>
	/// Wheel spin multiplier: 1 while racing and 0.33 while rolling into the pit.
	/// </summary>
	private          float        wSpeed;

	private          Transform       mTr;
	private          bool              isSkid;
	private          bool              bMutil;

	/// <summary>
	/// Race stage marker: 0 launch or pit idle, 1 first leg, 2 heading to the pit, 3 second leg, 5
	/// finished.
	/// </summary>
	private          int               mMode;
	private          float           updateFloat   = 0.0f;
	private			 float			deletaspeed = 0.0f;
	
	private			float[]				xDelta;

	private          Transform         mIcon;
	/// <summary>
	/// Clip length the minimap progress is divided by: R1 plus R2 in city mode, R1 alone in drag
	/// mode.
	/// </summary>
	private          float             totalLeng;
	private          float             gBoost;
	private          float             maxAni;
	private          float             deltaAni;
	private          float             aniSpeed;
	private          bool              bSpeed;
	/// <summary>
	/// Selects the AnimationUpdate branch; an empty string means no clip is being tracked.
	/// </summary>
	private          string            aniClipName;
	/// <summary>
	/// Holds the race time at pit entry until PitOutAnimation turns it into the pit duration.
	/// </summary>
	private          float             pitTimeRecord;
	/// <summary>
	/// True while GasAction waits; crewPitAniStart does not leave the pit until it goes false.
	/// </summary>
	private          bool              bGas;
	private          GameObject        pitInfo;

	protected void rotateWheel()
	{
		if(!bWheel) return;
		// At 60 fps deltaTime is about 0.0167, so with wSpeed 1 each wheel turns about 50 degrees
		// a frame (3000 per second) around local z; with 0.33 it is about 990 per second.
		float _speed = Time.deltaTime * 100.0f * 30.0f * wSpeed;
		flWheel.Rotate( 0f,0f,_speed);
		frWheel.Rotate( 0f,0f,_speed);
		rlWheel.Rotate( 0f,0f,_speed);
		rrWheel.Rotate( 0f,0f,_speed);
	}
	
	protected void setWheel()
	{
		// Wheels stay still until a race coroutine sets bWheel.
		bWheel  = false;
		// Tires entries 0 to 3 are taken as front-left, front-right, rear-left and rear-right, so
		// the array needs at least four entries.
		flWheel = mCarObj.GetComponent<CarType>().Tires[0];
		frWheel = mCarObj.GetComponent<CarType>().Tires[1];
		rlWheel = mCarObj.GetComponent<CarType>().Tires[2];
		rrWheel = mCarObj.GetComponent<CarType>().Tires[3];
	}
	
	/// <summary>
	/// Must run before startPVPRace: it takes this object's Animation as mAni, caches the car,
	/// camera and transform, and fetches the PVP manager from the game UI.
	/// </summary>
	public void pvpSetting(GameObject obj,  cameraCtrl cam, Transform mT, WheelCollider wheel)
	{
		mAni    = transform.GetComponent<Animation>();
		mCarObj = obj;
		setWheel();
		_cam    = cam;
		mTr     = mT;
		
		_pvpmgr = MonoSingleton<GameManager>.instance.gameUi.getPVPMgr;
	}
	public void setPitCrewAnimation(Animation[] m)
	{
		// The first four animations of the previous crew are stopped before the new set replaces
		// them, so that array is expected to hold at least four entries.
		if(pitmCrewAni != null)
		{
			for(int i=0; i<4; i++)
			{
				pitmCrewAni[i].Stop();
			}
		}
		pitmCrewAni = new Animation[m.Length];
		pitmCrewAni = m;
	}
	
	public void startPVPRace()
	{
		// Any other race type starts nothing.
		if(GV.mRaceType == raceType.PVPCity)
			StartCoroutine("StartRacePVPCityDelay");
		else if(GV.mRaceType == raceType.PVPDrag)
			StartCoroutine("StartRacePVPDragDelay");
	}
	
	void LateUpdate()
	{
		AnimationUpdate();
		rotateWheel();
		RaceTimeCheck();
	}
	/// <summary>
	/// For each side, reuses the smoke already parented under the skid anchor if there is one;
	/// otherwise it loads the prefab, parents it with a zeroed local position and rotation and unit
	/// scale, and then starts SkidDisable on it.
	/// </summary>
	public void makeSkidMark() {
		GameObject skidL        = mCarObj.GetComponent<CarType>().Skid_L;
		GameObject skidL_Smoke;
		if(skidL.transform.childCount != 0) {
			skidL_Smoke = skidL.transform.GetChild(0).gameObject;
			skidL_Smoke.SetActive(true);
		} else {
			GameObject smokeL  = Resources.Load ("Prefabs/Effect/skidL", typeof(GameObject)) as GameObject;
			skidL_Smoke        = Instantiate (smokeL) as GameObject;
			skidL_Smoke.transform.parent = skidL.transform;
			skidL_Smoke.transform.localPosition = Vector3.zero;
			skidL_Smoke.transform.localScale = Vector3.one;
			skidL_Smoke.transform.localEulerAngles = Vector3.zero;
		}

		GameObject skidR        = mCarObj.GetComponent<CarType>().Skid_R;
		GameObject skidR_Smoke;
		if(skidR.transform.childCount != 0) {
			skidR_Smoke = skidR.transform.GetChild(0).gameObject;
			skidR_Smoke.SetActive(true);
		} else {
			GameObject smokeR  = Resources.Load ("Prefabs/Effect/skidR", typeof(GameObject)) as GameObject;
			skidR_Smoke        = Instantiate (smokeR) as GameObject;
			skidR_Smoke.transform.parent = skidR.transform;
			skidR_Smoke.transform.localPosition = Vector3.zero;
			skidR_Smoke.transform.localScale = Vector3.one;
			skidR_Smoke.transform.localEulerAngles = Vector3.zero;
		}
		
		StartCoroutine("SkidDisable", skidL_Smoke);
		StartCoroutine("SkidDisable", skidR_Smoke);
	}
	/// <summary>
	/// Ramps emission up 4 per 0.1 s (4, 8, 12, 16, then clamped at 20, about 0.4 s), holds until
	/// isSkid is set, then lowers it 2 per 0.1 s from 18 down to 0 and disables the object on the
	/// next step, about 1 s.
	/// </summary>
	private IEnumerator SkidDisable(GameObject obj)
	{
		ParticleSystem _p = obj.GetComponent<ParticleSystem>();
		float _emission = 0.0f;
		// Both smoke coroutines share this flag, and the race coroutines set it true after the
		// launch delay, which releases the fade on both sides at once.
		isSkid = false;
		while(true) {
			_emission += 4.0f;
			if(_emission >= 20.0f)
			{
				_p.emissionRate = 20.0f;
				break;
			}
			_p.emissionRate = _emission;
			yield return new WaitForSeconds(0.1f);
		}
		while(true) {
			if(isSkid) break;
			yield return null;
		}
		_emission = 20.0f;
		while(true) {
			_emission -= 2.0f;
			if(_emission < 0.0f)
			{
				obj.SetActive(false);
				yield break;
			}
			_p.emissionRate = _emission;
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	protected void RaceTimeCheck()
	{
		
	}

	/// <summary>
	/// City start: spins the wheels in place during the accel-check delay plus the tire time, then
	/// launches on R1 with PitIn queued after it.
	/// </summary>
	private IEnumerator StartRacePVPCityDelay()
	{
		bWheel           = true;
		wSpeed           = 1.0f;
		mMode            = 0;
		pitTimeRecord    = 0.0f;

		MonoSingleton<GameManager>.instance.gameUi.evtLabel.transform.gameObject.SetActive(true);
		MonoSingleton<GameManager>.instance.startTimeCheck();
		float _delay1    = _pvpmgr.startCheckAccel();
		float _delay     = _pvpmgr.getPVPCarStatus.R_tireTime;
		
		_cam.ChangeCityCamera(2);
		MonoSingleton<AccountManager>.instance._audio.playTireSpin();
		makeSkidMark ();

		
		yield return new WaitForSeconds(_delay1);
		yield return new WaitForSeconds(_delay);

		gBoost           = 0.0f;
		aniSpeed         = 0.0f;
		updateFloat      = 0.0f;

		isSkid           = true;
		bSpeed           = false;
		MonoSingleton<GameManager>.instance.mAniTime = 0.0f;

		mIcon            = MonoSingleton<GameManager>.instance.gameUi.cityM.transform;
		// Both legs are summed so the minimap covers the whole city course.
		totalLeng        = mAni["R2"].length + mAni["R1"].length;

		mAni.Play ("R1");
		_pvpmgr.startAnimationSpeed();
		GV.mPVPState = PVPRACESTATE.RACE;
		aniClipName = "R1";
		mMode            = 1;

		MonoSingleton<AccountManager>.instance._audio.playmyCarPitOut();
		_cam.ChangeCityCamera(9);
		// PitIn is queued to follow R1, so AnimationUpdate treats the first leg as R1 until
		// IsPlaying("R1") turns false.
		mAni.PlayQueued("PitIn", QueueMode.CompleteOthers, PlayMode.StopAll);
		MonoSingleton<GameManager>.instance.pitSoundStop();

		// The clip's events are replaced with an empty array before adding FinishLine at 32.02 s
		// into R2; since AddEvent appends, this keeps repeated races from stacking events.
		List<AnimationEvent> mLit = new List<AnimationEvent>();
		mAni ["R2"].clip.events = mLit.ToArray();
		AnimationEvent _evt = new AnimationEvent();
		_evt.time = 32.02f;
		_evt.functionName = "FinishLine";
		mAni ["R2"].clip.AddEvent (_evt);
	}
	/// <summary>
	/// Drag start: same launch sequence as the city race, but a single R1 leg with no pit.
	/// </summary>
	private IEnumerator StartRacePVPDragDelay()
	{
		bWheel           = true;
		wSpeed           = 1.0f;
		mMode            = 0;
		MonoSingleton<GameManager>.instance.gameUi.evtLabel.transform.gameObject.SetActive(true);
		MonoSingleton<GameManager>.instance.startTimeCheck();
		float _delay1    = _pvpmgr.startCheckAccel();
		float _delay     = _pvpmgr.getPVPCarStatus.R_tireTime;
		
		_cam.ChangeDragCamera(2);
		MonoSingleton<AccountManager>.instance._audio.playTireSpin();
		makeSkidMark ();

		yield return new WaitForSeconds(_delay1);
		yield return new WaitForSeconds(_delay);
		
		gBoost           = 0.0f;
		aniSpeed         = 0.0f;
		updateFloat      = 0.0f;

		isSkid           = true;
		bSpeed           = false;
		
		MonoSingleton<GameManager>.instance.mAniTime = 0.0f;
		
		mIcon            = MonoSingleton<GameManager>.instance.gameUi.dargM.transform;
		// A drag race has one leg, so only R1 counts toward minimap progress.
		totalLeng        = mAni["R1"].length;

		mAni.Play("R1");
		aniClipName      = "R1";
		mMode            = 1;
		_pvpmgr.startAnimationSpeed();
		
		MonoSingleton<AccountManager>.instance._audio.playmyCarPitOut();
		_cam.ChangeDragCamera(5);
		MonoSingleton<GameManager>.instance.pitSoundStop();

		// Same event reset as the city race, with FinishLine at 31.05 s into R1.
		List<AnimationEvent> mLit = new List<AnimationEvent>();
		mAni ["R1"].clip.events = mLit.ToArray();
		AnimationEvent _evt = new AnimationEvent();
		_evt.time = 31.05f;
		_evt.functionName = "FinishLine";
		mAni ["R1"].clip.AddEvent (_evt);
	}

	/// <summary>
	/// Called by the animation event added in the start coroutines; records the race time and asks
	/// the PVP manager to decide the result.
	/// </summary>
	void FinishLine() {
		MonoSingleton<GameManager>.instance.RaceTimeRecord(true);
		_pvpmgr.checkPVPResult();
	}

	/// <summary>
	/// Maps elapsed clip time to the icon's local y. For example, R1 10 s plus R2 20 s gives
	/// totalLeng 30, and aTime 15 gives 0.5 × 320 = 160; the value is capped at 256 in city mode
	/// and 225 in drag mode, and a result of 0 leaves the icon where it is.
	/// </summary>
	private void displayMiniMap(float aTime)
	{
		if(GV.mRaceType == raceType.PVPCity)
		{
			float _delta = aTime / totalLeng;
			float _leng  = 320.0f * _delta;
			
			if(_leng == 0.0f) return;
			if(_leng > 256.0f) 	_leng	= 256.0f;
			
			mIcon.localPosition = new Vector3(0,_leng,0);
		}
		else if(GV.mRaceType == raceType.PVPDrag)
		{
			float _delta = aTime / totalLeng;
			float _leng  = 320.0f * _delta;
			
			if(_leng == 0.0f) return;
			if(_leng > 225.0f)	_leng	= 225.0f;
			
			mIcon.localPosition = new Vector3(0,_leng,0);
		}
	}
	protected void AnimationUpdate()
	{
		// Read every frame, so speed changes from the manager take effect on the next frame.
		aniSpeed = MonoSingleton<GameManager>.instance._AniSpeed;
		
		switch(aniClipName)
		{
		case "R1":
			mAni["R1"].speed = aniSpeed;		
			updateFloat      = aniSpeed;
			// When R1 ends in a city race, tracking moves to PitIn, the pit coroutine starts, the
			// icon snaps to the end of R1, and the wheels slow to a third.
			if(!mAni.IsPlaying("R1")) {
				if(GV.mRaceType == raceType.PVPCity)
				{
					aniClipName      = "PitIn";
					mMode            = 2; //gotoPIT
					StartCoroutine ("PitAnimationPlay");
					_cam.ChangeCityCamera(4);
					
					displayMiniMap(mAni["R1"].length);
					
					wSpeed           = 0.33f;
					
				}
				else
				{ //레이스 끝난경우..
					// In a drag race the end of R1 is the finish: any active boost is cancelled,
					// then the time is recorded and the result checked.
					aniClipName      = string.Empty;
					bWheel           = false;
					
					if(GV.boostPress)
					{
						GV.boostPress = false;
						MonoSingleton<GameManager>.instance.EvtBoostEffect (false, 0.0f);
						GV.gEvtBoost = 0.0f;
						MonoSingleton<AccountManager>.instance._audio.playBoostAutoStop();
					}
					
					displayMiniMap(mAni["R1"].length);
					
					MonoSingleton<GameManager>.instance.RaceTimeRecord(true);
					_cam.ChangeDragCamera(4);
					_pvpmgr.checkPVPResult();
				}
				
				bSpeed           = true;
			}else
			{
				displayMiniMap(mAni["R1"].time);
			}
			break;
		case "R2":
			mAni["R2"].speed = aniSpeed;		
			updateFloat      = aniSpeed;
			if(!mAni.IsPlaying("R2"))
			{
				bSpeed           = true;
				aniClipName      = string.Empty;
				mMode            = 5;
				bWheel           = false;
				
				if(GV.boostPress)
				{
					GV.boostPress = false;
					MonoSingleton<GameManager>.instance.EvtBoostEffect (false, 0.0f);
					GV.gEvtBoost = 0.0f;
				}

				// mAniTime is set to the full course length at the finish so it matches the icon's
				// final position.
				MonoSingleton<GameManager>.instance.mAniTime = mAni["R2"].length + mAni["R1"].length;
				displayMiniMap(mAni["R2"].length + mAni["R1"].length);
				
				MonoSingleton<GameManager>.instance.RaceTimeRecord(true);
				_pvpmgr.checkPVPResult();
				_cam.ChangeCityCamera(8);
			}else
			{
				// Elapsed time continues across legs: with R1 10 s long and R2 at 5 s, mAniTime is
				// 15.
				MonoSingleton<GameManager>.instance.mAniTime = mAni[aniClipName].time + mAni["R1"].length;
				displayMiniMap(mAni["R2"].time + mAni["R1"].length);
			}
			break;
		case "PitIn":
			if( mAni.isPlaying )
			{
				// PitIn runs at 1.5 times normal speed whenever any clip is playing.
				mAni["PitIn"].speed = 1.5f;
			}
			updateFloat      = 1.5f;
			if(!mAni.IsPlaying("PitIn"))
			{
				// Once PitIn ends, clearing aniClipName stops AnimationUpdate from touching any
				// clip while the crew works.
				aniClipName      = string.Empty;
				mMode            = 0;			//pit stop Idle
				MonoSingleton<GameManager>.instance.pitSoundStart();
				_cam.ChangeCityCamera(5);
			}
			break;
		}
	}
	/// <summary>
	/// Entry into the pit: stores the race time, cancels boost, hides the dash UI, flags the pit
	/// stop, idles the chief, and hands off to crewPitAniStart.
	/// </summary>
	private IEnumerator PitAnimationPlay()
	{
		pitTimeRecord    = MonoSingleton<GameManager>.instance.raceTime;
		
		if(GV.boostPress)
		{
			GV.boostPress = false;
			MonoSingleton<GameManager>.instance.EvtBoostEffect (false, 0.0f);
			GV.gEvtBoost = 0.0f;
			MonoSingleton<AccountManager>.instance._audio.playBoostAutoStop();
		}
		_pvpmgr.ShowDashUI(false);
		
		MonoSingleton<GameManager>.instance.gameUi.eventPitStop = true;
		MonoSingleton<GameManager>.instance.raceSoundStop();
		MonoSingleton<AccountManager>.instance._audio.myCarPitOutPVP();
		
		mCarAni          = mCarObj.GetComponent<CarType>().CarAni;
		pitmCrewAni[1].Play("chief_idle_stand");
		
		pitmCrewAni[0].wrapMode = WrapMode.Loop;
		pitmCrewAni[2].wrapMode = WrapMode.Loop;
		pitmCrewAni[3].wrapMode = WrapMode.Loop;
		
		StartCoroutine ( "crewPitAniStart" );
		
		yield return new WaitForSeconds(0.4f);
		yield return new WaitForSeconds(0.5f);		//lock compute
		yield return new WaitForSeconds(0.1f);		//lock compute
	}
	
	private IEnumerator PitOutAnimation()
	{
		// Converts the stored entry time into a duration; for example, a race time of 42.5 at exit
		// minus 30.0 at entry gives 12.5.
		pitTimeRecord = MonoSingleton<GameManager>.instance.raceTime - pitTimeRecord;
		_pvpmgr.setPitTimeRecord(pitTimeRecord);
		
		float _delay     = _pvpmgr.getPVPCarStatus.R_tireTime;
		
		bWheel           = true;
		wSpeed           = 1.0f;
		
		_cam.ChangeCityCamera(6);
		_pvpmgr.ShowDashUI(true);
		_pvpmgr.startR2ReadySpeed();
		
		MonoSingleton<AccountManager>.instance._audio.playTireSpin();
		makeSkidMark();
		// The car spins its tires in place for the car's tire time before R2 starts.
		yield return new WaitForSeconds(_delay);
		
		isSkid           = true;
		// Boost, animation speed and camera delta are reset so the second leg starts from zero.
		gBoost           = 0.0f;
		GV.gEvtBoost     = 0.0f;
		aniSpeed         = 0.0f;
		GV.totalEvtAni   = 0;
		_cam.aniCompareDelta = 0.0f;
		
		bSpeed           = false;
		mAni.Play("R2");
		aniClipName      = "R2";
		
		mMode            = 3;
		_pvpmgr.startR2AnimationSpeed();
		
		_cam.CityRaceCameraSetting();
		_cam.ChangeCityCamera(10);
		
		MonoSingleton<GameManager>.instance.gameUi.eventPitStop = false;

		MonoSingleton<GameManager>.instance.pitSoundStop();
		MonoSingleton<AccountManager>.instance._audio.playmyCarPitOut();

		yield return new WaitForSeconds(0.2f);
	}
	
	/// <summary>
	/// Plays the gas crew's insert animation and keeps bGas true for the gas crew's delay, which
	/// holds the car in the pit until fueling ends.
	/// </summary>
	private IEnumerator GasAction()
	{
		pitmCrewAni[3].Play("gas_insert");
		bGas             = true;
		
		float _delay     = getCrewAbility(5);
		yield return new WaitForSeconds(_delay);		//render complete
		
		bGas             = false;
		pitmCrewAni[3].Play("gas_exit");
		pitmCrewAni[3].PlayQueued("gas_exit_idle",QueueMode.PlayNow,PlayMode.StopAll);
	}
	
	/// <summary>
	/// Runs the pit crew in order: right side, with the jack up, a screw wait and gas started; then
	/// the left side, with another screw wait; then the exits. After gas is done and the chief's
	/// delay, it starts PitOutAnimation. Crew slot 0 is tires, 1 the chief, 2 the jack and 3 gas,
	/// and the tire and jack values from getCrewAbility act as clip speeds, not seconds.
	/// </summary>
	public IEnumerator crewPitAniStart()
	{
		pitmCrewAni[0].wrapMode = WrapMode.Once;
		pitmCrewAni[2].wrapMode = WrapMode.Once;
		pitmCrewAni[3].wrapMode = WrapMode.Once;
		
		float _delay     = getCrewAbility(3);
		pitmCrewAni[0]["City_tire_run_R"].speed = _delay;
		
		pitmCrewAni[0].Play("City_tire_run_R");
		AnimationState _ani      = pitmCrewAni[0].PlayQueued("tire_crew_idle_R",QueueMode.PlayNow,PlayMode.StopAll);
		_ani.wrapMode = WrapMode.Loop;
		pitmCrewAni[3].Play("City_gas_run");
		
		_delay           = getCrewAbility(2);
		pitmCrewAni[2]["City_jack_run_pushup_R"].speed = _delay;
		
		pitmCrewAni[2].Play("City_jack_run_pushup_R");
		_ani = pitmCrewAni[2].PlayQueued("jack_pushup_idle_R",QueueMode.PlayNow,PlayMode.StopAll);
		_ani.wrapMode = WrapMode.Loop;
		
		// The crew runs in while the car is still arriving; the wheels stop only when PitIn has
		// finished.
		while(true)
		{
			if(!mAni.IsPlaying ("PitIn")) break;
			yield return null;
		}
		
		bWheel   = false;
		
		while(true)
		{
			if(!pitmCrewAni[2].IsPlaying ("City_jack_run_pushup_R")) break;
			yield return null;
		}
		
		// The driver's value sets the pause between the jack lift and raising the car's right
		// side.
		_delay           = getCrewAbility(1);
		yield return new WaitForSeconds(_delay);		//render complete
		
		mCarAni.Play("Right_Up");
		MonoSingleton<AccountManager>.instance._audio.carUp();
		
		// The flag is cleared before the screw UI is shown, so a true left over from an earlier
		// wait cannot skip this one.
		_pvpmgr.getScrewStatus = false;
		_pvpmgr.ShowScrewUI(true);
		
		StartCoroutine("GasAction");
		
		// The tire crew's second value is a minimum wait before the screw flag is checked.
		_delay           = getCrewAbility(4);
		
		yield return new WaitForSeconds(_delay);
		
		while(true)
		{
			if(_pvpmgr.getScrewStatus) break;
			yield return null;
		}
		
		_pvpmgr.ShowScrewUI(false);
		
		//left side pit
		_delay           = getCrewAbility(2);
		pitmCrewAni[2]["jack_run_pushup_L"].speed = _delay;
		
		pitmCrewAni[2].Play("jack_run_pushup_L");
		pitmCrewAni[2].PlayQueued("jack_run_pushup_L_Up", QueueMode.PlayNow, PlayMode.StopAll);
		
		_delay           = getCrewAbility(3);
		pitmCrewAni[0]["tire_run_L"].speed = _delay;
		
		pitmCrewAni[0].Play("tire_run_L");
		
		mCarAni.Play("Right_Down");
		MonoSingleton<AccountManager>.instance._audio.carDown();

		// The left side rises only after the jack's left push animation has finished.
		while(true)
		{
			if(!pitmCrewAni[2].IsPlaying("jack_run_pushup_L")) break;
			yield return null;
		}
		
		mCarAni.Play("Left_Up");
		MonoSingleton<AccountManager>.instance._audio.carUp();

		_pvpmgr.getScrewStatus = false;
		_pvpmgr.ShowScrewUI(true);
		
		_delay           = getCrewAbility(4);
		
		yield return new WaitForSeconds(_delay);		//lock complete
		
		while(true)
		{
			if(_pvpmgr.getScrewStatus) break;
			yield return null;
		}

		_pvpmgr.ShowScrewUI(false);
		
		pitmCrewAni[0].Play("tire_exit");
		pitmCrewAni[0].PlayQueued("tire_exit_idle",QueueMode.PlayNow, PlayMode.StopAll);
		pitmCrewAni[2].Play("jack_exit");
		pitmCrewAni[2].PlayQueued("jack_exit_idle",QueueMode.PlayNow, PlayMode.StopAll);
		
		mCarAni.Play("Left_Down");
		MonoSingleton<AccountManager>.instance._audio.carDown();
		
		// The car cannot leave until GasAction clears bGas.
		while(true)
		{
			if(!bGas) break;
			yield return null;
		}

		_delay           = getCrewAbility(0);
		yield return new WaitForSeconds(_delay);
		StartCoroutine("PitOutAnimation");
	}

	/// <summary>
	/// Returns the default stat plus the per-level stat times the crew level, both stored in
	/// thousandths, with the level capped at the storage limit. For example, a default of 1500 and
	/// a per-level value of 100 at level 3 (limit 5) give 1.5 + 0.1 × 3 = 1.8. Index 0 is the
	/// chief, 1 the driver, 2 the jack, 3 and 4 the tire crew's two stat sets, and 5 gas; any other
	/// index returns 0.
	/// </summary>
	private float getCrewAbility(int index)
	{
		float _num = 0;
		float _p = 0.0f;
		int _lv  = 0;
		float _def = 0.0f;
		switch(index)
		{
		case 0:
			if( myAccount.instance.account.mInfo.mCrewInfo.chiefLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Chief_Up_Limint )
				_lv = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Chief_Up_Limint;
			else
				_lv = myAccount.instance.account.mInfo.mCrewInfo.chiefLv;
			_p = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Chief_Stat_Default * 0.001f;
			_def = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Chief_Stat_Plus * 0.001f;
			break;
		case 1:
			if( myAccount.instance.account.mInfo.mCrewInfo.driverLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Driver_Up_Limint )
				_lv = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Driver_Up_Limint;
			else
				_lv = myAccount.instance.account.mInfo.mCrewInfo.driverLv;
			_p = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Driver_Stat_Default * 0.001f;
			_def = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Driver_Stat_Plus * 0.001f;
			break;
		case 2:
			if( myAccount.instance.account.mInfo.mCrewInfo.jackLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Jack_Up_Limint )
				_lv =MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Jack_Up_Limint;
			else
				_lv = myAccount.instance.account.mInfo.mCrewInfo.jackLv;
			_p = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Jack_Stat_Default * 0.001f;
			_def = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Jack_Stat_Plus * 0.001f;
			break;
		case 3:
			if( myAccount.instance.account.mInfo.mCrewInfo.tireLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Up_Limint )
				_lv = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Up_Limint;
			else
				_lv = myAccount.instance.account.mInfo.mCrewInfo.tireLv;
			_p = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Stat_Default_1 * 0.001f;
			_def = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Stat_Plus_1 * 0.001f;
			break;
		case 4:
			if( myAccount.instance.account.mInfo.mCrewInfo.tireLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Up_Limint )
				_lv = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Up_Limint;
			else
				_lv = myAccount.instance.account.mInfo.mCrewInfo.tireLv;
			_p = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Stat_Default_2 * 0.001f;
			_def = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Stat_Plus_2 * 0.001f;
			break;
		case 5:
			if( myAccount.instance.account.mInfo.mCrewInfo.gasLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Gas_Up_Limint )
				_lv =MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Gas_Up_Limint;
			else
				_lv = myAccount.instance.account.mInfo.mCrewInfo.gasLv;
			_p = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Gas_Stat_Default * 0.001f;
			_def = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Gas_Stat_Plus * 0.001f;
			break;
		}
		//여기서 어떤 로직을 통해 되돌려 줄 값을 계산
		_num = _p + (_def * _lv);
		return _num;
	}
}

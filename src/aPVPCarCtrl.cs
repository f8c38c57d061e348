/*
 * Drives an opponent car in a PVP race by playing animation clips whose playback speed stands for
 * the car's speed, with timings read from a stats object taken from the PVP manager. pvpSetting
 * must run first to bind the animation, car model, minimap icon and stats. startPVPRace then waits
 * a start delay and plays R1 alone for drag, or R1, a pit stop and R2 for city. Each LateUpdate
 * spins the wheels, advances the clip state machine keyed by aniClipName, steps gears through
 * speedCallback and runs the boost timer, while a speedSimulate coroutine ramps aniSpeed every 0.1
 * s.
 */
using UnityEngine;
using System.Collections;

public class aPVPCarCtrl : MonoBehaviour {

	protected Animation mAni;
	protected Animation[] pitmCrewAni;
	protected Animation mCarAni;
	protected GameObject mCarObj;
	protected Transform flWheel, frWheel, rlWheel, rrWheel;
	protected bool bWheel;
	Transform mTr;
	pvpmgr _pvpmgr;
	pvpAICarStat _pvpAcar;
	Transform mIcon;

	/// <summary>
	/// Boost state: 3 means no boost or boost finished, 0 means waiting for BoostEvtTime, 2 means
	/// boost active.
	/// </summary>
	int pBoost = 3;
	/// <summary>
	/// Seconds elapsed since the boost started; reset to zero when pBoost becomes 2.
	/// </summary>
	float xTime;

	/// <summary>
	/// Set by startAnimationSpeed or startR2AnimationSpeed to step currentGear by race time;
	/// cleared when city R1 ends or when a gear time entry is not positive.
	/// </summary>
	System.Action speedCallback;

	protected void rotateWheel()
	{
		if(!bWheel)
			return;

		// Fixed 3000 degrees per second about local z, independent of car speed; at 60 fps that is
		// 50 degrees per frame.
		float tirespeed = (100.0f * 30.0f * Time.deltaTime) ; 
		flWheel.Rotate(0f, 0f, tirespeed);
		frWheel.Rotate(0f, 0f, tirespeed);
		rlWheel.Rotate(0f, 0f, tirespeed); 
		rrWheel.Rotate(0f, 0f, tirespeed);
	}
	
	protected void setWheel()
	{
		// Wheels stay still until a start coroutine sets bWheel; Tires indices 0 to 3 map to
		// front-left, front-right, rear-left and rear-right.
		bWheel = false;
		flWheel = mCarObj.GetComponent<CarType>().Tires[0];
		frWheel = mCarObj.GetComponent<CarType>().Tires[1];
		rlWheel = mCarObj.GetComponent<CarType>().Tires[2];
		rrWheel = mCarObj.GetComponent<CarType>().Tires[3];
	}
	float totalLeng;

	public void pvpSetting(GameObject obj, Transform mT)
	{
		mAni = transform.GetComponent<Animation>();
		mCarObj = obj;
		setWheel();
		mTr = mT;

		// totalLeng is the minimap denominator: city spans both legs, drag only R1; other race
		// types leave mIcon and totalLeng unset.
		if(GV.mRaceType==raceType.PVPCity)
		{
			mIcon = MonoSingleton<GameManager>.instance.gameUi.cityA.transform;
			totalLeng  = mAni["R2"].length + mAni["R1"].length;
		}
		else if(GV.mRaceType==raceType.PVPDrag)
		{
			mIcon = MonoSingleton<GameManager>.instance.gameUi.dragA.transform;
			totalLeng  = mAni["R1"].length;
		}

		_pvpmgr = MonoSingleton<GameManager>.instance.gameUi.getPVPMgr;
		_pvpAcar = _pvpmgr.getPVPACarStatus;
	}

	public void setPitCrewAnimation(Animation[] m)
	{
		if(GV.mRaceType!=raceType.PVPCity)
			return;

		// Stops the first four animations of the previous crew set before the set is replaced.
		if(pitmCrewAni!=null)
		{
			for(int i=0; i<4; i++)
			{
				pitmCrewAni[i].Stop();
			}
		}

		pitmCrewAni = new Animation[m.Length];
		pitmCrewAni = m;
	}

	#region ANIMATION

	private float aniSpeed;
	string aniClipName;


	public void startPVPRace()
	{
		// A negative BoostEvtTime gives this car no boost; otherwise the boost is armed and waits
		// in RaceBoostCheck.
		if(_pvpAcar.BoostEvtTime<0)
		{
			pBoost = 3;
		}
		else
		{
			pBoost = 0;
		}

		if(GV.mRaceType==raceType.PVPCity)
		{
			StartCoroutine("StartRacePVPCityDelay");
		}
		else if(GV.mRaceType==raceType.PVPDrag)
		{
			StartCoroutine("StartRacePVPDragDelay");
		}
	}


	private void LateUpdate() 
	{
		// Order per frame: wheels, clip state, gear stepping, then boost timing.
		rotateWheel();
		AnimationUpdate();
		raceGearChange();
		RaceBoostCheck();
	}

	protected void RaceBoostCheck()
	{
		if(pBoost == 3)
		{
			return;
		}
		
		if(pBoost == 2) //시간 내 종료 체크
		{
			xTime += Time.deltaTime;
			
			// Boost ends after R_boostTime seconds of summed frame time, which also turns the
			// boost effect off.
			if(xTime >= _pvpAcar.R_boostTime)
			{
				pBoost = 3;
				MonoSingleton<GameManager>.instance.OtherEvtBoostEffect(false);
			}
			
			return;
		}

		float racetime = MonoSingleton<GameManager>.instance.raceTime;
		
		// Boost starts on the first frame race time passes BoostEvtTime; with BoostEvtTime 5 it
		// fires at about 5.01 s.
		if(racetime > _pvpAcar.BoostEvtTime && pBoost == 0)
		{
			xTime = 0;
			pBoost = 2;
			MonoSingleton<GameManager>.instance.OtherEvtBoostEffect(true);
		}
	}

	protected void raceGearChange()
	{
		if(speedCallback == null)
		{
			return;
		}

		speedCallback();
	}

	/// <summary>
	/// On the first call for a mode (1 = R1, 3 = R2, 2 = PitIn, 5 = finish) it stops other clips
	/// and starts that clip; later calls only update speed and the minimap, with R2 positions
	/// offset by R1's length.
	/// </summary>
	protected void AnimationUpdate(float spd,  int mode)
	{
		switch(mode)
		{
		case 1: //R1
			if(mAni.IsPlaying("R1"))
			{
				mAni["R1"].speed = spd;
				displayMiniMap(mAni["R1"].time);
			}
			else
			{
				mAni.Stop();
				mAni.Play("R1");
				mAni["R1"].speed = spd;
				bWheel = true;
			}
			break;
		case 3:
			if(mAni.IsPlaying("R2"))
			{
				mAni["R2"].speed = spd;
				displayMiniMap(mAni["R2"].time + mAni["R1"].length);
			}
			else
			{
				mAni.Stop();
				mAni.Play("R2");
				mAni["R2"].speed = spd;
				bWheel = true;
			}
			break;
		case 2: //Pit animation 시작..
			if(mAni.IsPlaying("PitIn"))
			{
				mAni["PitIn"].speed = spd;
			}
			else
			{
				mAni.Stop();
				mAni.Play("PitIn");
				mAni["PitIn"].speed = spd;
				displayMiniMap(mAni["R1"].length);
				bWheel = false;
			}
			break;
		case 5: //drag race 마무리 behavior
			if(bWheel)
			{
				bWheel = false;
			}
			displayMiniMap(mAni["R2"].length + mAni["R1"].length);
			break;
		}
	}

	/// <summary>
	/// Called by name through the AnimationEvent the start coroutines add to the last clip; records
	/// the race time.
	/// </summary>
	void FinishLine()
	{
		MonoSingleton<GameManager>.instance.RaceTimeRecord(false);
	}

	/// <summary>
	/// Maps clip time over totalLeng onto 0 to 320 units of icon height, capped at 256 for city and
	/// 225 for drag; with totalLeng 60, aTime 30 gives 160 and aTime 54 gives 288, capped to 256. A
	/// zero distance leaves the icon where it is.
	/// </summary>
	void displayMiniMap(float aTime)
	{
		if(GV.mRaceType==raceType.PVPCity)
		{
			float v=aTime/totalLeng;
			float dist = 320*v;

			if(dist==0)
				return;

			if(dist>256)
				dist = 256;

			mIcon.localPosition = new Vector3(0,dist,0);
		}
		else if(GV.mRaceType==raceType.PVPDrag)
		{
			float v=aTime/totalLeng;
			float dist = 320*v;

			if(dist==0)
				return;
			
			if(dist>225)
				dist = 225;
			
			mIcon.localPosition = new Vector3(0,dist,0);
		}
	}


	IEnumerator StartRacePVPCityDelay ()
	{
		bWheel=true;
		// Start delay is tire time plus first gear time, so 0.5 plus 0.3 waits 0.8 s.
		float delay = _pvpAcar.R_tireTime + _pvpAcar.R1_gearTime[0];
		yield return new WaitForSeconds(delay);

		// Clip starts at speed zero and speedSimulate ramps it up from there.
		aniSpeed = 0;
		MonoSingleton<GameManager>.instance.mAniTime = 0;
		totalLeng  = mAni["R2"].length + mAni["R1"].length;
		mAni.Play("R1");

		startAnimationSpeed();
		GV.mPVPState = PVPRACESTATE.RACE;

		aniClipName = "R1";

		// PitIn is queued to start once R1 completes.
		mAni.PlayQueued("PitIn", QueueMode.CompleteOthers, PlayMode.StopAll);
		
		// Clearing R2's events before adding FinishLine keeps repeated races from stacking
		// duplicate events on the shared clip.
		var mLit = new System.Collections.Generic.List<AnimationEvent>();
		mAni["R2"].clip.events = mLit.ToArray();

		AnimationEvent evt = new AnimationEvent();
		evt.time = 32.02f;
		evt.functionName = "FinishLine";

		mAni["R2"].clip.AddEvent(evt);

		yield return null;
	}

	/// <summary>
	/// Same start as city, but only R1 is raced and its clip carries the FinishLine event.
	/// </summary>
	IEnumerator StartRacePVPDragDelay ()
	{
		bWheel=true;

		float delay = _pvpAcar.R_tireTime + _pvpAcar.R1_gearTime[0];
		yield return new WaitForSeconds(delay);

		MonoSingleton<GameManager>.instance.mAniTime = 0;
		totalLeng  = mAni["R1"].length;
		mAni.Play("R1");

		aniClipName = "R1";

		startAnimationSpeed();
		GV.mPVPState = PVPRACESTATE.RACE;



		var mLit = new System.Collections.Generic.List<AnimationEvent>();
		mAni["R1"].clip.events = mLit.ToArray();
		
		AnimationEvent evt = new AnimationEvent();
		evt.time = 31.05f;
		evt.functionName = "FinishLine";

		mAni["R1"].clip.AddEvent(evt);
		
		yield return null;
	}



	/// <summary>
	/// Per-frame state machine on aniClipName; an empty name means the car is idle or finished.
	/// </summary>
	protected void AnimationUpdate()
	{
		switch(aniClipName)
		{
		case "R1":
			// Speed is reapplied every frame from aniSpeed, which speedSimulate changes only every
			// 0.1 s.
			mAni["R1"].speed = aniSpeed;

			if(mAni.IsPlaying("R1"))
			{
				displayMiniMap(mAni["R1"].time);
			}
			else
			{
				// When R1 stops, city moves to the pit stop and drops gear stepping, while drag
				// finishes the race and turns off an active boost effect.
				if(GV.mRaceType==raceType.PVPCity)
				{
					aniClipName = "PitIn";
					StartCoroutine("PitAnimationPlay");
					displayMiniMap(mAni["R1"].length);
					speedCallback = null;
				}
				else
				{
					aniClipName = string.Empty;
					bWheel=false;
					displayMiniMap(mAni["R1"].length);
					MonoSingleton<GameManager>.instance.RaceTimeRecord(false);

					if(pBoost == 2)
					{
						MonoSingleton<GameManager>.instance.OtherEvtBoostEffect(false);
					}
				}

				// Ends the speed ramp; R2 later starts a fresh one through startR2AnimationSpeed.
				StopCoroutine("speedSimulate");
			}
			break;
		case "R2":
			mAni["R2"].speed = aniSpeed;

			if(!mAni.IsPlaying("R2"))
			{
				aniClipName = string.Empty;
				bWheel=false;
				// mAniTime is published as cumulative time across both legs, so R2 times are
				// offset by R1's length.
				MonoSingleton<GameManager>.instance.mAniTime = mAni["R2"].length + mAni["R1"].length;
				displayMiniMap(mAni["R2"].length + mAni["R1"].length);
				StopCoroutine("speedSimulate");
				MonoSingleton<GameManager>.instance.RaceTimeRecord(false);

				if(pBoost == 2)
				{
					MonoSingleton<GameManager>.instance.OtherEvtBoostEffect(false);
				}
			}
			else
			{
				MonoSingleton<GameManager>.instance.mAniTime = mAni[aniClipName].time + mAni["R1"].length;
				displayMiniMap(mAni["R2"].time + mAni["R1"].length);
			}
			break;
		case "PitIn":
			// PitIn runs at a fixed 1.5 speed and clears the state when it ends, leaving
			// AnimationUpdate idle until R2 is set.
			if(mAni.isPlaying)
			{
				mAni["PitIn"].speed = 1.5f;
			}

			if(!mAni.IsPlaying("PitIn"))
			{
				aniClipName = string.Empty;
			}
			break;
		}
	}

	/// <summary>
	/// Turns off the boost effect, waits the pit time, holds the car in ready mode for the tire
	/// time, then starts R2 with gear stepping.
	/// </summary>
	IEnumerator PitAnimationPlay()
	{
		if(pBoost == 2)
		{
			MonoSingleton<GameManager>.instance.OtherEvtBoostEffect(false);
		}

		float delay = _pvpAcar.pitTotalTime;
		yield return new WaitForSeconds(delay);

		delay = _pvpAcar.R_tireTime;

		bWheel=true;
		startR2ReadySpeed();
		
		yield return new WaitForSeconds(delay);
		
		aniSpeed = 0;
		mAni.Play("R2");
		
		aniClipName = "R2";
		
		startR2AnimationSpeed();

		yield return new WaitForSeconds(0.2f);
	}

	IEnumerator PitOutAnimation()
	{
		// Same R2 launch as PitAnimationPlay without the pit wait; crewPitAniStart supplies that
		// wait first.
		float delay = _pvpAcar.R_tireTime;
		
		bWheel=true;
		startR2ReadySpeed();
		
		yield return new WaitForSeconds(delay);
		
		aniSpeed = 0;
		mAni.Play("R2");
		
		aniClipName = "R2";
		
		startR2AnimationSpeed();
		
		yield return new WaitForSeconds(0.2f);
	}

	public IEnumerator crewPitAniStart()
	{
		float delay = _pvpAcar.pitTotalTime;
		yield return new WaitForSeconds(delay);

		StartCoroutine("PitOutAnimation");
	}

	#endregion

	#region RPM SPEED GAGE

	/// <summary>
	/// Gauge bounds are angles in degrees: radians times 57.29578 subtracted from 360, so Max is
	/// below Min; rpm_perfect 2.0 and perfectRange 0.2 give perfect_Min 245.41 and perfect_Max
	/// 233.95.
	/// </summary>
	float perfect_Max;
	float perfect_Min;
	float early_Max;
	float early_Min;

	int currentGear;
	bool isRpm;
	float stopRpm;
	int mPressStatus;
	float rpm_perfect;
	float rpmArrow;
	
	void startR2ReadySpeed()
	{
		aniSpeed = 0;
		currentGear = 0;
		rpm_perfect=_pvpAcar.rpm_perfect[currentGear];
		 
		// stopRpm, two thirds of the perfect value, is where the needle stops falling in
		// mPressStatus 3 before rising again.
		stopRpm = rpm_perfect*0.66f;
		mPressStatus = 1;
		isRpm=true;
	}
	
	void startR2AnimationSpeed()
	{
		currentGear = 1;
		aniSpeed = 0;
		
		perfect_Max = 360.0f-(_pvpAcar.rpm_perfect[currentGear]+_pvpAcar.perfectRange)*57.29578f;
		perfect_Min = 360.0f-(_pvpAcar.rpm_perfect[currentGear])*57.29578f;
		 
		early_Max = 360.0f-(_pvpAcar.rpm_perfect[currentGear]-_pvpAcar.earlyRange*0.5f+(_pvpAcar.perfectRange+_pvpAcar.earlyRange))*57.29578f;
		early_Min=  360.0f-(_pvpAcar.rpm_perfect[currentGear]-_pvpAcar.earlyRange*0.5f)*57.29578f;

		mPressStatus = 3;
		isRpm=true;


		// While race time exceeds R2_gearTime for the current gear and that entry is positive,
		// moves up one gear per frame until gearMax; R2_gearTime[1] = 4 at time 4.1 gives gear 2.
		speedCallback = () => {
			
			float time = MonoSingleton<GameManager>.instance.raceTime;
			
			if(currentGear==_pvpAcar.gearMax)
			{
				return;
			}
			
			if(time>_pvpAcar.R2_gearTime[currentGear])
			{
				int t = currentGear;
				
				if(_pvpAcar.R2_gearTime[t]>0)
				{
					currentGear++;
				}
				else
				{
					speedCallback = null;
				}
			}
		};
		
		StartCoroutine("speedSimulate");

	}

	void startAnimationSpeed()
	{
		// The needle starts at rpmMax and falls toward stopRpm in mPressStatus 3.
		rpmArrow =_pvpAcar.rpmMax;
		currentGear = 1;
		
		aniSpeed = 0;
		rpm_perfect=_pvpAcar.rpm_perfect[currentGear];
		stopRpm = rpm_perfect*0.66f;
		
		float v = 360.0f-(_pvpAcar.rpm_perfect[currentGear])*57.29578f;
		v = 360.0f-(_pvpAcar.rpm_perfect[currentGear]-_pvpAcar.earlyRange*0.5f)*57.29578f;
		
		perfect_Max = 360.0f-(_pvpAcar.rpm_perfect[currentGear]+_pvpAcar.perfectRange)*57.29578f;
		perfect_Min = 360.0f-(_pvpAcar.rpm_perfect[currentGear])*57.29578f;
		 
		early_Max = 360.0f-(_pvpAcar.rpm_perfect[currentGear]-_pvpAcar.earlyRange*0.5f+(_pvpAcar.perfectRange+_pvpAcar.earlyRange))*57.29578f;
		early_Min=  360.0f-(_pvpAcar.rpm_perfect[currentGear]-_pvpAcar.earlyRange*0.5f)*57.29578f;
		
		mPressStatus = 3;
		isRpm=true;

		speedCallback = () => {

			float time = MonoSingleton<GameManager>.instance.raceTime;

			if(currentGear==_pvpAcar.gearMax)
			{
				return;
			}

			if(time>_pvpAcar.R1_gearTime[currentGear])
			{
				int t = currentGear;

				if(_pvpAcar.R1_gearTime[t]>0)
				{
					currentGear++;
				}
				else
				{
					speedCallback = null;
				}
			}
		};

		StartCoroutine("speedSimulate");
	}	
	
	void DelayGearSpeed()
	{
		// At gearMax only the needle is set rising; otherwise the next gear's perfect value and
		// gauge bounds are recomputed.
		if(currentGear==_pvpAcar.gearMax)
		{
			mPressStatus = 1;
			isRpm=true;
			return;
		}

		currentGear++;
		rpm_perfect=_pvpAcar.rpm_perfect[currentGear];
		stopRpm = rpm_perfect*0.66f;
		
		float v = 360.0f-(_pvpAcar.rpm_perfect[currentGear])*57.29578f;
		v = 360.0f-(_pvpAcar.rpm_perfect[currentGear]-_pvpAcar.earlyRange/2)*57.29578f;
		
		isRpm = true;
		
		perfect_Max = 360.0f-(_pvpAcar.rpm_perfect[currentGear]+_pvpAcar.perfectRange)*57.29578f;
		perfect_Min = 360.0f-(_pvpAcar.rpm_perfect[currentGear])*57.29578f;
		 
		early_Max = 360.0f-(_pvpAcar.rpm_perfect[currentGear]-_pvpAcar.earlyRange*0.5f+(_pvpAcar.perfectRange+_pvpAcar.earlyRange))*57.29578f;
		early_Min=  360.0f-(_pvpAcar.rpm_perfect[currentGear]-_pvpAcar.earlyRange*0.5f)*57.29578f;
		
	}

	public void OnGearChanage() //캐릭터에서 기어 변경에 사용..
	{
	}

	/// <summary>
	/// Every 0.1 s val grows by the current gear's R_SpeedAdd up to its R_Speed cap; add 0.05 with
	/// cap 1.0 reaches the cap after 20 ticks, or 2 s. val carries across gear changes, and
	/// aniSpeed is val times xTimes, also times R_boostPower while boosting.
	/// </summary>
	IEnumerator speedSimulate()
	{
		var wait = new WaitForSeconds(0.1f);
		float val = 0.0f;

		while(true)
		{
			val += _pvpAcar.R_SpeedAdd[currentGear];

			if(val>_pvpAcar.R_Speed[currentGear])
				val = _pvpAcar.R_Speed[currentGear];

			if(pBoost == 2)
			{
				aniSpeed = (val*_pvpAcar.R_boostPower) * _pvpAcar.xTimes;
			}
			else
			{
				aniSpeed = val*_pvpAcar.xTimes;
			}

			yield return wait;
		}
	}

	/// <summary>
	/// Every 0.02 s moves rpmArrow by the current gear's rate: mode 1 rises to rpmMax, mode 2 falls
	/// three times faster to zero, mode 3 falls three times faster to stopRpm and then switches to
	/// mode 1.
	/// </summary>
	IEnumerator rpmSimulate()
	{
		var wait = new WaitForSeconds(0.02f);
		float val = 0.0f;

		while(true)
		{
			if(mPressStatus==1)
			{
				if(isRpm)
				{
					rpmArrow += _pvpAcar.rpm_add_gear[currentGear];
					
					if(rpmArrow>_pvpAcar.rpmMax)
					{
						rpmArrow = _pvpAcar.rpmMax;
						isRpm = false;
					}
					
					float r = rpmArrow*57.29578f;
					r = 360.0f-r;
					Vector3 rr = new Vector3(0,0,r);
					
					if(aniClipName=="R2")
					{
					}
				}
			}
			else if(mPressStatus==2)
			{
				if(isRpm)
				{
					//rpm 0 이하 되지 않도록..
					rpmArrow -= _pvpAcar.rpm_add_gear[currentGear]*3.0f;
					
					if(rpmArrow<=0.0f)
					{
						rpmArrow = 0.0f;
						isRpm = false;
					}
					
					float r = rpmArrow*57.29578f;
					r = 360.0f-r;
					Vector3 rr = new Vector3(0,0,r);
				}
			}
			else if(mPressStatus==3)
			{
				if(isRpm)
				{
					rpmArrow -= _pvpAcar.rpm_add_gear[currentGear]*3.0f;
					
					if(rpmArrow<=stopRpm)
					{
						rpmArrow = stopRpm;
						mPressStatus =1;
						isRpm = true;
					}
					
					float r = rpmArrow*57.29578f;
					r = 360.0f-r;
					Vector3 rr = new Vector3(0,0,r);
				}
			}

			yield return wait;
		}
	}
	#endregion

}

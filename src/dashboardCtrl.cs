/*
 * Runs the race dashboard for a PVP drag race: the tachometer needle, the gear and speed readouts,
 * and the accelerator, gear-shift and boost buttons. OnInit sets up the launch phase, where
 * holding the accelerator raises the rpm and checkAccelPress judges the launch. OnInitStart or
 * OnInitR2Start then start racing, and OnR2Ready prepares the second race. Two coroutines drive
 * the gauges: rpmSimulate moves the needle according to mPressStatus and isRpm, and speedSimulate
 * raises speed per gear into GameManager.instance._AniSpeed. OnGearChanage grades each shift
 * against the perfect and early zones, DelayGearSpeed moves to the next gear, and Update steps the
 * camera field-of-view tweens that shifts and boosts start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class dashboardCtrl : MonoBehaviour {
	/// <summary>
	/// Car stats that supply the per-gear rpm targets, zone widths, speeds and boost values; OnInit
	/// replaces this with the manager's current car.
	/// </summary>
	public pvpcarStat _pvpCar; 

	public float AnimationSpeed;
	

	/// <summary>
	/// Assigned only while still null, so later OnInit calls keep the first manager they were
	/// given.
	/// </summary>
	private pvpmgr _pvpmgr;
	public UISprite gage;

	public GameObject boostBtn;
	public GameObject gearBtn;
	public GameObject accelBtn;


	public UILabel lbSpeed;
	public UILabel lbRpm;

	public GameObject rpmArrow;

	public GameObject gearAlert;
	public GameObject boostAlert;
	public GameObject accelAlert;

	/// <summary>
	/// Rotated to the early and perfect rpm of the current gear, so the radial fills under them
	/// start at those points on the dial.
	/// </summary>
	public Transform EarlyTr;
	public Transform PerfectTr;

	private UISprite spEarly;
	private UISprite spPerfect;

	public Transform gearObj;
	private UISprite spGear;

	Camera race1Cam;
	Camera race2Cam;

	/// <summary>
	/// Multiplies how fast the needle falls in states 2 and 3: 3 after a perfect shift, 1.5 after
	/// an early or late one.
	/// </summary>
	private float decreasDelay = 3f;

	/// <summary>
	/// Seconds before a non-perfect shift takes effect; also the launch delay that checkAccelPress
	/// returns for a non-perfect launch.
	/// </summary>
	const float GOODDELAY = 0.5f;
	const float PEFRECTDLEAY = 0f;

	/// <summary>
	/// Needle z angle is 360 minus the rpm in degrees, so a higher rpm gives a smaller angle.
	/// </summary>
	const int ANGLEZERO = 360;

	/// <summary>
	/// Needle mode read by rpmSimulate: 0 holds still, 1 rises, 2 falls toward zero, and 3 falls to
	/// stopRpm and then switches to 1.
	/// </summary>
	int mPressStatus;

	/// <summary>
	/// Set by checkAccelPress so that later accelerator presses and releases are ignored until
	/// OnInit clears it.
	/// </summary>
	private bool readyStatus;

	/// <summary>
	/// Zone bounds are stored as needle angles; because the angle runs backwards, each _Max holds
	/// the lower angle, which is the higher rpm.
	/// </summary>
	float rpm_perfect;
	float perfect_Max;
	float perfect_Min;
	float early_Max;
	float early_Min;

	int racemode=0; //0 = race , 1 = race2

	/// <summary>
	/// Hooks each button's first child's NGUI event trigger to a handler by method name and caches
	/// the sprites under the marker transforms; every one of these objects needs a first child with
	/// those components.
	/// </summary>
	void Awake() {
		boostBtn.transform.GetChild(0).GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(this,"OnBoost"));

		gearBtn.transform.GetChild(0).GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(this, "OnGearChanage"));

		accelBtn.transform.GetChild(0).GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(this, "OnAccelPress"));
		accelBtn.transform.GetChild(0).GetComponent<UIEventTrigger>().onRelease.Add(new EventDelegate(this, "OnAccelRelease"));

		spEarly = EarlyTr.GetChild(0).GetComponent<UISprite>();
		spPerfect = PerfectTr.GetChild(0).GetComponent<UISprite>();
		spGear = gearObj.GetChild(0).GetComponent<UISprite>();
	}

	/// <summary>
	/// Ignored once the launch has been judged; otherwise makes the needle rise and plays the press
	/// sound.
	/// </summary>
	void OnAccelPress() {
		if ( readyStatus){
			return;
		}
		mPressStatus = 1;
		isRpm = true;
		AccountManager.instance._audio.pressGear();
	}

	/// <summary>
	/// Makes the needle fall toward zero while the accelerator is up during the launch phase.
	/// </summary>
	void OnAccelRelease() {
		if (readyStatus) {
			return;
		}
		mPressStatus = 2;
		isRpm = true;
		AccountManager.instance._audio.releaseGear();
	}



	public void OnSetCamera(Camera cam, Camera cam1=null) {
		race1Cam = cam;

		if ( cam1 != null)
			race2Cam = cam1;
	}


	/// <summary>
	/// Fill fraction of a full circle for the perfect arc; a perfectRange of 0.5 rad gives about
	/// 0.08.
	/// </summary>
	float changePefectFillAmount() {
		float fullCircl = ( Mathf.PI * 2f );
		StartCoroutine("fillAmountPerfectAnim", _pvpCar.perfectRange/ fullCircl );
		return _pvpCar.perfectRange/ fullCircl;
	}

	/// <summary>
	/// Arc from the start of the early zone, half an earlyRange below rpm_perfect, up to rpmMax. It
	/// reads the rpm_perfect field, so every caller sets that first. For example, rpmMax 4,
	/// rpm_perfect 2 and earlyRange 0.4 give 2.2 / 6.28 ≈ 0.35.
	/// </summary>
	float changeEarlyFillAmount() {
		float fullCircl = ( Mathf.PI * 2f );
		float pRange = _pvpCar.rpmMax - (rpm_perfect - _pvpCar.earlyRange * 0.5f);
		StartCoroutine("fillAmountAnim", pRange/ fullCircl);
		return pRange /fullCircl;
	}

	/// <summary>
	/// The parameter is the target fill, not a time: the fill grows by 0.01 every 0.01 s and then
	/// snaps exactly to the target.
	/// </summary>
	IEnumerator fillAmountAnim(float delay) {
		float val = 0f;
		WaitForSeconds wa = new WaitForSeconds(0.01f);
		while(true) {
			val += 0.01f;
			if ( val >= delay ) {
				spEarly.fillAmount = delay;
				yield break;
			}
			spEarly.fillAmount = val;
			yield return wa;
		}
	}

	IEnumerator fillAmountPerfectAnim(float delay) {
		float val = 0f;
		WaitForSeconds wa = new WaitForSeconds(0.01f);
		while(true) {
			val += 0.01f;
			if ( val >= delay ) {
				spPerfect.fillAmount = delay;
				yield break;
			}
			spPerfect.fillAmount = val;
			yield return wa;
		}
	}

	/// <summary>
	/// Judges the launch by needle angle, strictly inside the perfect bounds. A perfect launch
	/// shows text 0 and stores 0; any other shows text 2 and stores GOODDELAY in R1_gearTime[0].
	/// The value is also returned. For example, rpm_perfect 1 and perfectRange 0.5 give bounds
	/// 274.1 to 302.7, so a needle at 1.2 rad, an angle of 291.2, counts as perfect.
	/// </summary>
	public float checkAccelPress() {
		float eulerAngle = rpmArrow.transform.localEulerAngles.z;
		perfect_Max = ANGLEZERO - ((_pvpCar.rpm_perfect[currentGear] + _pvpCar.perfectRange) * Mathf.Rad2Deg );
		perfect_Min = ANGLEZERO - ( _pvpCar.rpm_perfect[currentGear] * Mathf.Rad2Deg);
		early_Max = ANGLEZERO - ((_pvpCar.rpm_perfect[currentGear] - (_pvpCar.earlyRange * 0.5f) + ( _pvpCar.perfectRange + _pvpCar.earlyRange))* Mathf.Rad2Deg );
		early_Min = ANGLEZERO - ((_pvpCar.rpm_perfect[currentGear] - (_pvpCar.earlyRange * 0.5f)) * Mathf.Rad2Deg);

		// Locks the accelerator and freezes the needle where it stands.
		readyStatus = true;
		isRpm = false;
		accelBtn.SetActive(false);
		if (accelAlert.activeSelf )
			accelAlert.SetActive(false);
		AccountManager.instance._audio.stopGear();
		if ( eulerAngle > perfect_Max && eulerAngle < perfect_Min) {
			_pvpmgr.judgeText.GetComponent<judgeTextCtrl>().showText(0);
			_pvpCar.R1_gearTime[0] = 0f;
			return 0f;
		}else{
			_pvpmgr.judgeText.GetComponent<judgeTextCtrl>().showText(2);
			_pvpCar.R1_gearTime[0] = GOODDELAY;
			return GOODDELAY;
		}
	}



	/// <summary>
	/// Starts the first race in gear 1: it places the markers and zones and starts speedSimulate.
	/// </summary>
	public void OnInitStart() {
		racemode=0;
		currentGear = 1;
		spGear.spriteName = "Dashboard_G" + currentGear.ToString();
		GameManager.instance._AniSpeed = 0f;

		rpm_perfect = _pvpCar.rpm_perfect[currentGear];
		stopRpm = rpm_perfect * 0.66f; //get 0m
		float per = ANGLEZERO - (_pvpCar.rpm_perfect[currentGear] * Mathf.Rad2Deg );		
		PerfectTr.localRotation =  Quaternion.Euler( new Vector3(0f,0f,per));
		per = ANGLEZERO - ((_pvpCar.rpm_perfect[currentGear] - (_pvpCar.earlyRange * 0.5f)) * Mathf.Rad2Deg);
		EarlyTr.localRotation = Quaternion.Euler(new Vector3(0f,0f,per));

		changePefectFillAmount();
		changeEarlyFillAmount();

		perfect_Max = ANGLEZERO - ((_pvpCar.rpm_perfect[currentGear] + _pvpCar.perfectRange) * Mathf.Rad2Deg );
		perfect_Min = ANGLEZERO - ( _pvpCar.rpm_perfect[currentGear] * Mathf.Rad2Deg);
		early_Max = ANGLEZERO - ((_pvpCar.rpm_perfect[currentGear] - (_pvpCar.earlyRange * 0.5f) + ( _pvpCar.perfectRange + _pvpCar.earlyRange))* Mathf.Rad2Deg );
		early_Min = ANGLEZERO - ((_pvpCar.rpm_perfect[currentGear] - (_pvpCar.earlyRange * 0.5f)) * Mathf.Rad2Deg);

		// A needle below a third of the gear-1 perfect rpm simply rises. Otherwise it first falls
		// to stopRpm and then rises.
		float rpm = rpmArrow1;
		if ( rpm < (_pvpCar.rpm_perfect[1] * 0.33f) ) {
			mPressStatus = 1;
			isRpm = true;
		}else{
			mPressStatus = 3;
			isRpm = true;
		}

		gearBtn.SetActive(true);

		boostBtn.SetActive(true);

		boostPress = false;

		
		
		// Started by name so that OnDisable can stop it by name.
		StartCoroutine("speedSimulate");

		GV.mPVPState = PVPRACESTATE.RACE;
	}

	public void OnInitPitStart() {
		accelBtn.SetActive(false);
		gearBtn.SetActive(true);
		boostBtn.SetActive(true);
	}

	/// <summary>
	/// Prepares the second race in neutral: it zeroes the needle and puts the markers on gear 1's
	/// perfect rpm. The needle rises at once.
	/// </summary>
	public void OnR2Ready() {
		GV.mPVPState = PVPRACESTATE.READY;
		GameManager.instance._AniSpeed = 0f;
		currentGear =0;
		rpmArrow.transform.localRotation =  Quaternion.Euler(Vector3.zero);

		//기어포지션 초기화
		float per = ANGLEZERO - (_pvpCar.rpm_perfect[1] * Mathf.Rad2Deg );		
		PerfectTr.localRotation =  Quaternion.Euler( new Vector3(0f,0f,per));
		per = ANGLEZERO - ((_pvpCar.rpm_perfect[1] - (_pvpCar.earlyRange / 2.0f)) * Mathf.Rad2Deg);
		EarlyTr.localRotation = Quaternion.Euler(new Vector3(0f,0f,per));

		// In neutral the perfect arc is cleared, while the early arc is still drawn for gear 1, so
		// rpm_perfect is set before changeEarlyFillAmount.
		spPerfect.fillAmount = 0f;
		rpm_perfect = _pvpCar.rpm_perfect[1];
		changeEarlyFillAmount();

		mPressStatus = 1;
		isRpm = true;
		rpmArrow1 = 0f;

		// All later FOV changes act on race1Cam, so the swap sends them to the second race's
		// camera.
		if ( race2Cam != null)
			race1Cam = race2Cam;


		StartCoroutine("rpmSimulate");


		spGear.spriteName = "Dashboard_GN";
		boostBtn.SetActive(false);
		lbSpeed.text = string.Format("{0}MPH",0);
	}

	public void OnInitR2Start() {
		GameManager.instance._AniSpeed = 0f;
		currentGear = 1;
		racemode = 1;

		spGear.spriteName = "Dashboard_G" + currentGear.ToString();

		perfect_Max = ANGLEZERO - ((_pvpCar.rpm_perfect[currentGear] + _pvpCar.perfectRange) * Mathf.Rad2Deg );
		perfect_Min = ANGLEZERO - ( _pvpCar.rpm_perfect[currentGear] * Mathf.Rad2Deg);
		early_Max = ANGLEZERO - ((_pvpCar.rpm_perfect[currentGear] - (_pvpCar.earlyRange * 0.5f) + ( _pvpCar.perfectRange + _pvpCar.earlyRange))* Mathf.Rad2Deg );
		early_Min = ANGLEZERO - ((_pvpCar.rpm_perfect[currentGear] - (_pvpCar.earlyRange * 0.5f)) * Mathf.Rad2Deg);

		// Slot 0 of the second race holds the race time at the start, whereas in race 1 it holds
		// the launch delay.
		_pvpCar.R2_gearTime[0] = GameManager.instance.raceTime;
		changePefectFillAmount();		

		
		rpm_perfect = _pvpCar.rpm_perfect[currentGear];
		stopRpm = rpm_perfect * 0.66f; //get 0m


		mPressStatus = 3;
		isRpm = true;

		// boostPress is set by OnBoost, so a boost already used keeps its button hidden.
		if ( !boostPress)
			boostBtn.SetActive(true);

		gearBtn.SetActive(true);



		StartCoroutine("speedSimulate");

		GV.mPVPState = PVPRACESTATE.RACE;
	}



	/// <summary>
	/// Resets for the launch phase: gear 0, accelerator shown, gear and boost buttons hidden, and
	/// the needle at zero.
	/// </summary>
	public void OnInit(pvpmgr _pvp) {
		GV.mPVPState = PVPRACESTATE.READY;
		readyStatus = false;
		if ( _pvpmgr == null )
			_pvpmgr = _pvp;
		
		boostBtn.GetComponent<pvpBoostCtrl>().OnReset();
		
		if (! boostAlert.activeSelf )
			boostAlert.SetActive( true );

		_pvpCar = _pvp.getPVPCarStatus;
		
		GameManager.instance._AniSpeed = 0f;
		currentGear = 0;


		rpm_perfect = _pvpCar.rpm_perfect[currentGear];

		accelBtn.SetActive(true);
		gearBtn.SetActive(false);
		if (!accelAlert.activeSelf )
			accelAlert.SetActive(true);

		rpmArrow.transform.localRotation =  Quaternion.Euler(Vector3.zero);

		//기어포지션 초기화
		float per = ANGLEZERO - (_pvpCar.rpm_perfect[currentGear] * Mathf.Rad2Deg );		
		PerfectTr.localRotation =  Quaternion.Euler( new Vector3(0f,0f,per));
		per = ANGLEZERO - ((_pvpCar.rpm_perfect[currentGear] - (_pvpCar.earlyRange / 2.0f)) * Mathf.Rad2Deg);
		EarlyTr.localRotation = Quaternion.Euler(new Vector3(0f,0f,per));

		changePefectFillAmount();
		changeEarlyFillAmount();
		
		// State 0 keeps the needle still until the first accelerator press.
		mPressStatus = 0;
		isRpm = false;
		rpmArrow1 = 0f;
		StartCoroutine("rpmSimulate");
		
		isPause = true;

		GV.gEvtBoost = 0f;

		spGear.spriteName = "Dashboard_GN";
		boostBtn.SetActive(false);
		lbSpeed.text = string.Format("{0}MPH",0);
		lbRpm.text = string.Format("{0}RPM",0);
		
	}


	/// <summary>
	/// Completes a shift, either directly or through Invoke after GOODDELAY. At top gear it only
	/// resumes the needle's rise.
	/// </summary>
	void DelayGearSpeed() {
		if ( currentGear == _pvpCar.gearMax) {
			mPressStatus = 1;
			isRpm = true;

			return;
		}

		// Records the race time at which the gear being left ended, in the table for the current
		// race.
		if ( racemode == 0 )
			_pvpCar.R1_gearTime[currentGear] = GameManager.instance.raceTime;
		else
			_pvpCar.R2_gearTime[currentGear] = GameManager.instance.raceTime;

		currentGear+=1;
		spGear.spriteName = "Dashboard_G" + currentGear.ToString();
		rpm_perfect = _pvpCar.rpm_perfect[currentGear];
		stopRpm = rpm_perfect * 0.66f; //get 0m

		float per = ANGLEZERO - (_pvpCar.rpm_perfect[currentGear] * Mathf.Rad2Deg );		
		PerfectTr.localRotation =  Quaternion.Euler( new Vector3(0f,0f,per));
		per = ANGLEZERO - ((_pvpCar.rpm_perfect[currentGear] - (_pvpCar.earlyRange / 2.0f)) * Mathf.Rad2Deg);
		EarlyTr.localRotation = Quaternion.Euler(new Vector3(0f,0f,per));
		// No shift exists beyond top gear, so the perfect arc and the gear button go away.
		if ( currentGear == _pvpCar.gearMax ){
			spPerfect.fillAmount = 0f;
			gearBtn.SetActive(false);
		}else{
			changePefectFillAmount();
		}

		changeEarlyFillAmount();

		// mPressStatus is still 3 from OnGearChanage, so the needle drops to the new gear's
		// stopRpm and then climbs.
		isRpm = true;

		perfect_Max = ANGLEZERO - ((_pvpCar.rpm_perfect[currentGear] + _pvpCar.perfectRange) * Mathf.Rad2Deg );
		perfect_Min = ANGLEZERO - ( _pvpCar.rpm_perfect[currentGear] * Mathf.Rad2Deg);
		early_Max = ANGLEZERO - ((_pvpCar.rpm_perfect[currentGear] - (_pvpCar.earlyRange * 0.5f) + ( _pvpCar.perfectRange + _pvpCar.earlyRange))* Mathf.Rad2Deg );
		early_Min = ANGLEZERO - ((_pvpCar.rpm_perfect[currentGear] - (_pvpCar.earlyRange * 0.5f)) * Mathf.Rad2Deg);
	}

	/// <summary>
	/// Runs only when no FOV tween is active: it widens the view by 5 over 0.2 s, and Update states
	/// 3 and 4 return it.
	/// </summary>
	void cameraFovChange() {
		if ( _direction == 0) {
			TweenFOV tw = race1Cam.transform.gameObject.AddComponent<TweenFOV>();

			maxFOV = race1Cam.fieldOfView + 5f;
			tw.to = maxFOV;
			tw.from = race1Cam.fieldOfView;
			tw.duration = 0.2f;
			tw.enabled = true;

			_totalDelta = 0f;
			_direction = 3;
		}
	}

	/// <summary>
	/// Ignored while the needle is still dropping after a shift, before the race starts, or at top
	/// gear. A needle below the early zone, where the angle is at or above early_Min, does nothing.
	/// </summary>
	public void OnGearChanage() {
		if (mPressStatus == 3 || GV.mPVPState == PVPRACESTATE.READY) {
			return;
		}

		if (currentGear == _pvpCar.gearMax) {
			return;
		}

		float rpm =rpmArrow.transform.localEulerAngles.z;
		// The perfect zone includes its bounds here. The shift happens at once and the needle
		// falls at triple speed.
		if( rpm >= perfect_Max && rpm <= perfect_Min ) {
			cameraFovChange();
			isRpm = false;
			mPressStatus = 3;
			_pvpmgr.judgeText.GetComponent<judgeTextCtrl>().showText(0);
			if ( gearAlert.activeSelf )
				gearAlert.SetActive(false);
			decreasDelay = 3f;
			DelayGearSpeed();
			AccountManager.instance._audio.GearPefect();
		}else if ( rpm < early_Min && rpm > perfect_Min) {
			cameraFovChange();
			isRpm = false;
			mPressStatus = 3;
			decreasDelay = 1.5f;
			Invoke("DelayGearSpeed",GOODDELAY);
			_pvpmgr.judgeText.GetComponent<judgeTextCtrl>().showText(2);
			AccountManager.instance._audio.Gearetc();
		}else if ( rpm < perfect_Max ) {
			cameraFovChange();
			isRpm = false;
			mPressStatus = 3;
			decreasDelay = 1.5f;
			Invoke("DelayGearSpeed",GOODDELAY);
			AccountManager.instance._audio.Gearetc();
			_pvpmgr.judgeText.GetComponent<judgeTextCtrl>().showText(3);
		}
			

	}


	void OnDisable() {
		StopCoroutine("speedSimulate");
		StopCoroutine("rpmSimulate");
	}

	public int currentGear;
	
	private bool isPause;

	private float boostTime;
	float _totalDelta=0f;
	int _direction=0;
	float maxFOV = 0f;
	bool boostPress=false;

	/// <summary>
	/// Works only during RACE and while GV.boostPress is clear. It widens the FOV by 10 over the
	/// boost time and overrides any FOV tween state.
	/// </summary>
	public void OnBoost() {
		if ( GV.mPVPState != PVPRACESTATE.RACE){
			return;
		}
		if ( GV.boostPress ){ //부스트 중복터치 방지
			return;
		}
		boostPress = true;
		
		_totalDelta=0f;
		
		_direction=1;

		boostTime = _pvpCar.R_boostTime;


		TweenFOV tw = race1Cam.transform.gameObject.AddComponent<TweenFOV>();

		maxFOV = race1Cam.fieldOfView + 10f;
		tw.to = maxFOV;
		tw.from = race1Cam.fieldOfView;
		tw.duration = _pvpCar.R_boostTime;
		tw.enabled = true;

		_pvpmgr.setBoostTime( GameManager.instance.raceTime );
		boostBtn.GetComponent<pvpBoostCtrl>().pressBoostTime(_pvpCar.R_boostTime, _pvpCar.R_boostPower, 0f, boostBtn);

		if ( boostAlert.activeSelf )
			boostAlert.SetActive( false );

	}
	
	
	/// <summary>
	/// Steps the FOV state machine. In state 1 the view is restored over 0.5 s once boostTime has
	/// passed, then state 2 waits that 0.5 s. State 3 restores the view after a 0.2 s shift widen,
	/// then state 4 waits 0.2 s. Each tween adds a new TweenFOV component.
	/// </summary>
	void Update() {
		if (_direction == 1) {
			_totalDelta += Time.deltaTime;
			if ( _totalDelta > boostTime ) {

				_totalDelta = 0f;
				_direction = 2;

				TweenFOV tw = race1Cam.transform.gameObject.AddComponent<TweenFOV>();


				tw.to = 60f + AnimationSpeed;
				tw.from = race1Cam.fieldOfView;
				tw.duration = 0.5f;
				tw.enabled = true;
			}
		} else if ( _direction == 2 ) {
			_totalDelta += Time.deltaTime;
			if ( _totalDelta > 0.5f ) {
				_direction = 0;
			}
		}else if ( _direction == 3) {
			//카메라 fov 애니메이션
			_totalDelta += Time.deltaTime;
			if ( _totalDelta > 0.2f) {
				
				TweenFOV tw = race1Cam.transform.gameObject.AddComponent<TweenFOV>();
				tw.to = 60f + AnimationSpeed;
				tw.from = race1Cam.fieldOfView;
				tw.duration = 0.2f;
				tw.enabled = true;
				
				_totalDelta =0f;
				_direction = 4;
			}
		}else if ( _direction == 4) {
			_totalDelta += Time.deltaTime;
			if ( _totalDelta > 0.2f) {
				_direction = 0;
			}
		}

	}


	float stopRpm = 0f;
	
	/// <summary>
	/// Every 0.1 s the speed grows by the gear's step and is capped at the gear's top. The running
	/// value carries across shifts, so a lower cap clamps it.
	/// </summary>
	IEnumerator speedSimulate() {
		WaitForSeconds wait = new WaitForSeconds(0.1f);
	
		float deltaAni = 0.1f;
		float val = 0f;
		while(true) {
			val += _pvpCar.R_SpeedAdd[currentGear];
			if ( val > _pvpCar.R_Speed[currentGear] )
				val = _pvpCar.R_Speed[currentGear];
			// A boost multiplies the shown speed. The FOV tracks speed only when no tween is
			// running.
			if ( GV.gEvtBoost != 0f ) {
				GameManager.instance._AniSpeed = val * _pvpCar.R_boostPower;
				AnimationSpeed = GameManager.instance._AniSpeed;
			} else {
				GameManager.instance._AniSpeed = val;
				AnimationSpeed = GameManager.instance._AniSpeed;
				if ( _direction == 0)
					race1Cam.fieldOfView = 60f + val;
			}
			// Shown MPH is the animation speed times 80; for example, 1.5 reads as 120MPH.
			lbSpeed.text = string.Format("{0}MPH" , Mathf.Round(GameManager.instance._AniSpeed * 80) );
			yield return wait;
		}
	}

	float rpmArrow1 = 0f;

	bool isRpm =false;

	/// <summary>
	/// Every 0.02 s moves the needle by rpm_add_gear for the gear, according to mPressStatus. Falls
	/// speed up by rpm_decrease and decreasDelay.
	/// </summary>
	IEnumerator rpmSimulate() {
		WaitForSeconds wait = new WaitForSeconds(0.02f);
		
		while(true) {
			if (mPressStatus == 1) {
				//isPressed
				if (isRpm) {
					rpmArrow1 += _pvpCar.rpm_add_gear[currentGear] ;
					if (rpmArrow1 > _pvpCar.rpmMax) {
						rpmArrow1 = _pvpCar.rpmMax;
						isRpm = false;
					}

					float eulerZ = (rpmArrow1 * Mathf.Rad2Deg);
					// Label is the needle's degrees times 15, so 1 rad (57.3°) reads 859RPM.
					lbRpm.text = string.Format("{0}RPM",Mathf.Round(eulerZ*15));
					eulerZ = 360 - eulerZ;
					Vector3 val = new Vector3(0,0,eulerZ);
					
					rpmArrow.transform.localRotation = Quaternion.Euler(val);
				}
			} else if ( mPressStatus == 2){
				//excuting
				if ( isRpm) {
					rpmArrow1 -= (_pvpCar.rpm_add_gear[currentGear] + _pvpCar.rpm_decrease) * decreasDelay;
					if (rpmArrow1 <= 0f) {
						rpmArrow1 = 0f;
						isRpm = false;
					}
					
					float eulerZ = (rpmArrow1 * Mathf.Rad2Deg);
					
					lbRpm.text = string.Format("{0}RPM",Mathf.Round(eulerZ*15));
					eulerZ = 360 - eulerZ;
					Vector3 val = new Vector3(0,0,eulerZ);
					
					rpmArrow.transform.localRotation = Quaternion.Euler(val);
				}
			} else if ( mPressStatus == 3 ) {
				if ( isRpm) {
					rpmArrow1 -= (_pvpCar.rpm_add_gear[currentGear] + _pvpCar.rpm_decrease) * decreasDelay;
					// Reaching stopRpm turns the drop after a shift back into a rise.
					if (rpmArrow1 <= stopRpm) {
						rpmArrow1 = stopRpm;
						mPressStatus = 1;
						isRpm = true;
					}
					
					float eulerZ = (rpmArrow1 * Mathf.Rad2Deg);
					
					lbRpm.text = string.Format("{0}RPM",Mathf.Round(eulerZ*15));
					eulerZ = 360 - eulerZ;
					Vector3 val = new Vector3(0,0,eulerZ);
					
					rpmArrow.transform.localRotation = Quaternion.Euler(val);
				}
			}
			yield return wait;
		}
	}
}

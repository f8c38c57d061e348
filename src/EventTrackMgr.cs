/*
 * Runs a race scene built on a track animation. It places the player's car and the opponent cars
 * on animated track rigs, reuses pooled car, class, crew and effect objects from GameManager or
 * loads them from Resources, and turns track data into animation events. One of the two setup
 * methods, initTrainTrackSetting or initTrackSetting, has to run first, because it fills mCars,
 * mymakeCars, pitCar, the crew animation arrays and the camera target that later methods read.
 * During the race the class switches cameras, ranks the player against other cars by animation
 * progress, and reacts to taps on the bike and boss objects. A pit stop runs as a chain of
 * coroutines, PitInAnimation to PitAnimationPlay to AIPitInCrew11 to PitOutAnimation to
 * PitOutCtrl. Teardown returns cars and crews to the pools so the next setup can reuse them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Cameras;


/// <summary>
/// Needs an Animation on its own GameObject whose clip drives the track, plus children in a fixed
/// order: car rigs come first by index, then named children ENV_Group, Light_Group and (for the
/// full race) AccelArrow found with Find.
/// </summary>
public class EventTrackMgr : MonoBehaviour
{
	/// <summary>
	/// One animated rig per racer, taken from the first children of this transform; the array index
	/// is the race slot, and myCarNumber selects the player's slot.
	/// </summary>
	UnityEngine.GameObject[] mCars;
	public GameObject pitObj;		
	/// <summary>
	/// Set in the inspector with at least four cameras; initTrainTrackSetting grows it to five by
	/// adding the sibling Cam_5, and camCount indexes into it.
	/// </summary>
	public GameObject[] mainCam;
	public GameObject pitCam;
	public GameObject pitCrewGroup;
	public GameObject FinishCam;

	UnityEngine.Animation[] mCarsAnim;		
	UnityEngine.Animation pitStopAnim;

	/// <summary>
	/// Per slot, the object actually shown on the rig: for the player a wrapper named after the car
	/// id that holds the car model and a camera target, for opponents the car model itself.
	/// </summary>
	UnityEngine.GameObject[] mymakeCars;
	/// <summary>
	/// Second instance of the player's car placed in the pit scene under pitObj; it is shown only
	/// between PitInAnimation and PitOutCtrl(0).
	/// </summary>
	UnityEngine.GameObject pitCar;
	/// <summary>
	/// Player's slot in mCars and mymakeCars, copied from the account's raceRank at setup; later
	/// rank changes do not move it.
	/// </summary>
	int myCarNumber;
	//pitcrew
	public GameObject[] AiPitObj;
	public GameObject[] AiPitCrew;
	/// <summary>
	/// Pit crew animations by role as the clips played on them show: index 0 tire, 1 chief, 2 jack,
	/// 3 gas.
	/// </summary>
	protected Animation[] crewPitAni;
	/// <summary>
	/// Animation on the pit car's body that plays Right_Up, Right_Down, Left_Up and Left_Down while
	/// the crew works.
	/// </summary>
	protected Animation carPitAni;				
	/// <summary>
	/// Filled by AICrewCreate with one Animation per child of pitCrewGroup; its fixed size of four
	/// caps how many crew slots that group may have.
	/// </summary>
	UnityEngine.Animation[] AICREW;

	/// <summary>
	/// Index of the active camera in mainCam; ChangeCamera cycles it and PitOutCtrl reactivates the
	/// camera it points to.
	/// </summary>
	int camCount;		
	/// <summary>
	/// Pit stop timer in seconds, reset by AIPitInCrew11 and advanced in LateUpdate while bPit is
	/// true.
	/// </summary>
	float timeLab;
	/// <summary>
	/// True from the start of AIPitInCrew11 until the chief step ends, which is the span shown by
	/// the pit timer label.
	/// </summary>
	bool bPit;
	/// <summary>
	/// When true, LateUpdate spins the pit car's four wheels; it is set while the car drives in and
	/// again at pit out.
	/// </summary>
	bool bPitWheel;

	private GameObject lightObj;
	private GameObject EvnObj;

	/// <summary>
	/// Name of the track clip, taken as the last AnimationState enumerated on this object's
	/// Animation; passed to every trackcarCtrl and to trackAnimation.
	/// </summary>
	string strClips;
	/// <summary>
	/// ChangeCamera moves it per camera; in initTrackSetting each slot creates one and this field
	/// keeps the last, which is the player's because the player takes the last slot there.
	/// </summary>
	GameObject targetObj;					//camera target objec
	//bike
	private GameObject bikeObj;
	/// <summary>
	/// Set by bikeStart; nothing in this class clears it.
	/// </summary>
	private bool bBike;
	//boss
	private bool bBoss;
	private GameObject bossObj;
	/// <summary>
	/// Set at the end of initTrackSetting; while true, Update ignores taps and bossStart does
	/// nothing.
	/// </summary>
	bool bToy;

	/// <summary>
	/// Camera used for tap raycasts in Update and for the glitch effect in setOldVideoSet; it is
	/// set by initCameraSet and mainCameraActvation.
	/// </summary>
	Camera currentCamera;
	/// <summary>
	/// Remembers that buyCoinItem turned the glitch effect on, so the effect is switched off only
	/// once when the items are gone.
	/// </summary>
	bool oldflag;

	//Pitstop
	Transform flWheel;                      //Front Left Wheel
	Transform frWheel;                      //Front Right Wheel
	Transform rlWheel;                      //Rear Left Wheel
	Transform rrWheel;

	//SpeedFX
	bool bTouchBoost;
	bool isBoost;
	bool isBoostAdd;
	float tempSpeed;

	/// <summary>
	/// Speed effect instance kept under the player's rig; BoostStart moves it onto the player's
	/// wrapper while boosting and back afterwards.
	/// </summary>
	GameObject _speedEffect;

	/// <summary>
	/// Pit button passed in by PitInAnimation, hidden for the stop and shown again by
	/// PitOutCtrl(0).
	/// </summary>
	GameObject _pitButton;

	/// <summary>
	/// Base time for the fixed pit schedule in AIPitInCrew3, 4 and 5: with 15 seconds they fire at
	/// 4.95 s, 12.75 s and 15 s.
	/// </summary>
	float pitDelay = 15f;

	/// <summary>
	/// UI panel taken from gameUi.pitcrewBtn; its children Jack, Gas, Tire, Driver, Chief and Spin
	/// are found by name to drive the progress bars.
	/// </summary>
	GameObject pitInfo;

	/// <summary>
	/// True while GasAction waits for the refuel to finish; AIPitInCrew11 holds the chief step
	/// until it turns false.
	/// </summary>
	bool bGas;
	/// <summary>
	/// Cleared by each SkidDisable when it starts and set by PitOutAnimation when Pit_out begins,
	/// which starts the skid fade.
	/// </summary>
	bool isSkid;

	/// <summary>
	/// Loads Prefabs/&lt;pName&gt; from Resources, instantiates it and attaches it under parent
	/// with identity scale, position and rotation; besides cars it is used for crews, classes and
	/// effects. A path with no prefab leaves obj null and Instantiate throws.
	/// </summary>
	public UnityEngine.GameObject makeRaceCar(Transform parent, string pName, int index = 0)
    {
        UnityEngine.GameObject obj = Resources.Load("Prefabs/" + pName, typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
        UnityEngine.GameObject carobj = Instantiate(obj);
        carobj.transform.parent = parent;
        carobj.transform.localScale = Vector3.one;
        carobj.transform.localPosition = Vector3.zero;
        carobj.transform.localEulerAngles = Vector3.zero;
        return carobj;
    }

    void Awake()
	{
	}	

	/// <summary>
	/// Setup for the training race with two racers: the player and one opponent that uses the
	/// FaceCar model, plus a bike rig and a boss rig that can appear later.
	/// </summary>
	public void initTrainTrackSetting()
	{
		GV.gTrackCount = 0;
		// Copies the first four cameras into a five-slot array; the fifth camera is Cam_5, found
		// under the parent of the first camera, so mainCam needs at least four entries.
		GameObject[] _cams = new GameObject[4];
		for(int i=0; i<4; i++)
		{
			_cams[i] = mainCam[i];
		}
		mainCam = new GameObject[5];
		for(int i=0; i<4; i++)
		{
			mainCam[i] = _cams[i];
		}
		mainCam[4] = mainCam[0].transform.parent.Find("Cam_5").gameObject;
		EvnObj =transform.Find ("ENV_Group").gameObject;
		lightObj =transform.Find ("Light_Group").gameObject;

		changePeople();

		// The loop keeps only the last state's name, so the clip used is the last one listed on
		// this Animation.
		Animation _tempAni = GetComponent<Animation>();
		foreach(AnimationState state in _tempAni){
			strClips = state.name;
		}
		// Training uses exactly two racers, children 0 and 1 of this transform.
		mCars = new GameObject[2];
		for(int i =0; i<mCars.Length;i++)
		{
			mCars[i] = transform.GetChild(i).gameObject;
		}
		// Hides children 3 to 19 and leaves child 2, the bike rig used below; the boss rig at
		// child 3 is hidden here and again after it is set up. GetChild needs at least 20 children
		// here.
		for(int i = mCars.Length+1; i<20; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
		// The saved rank doubles as the player's slot, so it must be 0 or 1 here; the label shows
		// rank + 1 out of 30, for example 2/30 for rank 1.
		myCarNumber = myAccount.instance.account.mInfo.raceRank;
		MonoSingleton<GameManager>.instance.gameUi.lbRank.text = string.Format("{0}/{1}", myAccount.instance.account.mInfo.raceRank + 1, 30);

		mymakeCars = new GameObject[mCars.Length];

		int _mSponID = MonoSingleton<GameManager>.instance.gameUi.checkSponID();

		int _mCarId = myAccount.instance.account.mInfo.currentCarId;
		
		for(int i = 0; i<mCars.Length; i++)
		{
			// Integer Random.Range excludes the upper bound, giving 3000 to 3023; in this method
			// only the player slot uses a car id, and it replaces this with the account's car.
			int aiCarId = Random.Range(3000, 3024);
			if(i == myCarNumber)
			{
				aiCarId = _mCarId;
				// An empty wrapper goes under the rig's child(0).child(0); the car model and later
				// the camera target sit inside it, which is the child order getMyCar relies on.
				GameObject cg = new GameObject("myCarObject");
				cg.transform.parent = mCars[i].transform.GetChild(0).GetChild(0);
				cg.transform.localScale = Vector3.one;
				cg.transform.localPosition = Vector3.zero;
				cg.transform.localEulerAngles = Vector3.zero;

				// Tries the GameManager pool first; a pooled car is re-parented with an identity
				// transform, otherwise a new one is loaded from MyCar/<id>.
				GameObject obj1 = MonoSingleton<GameManager>.instance.findPollCar(aiCarId.ToString());
				if (obj1 == null)
                {
                    obj1 = makeRaceCar(cg.transform, "MyCar/" + aiCarId.ToString());
                    obj1.name = aiCarId.ToString();
                }
                else
                {
                    obj1.transform.parent = cg.transform;
                    obj1.transform.localScale = Vector3.one;
                    obj1.transform.localPosition = Vector3.zero;
                    obj1.transform.localEulerAngles = Vector3.zero;
                }
				obj1.SetActive(true);
				mymakeCars[i] = cg;
				mymakeCars[i].tag = "Player";
				// The wrapper is created inactive, and the opponent object below is too.
				mymakeCars[i].SetActive(false);
				mymakeCars[i].name = aiCarId.ToString();
				// Applies the sponsor livery to the model, which is child 0 because the target has
				// not been added yet.
				mymakeCars[i].transform.GetChild(0).GetComponent<CarType>().CarSponTextureInitialize(mymakeCars[i].name, _mSponID.ToString());
				CreateClassForCar(mymakeCars[i].transform.GetChild(0).gameObject, aiCarId.ToString(),myAccount.instance.account.mInfo.currentClassId);

				// Camera target one unit above the car's origin, the same offset ChangeCamera uses
				// for camera 1.
				targetObj = new GameObject("myCarTarget");
				targetObj.transform.parent = mymakeCars[i].transform;
				targetObj.transform.localScale = Vector3.one;
				targetObj.transform.localPosition = new Vector3(0,1,0);
				targetObj.transform.localEulerAngles = Vector3.zero;
				MonoSingleton<GameManager>.instance.gameUi.raceCarInfo.GetComponent<trackmyCarInfo>().SetInfo(targetObj.transform);
			}else
			{
				// All training opponents share the FaceCar model and the AiCar tag.
				string creName = "FaceCar";
				GameObject obj1 = MonoSingleton<GameManager>.instance.findPollCar(creName);
				if(obj1 == null){
					obj1 = makeRaceCar(mCars[i].transform.GetChild(0).GetChild(0), "MyCar/" + creName);
					obj1.name = creName;
				}else{
					obj1.transform.parent = mCars[i].transform.GetChild(0).GetChild(0);
					obj1.transform.localScale = Vector3.one;
					obj1.transform.localPosition = Vector3.zero;
					obj1.transform.localEulerAngles = Vector3.zero;
				}
				obj1.tag = "AiCar";
				obj1.SetActive(true);
				mymakeCars[i] = obj1;
				mymakeCars[i].SetActive(false);
				mymakeCars[i].name = creName;
			}
			// Lane offset by slot parity: slot 0 sits at z +1 and slot 1 at z -1; initTrackSetting
			// uses the opposite parity.
			if(i%2 != 0)
			{
				mymakeCars[i].transform.localPosition = new Vector3(0, 0, -1);
			}else
			{
				mymakeCars[i].transform.localPosition = new Vector3(0, 0, 1);
			}
		}


		// Each rig gets a trackcarCtrl that animates it with its slot index, its shown object and
		// the track clip; the player's rig uses setMyAnimation instead of setAnimation.
		for(int i = 0; i<mCars.Length; i++)
		{
			if(i == myCarNumber)
			{
				 mCars[i].AddComponent<trackcarCtrl>().setMyAnimation(i,mymakeCars[i], strClips);
			}else
			{
				mCars[i].AddComponent<trackcarCtrl>().setAnimation(i,mymakeCars[i], strClips);
			}
		}
		// The bike is reused from the pool under the name bike or built from StartCut/Tricycle,
		// placed three units back on child 2's inner rig, with its collider off until bikeStart.
		GameObject _tempBike = MonoSingleton<GameManager>.instance.findPollCar("bike");
		if(_tempBike == null)
		{
			bikeObj = makeRaceCar(transform.GetChild(2).GetChild(0).GetChild(0), "StartCut/Tricycle");
			bikeObj.SetActive(false);
			bikeObj.name = "bike";
			bikeObj.transform.localPosition = new Vector3(0,0,-3);
			bikeObj.GetComponent<BoxCollider>().enabled = false;
			bikeObj.tag = "bike";
			// The first time the bike is built it gets a Boost effect under its Boost_Pos, named
			// Nozzle.
			GameObject boostObj = Resources.Load("Prefabs/Effect/Boost", typeof(GameObject)) as GameObject;
			boostObj = Instantiate(boostObj);
			boostObj.transform.parent = bikeObj.transform.GetChild(0).Find("Boost_Pos");
			boostObj.transform.localPosition = Vector3.zero;
			boostObj.transform.localScale = Vector3.one;
			boostObj.transform.localEulerAngles = Vector3.zero;
			boostObj.name = "Nozzle";
		}else{
			bikeObj = _tempBike;
			bikeObj.transform.parent = transform.GetChild(2).GetChild(0).GetChild(0);
			bikeObj.transform.localScale = Vector3.one;
			bikeObj.transform.localPosition = Vector3.zero;
			bikeObj.transform.localEulerAngles = Vector3.zero;
			bikeObj.transform.localPosition = new Vector3(0,0,-3);
			bikeObj.GetComponent<BoxCollider>().enabled = false;
		}
		// Child 2 is the bike rig; trackBikeCtrl drives it with that rig's own Animation and then
		// the rig is hidden until it is needed.
		transform.GetChild(2).gameObject.AddComponent<trackBikeCtrl>().setAnimation(0, bikeObj, transform.GetChild(2).GetComponent<Animation>(), strClips);
		transform.GetChild(2).gameObject.SetActive(false);

		// Same pattern for the boss on child 3's inner rig, reused under the name boss or built
		// from StartCut/Boss, with its collider off until bossStart.
		_tempBike = MonoSingleton<GameManager>.instance.findPollCar("boss");
		if(	_tempBike == null)
		{
			bossObj = makeRaceCar(transform.GetChild(3).GetChild(0).GetChild(0), "StartCut/Boss");
			bossObj.SetActive(false);
			bossObj.name = "boss";
			bossObj.tag = "boss";
			bossObj.transform.localPosition = new Vector3(0,0,-3);
			bossObj.GetComponent<BoxCollider>().enabled = false;
		}else{
			bossObj = _tempBike;
			bossObj.transform.parent = transform.GetChild(3).GetChild(0).GetChild(0);
			bossObj.transform.localScale = Vector3.one;
			bossObj.transform.localPosition = Vector3.zero;
			bossObj.transform.localEulerAngles = Vector3.zero;
			bossObj.transform.localPosition = new Vector3(0,0,-3);
			bossObj.GetComponent<BoxCollider>().enabled = false;
		}
		transform.GetChild(3).gameObject.AddComponent<trackBikeCtrl>().setBossAnimation(0, bossObj, transform.GetChild(3).GetComponent<Animation>(), strClips);
		transform.GetChild(3).gameObject.SetActive(false);
		// Attaches the player's engine sound to the player's rig.
		MonoSingleton<GameManager>.instance.ChangeSoundPosition(mCars[myCarNumber].transform.GetChild(0).GetChild(0), true);

		// Child 0 of the wrapper is still the model at this point, so the nozzle effects go on the
		// car model.
		NozzleEffect(mymakeCars[myCarNumber].transform.GetChild(0).gameObject);

		// A separate instance is needed because the race car stays on its rig while this copy sits
		// in the pit scene; the lookup uses the player car's id as the name.
		pitCar = MonoSingleton<GameManager>.instance.findPollCar(mymakeCars[myCarNumber].name);
		if (pitCar == null)
		{
			pitCar = makeRaceCar(pitObj.transform.GetChild(0).GetChild(0).GetChild(0), "MyCar/" + mymakeCars[myCarNumber].name);
			pitCar.name = mymakeCars[myCarNumber].name;
		}
		else
		{
			pitCar.transform.parent = pitObj.transform.GetChild(0).GetChild(0).GetChild(0);
			pitCar.transform.localScale = Vector3.one;
			pitCar.transform.localPosition = Vector3.zero;
			pitCar.transform.localEulerAngles = Vector3.zero;
		}

		// Tires indexes 0 to 3 are taken as front left, front right, rear left and rear right;
		// rotateWheel spins these four.
		flWheel = pitCar.GetComponent<CarType>().Tires[0];
		frWheel = pitCar.GetComponent<CarType>().Tires[1];
		rlWheel = pitCar.GetComponent<CarType>().Tires[2];
		rrWheel = pitCar.GetComponent<CarType>().Tires[3];

		NozzleEffect(pitCar);
		pitCar.SetActive(false);
		
		// The pit camera's inner child carries one LookatTarget and two TargetFieldOfView
		// components; both field-of-view components get the pit car as their target.
		pitCam.transform.GetChild(0).GetChild(0).GetComponent<LookatTarget>().SetTarget(pitCar.transform);
		TargetFieldOfView[] pitFov = pitCam.transform.GetChild(0).GetChild(0).GetComponents<TargetFieldOfView>();
		pitFov[0].SetTarget(pitCar.transform);
		pitFov[1].SetTarget(pitCar.transform);

		pitCar.GetComponent<CarType>().CarSponTextureInitialize(mymakeCars[myCarNumber].name, _mSponID.ToString());
		CreateClassForCar(pitCar, mymakeCars[myCarNumber].name,myAccount.instance.account.mInfo.currentClassId);

		// Child 0 of pitObj holds the Pit_in and Pit_out clips that the pit coroutines play and
		// poll.
		pitStopAnim = pitObj.transform.GetChild(0).GetComponent<Animation>();
		pitStopAnim.transform.gameObject.AddComponent<PitAniCtrl>();

		int _mCrewID = myAccount.instance.account.mInfo.currentCrewId;
		// CrewAniamtion reads AICREW, so AICrewCreate has to run before it.
		AICrewCreate(_mCrewID, _mSponID);

		crewPitAni = CrewAniamtion();
		carPitAni = pitCar.transform.GetChild(0).GetComponent<Animation>();

        // Both the pit copy and the race car get a driver model with the same crew and sponsor.
        makeDrivercrew(_mCrewID, pitCar ,_mSponID);
		makeDrivercrew(_mCrewID, getMyCar() ,_mSponID);

		changePitStopTexture (_mSponID);
		// Runs after strClips is known and pitObj is set up, since it edits both the track clip
		// and the crew's Pit_out clip.
		trackAnimation(strClips);
		
		// Speed effect kept hidden under the player's rig until BoostStart shows it.
		_speedEffect = makeRaceCar(mCars[myCarNumber].transform.GetChild(0).GetChild(0), "Effect/SpeedFx_Boost_mCar");
		_speedEffect.SetActive(false);
		_speedEffect.name = "SpeedFx_Boost_mCar";
		MonoSingleton<GameManager>.instance.ChangeSoundPosition(pitObj.transform.GetChild(0).GetChild(0).GetChild(0), false);
		initCameraSet();
	}

	public void changeAiCarPos(bool b)
	{
		mymakeCars[0].GetComponent<raceCarCtrl>().positionChange(b);
	}

	public void bikeStart()
	{
		bBike = true;
		bikeObj.GetComponent<BoxCollider>().enabled = true;
		transform.GetChild(2).gameObject.GetComponent<trackBikeCtrl>().startAnimation();

	}

	public void bossStart()
	{
		if(bToy){
			return;
		}
		if(bBoss){
			return;
		}
		bBoss = true;
		bossObj.GetComponent<BoxCollider>().enabled = true;
		transform.GetChild(3).gameObject.GetComponent<trackBikeCtrl>().startBossAnimation();
	}

	public void bikeStop()
	{
		transform.GetChild(2).gameObject.GetComponent<trackBikeCtrl>().stopAnimation();
	}
	public void bossStop()
	{
		transform.GetChild(3).gameObject.GetComponent<trackBikeCtrl>().stopBossAnimation();
	}
	
	public void bikeTouchStop()
	{
		transform.GetChild(2).gameObject.GetComponent<trackBikeCtrl>().stopTouchAnimation();
	}

	public void bossTouchStop()
	{
		GV.gHome = true;
		MonoSingleton<AccountManager>.instance._audio.play_PBossTire();
		if( Application.isEditor )
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bossgame");
		}
		else if( Application.platform == RuntimePlatform.Android )
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bossgame");
		}
		else if( Application.platform == RuntimePlatform.IPhonePlayer )
		{   
			Application.OpenURL("https://itunes.apple.com/us/app/example-boss-game/id1000000001");
		}
		
		transform.GetChild(3).gameObject.GetComponent<trackBikeCtrl>().stopBossTouchAnimation();
		bBoss = false;
	}

	public void aiCarTouchStop()
	{
		if( Application.isEditor )
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.racegame");
		}
		else if( Application.platform == RuntimePlatform.Android )
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.racegame");
		}
		else if( Application.platform == RuntimePlatform.IPhonePlayer )
		{   
			Application.OpenURL("https://itunes.apple.com/us/app/example-race-game/id1000000002");
		}

	}

	GameObject getMyCar()
	{
		GameObject _tempCar = null;
		string _tempCarName = mymakeCars[myCarNumber].transform.GetChild(0).gameObject.name;
		if (!_tempCarName.Equals("myCarTarget"))
		{
			return mymakeCars[myCarNumber].transform.GetChild(0).gameObject;
		}
		else
		{
			return mymakeCars[myCarNumber].transform.GetChild(1).gameObject;
		}
	}
	/// <summary>
	/// Setup for the full race: GV.AiCarRaceCount opponents with random car ids plus the player,
	/// who always starts in the last slot; it also turns on bToy.
	/// </summary>
	public void initTrackSetting()
	{
		GV.gTrackCount = 0;

		// Gives the four AI pit boxes and their crews random sponsors before the track is built.
		InitAiCrew();

		EvnObj = transform.Find ("ENV_Group").gameObject;

		lightObj =transform.Find ("Light_Group").gameObject;
		transform.Find ("AccelArrow").gameObject.SetActive (false);

		Animation _tempAni = GetComponent<Animation>();
		foreach(AnimationState state in _tempAni){
			strClips = state.name;
		}

        // One rig per racer from the first children, for example AiCarRaceCount 5 gives six rigs,
        // children 0 to 5.
        mCars = new GameObject[GV.AiCarRaceCount + 1];
        for (int i = 0; i <mCars.Length; i++)
        {
            mCars[i] = transform.GetChild(i).gameObject;
        }

		// The player starts last: rank and slot both equal AiCarRaceCount, and gRankUp starts
		// there so rewardRankUp fires only when a better rank is reached; with 5 opponents the
		// label reads 6/6.
		myAccount.instance.account.mInfo.raceRank = GV.AiCarRaceCount;
		myCarNumber = myAccount.instance.account.mInfo.raceRank;
		GV.gRankUp = GV.AiCarRaceCount;
		MonoSingleton<GameManager>.instance.gameUi.lbRank.text = string.Format("{0}/{1}", myAccount.instance.account.mInfo.raceRank + 1, GV.AiCarRaceCount + 1);


		mymakeCars = new GameObject[mCars.Length];

		int _mCarId = myAccount.instance.account.mInfo.currentCarId;

		int _mSponID = MonoSingleton<GameManager>.instance.gameUi.checkSponID();
		for (int i = 0; i < mCars.Length; i++)
		{
			int aiCarId = Random.Range(3000, 3024);
            if (i == myCarNumber)
			{
				aiCarId = _mCarId;
				GameObject cg = new GameObject("myCarObject");
				cg.transform.parent = mCars[i].transform.GetChild(0).GetChild(0);
				cg.transform.localScale = Vector3.one;
				cg.transform.localPosition = Vector3.zero;
				cg.transform.localEulerAngles = Vector3.zero;

				GameObject obj1 = MonoSingleton<GameManager>.instance.findPollCar(aiCarId.ToString());
				if (obj1 == null)
				{
					obj1 = makeRaceCar(cg.transform, "MyCar/" + aiCarId.ToString());
					obj1.name = aiCarId.ToString();
				}
				else
				{
					obj1.transform.parent = cg.transform;
					obj1.transform.localScale = Vector3.one;
					obj1.transform.localPosition = Vector3.zero;
					obj1.transform.localEulerAngles = Vector3.zero;
				}
				obj1.SetActive(true);
				// The model is untagged here; the Player tag goes on the wrapper instead.
				obj1.tag = "Untagged";

				mymakeCars[i] = cg;
				mymakeCars[i].tag = "Player";
				mymakeCars[i].SetActive(false);
				mymakeCars[i].name = aiCarId.ToString();
				mymakeCars[i].transform.GetChild(0).GetComponent<CarType>().CarSponTextureInitialize(mymakeCars[i].name, _mSponID.ToString());
				CreateClassForCar(mymakeCars[i].transform.GetChild(0).gameObject, aiCarId.ToString(), myAccount.instance.account.mInfo.currentClassId);

				targetObj = new GameObject("myCarTarget");
				targetObj.transform.parent = mymakeCars[i].transform;
				targetObj.transform.localScale = Vector3.one;
				targetObj.transform.localPosition = new Vector3(0, 0.5f, 0);
				targetObj.transform.localEulerAngles = Vector3.zero;

				MonoSingleton<GameManager>.instance.gameUi.raceCarInfo.GetComponent<trackmyCarInfo>().SetInfo(targetObj.transform);
			}	
			else
			{
				// Opponents use a random car id, reused from the pool when a car with that name is
				// there, otherwise loaded from MyCar/<id>.
				GameObject cg = MonoSingleton<GameManager>.instance.findPollCar(aiCarId.ToString());
				if (cg == null)
				{
					cg = makeRaceCar(mCars[i].transform.GetChild(0).GetChild(0), "MyCar/" + aiCarId.ToString());
					cg.name = aiCarId.ToString();
				}
				else
				{
					cg.transform.parent = mCars[i].transform.GetChild(0).GetChild(0);
					cg.transform.localScale = Vector3.one;
					cg.transform.localPosition = Vector3.zero;
					cg.transform.localEulerAngles = Vector3.zero;
				}
				cg.tag = "Untagged";
				cg.SetActive(true);
				mymakeCars[i] = cg;
				mymakeCars[i].SetActive(false);
				mymakeCars[i].name = aiCarId.ToString();

				// Random.Range(1, 6) gives 1 to 5, so opponent sponsors run from 5001 to 5005.
				int spID = Random.Range(1, 6) + 5000;
				
				// Opponents have no wrapper, so the class goes on the model directly; the class id
				// is the track's AI_Class value minus 400.
				CreateClassForCar(mymakeCars[i].transform.gameObject, aiCarId.ToString(), MonoSingleton<GameManager>.instance.gameUi.getTrackStorage.AI_Class - 400);

				mymakeCars[i].GetComponent<CarType>().CarSponTextureInitialize(mymakeCars[i].name, spID.ToString());

				// Each opponent also gets a target; only the last one created stays in targetObj.
				targetObj = new GameObject("myCarTarget");
				targetObj.transform.parent = mymakeCars[i].transform;
				targetObj.transform.localScale = Vector3.one;
				targetObj.transform.localPosition = new Vector3(0, 0.5f, 0);
				targetObj.transform.localEulerAngles = Vector3.zero;
			}

			// Even slots sit at z -1 and odd slots at z +1, the reverse of the training setup.
			if (i % 2 == 0)
			{
				mymakeCars[i].transform.localPosition = new Vector3(0, 0, -1);
			}
			else
			{
				mymakeCars[i].transform.localPosition = new Vector3(0, 0, 1);
			}
		}
		for(int i = 0; i<mCars.Length; i++)
		{
			if(i == myCarNumber)
			{
				mCars[i].AddComponent<trackcarCtrl>().setMyAnimation(i,mymakeCars[i], strClips);
			}else
			{
				mCars[i].AddComponent<trackcarCtrl>().setAnimation(i,mymakeCars[i], strClips);
			}
		}
		NozzleEffect(mymakeCars[myCarNumber].transform.GetChild(0).gameObject);

		pitCar = MonoSingleton<GameManager>.instance.findPollCar(mymakeCars[myCarNumber].name);
		if (pitCar == null)
		{
			pitCar = makeRaceCar(pitObj.transform.GetChild(0).GetChild(0).GetChild(0), "MyCar/" + mymakeCars[myCarNumber].name);
			pitCar.name = mymakeCars[myCarNumber].name;
		}
		else
		{
			pitCar.transform.parent = pitObj.transform.GetChild(0).GetChild(0).GetChild(0);
			pitCar.transform.localScale = Vector3.one;
			pitCar.transform.localPosition = Vector3.zero;
			pitCar.transform.localEulerAngles = Vector3.zero;
		}

		flWheel = pitCar.GetComponent<CarType>().Tires[0];
		frWheel = pitCar.GetComponent<CarType>().Tires[1];
		rlWheel = pitCar.GetComponent<CarType>().Tires[2];
		rrWheel = pitCar.GetComponent<CarType>().Tires[3];

		NozzleEffect(pitCar);
		pitCar.SetActive(false);
		
		pitCam.transform.GetChild(0).GetChild(0).GetComponent<LookatTarget>().SetTarget(pitCar.transform);
		TargetFieldOfView[] pitFov = pitCam.transform.GetChild(0).GetChild(0).GetComponents<TargetFieldOfView>();
		pitFov[0].SetTarget(pitCar.transform);
		pitFov[1].SetTarget(pitCar.transform);

		pitCar.GetComponent<CarType>().CarSponTextureInitialize(mymakeCars[myCarNumber].name, _mSponID.ToString());
		CreateClassForCar(pitCar, mymakeCars[myCarNumber].name,myAccount.instance.account.mInfo.currentClassId);

		pitStopAnim = pitObj.transform.GetChild(0).GetComponent<Animation>();
		pitStopAnim.transform.gameObject.AddComponent<PitAniCtrl>();

		int _mCrewID = myAccount.instance.account.mInfo.currentCrewId;
		AICrewCreate(_mCrewID, _mSponID);

		crewPitAni = CrewAniamtion();
		carPitAni = pitCar.transform.GetChild(0).GetComponent<Animation>();

		makeDrivercrew(_mCrewID, pitCar ,_mSponID);
		makeDrivercrew(_mCrewID, getMyCar() ,_mSponID);

		changePitStopTexture (_mSponID);
		trackAnimation(strClips);
		
		_speedEffect = makeRaceCar(mCars[myCarNumber].transform.GetChild(0).GetChild(0), "Effect/SpeedFx_Boost_mCar");
		_speedEffect.SetActive(false);
		_speedEffect.name = "SpeedFx_Boost_mCar";
		MonoSingleton<GameManager>.instance.ChangeSoundPosition(pitObj.transform.GetChild(0).GetChild(0).GetChild(0), false);
		MonoSingleton<GameManager>.instance.ChangeSoundPosition(mCars[myCarNumber].transform.GetChild(0).GetChild(0), true);
		// Marks this setup so Update ignores taps and bossStart does nothing.
		bToy = true;
        // Frees loaded assets that nothing references any more after the pooling and loading
        // above.
        Resources.UnloadUnusedAssets();
    }

    public void InitAiCrew()
    {
        changePitStopTextureOther();
        AICrewCreateOther(true);
    }
	/// <summary>
	/// Sends every AI pit crew back to the pool without creating new ones.
	/// </summary>
	public void DiappearCrews()
	{
		AICrewCreateOther(false);
	}

	/// <summary>
	/// Teardown: the player's model, each opponent object, the pit car, and the boss and bike if
	/// present are hidden and moved under GameManager's selfmTr into pollCar; the player's wrapper
	/// stays on its rig.
	/// </summary>
	public void DiappearCar()
	{
		GameObject _tempCar = null;
		string _tempCarName = mymakeCars[myCarNumber].transform.GetChild(0).gameObject.name;
		if (!_tempCarName.Equals("myCarTarget"))
		{
			_tempCar = mymakeCars[myCarNumber].transform.GetChild(0).gameObject;
		}
		else
		{
			_tempCar = mymakeCars[myCarNumber].transform.GetChild(1).gameObject;
		}

		GameObject cg = getMyCar();
        cg.SetActive(false);
        // checkComponent strips rigidbody, collider and race controllers so a pooled car carries
        // none of them into the next setup.
        checkComponent(cg);
        cg.transform.parent = MonoSingleton<GameManager>.instance.selfmTr;
        MonoSingleton<GameManager>.instance.pollCar.Add(cg);

		for (int i = 0; i < mCars.Length; i++)
        {
			if (i == myCarNumber)
			{
				continue;
			}
			cg = mymakeCars[i].transform.gameObject;
            cg.SetActive(false);
            checkComponent(cg);
            cg.transform.parent = MonoSingleton<GameManager>.instance.selfmTr;
            MonoSingleton<GameManager>.instance.pollCar.Add(cg);
        }

		cg = pitCar;
        cg.SetActive(false);
        checkComponent(cg);
        cg.transform.parent = MonoSingleton<GameManager>.instance.selfmTr;
        MonoSingleton<GameManager>.instance.pollCar.Add(cg);
		
		// Boss and bike are pooled without checkComponent and keep their colliders; the setup
		// methods turn those colliders off again when they reuse them.
		if( bossObj != null)
		{
			cg = bossObj;
			cg.SetActive(false);
			cg.transform.parent = MonoSingleton<GameManager>.instance.selfmTr;
			MonoSingleton<GameManager>.instance.pollCar.Add(cg);
		}

		if( bikeObj != null)
		{
			cg = bikeObj;
			cg.SetActive(false);
			cg.transform.parent = MonoSingleton<GameManager>.instance.selfmTr;
			MonoSingleton<GameManager>.instance.pollCar.Add(cg);
		}
	}

	public void stopAllAnimation()
	{
		for (int i = 0; i < mCars.Length; i++)
		{
			mCars[i].GetComponent<trackcarCtrl>().StopAnimation();
		}
	}

    public void resumeAllAnimation()
    {
        for (int i = 0; i < mCars.Length; i++)
        {
            mCars[i].GetComponent<trackcarCtrl>().resumeAllAnimation();
        }
    }

    /// <summary>
    /// Shows or hides the camera at camCount; camera 1 keeps its Camera one level deeper than the
    /// others, and currentCamera is updated only when a camera is shown.
    /// </summary>
    void  mainCameraActvation(bool b)
	{
		mainCam[camCount].SetActive(b);
		if(b)
		{
			if(camCount == 1)
			{
				currentCamera = mainCam[camCount].transform.GetChild(0).GetChild(0).GetComponent<Camera>();
			}else
			{
				currentCamera = mainCam[camCount].transform.GetChild(0).GetComponent<Camera>();
			}
		}
	}

	/// <summary>
	/// Toggles the old tape glitch on the current camera, only in the Normal race type; otherwise
	/// it does nothing.
	/// </summary>
	public void setOldVideoSet(bool b)
	{
		if(GV.mRaceType == raceType.Normal){
			currentCamera.transform.GetComponent<VideoGlitches.VideoGlitchOldTape>().enabled = b;
		}else{
			return;
		}
	}
	/// <summary>
	/// Moves the pit sound back to the pit rig and the engine sound to the player's rig, then
	/// starts race sound 0.
	/// </summary>
	public void setCarSoundInit()
	{
		MonoSingleton<GameManager>.instance.ChangeSoundPosition(pitObj.transform.GetChild(0).GetChild(0).GetChild(0), false);
		MonoSingleton<GameManager>.instance.ChangeSoundPosition(mCars[myCarNumber].transform.GetChild(0).GetChild(0), true);
		MonoSingleton<GameManager>.instance.raceSoundStart(0);
	}

	public Camera getCurrentCamera{
		get{
			return currentCamera;
		}private set{
			currentCamera = value;
		}
	}

	/// <summary>
	/// The getter uses UnityEngine.Object's bool conversion, so it is false when the slot is empty
	/// or the camera object was destroyed; the setter shows or hides that camera.
	/// </summary>
	public bool setControlCamera{
		private get{
			return (mainCam [camCount]) ? true : false;
		}

		set {
			mainCam [camCount].SetActive (value);
		}
	}

	/// <summary>
	/// Rebuilds the track clip's events from track storage; times are stored in hundredths of a
	/// second, so an Accel_Poin_2 of 1250 adds accelSection with intParameter 2 at 12.5 s. Unity
	/// sends these events by name to scripts on this GameObject.
	/// </summary>
	public void trackAnimation(string strClip = null) {
		Animation _trackAni = GetComponent<Animation>();
		trackStorage.Item _trackInfo = MonoSingleton<GameManager>.instance.gameUi.getTrackStorage;
		List<AnimationEvent> myEvents = new List<AnimationEvent>();
		// Clearing the events first stops duplicates from piling up on the shared clip when setup
		// runs again.
		_trackAni [strClip].clip.events = myEvents.ToArray();

		AnimationEvent _eventlist = new AnimationEvent ();
		// startSection is always added, at 0 s if the start point is zero; accel and brake points
		// of zero are skipped.
		_eventlist.time = _trackInfo.Start_Poin_1 * 0.01f;
		_eventlist.functionName  = "startSection";
		_trackAni [strClip].clip.AddEvent (_eventlist);

		if (_trackInfo.Accel_Poin_1 != 0)
		{
			_eventlist = new AnimationEvent ();
			_eventlist.time = _trackInfo.Accel_Poin_1 * 0.01f;
			_eventlist.functionName  = "accelSection";
			_eventlist.intParameter = 1;
			_trackAni [strClip].clip.AddEvent (_eventlist);
		}
		if (_trackInfo.Accel_Poin_2 != 0)
		{
			_eventlist = new AnimationEvent ();
			_eventlist.time = _trackInfo.Accel_Poin_2 * 0.01f;
			_eventlist.functionName  = "accelSection";
			_eventlist.intParameter = 2;
			_trackAni [strClip].clip.AddEvent (_eventlist);
		}
		if (_trackInfo.Accel_Poin_3 != 0)
		{
			_eventlist = new AnimationEvent ();
			_eventlist.time = _trackInfo.Accel_Poin_3 * 0.01f;
			_eventlist.functionName  = "accelSection";
			_eventlist.intParameter = 3;
			_trackAni [strClip].clip.AddEvent (_eventlist);
		}
		if (_trackInfo.Accel_Poin_4 != 0)
		{
			_eventlist = new AnimationEvent ();
			_eventlist.time = _trackInfo.Accel_Poin_4 * 0.01f;
			_eventlist.functionName  = "accelSection";
			_eventlist.intParameter = 4;
			_trackAni [strClip].clip.AddEvent (_eventlist);
		}
		if (_trackInfo.Brake_Poin_1 != 0)
		{
			_eventlist = new AnimationEvent ();
			_eventlist.time = _trackInfo.Brake_Poin_1 * 0.01f;
			_eventlist.functionName  = "brakeSection";
			_eventlist.intParameter = 1;
			_trackAni [strClip].clip.AddEvent (_eventlist);
		}
		if (_trackInfo.Brake_Poin_2 != 0)
		{
			_eventlist = new AnimationEvent ();
			_eventlist.time = _trackInfo.Brake_Poin_2 * 0.01f;
			_eventlist.functionName  = "brakeSection";
			_eventlist.intParameter = 2;
			_trackAni [strClip].clip.AddEvent (_eventlist);
		}
		if (_trackInfo.Brake_Poin_3 != 0)
		{
			_eventlist = new AnimationEvent ();
			_eventlist.time = _trackInfo.Brake_Poin_3 * 0.01f;
			_eventlist.functionName  = "brakeSection";
			_eventlist.intParameter = 3;
			_trackAni [strClip].clip.AddEvent (_eventlist);
		}
		if (_trackInfo.Brake_Poin_4 != 0)
		{
			_eventlist = new AnimationEvent ();
			_eventlist.time = _trackInfo.Brake_Poin_4 * 0.01f;
			_eventlist.functionName  = "brakeSection";
			_eventlist.intParameter = 4;
			_trackAni [strClip].clip.AddEvent (_eventlist);
		}
		// finishEvent fires at the clip's full length, marking the end of the track run.
		_eventlist = new AnimationEvent ();
		_eventlist.time = _trackAni [strClip].length;
		_eventlist.functionName  = "finishEvent";
		_trackAni [strClip].clip.AddEvent (_eventlist);
		// The crew's Pit_out clip gets endCrewAni at half its length and finishCrewAni at its end,
		// for example 2 s and 4 s on a 4 s clip.
		Animation _crewAni = pitObj.transform.parent.GetChild(1).GetChild(0).GetComponent<Animation>();
		_crewAni ["Pit_out"].clip.events = myEvents.ToArray();
		_eventlist = new AnimationEvent ();
		_eventlist.time = _crewAni ["Pit_out"].length * 0.5f;
		_eventlist.functionName  = "endCrewAni";
		_crewAni ["Pit_out"].clip.AddEvent (_eventlist);
		_eventlist = new AnimationEvent ();
		_eventlist.time = _crewAni ["Pit_out"].length;
		_eventlist.functionName  = "finishCrewAni";
		_crewAni ["Pit_out"].clip.AddEvent (_eventlist);

	}

	/// <summary>
	/// Shows the first camera and uses its Camera for raycasts; camCount is not reset here.
	/// </summary>
	public void initCameraSet()
	{
		mainCam[0].SetActive(true);
		currentCamera = mainCam[0].transform.GetChild(0).GetComponent<Camera>();
	}

	/// <summary>
	/// Turns the glitch on when either GV.buyedItem[2] or GV.buyedItem[5] is non-zero; otherwise it
	/// turns the glitch off only if this method had turned it on.
	/// </summary>
	public void buyCoinItem()
	{
		if(GV.buyedItem[2] != 0 || GV.buyedItem[5] != 0)
		{
			setOldVideoSet(true);
			oldflag = true;
		}else
		{
			if(!oldflag){return;}
			setOldVideoSet(false);
			oldflag = false;
		}
	}

    /// <summary>
    /// Does nothing until GV.runMyCar is set; otherwise it hides the current camera and steps to
    /// the next, wrapping to 0, for example 0, 1, 2, 3, 4, 0 with the five training cameras.
    /// </summary>
    public void ChangeCamera()
    {
        if (!GV.runMyCar)
        {
			return;
        }
        mainCam[camCount].SetActive(false);
        if (camCount >= mainCam.Length - 1)
        {
			camCount = 0;
        }else
        {
            camCount++;
        }
		// In training, camera 4 hides ENV_Group and any other camera brings it back.
		if(GV.mRaceMode == raceMode.trainingRace){
			if(camCount == 4)
			{
				EvnObj.SetActive(false);
			}else if(!EvnObj.activeSelf)
			{
				EvnObj.SetActive(true);
			}
		}
		mainCameraActvation(true);
		// The UI shows cameras numbered from 1.
		MonoSingleton<GameManager>.instance.gameUi.ChangeCameraNumber(camCount + 1);

		// Each camera gets its own height for the player's target, from 1 above to 22 below the
		// wrapper's origin; a camera index with no case keeps the last offset.
		if(camCount == 0)
		{
			targetObj.transform.localPosition = new Vector3(0,-0.5f,0);
		}else if(camCount == 1)
		{
			targetObj.transform.localPosition = new Vector3(0,1,0);
		}else if(camCount == 2)
		{
			targetObj.transform.localPosition = new Vector3(0,-1,0);
		}else if(camCount == 3)
		{
			targetObj.transform.localPosition = new Vector3(0,0.5f,0);
		}else if(camCount == 4)
		{
			targetObj.transform.localPosition = new Vector3(0,-22,0);
		}

    }

	// Update is called once per frame
	void Update()
	{
		// Tap handling is off after initTrackSetting and while a sub window is open (GV.openSub).
		if(bToy){
			return;
		}
		if(Input.GetMouseButtonDown(0))
		{
            if (GV.openSub)
            {
                return;
            }
            RaycastHit hit; 
			
			// Casts a ray from the current camera through the tap position; only the bike and boss
			// tags are handled.
			Ray ray = currentCamera.ScreenPointToRay(Input.mousePosition); 
			
			/// 마우스에 하나라도 닿으면 실행 
			if (Physics.Raycast(ray, out hit))		            { 
				if(hit.collider != null)
				{
					if(hit.collider.CompareTag("bike"))
					{
						// Disabling the hit collider before reacting makes a second tap miss, so
						// each object reacts to one tap.
						hit.collider.enabled = false;
						bikeTouchStop();
						MonoSingleton<GameManager>.instance.gameUi.touchBikeSpread(bikeObj.transform);
						return;
					}else if(hit.collider.CompareTag("boss"))
					{
						hit.collider.enabled = false;
						bossTouchStop();
						MonoSingleton<GameManager>.instance.gameUi.touchBossSpread(bossObj.transform);
						return;
					}
				}
			}
		}
	}

	private void hitCheck(string str){
	}

	/// <summary>
	/// Wheel spin runs every frame when bPitWheel is set; the pit timer label updates only while
	/// bPit is set and shows minutes and seconds, for example 75.5 s as 01:15.500.
	/// </summary>
	private void LateUpdate()
	{
		rotateWheel();
		if(!bPit){
			return;
		}
		timeLab+= Time.deltaTime;
		MonoSingleton<GameManager>.instance.gameUi.lbPitTime.text = string.Format("{0:00}:{1:00.000}",Mathf.Floor(timeLab/60),timeLab%60);

	}
	/// <summary>
	/// Turns each wheel about its local z axis at 3000 degrees per second, about 50 degrees a frame
	/// at 60 frames per second.
	/// </summary>
	private void rotateWheel()
	{
		if(!bPitWheel)
		{
			return;
		}
		float _speed = Time.deltaTime * 100f * 30f;
		flWheel.Rotate(0, 0, _speed);
		frWheel.Rotate(0, 0, _speed);
		rlWheel.Rotate(0, 0, _speed);
		rrWheel.Rotate(0, 0, _speed);
	}
		/// <summary>
		/// Checks whether the player has passed everyone from rank 1 or 2: it compares getAniLength
		/// of the player's rig with slots 0 and 1 (and 2 for rank 2), and a strictly larger value
		/// than all of them sets rank 0 and notifies the UI.
		/// </summary>
		public void raceMyRankCheckValidate()
	{
		int mPoint = myAccount.instance.account.mInfo.raceRank;
		if(mPoint == 0){return;
		}else if(mPoint == 1){
			float _tempVal = mCars[myCarNumber].GetComponent<trackcarCtrl>().getAniLength();
			float _tempVal2 = mCars[0].GetComponent<trackcarCtrl>().getAniLength();
			float _tempVal3 = mCars[1].GetComponent<trackcarCtrl>().getAniLength();

			if(_tempVal > _tempVal2 && _tempVal > _tempVal3) {
				myAccount.instance.account.mInfo.raceRank = 0;

				MonoSingleton<GameManager>.instance.gameUi.checkRankMyPointTest(0);
				return;
			}
		}else if(mPoint == 2){
			float _tempVal = mCars[myCarNumber].GetComponent<trackcarCtrl>().getAniLength();
			float _tempVal2 = mCars[0].GetComponent<trackcarCtrl>().getAniLength();
			float _tempVal3 = mCars[1].GetComponent<trackcarCtrl>().getAniLength();
			float _tempVal4 = mCars[2].GetComponent<trackcarCtrl>().getAniLength();
			if(_tempVal > _tempVal2 && _tempVal > _tempVal3 && _tempVal > _tempVal4) {
				myAccount.instance.account.mInfo.raceRank = 0;
				MonoSingleton<GameManager>.instance.gameUi.checkRankMyPointTest(0);
				return;
			}
		}
	}
	public void racemyRankVaildate()
	{
		float _tempVal = mCars[myCarNumber].GetComponent<trackcarCtrl>().getAniLength();
		float _tempValB = 0;
		int counts = mCars.Length;
		for(int i = 0; i<counts; i++)
		{
			if(i != myCarNumber)
			{
				_tempVal = mCars[myCarNumber].GetComponent<trackcarCtrl>().getAniLength();
				_tempValB = mCars[i].GetComponent<trackcarCtrl>().getAniLength();
			}
		}
	}

	/// <summary>
	/// Reranks the player against the car in slot r by getAniLength, where a larger value means
	/// further along; training races are skipped.
	/// </summary>
	public void raceMyRankCheck(GameObject obj, GameObject obj1, int r)
	{
		if(GV.mRaceMode == raceMode.trainingRace){return;}
		int index = r;
		float _tempVal = mCars[r].GetComponent<trackcarCtrl>().getAniLength();
		float _tempVal2 = mCars[myCarNumber].GetComponent<trackcarCtrl>().getAniLength();

		int myCarTrackCount = myAccount.instance.account.mInfo.raceRank;
		// If car r is level or ahead, the player drops to r + 1 unless already last; for example
		// with 5 opponents and r = 2 the label becomes 4/6.
		if(_tempVal >= _tempVal2)
		{
			if(myCarTrackCount == GV.AiCarRaceCount){return;}
				myAccount.instance.account.mInfo.raceRank = r + 1;
				MonoSingleton<GameManager>.instance.gameUi.lbRank.text = string.Format("{0}/{1}",myAccount.instance.account.mInfo.raceRank + 1, GV.AiCarRaceCount + 1);
		}else if(_tempVal < _tempVal2)
		{
			// If the player is ahead of car r, the player takes rank r unless already first;
			// gRankUp keeps the best rank so far, so rewardRankUp fires only on a new best.
			if(myCarTrackCount == 0){return;}
				if(GV.gRankUp > r)
				{
					GV.gRankUp = r;
					MonoSingleton<GameManager>.instance.gameUi.rewardRankUp();
				}

				myAccount.instance.account.mInfo.raceRank = r;
				MonoSingleton<GameManager>.instance.gameUi.lbRank.text = string.Format("{0}/{1}",myAccount.instance.account.mInfo.raceRank + 1, GV.AiCarRaceCount + 1);
		}
		MonoSingleton<GameManager>.instance.gameUi.checkRankMyPoint(myAccount.instance.account.mInfo.raceRank, GV.gTrackCount);
	}

	#region rankValidate
	/// <summary>
	/// Applies only to ranks 1 to 4: when the player's getCarTrackCount leads slot 0's by at least
	/// two, for example 7 against 5, the player is set to first and the method returns true.
	/// </summary>
	public bool raceRankValidate()
	{
		int num = 0;
		int _tempB = 0;

		bool temp = false;

		if(myAccount.instance.account.mInfo.raceRank == 0){
			return temp;
		}else if(myAccount.instance.account.mInfo.raceRank >= 5)
		{
			return temp;
		}else if(myAccount.instance.account.mInfo.raceRank < 5)
		{
			_tempB = mCars[myCarNumber].GetComponent<trackcarCtrl>().getCarTrackCount;
			num = mCars[0].GetComponent<trackcarCtrl>().getCarTrackCount;
			if((_tempB - num) >= 2 && myAccount.instance.account.mInfo.raceRank != 0)
			{
				myAccount.instance.account.mInfo.raceRank = 0;
				MonoSingleton<GameManager>.instance.gameUi.lbRank.text = string.Format("{0}/{1}",myAccount.instance.account.mInfo.raceRank + 1, GV.AiCarRaceCount + 1);
				temp = true;
				Utility.LogError("Stop raceRankValidate");
			}
		}
		return temp;
	}

	/// <summary>
	/// Same comparison as raceMyRankCheck, but the rank changes only when both cars have equal
	/// getCarTrackCount, and the UI rank point is refreshed only in the passing branch.
	/// </summary>
	public void raceMyRankCheckTest(int r)
	{
		if(GV.mRaceMode == raceMode.trainingRace){return;}
		int index = r;
		float _tempVal = mCars[r].GetComponent<trackcarCtrl>().getAniLength();
		float _tempVal2 = mCars[myCarNumber].GetComponent<trackcarCtrl>().getAniLength();

		int _tempValz = mCars[r].GetComponent<trackcarCtrl>().getCarTrackCount;
		int _tempValz2 = mCars[myCarNumber].GetComponent<trackcarCtrl>().getCarTrackCount;

		int myCarTrackCount = myAccount.instance.account.mInfo.raceRank;
		if(_tempVal >= _tempVal2)
		{
			if(myCarTrackCount == GV.AiCarRaceCount){return;}
			if(_tempValz == _tempValz2)
			{
				myAccount.instance.account.mInfo.raceRank = r + 1;
				MonoSingleton<GameManager>.instance.gameUi.lbRank.text = string.Format("{0}/{1}",myAccount.instance.account.mInfo.raceRank + 1, GV.AiCarRaceCount + 1);

				Utility.LogWarning("MyRankDown " + myAccount.instance.account.mInfo.raceRank);
			}
		}else if(_tempVal < _tempVal2)
		{
			if(myCarTrackCount == 0){return;}
			if(_tempValz == _tempValz2)
			{
				if(GV.gRankUp > r)
				{
					GV.gRankUp = r;
					MonoSingleton<GameManager>.instance.gameUi.rewardRankUp();
				}

				myAccount.instance.account.mInfo.raceRank = r;
				MonoSingleton<GameManager>.instance.gameUi.lbRank.text = string.Format("{0}/{1}",myAccount.instance.account.mInfo.raceRank + 1, GV.AiCarRaceCount + 1);
				Utility.LogWarning("MyRankUp " + myAccount.instance.account.mInfo.raceRank);
			
			}
			MonoSingleton<GameManager>.instance.gameUi.checkRankMyPoint(myAccount.instance.account.mInfo.raceRank, GV.gTrackCount);
		}
	}
	#endregion
	/// <summary>
	/// Swaps the class attachment under the car's CarClass transform: existing children not named
	/// GameObject go to pollCarClass, then the class &lt;carid&gt;_&lt;class&gt; is reused from the
	/// pool or loaded from Car_Class/.
	/// </summary>
	public void CreateClassForCar(GameObject cars,string carid, int classId)
    {
        GameObject obj = null;
        string _class = null;
        // GameManager turns the numeric class id into the text part of the class name.
        _class = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(classId);
        Transform tr = cars.GetComponent<CarType>().CarClass;
        string clsName = carid + "_" + _class;
        string strName = "Car_Class/" + carid + "_" + _class;
        if (tr.childCount != 0)
        {
            for (int i = 0; i < tr.childCount; ++i)
            {
                if (!tr.GetChild(i).name.Equals("GameObject"))
                {
                    Transform _tr = tr.GetChild(i);
                    _tr.parent = MonoSingleton<GameManager>.instance.selfmTr;
                    _tr.gameObject.SetActive(false);
                    MonoSingleton<GameManager>.instance.pollCarClass.Add(_tr.gameObject);
                }
            }
        }
        GameObject _cls = MonoSingleton<GameManager>.instance.findPollCarClass(strName);

        if (_cls == null)
        {
            _cls = makeRaceCar(tr, strName);
        }
        else
        {
            _cls.transform.parent = tr;
            _cls.transform.localScale = Vector3.one;
            _cls.transform.localPosition = Vector3.zero;
            _cls.transform.localEulerAngles = Vector3.zero;
            _cls.SetActive(true);
        }
        // The attachment is named without the Car_Class/ folder, for example <carid>_<class>.
        _cls.name = clsName;
    }

	public void changePeople()
	{
		transform.Find("ENV_Group").Find("Track_Peoples").gameObject.SetActive(false);
	}

	/// <summary>
	/// Runs once: later calls return while FinishCam is already showing; it also hides the current
	/// race camera.
	/// </summary>
	public void setFinishCam()
	{
		if(FinishCam.activeSelf){return;}
		mainCam[camCount].SetActive(false);
		FinishCam.SetActive(true);
	}

	/// <summary>
	/// true asks each rig to pause with PauseAniTimeCheck; false starts every rig again with
	/// StartAnimation.
	/// </summary>
	public void pauseAnimation(bool b)
	{
		if(b)
		{
			for (int i = 0; i < mCars.Length; i++)
			{
				mCars[i].GetComponent<trackcarCtrl>().PauseAniTimeCheck();
			}
		}else
		{
			for (int i = 0; i < mCars.Length; i++)
			{
				mCars[i].GetComponent<trackcarCtrl>().StartAnimation();
			}			
		}
	}

	public void lightOn(){
		lightObj.SetActive (true);
	}
	public void lightOff(){
		lightObj.SetActive (false);
	}

    /// <summary>
    /// Gives each boost point of a car a Nozzle effect: if the first point already has one, as on a
    /// pooled car, all are reshown; otherwise one is loaded and added per point. The car needs at
    /// least one boost point.
    /// </summary>
    void NozzleEffect(GameObject car)
    {
		Transform[] tr = car.GetComponent<CarType>().boosts;
		int count = tr.Length;
		GameObject[] boost = new GameObject[count];
		GameObject obj = null;
		string strPre = null;
		Transform _tempNoz = tr[0].Find("Nozzle");
		if(_tempNoz != null)
		{
			for(int i = 0; i<count; i++)
			{
				tr[i].Find("Nozzle").gameObject.SetActive(true);
			}

		}else
		{
			obj = Resources.Load("Prefabs/Effect/Nozzle", typeof(GameObject)) as GameObject;
			strPre = "Nozzle";
			for(int i = 0; i<count; i++)
			{
				boost[i] = Instantiate(obj);
				boost[i].transform.parent = tr[i];
				boost[i].transform.localPosition = Vector3.zero;
				boost[i].transform.localScale = Vector3.one;
				boost[i].transform.localEulerAngles = Vector3.zero;
				boost[i].name = strPre;
			}
		}
    }


	/// <summary>
	/// Does nothing while the boost button is held or a flash is running; the Normal race type
	/// flashes the car's own boost effects, other types ask GameManager for the touch effect.
	/// </summary>
	public void boostEffectSmall()
	{
		if(GV.boostPress){return;}
		if(GV.mRaceType == raceType.Normal){
			if(bTouchBoost){return;}
			StartCoroutine("boostEffectTiny");
		}else{
			if(bTouchBoost){return;}
			StartCoroutine("boostEffectTinyEvt");
		}
	}

	/// <summary>
	/// Turns GameManager's touch boost effect on for 0.2 s, holding bTouchBoost so taps in between
	/// are ignored.
	/// </summary>
	IEnumerator boostEffectTinyEvt()
	{
		bTouchBoost = true;
		MonoSingleton<GameManager>.instance.TouchEvtBoostEffect(true);
		yield return new WaitForSeconds(0.2f);
		MonoSingleton<GameManager>.instance.TouchEvtBoostEffect(false);
		bTouchBoost = false;
		yield return null;
	}
	/// <summary>
	/// Flashes Boost effects on the player's model for 0.2 s, creating them under each boost point
	/// the first time; it reads the wrapper's child 0 directly rather than using getMyCar.
	/// </summary>
	IEnumerator boostEffectTiny()
	{
		bTouchBoost = true;
		Transform[] tr = mymakeCars[myCarNumber].transform.GetChild(0).gameObject.GetComponent<CarType>().boosts;

		int count = tr.Length;
		GameObject[] boost = new GameObject[count];
		GameObject obj = null;
		string strPre = null;
		Transform _tempNoz = tr[0].Find("Boost");
		if(_tempNoz != null)
		{
			for(int i = 0; i<count; i++)
			{
				tr[i].Find("Boost").gameObject.SetActive(true);
			}

		}else
		{
			obj = Resources.Load("Prefabs/Effect/Boost", typeof(GameObject)) as GameObject;
			strPre = "Boost";
			for(int i = 0; i<count; i++)
			{
				boost[i] = Instantiate(obj);
				boost[i].transform.parent = tr[i];
				boost[i].transform.localPosition = Vector3.zero;
				boost[i].transform.localScale = Vector3.one;
				boost[i].transform.localEulerAngles = Vector3.zero;
				boost[i].name = strPre;
			}
		}
		yield return new WaitForSeconds(0.2f);
		for(int i = 0; i<count; i++)
		{
			tr[i].Find("Boost").gameObject.SetActive(false);
		}
		bTouchBoost = false;
		yield return null;
	}

	public void EvtBoostEffect(bool b)
	{
	}	

	/// <summary>
	/// true starts a held boost: effects on the player's car and the speed effect moved onto the
	/// wrapper; false moves the speed effect back under the rig and hides the Boost effects, which
	/// an earlier true call created.
	/// </summary>
	public void BoostStart(bool b)
    {
        if (b)
		{
			bTouchBoost = true;
			BoostEffect(getMyCar());

			_speedEffect.transform.parent = mymakeCars[myCarNumber].transform;
			_speedEffect.transform.localPosition = Vector3.zero;
			_speedEffect.transform.localScale = Vector3.one;
			_speedEffect.transform.localEulerAngles = Vector3.zero;
			_speedEffect.SetActive(true);

		}else
		{
			bTouchBoost = false;
			_speedEffect.SetActive(false);
			_speedEffect.transform.parent = mCars[myCarNumber].transform.GetChild(0).GetChild(0);
			BoostEffectDisable(getMyCar());

		}
	}

	/// <summary>
	/// Hides the Boost child of every boost point; each point needs one.
	/// </summary>
	void BoostEffectDisable(GameObject car)
	{
		Transform[] tr = car.GetComponent<CarType>().boosts;
		int count = tr.Length;
		for(int i = 0; i<count; i++)
		{
			tr[i].Find("Boost").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Same create-or-reshow pattern as NozzleEffect, using the Boost prefab.
	/// </summary>
	void BoostEffect(GameObject car)
	{
		Transform[] tr = car.GetComponent<CarType>().boosts;

		int count = tr.Length;
		GameObject[] boost = new GameObject[count];
		GameObject obj = null;
		string strPre = null;

		Transform _tempNoz = tr[0].Find("Boost");
		if(_tempNoz != null)
		{
			for(int i = 0; i<count; i++)
			{
				tr[i].Find("Boost").gameObject.SetActive(true);
			}

		}else
		{
			obj = Resources.Load("Prefabs/Effect/Boost", typeof(GameObject)) as GameObject;
			strPre = "Boost";
			for(int i = 0; i<count; i++)
			{
				boost[i] = Instantiate(obj);
				boost[i].transform.parent = tr[i];
				boost[i].transform.localPosition = Vector3.zero;
				boost[i].transform.localScale = Vector3.one;
				boost[i].transform.localEulerAngles = Vector3.zero;
				boost[i].name = strPre;
			}
		}
	}

	/// <summary>
	/// Picks Nozzle when b is false and Boost when true, reshows existing effects of that kind,
	/// then the switch adds one new effect per boost point for 2, 4 or 8 points; other counts add
	/// none.
	/// </summary>
	void BoostEffectStart(bool b, GameObject car)
	{
		Transform[] tr = car.GetComponent<CarType>().boosts;

		int count = tr.Length;
		GameObject[] boost = new GameObject[count];
		GameObject obj = null;
		string strPre = null;
		string[] _bs = new string[4];

		if (b == false)
		{
			Transform _tempNoz = tr[0].Find("Nozzle");
			if (_tempNoz != null)
			{
				for (int i = 0; i < count; i++)
				{
					tr[i].Find("Nozzle").gameObject.SetActive(true);
				}
			}
			_bs[0] = "NozzleFL";
			_bs[1] = "NozzleFR";
			_bs[2] = "NozzleRL";
			_bs[3] = "NozzleRR";
			obj = Resources.Load("Prefabs/Effect/Nozzle", typeof(GameObject)) as GameObject;
			strPre = "Nozzle";
		}
		else
		{
			Transform _tempNoz = tr[0].Find("Boost");
			if (_tempNoz != null)
			{
				for (int i = 0; i < count; i++)
				{
					tr[i].Find("Boost").gameObject.SetActive(true);
				}

			}
			_bs[0] = "BoostFL";
			_bs[1] = "BoostFR";
			_bs[2] = "BoostRL";
			_bs[3] = "BoostRR";
			obj = Resources.Load("Prefabs/Effect/Boost", typeof(GameObject)) as GameObject;
			strPre = "Boost";
		}

		switch (count)
		{
			//Two Boost
			case 2:
				for (int i = 0; i < 2; i++)
				{
					boost[i] = Instantiate(obj);
					boost[i].transform.parent = tr[i];
					boost[i].transform.localPosition = Vector3.zero;
					boost[i].transform.localScale = Vector3.one;
					boost[i].transform.localEulerAngles = Vector3.zero;
					boost[i].name = strPre;
				}
				break;
			//Four Boost
			case 4:
				for (int i = 0; i < count; i++)
				{
					boost[i] = Instantiate(obj);
					boost[i].transform.parent = tr[i];
					boost[i].transform.localPosition = Vector3.zero;
					boost[i].transform.localScale = Vector3.one;
					boost[i].transform.localEulerAngles = Vector3.zero;
					boost[i].name = strPre;
				}
				break;
			//Eight Boost
			case 8:
				for (int i = 0; i < 4; i++)
				{
					boost[i] = Instantiate(obj);
					boost[i].transform.parent = tr[i];
					boost[i].transform.localPosition = Vector3.zero;
					boost[i].transform.localScale = Vector3.one;
					boost[i].transform.localEulerAngles = Vector3.zero;
					boost[i].name = strPre;
				}
				for (int i = 4; i < 8; i++)
				{
					boost[i] = Instantiate(obj);
					boost[i].transform.parent = tr[i];
					boost[i].transform.localPosition = Vector3.zero;
					boost[i].transform.localScale = Vector3.one;
					boost[i].transform.localEulerAngles = Vector3.zero;
					boost[i].name = strPre;
				}

				break;

		}
	}

	/// <summary>
	/// After the delay it hides the given effects, clears isBoost and stops EffectAddDisable by
	/// name.
	/// </summary>
	IEnumerator BoostDisable(float delay, GameObject[] boost)
	{
		yield return new WaitForSeconds(delay);

		foreach (GameObject item in boost)
		{
			item.SetActive(false);
		}
		isBoost = false;
		StopCoroutine("EffectAddDisable");
	}

	/// <summary>
	/// Counts down from 200 by 10 each frame and ends on the 21st step, after yielding 20 frames.
	/// </summary>
	IEnumerator EffectAddDisable()
	{
		float _opacity = 200;
		for(;;)
		{
			_opacity -= 10f;
			if(_opacity < 0)
			{
				yield break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// While isBoost is set, starts EffectAddDisable once; isBoostAdd keeps it from restarting
	/// every call.
	/// </summary>
	void ParticleSystemUpdate()
	{
		if (tempSpeed < 1.05f)
		{
			
		}
		if (isBoost)
		{
			if (isBoostAdd)
			{
				return;
			}
			StartCoroutine("EffectAddDisable");
			isBoostAdd = true;
		}
	}

	void SpeedFx_Pause()
    {
        _speedEffect.SetActive(false);
    }

	void SpeedFx_Resume()
    {
        _speedEffect.SetActive(true);
    }

	void InitSpeedEffect()
	{

	}

	/// <summary>
	/// Rebuilds the player's pit crew: for each role slot under pitCrewGroup the old crew goes to
	/// the pool, then crew &lt;mCrewID&gt;_&lt;slot name&gt; is reused or loaded from PitCrew/,
	/// hidden, and textured with the sponsor.
	/// </summary>
	public void AICrewCreate(int mCrewID, int spId)
	{

		AICREW = new Animation[4];
        string tempStr = string.Empty;
        for (int i = 0; i < pitCrewGroup.transform.childCount; ++i)
		{
            int count = pitCrewGroup.transform.GetChild(i).childCount;
			tempStr = mCrewID.ToString() + "_" + pitCrewGroup.transform.GetChild(i).name;
            if (count != 0)
            {
                Transform _tf = pitCrewGroup.transform.GetChild(i).GetChild(0);
                _tf.parent = MonoSingleton<GameManager>.instance.selfmTr;
                _tf.gameObject.SetActive(false);
                MonoSingleton<GameManager>.instance.pollCrew.Add(_tf.gameObject);
            }
            GameObject _tempAICrew = MonoSingleton<GameManager>.instance.findPollCrew(tempStr);
            if (_tempAICrew != null)
            {
                _tempAICrew.transform.parent = pitCrewGroup.transform.GetChild(i);
                _tempAICrew.transform.localScale = Vector3.one;
                _tempAICrew.transform.localEulerAngles = Vector3.zero;
                // The world rotation is copied from the slot, and the local position ends at zero
                // because the second assignment replaces the first.
                _tempAICrew.transform.rotation = pitCrewGroup.transform.GetChild(i).rotation;
                _tempAICrew.transform.localPosition = pitCrewGroup.transform.GetChild(i).position;
                _tempAICrew.transform.localPosition = Vector3.zero;
            }
            else
            {
                _tempAICrew = makeRaceCar(pitCrewGroup.transform.GetChild(i), "PitCrew/" + tempStr);
				_tempAICrew.name = tempStr;
                _tempAICrew.transform.rotation = pitCrewGroup.transform.GetChild(i).rotation;
	            _tempAICrew.transform.localPosition = pitCrewGroup.transform.GetChild(i).position;
                _tempAICrew.transform.localPosition = Vector3.zero;
            }

            _tempAICrew.SetActive(false);
			// The role's Animation lives on the crew model's first child.
			AICREW[i] = _tempAICrew.transform.GetChild(0).GetComponent<Animation>();

			textureaction _tempTexCrew = _tempAICrew.GetComponent<textureaction>();
			if(_tempTexCrew == null)
			{
				_tempTexCrew = _tempAICrew.AddComponent<textureaction>();
			}
			_tempTexCrew.CrewHeadTextureInit(spId.ToString(), pitCrewGroup.transform.GetChild(i).name, true);
			_tempTexCrew.CrewBodyTextureInit(mCrewID.ToString(), spId.ToString(), true);
		}
	}

    /// <summary>
    /// false sends every AI crew member back to the pool; true gives each of the four AI pits a
    /// random crew id from 2000 to 2007 and a sponsor from 5000 to 5005 shared by that pit's crew.
    /// </summary>
    public void AICrewCreateOther(bool b)
    {
        string tempStr = string.Empty;
        if (!b)
        {
            for (int i = 0; i < 4; ++i)
            {
                for (int j = 0; j < AiPitCrew[i].transform.childCount; ++j)
                {
                    int count = AiPitCrew[i].transform.GetChild(j).childCount;
                    if (count == 0)
                    {
                        continue;
                    }
                    Transform _tf = AiPitCrew[i].transform.GetChild(j).GetChild(0);
                    _tf.parent = MonoSingleton<GameManager>.instance.selfmTr;
                    _tf.gameObject.SetActive(false);
                    MonoSingleton<GameManager>.instance.pollCrew.Add(_tf.gameObject);
                }
            }
            return;
        }

        for (int i = 0; i < 4; ++i)
        {
            int azor = Random.Range(2000, 2008);
            int sponserID = Random.Range(5000, 5006);
            for (int j = 0; j < AiPitCrew[i].transform.childCount; ++j)
            {
                int count = AiPitCrew[i].transform.GetChild(j).childCount;
                tempStr = azor.ToString() + "_" + AiPitCrew[i].transform.GetChild(j).name;
                if (count != 0)
                {
                    Transform _tf = AiPitCrew[i].transform.GetChild(j).GetChild(0);
                    _tf.parent = MonoSingleton<GameManager>.instance.selfmTr;
                    _tf.gameObject.SetActive(false);
                    MonoSingleton<GameManager>.instance.pollCrew.Add(_tf.gameObject);
                }
                GameObject _tempAICrew = MonoSingleton<GameManager>.instance.findPollCrew(tempStr);
                if (_tempAICrew != null)
                {
                    _tempAICrew.transform.parent = AiPitCrew[i].transform.GetChild(j);
                    _tempAICrew.transform.localScale = Vector3.one;
                    _tempAICrew.transform.localEulerAngles = Vector3.zero;
                    _tempAICrew.transform.rotation = AiPitCrew[i].transform.GetChild(j).rotation;
                    _tempAICrew.transform.localPosition = AiPitCrew[i].transform.GetChild(j).position;
                    _tempAICrew.transform.localPosition = Vector3.zero;
                }
                else
                {
                    _tempAICrew = makeRaceCar(AiPitCrew[i].transform.GetChild(j), "PitCrew/" + tempStr);
                    _tempAICrew.name = tempStr;
                    _tempAICrew.transform.rotation = AiPitCrew[i].transform.GetChild(j).rotation;
                    _tempAICrew.transform.localPosition = AiPitCrew[i].transform.GetChild(j).position;
                    _tempAICrew.transform.localPosition = Vector3.zero;
                }
                _tempAICrew.SetActive(false);

                textureaction _tempTexCrew = _tempAICrew.GetComponent<textureaction>();
                if (_tempTexCrew == null)
                {
                    _tempTexCrew = _tempAICrew.AddComponent<textureaction>();
                }
                // The head texture takes its role name from the player's pitCrewGroup at the same
                // index, so that group needs at least as many children as each AI pit.
                _tempTexCrew.CrewHeadTextureInit(sponserID.ToString(), pitCrewGroup.transform.GetChild(j).name, true);
                _tempTexCrew.CrewBodyTextureInit(azor.ToString(), sponserID.ToString(), true);
            }
        }
    }

	/// <summary>
	/// Resets and stops each crew animation and returns AICREW itself, so crewPitAni and AICREW
	/// refer to the same array.
	/// </summary>
	public Animation[] CrewAniamtion()
	{
		for(int i = 0; i< AICREW.Length; i++)
		{
			AICREW[i].wrapMode = WrapMode.Default;
			AICREW[i].Stop();
		}
		return AICREW;
	}
	/// <summary>
	/// Puts a driver named &lt;crew id&gt;_5100 on the car's Driver_Axis: any current driver goes
	/// to the pool, a pooled copy is reused or a new one loaded, turned 90 degrees, looped on
	/// driver_idle and textured.
	/// </summary>
	private void makeDrivercrew(int _id, GameObject Car, int sponid)
	{
		Transform _tempTr = Car.transform.GetChild(0).Find("Driver_Axis");
		if(_tempTr.childCount != 0)
		{
			GameObject _tempAICrew1 = _tempTr.GetChild(0).gameObject;
			_tempAICrew1.transform.parent = null;
			_tempAICrew1.transform.parent = MonoSingleton<GameManager>.instance.selfmTr;
			_tempAICrew1.SetActive(false);
			MonoSingleton<GameManager>.instance.pollCrew.Add(_tempAICrew1);
		}
		string tempStr = _id.ToString() + "_5100";
        GameObject _tempAICrew = MonoSingleton<GameManager>.instance.findPollCrew(tempStr);
        if (_tempAICrew != null)
        {
            _tempAICrew.SetActive(true);
            _tempAICrew.transform.parent = _tempTr;
            _tempAICrew.transform.localScale = Vector3.one;
            _tempAICrew.transform.localEulerAngles = new Vector3(0, 90, 0);
            _tempAICrew.transform.localPosition = Vector3.zero;
        }
        else
        {
            _tempAICrew = makeRaceCar(_tempTr, "PitCrew/" + tempStr);
            _tempAICrew.transform.localEulerAngles = new Vector3(0, 90, 0);
			_tempAICrew.name = tempStr;
        }

		Animation _tempAI = _tempAICrew.transform.GetChild(0).GetComponent<Animation>();
		_tempAI.playAutomatically = false;
		_tempAICrew.SetActive(true);
		_tempAI.wrapMode = WrapMode.Loop;
		_tempAI.Play("driver_idle");

		textureaction _tempTexCrew = _tempAICrew.GetComponent<textureaction>();
		if(_tempTexCrew == null)
		{
			_tempTexCrew = _tempAICrew.AddComponent<textureaction>();
		}
		_tempTexCrew.CrewHeadTextureInit(sponid.ToString(), "5100", true);
		_tempTexCrew.CrewBodyTextureInit(_id.ToString(), sponid.ToString(), true);				
	}

	/// <summary>
	/// Loads the &lt;sponsor&gt;_PB texture from the pool or Textures/PitBox and adds loaded ones
	/// to the pool; setting Renderer.material gives this renderer its own material instance.
	/// </summary>
	private void changePitStopTexture(int sponID)
	{
		Transform _tempTr = pitObj.transform.Find("PitBox_1");
		string _oName = sponID.ToString() + "_PB";
		Texture _tempT1 = MonoSingleton<GameManager>.instance.findPollTexture(_oName);
		if(_tempT1 == null)
		{
			_tempT1 = Resources.Load("Textures/PitBox/" + _oName, typeof(Texture)) as Texture;
			MonoSingleton<GameManager>.instance.pollTexture.Add(_tempT1);
		}
		_tempTr.gameObject.GetComponent<Renderer>().material.mainTexture = _tempT1;
		_tempT1 = null;
	}
	/// <summary>
	/// Gives each of the four AI pit boxes a random sponsor from 5000 to 5005 and shows it.
	/// </summary>
	private void changePitStopTextureOther()
	{
		for (int i = 0; i < 4; ++i)
		{
			int sponserID = Random.Range(5000, 5006);
			Transform _tempTr = AiPitObj[i].transform.Find("PitBox_1");
			string _oName = sponserID.ToString() + "_PB";
			Texture _tempT1 = MonoSingleton<GameManager>.instance.findPollTexture(_oName);
			if(_tempT1 == null)
			{
				_tempT1 = Resources.Load("Textures/PitBox/" + _oName, typeof(Texture)) as Texture;
				MonoSingleton<GameManager>.instance.pollTexture.Add(_tempT1);
			}
			_tempTr.gameObject.GetComponent<Renderer>().material.mainTexture = _tempT1;
			_tempT1 = null;
			AiPitObj[i].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Reapplies the current sponsor to the pit box, both drivers, the player's crew and both
	/// player cars; opponents get the same sponsor in training and a random 5001 to 5005 otherwise.
	/// Both cars must already have a driver under Driver_Axis.
	/// </summary>
	public void changSpon()
	{
		int _mSponID = MonoSingleton<GameManager>.instance.gameUi.checkSponID();
		changePitStopTexture(_mSponID);

		Transform _tempAIC1 = pitCar.transform.GetChild(0).Find("Driver_Axis");
		_tempAIC1 = _tempAIC1.GetChild(0);
		textureaction _tempAI = _tempAIC1.GetComponent<textureaction>();
		if(_tempAI == null){
			_tempAI = _tempAIC1.gameObject.AddComponent<textureaction>();
		}
		_tempAI.CrewHeadTextureInit(_mSponID.ToString(), "5100", true);
		_tempAI.CrewBodyTextureInit(myAccount.instance.account.mInfo.currentCrewId.ToString(), _mSponID.ToString(), true);

		_tempAIC1 = getMyCar().transform.GetChild(0).Find("Driver_Axis");
		_tempAIC1 = _tempAIC1.GetChild(0);
		_tempAI = _tempAIC1.GetComponent<textureaction>();
		if(_tempAI == null){
			_tempAI = _tempAIC1.gameObject.AddComponent<textureaction>();
		}
		_tempAI.CrewHeadTextureInit(_mSponID.ToString(), "5100", true);
		_tempAI.CrewBodyTextureInit(myAccount.instance.account.mInfo.currentCrewId.ToString(), _mSponID.ToString(), true);
		for(int i = 0; i< pitCrewGroup.transform.childCount; i++)
		{
			GameObject _tempTr1 = pitCrewGroup.transform.GetChild(i).GetChild(0).gameObject;
			textureaction _tempTex1 = _tempTr1.GetComponent<textureaction>();
			if (_tempTex1 == null){
				_tempTex1 = _tempTr1.AddComponent<textureaction>();
			}
			_tempTex1.CrewHeadTextureInit(_mSponID.ToString(), pitCrewGroup.transform.GetChild(i).name, true);
			_tempTex1.CrewBodyTextureInit(myAccount.instance.account.mInfo.currentCrewId.ToString(),_mSponID.ToString(), true);
		}
		pitCar.GetComponent<CarType>().CarSponTextureInitialize(mymakeCars[myCarNumber].name, _mSponID.ToString());
		getMyCar().GetComponent<CarType>().CarSponTextureInitialize(mymakeCars[myCarNumber].name, _mSponID.ToString());
		for (int i = 0; i < mCars.Length; i++)
		{
			if(i == myCarNumber)
			{
				continue;
			}
			int sponId = 0;
			if(GV.mRaceMode == raceMode.trainingRace)
			{
				sponId = MonoSingleton<GameManager>.instance.gameUi.checkSponID();
			}else
			{
				sponId = Random.Range(1, 6) + 5000;
			}
			mymakeCars[i].GetComponent<CarType>().CarSponTextureInitialize(mymakeCars[i].name, sponId.ToString());
		}
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so these components are still present for the
	/// rest of the current frame.
	/// </summary>
	private void checkComponent(GameObject gm)
    {
        Rigidbody rg = gm.GetComponent<Rigidbody>();
        if (rg != null)
        {
            Destroy(rg);
        }

        BoxCollider bx = gm.GetComponent<BoxCollider>();
        if (bx != null)
        {
            Destroy(bx);
        }

        racemyCarCtrl mCar = gm.GetComponent<racemyCarCtrl>();
        if (mCar != null)
        {
            Destroy(mCar);
        }

        raceCarCtrl rCar = gm.GetComponent<raceCarCtrl>();
        if (rCar != null)
        {
            Destroy(rCar);
        }
	}

	/// <summary>
	/// Refreshes the class attachment on both player cars after the account's class changes.
	/// </summary>
	public void changeClass()
	{
		int _tempCarId = myAccount.instance.account.mInfo.currentCarId;
		CreateClassForCar(pitCar, mymakeCars[myCarNumber].name, myAccount.instance.account.mInfo.currentClassId);
		CreateClassForCar(getMyCar(), mymakeCars[myCarNumber].name, myAccount.instance.account.mInfo.currentClassId);
	}

	/// <summary>
	/// Swaps the player's car model for the account's current car on both the track and in the pit:
	/// old models go to the pool, new ones are reused or loaded, then livery, driver, class and
	/// nozzles are applied again.
	/// </summary>
	public void changeCar()
    {
		int _tempCarId = myAccount.instance.account.mInfo.currentCarId;
		GameObject mycar = getMyCar();
        mycar.SetActive(false);
        checkComponent(mycar);
        mycar.transform.parent = MonoSingleton<GameManager>.instance.selfmTr;
        MonoSingleton<GameManager>.instance.pollCar.Add(mycar);

        GameObject _mycar = MonoSingleton<GameManager>.instance.findPollCar(_tempCarId.ToString());
        if (_mycar == null)
        {
            // The old model has left the wrapper, so the target is now child 0 and the new model
            // child 1, which is why getMyCar checks the name.
            _mycar = makeRaceCar(mymakeCars[myCarNumber].transform, "MyCar/" + _tempCarId.ToString());
            _mycar.name = _tempCarId.ToString();
        }
        else
        {
            _mycar.transform.parent = mymakeCars[myCarNumber].transform;
            _mycar.transform.localScale = Vector3.one;
            _mycar.transform.localPosition = Vector3.zero;
            _mycar.transform.localEulerAngles = Vector3.zero;
			_mycar.SetActive(true);
        }
		mymakeCars[myCarNumber].SetActive(false);
		mymakeCars[myCarNumber].name = _tempCarId.ToString();
		
		getMyCar().GetComponent<CarType>().CarSponTextureInitialize(_tempCarId.ToString(), MonoSingleton<GameManager>.instance.gameUi.checkSponID().ToString());
		// The rig's trackcarCtrl is rebound to the renamed wrapper with setReplaceAnimation.
		mCars[myCarNumber].GetComponent<trackcarCtrl>().setReplaceAnimation(myCarNumber, mymakeCars[myCarNumber], strClips);

		int _mCrewID = myAccount.instance.account.mInfo.currentCrewId;
        makeDrivercrew(_mCrewID, getMyCar(), MonoSingleton<GameManager>.instance.gameUi.checkSponID());
        CreateClassForCar(getMyCar(), mymakeCars[myCarNumber].name, myAccount.instance.account.mInfo.currentClassId);

		NozzleEffect(getMyCar());

		mycar = pitCar;
        mycar.SetActive(false);
        mycar.transform.parent = MonoSingleton<GameManager>.instance.selfmTr;
        MonoSingleton<GameManager>.instance.pollCar.Add(mycar);
		pitCar = null;

		pitCar = MonoSingleton<GameManager>.instance.findPollCar(_tempCarId.ToString());
		if (pitCar == null)
		{
			pitCar = makeRaceCar(pitObj.transform.GetChild(0).GetChild(0).GetChild(0), "MyCar/" + myAccount.instance.account.mInfo.currentCarId.ToString());
			pitCar.name = _tempCarId.ToString();
		}
		else
		{
			pitCar.transform.parent = pitObj.transform.GetChild(0).GetChild(0).GetChild(0);
			pitCar.transform.localScale = Vector3.one;
			pitCar.transform.localPosition = Vector3.zero;
			pitCar.transform.localEulerAngles = Vector3.zero;
		}

		flWheel = pitCar.GetComponent<CarType>().Tires[0];
		frWheel = pitCar.GetComponent<CarType>().Tires[1];
		rlWheel = pitCar.GetComponent<CarType>().Tires[2];
		rrWheel = pitCar.GetComponent<CarType>().Tires[3];

		pitCar.SetActive(false);
		
		pitCam.transform.GetChild(0).GetChild(0).GetComponent<LookatTarget>().SetTarget(pitCar.transform);
		TargetFieldOfView[] pitFov = pitCam.transform.GetChild(0).GetChild(0).GetComponents<TargetFieldOfView>();
		pitFov[0].SetTarget(pitCar.transform);
		pitFov[1].SetTarget(pitCar.transform);
		pitCar.GetComponent<CarType>().CarSponTextureInitialize(myAccount.instance.account.mInfo.currentCarId.ToString(), MonoSingleton<GameManager>.instance.gameUi.checkSponID().ToString());
		carPitAni = pitCar.transform.GetChild(0).GetComponent<Animation>();

		makeDrivercrew(_mCrewID, pitCar, MonoSingleton<GameManager>.instance.gameUi.checkSponID());
		CreateClassForCar(pitCar, mymakeCars[myCarNumber].name, myAccount.instance.account.mInfo.currentClassId);
		NozzleEffect(pitCar);
	}

	/// <summary>
	/// Pools the current crew of every role slot and builds new crews and drivers for the account's
	/// current crew id.
	/// </summary>
	public void changeCrew()
    {
		int _mCrewID = myAccount.instance.account.mInfo.currentCrewId;
        for (int i = 0; i < pitCrewGroup.transform.childCount; i++)
        {
			Transform _obj = pitCrewGroup.transform.GetChild(i);
			if(_obj.childCount != 0)
			{
				_obj.GetChild(0).gameObject.SetActive(false);
				MonoSingleton<GameManager>.instance.pollCrew.Add(_obj.GetChild(0).gameObject);
				_obj.GetChild(0).parent = MonoSingleton<GameManager>.instance.selfmTr;
			}
        }

		int _mSponID = MonoSingleton<GameManager>.instance.gameUi.checkSponID();
        AICrewCreate(_mCrewID, _mSponID);
		crewPitAni = CrewAniamtion();
		makeDrivercrew(_mCrewID, pitCar, _mSponID);
		makeDrivercrew(_mCrewID, getMyCar(), _mSponID);
    }

	/// <summary>
	/// Starts a pit stop: outside training the AI crews appear, and then the race view, buttons and
	/// car info are hidden, the player's car is hidden and retagged, and the pit camera and pit car
	/// take over before PitAnimationPlay runs.
	/// </summary>
	public void PitInAnimation(GameObject PitButton)
	{
        if (GV.mRaceMode == raceMode.trainingRace)
        {
        }
        else
        {
            MonoSingleton<GameManager>.instance.gameUi.autoPitCheck();
            for (int i = 0; i < 4; ++i)
            {
                for (int j = 0; j < AiPitCrew[i].transform.childCount; ++j)
                {
                    int count = AiPitCrew[i].transform.GetChild(j).childCount;
                    if (count == 0)
                    {
                        continue;
                    }
                    Transform _tf = AiPitCrew[i].transform.GetChild(j).GetChild(0);
                    _tf.gameObject.SetActive(true);
                }
            }
        }

		MonoSingleton<GameManager>.instance.mGameState = GameManager.GAMESTATE.PITIN;
		MonoSingleton<AccountManager>.instance._audio.OnPitStopSound();
		MonoSingleton<GameManager>.instance.gameUi.mainBTN[6].SetActive(false);
		MonoSingleton<GameManager>.instance.gameUi.mainBTN[7].SetActive(false);
		MonoSingleton<GameManager>.instance.gameUi.raceCarInfo.SetActive(false);

		pitInfo = MonoSingleton<GameManager>.instance.gameUi.pitcrewBtn;

		if(!EvnObj.activeSelf)
		{
			EvnObj.SetActive(true);
		}
		GameObject _mycar = getMyCar();
		_mycar.SetActive(false);
		// The wrapper is tagged warrior during the stop; PitOutCtrl(0) sets it back to Player.
		mymakeCars[myCarNumber].tag = "warrior";

		MonoSingleton<GameManager>.instance.gameUi.sideBTNActive(false);
		_pitButton = PitButton;
		_pitButton.SetActive(false);
		MonoSingleton<GameManager>.instance.camChangeBTN.SetActive(false);
		mainCameraActvation(false);
		pitCam.SetActive(true);
		
		pitCar.SetActive(true);
		StartCoroutine("PitAnimationPlay");
        if (GV.mRaceMode == raceMode.trainingRace)
        {
        }
        else
        {

            MonoSingleton<GameManager>.instance.gameUi.checkMCarPitStop(true);
        }
    }
	/// <summary>
	/// Fills the jack gauge in steps of xDelay hundredths of a second until the elapsed time passes
	/// xLength; for example xLength 2 and xDelay 10 give 0.1 s steps and a full bar after 20 steps.
	/// </summary>
	private IEnumerator jackGraph(float xLength, float xDelay)
	{
		Transform pp = pitInfo.transform.Find("Jack");
		UILabel lbT = pp.Find ("Label_Time").GetComponent<UILabel> ();
		UISprite spT = pp.Find("Gage").Find("Up").GetComponent<UISprite>();
		spT.fillAmount = 0f;

		float total = xLength;
        float delta = xDelay * 0.01f;
		float value = 0f;

		WaitForSeconds wa = new WaitForSeconds(delta);
		int mCnt = 0;
		for(;;)
		{
			value += delta;
			float totalvalue = value/total;

			if(totalvalue > 1)
			{
				lbT.text = string.Format("{0:00.000}s", (value)%60);
				spT.fillAmount = 1;
				yield break;
			}else
			{
				lbT.text = string.Format("{0:00.000}s", (value)%60);
				spT.fillAmount = totalvalue;
			}
			yield return wa;
		}
	}

	/// <summary>
	/// Plays Pit_in at 1.5x speed, shows the four crew members in their idle poses and starts
	/// AIPitInCrew11, which runs alongside this loop.
	/// </summary>
	private IEnumerator PitAnimationPlay()
	{
		MonoSingleton<GameManager>.instance.raceSoundStop();
		MonoSingleton<AccountManager>.instance._audio.playmyCarPitin();
		pitStopAnim.Play("Pit_in");
		// The length is read before the speed change, so it is the clip's unscaled length.
		float _len = pitStopAnim["Pit_in"].length;
		pitStopAnim["Pit_in"].speed = 1.5f;

		MonoSingleton<GameManager>.instance.gameUi.pitInLabel.SetActive(true);
		bPitWheel = true;
		crewPitAni[0].transform.parent.gameObject.SetActive(true);
		crewPitAni[1].transform.parent.gameObject.SetActive(true);
		crewPitAni[2].transform.parent.gameObject.SetActive(true);
		crewPitAni[3].transform.parent.gameObject.SetActive(true);
		crewPitAni[0].Play("tire_idle");
		crewPitAni[0].wrapMode = WrapMode.Once;
		crewPitAni[3].Play("gas_idle");
		crewPitAni[3].wrapMode = WrapMode.Once;
		crewPitAni[2].Play("jack_idle");
		crewPitAni[2].wrapMode = WrapMode.Once;
		crewPitAni[1].Play("chief_idle_stand");
		crewPitAni[1].wrapMode = WrapMode.Loop;
		
		StartCoroutine("AIPitInCrew11");

		for(;;)
		{
			// When Pit_in ends the wheels stop, the pit sound starts and the pit-in label is
			// hidden.
			if(!pitStopAnim.IsPlaying("Pit_in"))
			{
				bPitWheel = false;
				MonoSingleton<GameManager>.instance.pitSoundStart();
				MonoSingleton<GameManager>.instance.gameUi.pitInLabel.SetActive(false);

				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Runs after the crew finishes: the wheels spin for the tire delay with a Spin bar and skid
	/// marks, then Pit_out plays at 1.5x speed, control returns to the race in two steps 0.2 s
	/// apart, and the crew is hidden.
	/// </summary>
	private IEnumerator PitOutAnimation()
	{
        if (GV.mRaceMode == raceMode.trainingRace)
        {
        }else
		{
			MonoSingleton<GameManager>.instance.gameUi.checkMCarPitStop(false);
		}
		bPitWheel = true;
		MonoSingleton<GameManager>.instance.pitSoundStop();
		float _delay = MonoSingleton<GameManager>.instance.gameUi.getTireDelay();
		Transform pp = pitInfo.transform.Find("Spin");
		pp.GetComponent<gasProgress>().StartProgress(_delay);
		MonoSingleton<AccountManager>.instance._audio.playTireSpin();
		makeSkidMark();
		MonoSingleton<GameManager>.instance.gameUi.pitOutExp();
		yield return new WaitForSeconds(_delay);

		// Setting isSkid here makes the skid coroutines begin fading their emission.
		isSkid = true;
		pitStopAnim.Play("Pit_out");
		pitStopAnim["Pit_out"].speed = 1.5f;
		for(;;)
		{
			if(!pitStopAnim.IsPlaying("Pit_out"))
			{
				break;
			}
			yield return null;
		}

		PitOutCtrl(0);
		yield return new WaitForSeconds(0.2f);
		PitOutCtrl(1);

		crewPitAni[0].transform.parent.gameObject.SetActive(false);
		crewPitAni[1].transform.parent.gameObject.SetActive(false);
		crewPitAni[2].transform.parent.gameObject.SetActive(false);
		crewPitAni[3].transform.parent.gameObject.SetActive(false);
		MonoSingleton<GameManager>.instance.gameUi.appearBossWarriorInvoke();
	}

	/// <summary>
	/// PitInAnimation forces ENV_Group on, so returning to camera 4 has to hide it again.
	/// </summary>
	void checkCamera()
	{
		if(camCount == 4)
		{
			EvnObj.SetActive(false);
		}
	}

	
	/// <summary>
	/// Mode 0 restores the race view and counts the pit stop in GV.gPitCount, mode 1 restores the
	/// side UI and hides the AI crews outside training, mode 3 stops Pit_out if it is playing;
	/// other values do nothing.
	/// </summary>
	public void PitOutCtrl(int mode)
    {
        if (mode == 0)
        {
            mainCameraActvation(true);
            checkCamera();
            pitCam.SetActive(false);
            MonoSingleton<AccountManager>.instance._audio.playmyCarPitOut();
            pitCar.SetActive(false);
            _pitButton.SetActive(true);
            MonoSingleton<GameManager>.instance.gameUi.carDurability(true);
            MonoSingleton<GameManager>.instance.camChangeBTN.SetActive(true);
            mymakeCars[myCarNumber].tag = "Player";
            GameObject _mycar = getMyCar();
            _mycar.SetActive(true);
            GV.gPitCount++;
        }else if(mode == 1)
        {
            MonoSingleton<GameManager>.instance.gameUi.sideBTNActive(true);
            MonoSingleton<GameManager>.instance.gameUi.raceCarInfo.SetActive(true);

            if (GV.mRaceMode == raceMode.trainingRace)
            {
            }
            else
            {
                MonoSingleton<GameManager>.instance.gameUi.autoPitCheck();
                for (int i = 0; i < 4; ++i)
                {
                    for (int j = 0; j < AiPitCrew[i].transform.childCount; ++j)
                    {
                        int count = AiPitCrew[i].transform.GetChild(j).childCount;
                        if (count == 0)
                        {
                            continue;
                        }
                        Transform _tf = AiPitCrew[i].transform.GetChild(j).GetChild(0);
                        _tf.gameObject.SetActive(false);
                    }
                }
            }

        }else if(mode == 3)
        {
            if(pitStopAnim.IsPlaying("Pit_out") == true)
            {
                pitStopAnim.Stop();
            }

        }
    }

	/// <summary>
	/// Starts the fixed-time pit schedule based on pitDelay; like AIPitInCrew11 it ends by starting
	/// PitOutAnimation.
	/// </summary>
	public void PitInAniStart()
	{
		StartCoroutine("AIPitInCrew2");
		StartCoroutine("AIPitInCrew3");
		StartCoroutine("AIPitInCrew4");
		StartCoroutine("AIPitInCrew5");
	}

	/// <summary>
	/// Refuels for the gas ability time, holding bGas true until it elapses, then plays the gas
	/// exit and queues its idle.
	/// </summary>
	IEnumerator GasAction()
	{
		crewPitAni[3].Play("gas_insert");
		bGas = true;
		float _delay = getCrewAbility(5);
		Transform pp = pitInfo.transform.Find("Gas");
		pp.GetComponent<gasProgress>().StartProgress(_delay);
		yield return new WaitForSeconds(_delay);
			bGas = false;
		crewPitAni[3].Play("gas_exit");
		crewPitAni[3].PlayQueued("gas_exit_idle", QueueMode.CompleteOthers, PlayMode.StopSameLayer);
	}

	/// <summary>
	/// Runs the timed pit stop using the crew's ability values; each wait is also driven by a
	/// progress bar on pitInfo.
	/// </summary>
	public IEnumerator AIPitInCrew11()
	{
		timeLab = 0;
		bPit = true;

		// The same ability value serves as an animation speed multiplier here and as a wait in
		// seconds elsewhere.
		float delyy = getCrewAbility(3);
		crewPitAni[0]["tire_run_R"].speed = delyy;
		crewPitAni[0].Play("tire_run_R");
		var _ani1 = crewPitAni[0].PlayQueued("tire_crew_idle_R", QueueMode.CompleteOthers, PlayMode.StopSameLayer);
		_ani1.wrapMode = WrapMode.Loop;
		
		crewPitAni[3].Play("gas_run");

		delyy = getCrewAbility(2);
		crewPitAni[2]["jack_run_pushup_R"].speed = delyy;
		crewPitAni[2].Play("jack_run_pushup_R");
		Transform pp = pitInfo.transform.Find("Jack");
		var _ani2 = crewPitAni[2].PlayQueued("jack_pushup_idle_R", QueueMode.CompleteOthers, PlayMode.StopSameLayer);
		_ani2.wrapMode = WrapMode.Loop;
		// Waits for the car to finish driving in, then for the jack to finish lifting the right
		// side.
		for(;;)
		{
			if(!pitStopAnim.IsPlaying("Pit_in"))
			{
				break;
			}
			yield return null;
		}

		for(;;)
		{
			if(!crewPitAni[2].IsPlaying("jack_run_pushup_R"))
			{
				break;
			}
			yield return null;
		}
		// The driver step waits its ability time before the car tilts right and refuelling starts
		// in parallel.
		delyy = getCrewAbility(1);
		pp = pitInfo.transform.Find("Driver");
		pp.GetComponent<gasProgress>().StartProgress(delyy);
		yield return new WaitForSeconds(delyy);
		carPitAni.Play("Right_Up");											//Car Action
			
		StartCoroutine("GasAction");

		delyy = getCrewAbility(4);
		pp = pitInfo.transform.Find("Tire");
		pp.GetComponent<gasProgress>().StartTireProgress(delyy);

		yield return new WaitForSeconds(delyy);

		// After the right-side tire change the jack moves left, the tire crew follows and the car
		// drops on the right.
		delyy = getCrewAbility(2);
		crewPitAni[2]["jack_run_pushup_L"].speed = delyy;
		crewPitAni[2].Play("jack_run_pushup_L");

		pp = pitInfo.transform.Find("Jack");
		pp.GetComponent<gasProgress>().StartJackProgress(crewPitAni[2]["jack_run_pushup_L"].length, delyy);
		crewPitAni[2].PlayQueued("jack_run_pushup_L_Up", QueueMode.CompleteOthers, PlayMode.StopSameLayer);
		delyy = getCrewAbility(3);
		crewPitAni[0]["tire_run_L"].speed = delyy;
		crewPitAni[0].Play("tire_run_L");
		carPitAni.Play("Right_Down");										//Car Action
		for(;;)
		{
			if(!crewPitAni[2].IsPlaying("jack_run_pushup_L"))
			{
				break;
			}
			yield return null;
		}

		// Once the jack is under the left side, the car tilts left for the second tire change,
		// then the tire and jack crews exit.
		carPitAni.Play("Left_Up");											//Car Action
		
		delyy = getCrewAbility(4);
		pp = pitInfo.transform.Find("Tire");
		pp.GetComponent<gasProgress>().StartTireProgress(delyy);
		yield return new WaitForSeconds(delyy);
		
		crewPitAni[0].Play("tire_exit");
		crewPitAni[0].PlayQueued("tire_exit_idle", QueueMode.CompleteOthers, PlayMode.StopSameLayer);

		crewPitAni[2].Play("jack_exit");
		crewPitAni[2].PlayQueued("jack_exit_idle", QueueMode.CompleteOthers, PlayMode.StopSameLayer);
		
		carPitAni.Play("Left_Down");										//Car Action

		// Holds until GasAction clears bGas, so the chief step never starts before refuelling
		// ends.
		for(;;)
		{
			if(!bGas)
			{
				break;
			}
			yield return null;
		}

		delyy = getCrewAbility(0);
		pp = pitInfo.transform.Find("Chief");
		pp.GetComponent<gasProgress>().StartProgress(delyy);
		yield return new WaitForSeconds(delyy);

		// Stopping bPit freezes the pit timer before the car leaves.
		bPit = false;
		StartCoroutine("PitOutAnimation");
	}

	/// <summary>
	/// Returns the role's ability: default plus bonus times level, each stored in thousandths, with
	/// the level capped at the role's limit. For example default 2000, bonus 100 and level 12 with
	/// a limit of 10 give 2.0 + 0.1 × 10 = 3.0; an index outside 0 to 5 returns 0.
	/// </summary>
	private float getCrewAbility(int index)
	{
		float _num = 0;
		float _num1 = 0;
		int _temp = 0;
		float _temp1 = 0;
		switch(index){
			case 0:
				if(myAccount.instance.account.mInfo.mCrewInfo.chiefLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Chief_Up_Limint)
				{
					_temp = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Chief_Up_Limint;
				}else{
					_temp = myAccount.instance.account.mInfo.mCrewInfo.chiefLv;
				}
				_num = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Chief_Stat_Default * 0.001f;
				_num1 = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Chief_Stat_Plus * 0.001f;
			break;
			case 1:
				if(myAccount.instance.account.mInfo.mCrewInfo.driverLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Driver_Up_Limint)
				{
					_temp = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Driver_Up_Limint;
				}else{
					_temp = myAccount.instance.account.mInfo.mCrewInfo.driverLv;
				}
				_num = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Driver_Stat_Default * 0.001f;
				_num1 = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Driver_Stat_Plus * 0.001f;
			break;
			case 2:
				if(myAccount.instance.account.mInfo.mCrewInfo.jackLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Jack_Up_Limint)
				{
					_temp = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Jack_Up_Limint;
				}else{
					_temp = myAccount.instance.account.mInfo.mCrewInfo.jackLv;
				}
				_num = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Jack_Stat_Default * 0.001f;
				_num1 = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Jack_Stat_Plus * 0.001f;
			break;
			case 3:
				if(myAccount.instance.account.mInfo.mCrewInfo.tireLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Up_Limint)
				{
					_temp = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Up_Limint;
				}else{
					_temp = myAccount.instance.account.mInfo.mCrewInfo.tireLv;
				}
				_num = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Stat_Default_1 * 0.001f;
				_num1 = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Stat_Plus_1 * 0.001f;
			break;
			case 4:
				if(myAccount.instance.account.mInfo.mCrewInfo.tireLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Up_Limint)
				{
					_temp = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Up_Limint;
				}else{
					_temp = myAccount.instance.account.mInfo.mCrewInfo.tireLv;
				}
				_num = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Stat_Default_2 * 0.001f;
				_num1 = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Tire_Stat_Plus_2 * 0.001f;
			break;
			case 5:
				if(myAccount.instance.account.mInfo.mCrewInfo.gasLv > MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Gas_Up_Limint)
				{
					_temp = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Gas_Up_Limint;
				}else{
					_temp = myAccount.instance.account.mInfo.mCrewInfo.gasLv;
				}
				_num = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Gas_Stat_Default * 0.001f;
				_num1 = MonoSingleton<GameManager>.instance.gameUi.getCrewStorage.Gas_Stat_Plus * 0.001f;
			break;
		}
		return _num+(_num1 * _temp);
	}

	private IEnumerator GasRunAnimation()
	{
        yield return null;
    }

	/// <summary>
	/// Starts at once: the jack lifts the right side, refuelling begins and the car tilts right;
	/// the trailing wait has nothing after it.
	/// </summary>
	IEnumerator AIPitInCrew2()
	{
		crewPitAni[2].Play("jack_run_pushup_R_Up");
		crewPitAni[2].PlayQueued("jack_pushup_idle_R", QueueMode.CompleteOthers, PlayMode.StopSameLayer);

		//Gas run.
		crewPitAni[3].Play("gas_insert");
		carPitAni.Play("Right_Up");										//Car Action
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// At a third of pitDelay the jack moves left and the tire crew follows; the car tilts left
	/// once the jack's move has played for its length.
	/// </summary>
	IEnumerator AIPitInCrew3()
	{

		float _timeDelay = pitDelay * 0.33f;
		yield return new WaitForSeconds(_timeDelay);

		crewPitAni[2].Play("jack_run_pushup_L");
		crewPitAni[2].PlayQueued("jack_run_pushup_L_Up", QueueMode.CompleteOthers, PlayMode.StopSameLayer);
		crewPitAni[2].PlayQueued("jack_pushup_idle_L", QueueMode.CompleteOthers, PlayMode.StopSameLayer);

		crewPitAni[0].Play("tire_run_L");
		crewPitAni[0].PlayQueued("tire_crew_idle_L", QueueMode.CompleteOthers, PlayMode.StopSameLayer);

		carPitAni.Play("Right_Down");										//Car Action
		_timeDelay = crewPitAni[2]["jack_run_pushup_L"].length;
		yield return new WaitForSeconds(_timeDelay);
		carPitAni.Play("Left_Up");											//Car Action
	}

	/// <summary>
	/// At 85 percent of pitDelay every crew member exits and the car settles.
	/// </summary>
	IEnumerator AIPitInCrew4()
	{
		float _timeDelay = pitDelay * 0.85f;
		yield return new WaitForSeconds(_timeDelay);

		crewPitAni[0].Play("tire_exit");
		crewPitAni[0].PlayQueued("tire_exit_idle", QueueMode.CompleteOthers, PlayMode.StopSameLayer);

		crewPitAni[3].Play("gas_exit");
		crewPitAni[3].PlayQueued("gas_exit_idle", QueueMode.CompleteOthers, PlayMode.StopSameLayer);

		crewPitAni[2].Play("jack_exit");
		crewPitAni[2].PlayQueued("jack_exit_idle", QueueMode.CompleteOthers, PlayMode.StopSameLayer);

		carPitAni.Play("Left_Down");										//Car Action

	}

	/// <summary>
	/// At the full pitDelay the stop ends by starting PitOutAnimation.
	/// </summary>
	IEnumerator AIPitInCrew5()
	{
		float _timeDelay = pitDelay;
		yield return new WaitForSeconds(_timeDelay);
		StartCoroutine("PitOutAnimation");
	}


	/// <summary>
	/// Adds left and right skid particle effects at the pit car's Skid_L and Skid_R points and
	/// starts a fade for each; each pit out adds new instances.
	/// </summary>
	public void makeSkidMark()
	{
		GameObject _tempPorte1 = pitCar.GetComponent<CarType>().Skid_L;

		GameObject obj = null;
		obj = Resources.Load("Prefabs/Effect/skidL", typeof(GameObject)) as GameObject;
		GameObject boost = Instantiate(obj);
		boost.transform.parent = _tempPorte1.transform;
		boost.transform.localPosition = Vector3.zero;
		boost.transform.localScale = Vector3.one;
		boost.transform.localEulerAngles = Vector3.zero;
		
		_tempPorte1 = pitCar.GetComponent<CarType>().Skid_R;
		obj = null;
		obj = Resources.Load("Prefabs/Effect/skidR", typeof(GameObject)) as GameObject;
		GameObject boost1 = Instantiate(obj);
		boost1.transform.parent = _tempPorte1.transform;
		boost1.transform.localPosition = Vector3.zero;
		boost1.transform.localScale = Vector3.one;
		boost1.transform.localEulerAngles = Vector3.zero;

		StartCoroutine(SkidDisable(2.5f, boost));
		StartCoroutine(SkidDisable(2.5f, boost1));
	}
	/// <summary>
	/// Ramps emission 4, 8, 12, 16 every 0.1 s and then to 20, waits for isSkid, then fades by 2
	/// every 0.1 s from 18 down to 0 and hides the object, about one second of fade.
	/// </summary>
	IEnumerator SkidDisable(float delay, GameObject obj)
	{
		ParticleSystem _p = obj.GetComponent<ParticleSystem>();
		float _emission = 0;
		// Clearing isSkid first stops a value left over from an earlier stop from ending this skid
		// at once.
		isSkid = false;
		for(;;)
		{
			_emission += 4f;
			if(_emission >= 20)
			{
				_p.emissionRate = 20f;
				break;
			}else
			{
				_p.emissionRate = _emission;
			}
			yield return new WaitForSeconds(0.1f);
		}

		for(;;)
		{
			if(isSkid)
			{
				break;
			}
			yield return null;
		}

		_emission = 20f;

		for(;;)
		{
			_emission -= 2;
			if(_emission < 0)
			{
				obj.SetActive(false);
				yield break;
			}else
			{
				_p.emissionRate = _emission;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
}

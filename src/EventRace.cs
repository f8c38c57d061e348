/*
 * Abstract Unity base for a two-car race scene that spawns the player's car and an opposing car,
 * their drivers and pit crews, and attaches collider and boost effects. Each spawn detaches the
 * object already under an anchor, deactivates it and adds it to a GameManager pool list. It then
 * looks up a replacement by name in that pool, or loads a prefab from Resources when none is
 * found. The player side reads the account and the UI sponsor id, and the opposing side reads the
 * GV AiCarId, AiSponId, AiClassId and AiCrewId values. Subclasses implement the race start and
 * finish hooks and decide which setup helpers to call.
 */
using System;
using UnityEngine;

public abstract class EventRace : MonoBehaviour
{
	/// <summary>
	/// Player car instance, set by myCarMake or setCars; stays null until one of them runs.
	/// </summary>
	protected GameObject mCar;
	/// <summary>
	/// Opposing car instance, set by otherCarMake or setCars.
	/// </summary>
	protected GameObject aCar;
	/// <summary>
	/// Player side anchor; its first child's first child is where the car holder, the colliders and
	/// the sound position are attached, and its direct child "PitBox_1" gets the pit texture.
	/// </summary>
	public GameObject mCarPos;
	public GameObject aCarPos;
	/// <summary>
	/// Parent of the player's pit crew slots; each direct child is one slot whose name forms part
	/// of the crew prefab name.
	/// </summary>
	public GameObject mPitCrew;
	public GameObject aPitCrew;
	protected Animation mAni;
	protected Animation aAni;
	/// <summary>
	/// Animations returned by AICrewCreate for the player's pit crew, one entry per slot.
	/// </summary>
	protected Animation[] pitmCrewAni;
	protected Animation[] pitAiCrewAni;
	public Transform Garbage;
	protected Animation[] mCarAni;
	protected Animation[] aCarAni;
	private GameObject tempObj;
	public cameraCtrl _camArr;

	/// <summary>
	/// Subclasses implement these per-track and per-mode hooks.
	/// </summary>
	public abstract void InitTrackSetting();
	public abstract void RaceCityStart();
	public abstract void RaceDragStart();
	public abstract void RaceCityFinish();
	public abstract void RaceDragFinish();

	private void Awake()
	{
	}

	public void RaceFinish()
	{
	}

	protected void setInitPos()
	{
	}

	/// <summary>
	/// Attaches a dragCollider to the player anchor, reusing one already there so repeated calls
	/// add no duplicates, then passes it the camera controller.
	/// </summary>
	protected void addObjectDragCollider()
	{
		dragCollider dragCollider = this.mCarPos.transform.GetChild(0).GetChild(0).GetComponent<dragCollider>();
		if (dragCollider == null)
		{
			dragCollider = this.mCarPos.transform.GetChild(0).GetChild(0).gameObject.AddComponent<dragCollider>();
		}
		dragCollider.InitM_Status(this._camArr);
	}

	/// <summary>
	/// Same reuse-or-add pattern as addObjectDragCollider, for PVPCollider.
	/// </summary>
	protected void addObjectPVPCollider()
	{
		PVPCollider pvpcollider = this.mCarPos.transform.GetChild(0).GetChild(0).GetComponent<PVPCollider>();
		if (pvpcollider == null)
		{
			pvpcollider = this.mCarPos.transform.GetChild(0).GetChild(0).gameObject.AddComponent<PVPCollider>();
		}
		pvpcollider.InitM_Status(this._camArr);
	}

	/// <summary>
	/// Same reuse-or-add pattern, for cityCollider.
	/// </summary>
	protected void addObjectCityCollider()
	{
		cityCollider cityCollider = this.mCarPos.transform.GetChild(0).GetChild(0).GetComponent<cityCollider>();
		if (cityCollider == null)
		{
			cityCollider = this.mCarPos.transform.GetChild(0).GetChild(0).gameObject.AddComponent<cityCollider>();
		}
		cityCollider.InitM_Status(this._camArr);
	}

	/// <summary>
	/// Shared loader for cars, class parts, crew and drivers: loads "Prefabs/" + pName, so
	/// "MyCar/12" loads "Prefabs/MyCar/12", instantiates it and resets its local transform so it
	/// sits at the parent's origin.
	/// </summary>
	protected GameObject makeRaceCar(Transform parent, string pName, int index = 0)
	{
		GameObject prefab = Resources.Load("Prefabs/" + pName, typeof(GameObject)) as GameObject;
		GameObject car = UnityEngine.Object.Instantiate<GameObject>(prefab);
		// Local scale, position and angles are set after parenting, so they are relative to the
		// parent.
		car.transform.parent = parent;
		car.transform.localScale = Vector3.one;
		car.transform.localPosition = Vector3.zero;
		car.transform.localEulerAngles = Vector3.zero;
		return car;
	}

	private void OnDisable()
	{
	}

	public void raceObjectFinish()
	{
	}

	/// <summary>
	/// Spawns the player's car under a "myCarObject" holder, paints it, and adds the driver.
	/// </summary>
	protected void myCarMake()
	{
		// Sponsor id from the UI, used for the car's sponsor texture and the driver's textures.
		int sponId = MonoSingleton<GameManager>.instance.gameUi.checkSponID();
		int carId = 0;
		// PVP modes take the car from GameManager's current car info at index 0; other modes use
		// the account's current car.
		if (GV.mRaceType == raceType.PVPCity || GV.mRaceType == raceType.PVPDrag)
		{
			carId = MonoSingleton<GameManager>.instance.getCurrentCarInfo(0).carID;
		}
		else
		{
			carId = myAccount.instance.account.mInfo.currentCarId;
		}
		GameObject carHolder = null;
		this.mCar = null;
		// The holder is created on first use; on later calls it already exists and its first
		// child, the previous car, is pooled.
		Transform holderTr = this.mCarPos.transform.GetChild(0).GetChild(0).Find("myCarObject");
		if (holderTr == null)
		{
			carHolder = new GameObject("myCarObject");
			carHolder.transform.parent = this.mCarPos.transform.GetChild(0).GetChild(0);
			carHolder.transform.localScale = Vector3.one;
			carHolder.transform.localPosition = Vector3.zero;
			carHolder.transform.localEulerAngles = Vector3.zero;
		}
		else
		{
			carHolder = this.mCarPos.transform.GetChild(0).GetChild(0).Find("myCarObject").gameObject;
			Transform child = carHolder.transform.GetChild(0);
			child.parent = MonoSingleton<GameManager>.instance.selfmTr;
			child.gameObject.SetActive(false);
			MonoSingleton<GameManager>.instance.pollCar.Add(child.gameObject);
		}
		// Sound position is moved to the player anchor, called once with true and once with false.
		MonoSingleton<GameManager>.instance.ChangeSoundPosition(this.mCarPos.transform.GetChild(0).GetChild(0), true);
		MonoSingleton<GameManager>.instance.ChangeSoundPosition(this.mCarPos.transform.GetChild(0).GetChild(0), false);
		// Pool lookup uses the car id as text; freshly loaded cars are renamed to the same id so a
		// later lookup can match them.
		this.mCar = MonoSingleton<GameManager>.instance.findPollCar(carId.ToString());
		if (this.mCar == null)
		{
			this.mCar = this.makeRaceCar(carHolder.transform, "MyCar/" + carId, 0);
			this.mCar.name = carId.ToString();
		}
		else
		{
			this.mCar.transform.parent = carHolder.transform;
			this.mCar.transform.localScale = Vector3.one;
			this.mCar.transform.localPosition = Vector3.zero;
			this.mCar.transform.localEulerAngles = Vector3.zero;
		}
		this.mCar.SetActive(true);
		// Ids in the inclusive range GV.minCarId to GV.maxCarId only get a color texture; any
		// other id gets a sponsor texture and a class part instead.
		if (carId >= GV.minCarId && carId <= GV.maxCarId)
		{
			// Color index comes from the current car info at index 0, even outside PVP.
			this.mCar.GetComponent<CarType>().carColorTexture(carId, MonoSingleton<GameManager>.instance.getCurrentCarInfo(0).colorIndex);
		}
		else
		{
			this.mCar.transform.GetComponent<CarType>().CarSponTextureInitialize(this.mCar.name, sponId.ToString());
			if (GV.mRaceType == raceType.PVPCity || GV.mRaceType == raceType.PVPDrag)
			{
				// PVP takes the class from the current car info; other modes take it from the
				// account.
				this.CreateClassForCar(this.mCar, carId.ToString(), MonoSingleton<GameManager>.instance.getCurrentCarInfo(0).carClass);
			}
			else
			{
				this.CreateClassForCar(this.mCar, carId.ToString(), myAccount.instance.account.mInfo.currentClassId);
			}
		}
		// The driver always uses the account's crew id, in PVP too.
		int currentCrewId = myAccount.instance.account.mInfo.currentCrewId;
		this.makeDrivercrew(currentCrewId, this.mCar, sponId);
	}

	/// <summary>
	/// Mirrors myCarMake for the opposing car, using the "AiCarObject" holder and GV values instead
	/// of account data; it does not move the sound position.
	/// </summary>
	protected void otherCarMake()
	{
		int carId = 0;
		carId = GV.AiCarId;
		this.aCar = null;
		Transform holderTr = this.aCarPos.transform.GetChild(0).GetChild(0).Find("AiCarObject");
		GameObject carHolder = null;
		if (holderTr == null)
		{
			carHolder = new GameObject("AiCarObject");
			carHolder.transform.parent = this.aCarPos.transform.GetChild(0).GetChild(0);
			carHolder.transform.localScale = Vector3.one;
			carHolder.transform.localPosition = Vector3.zero;
			carHolder.transform.localEulerAngles = Vector3.zero;
		}
		else
		{
			carHolder = this.aCarPos.transform.GetChild(0).GetChild(0).Find("AiCarObject").gameObject;
			Transform child = carHolder.transform.GetChild(0);
			child.parent = MonoSingleton<GameManager>.instance.selfmTr;
			child.gameObject.SetActive(false);
			MonoSingleton<GameManager>.instance.pollCar.Add(child.gameObject);
		}
		this.aCar = MonoSingleton<GameManager>.instance.findPollCar(carId.ToString());
		if (this.aCar == null)
		{
			this.aCar = this.makeRaceCar(carHolder.transform, "MyCar/" + carId, 0);
			this.aCar.name = carId.ToString();
		}
		else
		{
			this.aCar.transform.parent = carHolder.transform;
			this.aCar.transform.localScale = Vector3.one;
			this.aCar.transform.localPosition = Vector3.zero;
			this.aCar.transform.localEulerAngles = Vector3.zero;
		}
		this.aCar.SetActive(true);
		if (carId >= GV.minCarId && carId <= GV.maxCarId)
		{
			// Random.Range with int bounds excludes the upper bound, so the color index is 1 to 5.
			this.aCar.GetComponent<CarType>().carColorTexture(carId, UnityEngine.Random.Range(1, 6));
		}
		else
		{
			this.aCar.transform.GetComponent<CarType>().CarSponTextureInitialize(this.aCar.name, GV.AiSponId.ToString());
			// Both branches pass GV.AiClassId, so the race type does not change the result here.
			if (GV.mRaceType == raceType.PVPCity || GV.mRaceType == raceType.PVPDrag)
			{
				this.CreateClassForCar(this.aCar, carId.ToString(), GV.AiClassId);
			}
			else
			{
				this.CreateClassForCar(this.aCar, carId.ToString(), GV.AiClassId);
			}
		}
		this.makeDrivercrew(GV.AiCrewId, this.aCar, GV.AiSponId);
	}

	/// <summary>
	/// Builds both cars in one pass, like myCarMake followed by otherCarMake, but without the id
	/// range and PVP checks: it always applies the sponsor texture and the class part.
	/// </summary>
	protected void setCars()
	{
		int sponId = MonoSingleton<GameManager>.instance.gameUi.checkSponID();
		// The player car id always comes from the account here, whatever the race type.
		int currentCarId = myAccount.instance.account.mInfo.currentCarId;
		int carId = 0;
		carId = currentCarId;
		Transform oldCar = null;
		this.mCar = null;
		Transform holderTr = this.mCarPos.transform.GetChild(0).GetChild(0).Find("myCarObject");
		GameObject carHolder = null;
		if (holderTr == null)
		{
			carHolder = new GameObject("myCarObject");
			carHolder.transform.parent = this.mCarPos.transform.GetChild(0).GetChild(0);
			carHolder.transform.localScale = Vector3.one;
			carHolder.transform.localPosition = Vector3.zero;
			carHolder.transform.localEulerAngles = Vector3.zero;
		}
		else
		{
			carHolder = this.mCarPos.transform.GetChild(0).GetChild(0).Find("myCarObject").gameObject;
			oldCar = carHolder.transform.GetChild(0);
			oldCar.parent = MonoSingleton<GameManager>.instance.selfmTr;
			oldCar.gameObject.SetActive(false);
			MonoSingleton<GameManager>.instance.pollCar.Add(oldCar.gameObject);
		}
		MonoSingleton<GameManager>.instance.ChangeSoundPosition(this.mCarPos.transform.GetChild(0).GetChild(0), true);
		MonoSingleton<GameManager>.instance.ChangeSoundPosition(this.mCarPos.transform.GetChild(0).GetChild(0), false);
		this.mCar = MonoSingleton<GameManager>.instance.findPollCar(carId.ToString());
		if (this.mCar == null)
		{
			this.mCar = this.makeRaceCar(carHolder.transform, "MyCar/" + carId, 0);
			this.mCar.name = carId.ToString();
		}
		else
		{
			this.mCar.transform.parent = carHolder.transform;
			this.mCar.transform.localScale = Vector3.one;
			this.mCar.transform.localPosition = Vector3.zero;
			this.mCar.transform.localEulerAngles = Vector3.zero;
		}
		this.mCar.SetActive(true);
		this.mCar.transform.GetComponent<CarType>().CarSponTextureInitialize(this.mCar.name, sponId.ToString());
		this.CreateClassForCar(this.mCar, carId.ToString(), myAccount.instance.account.mInfo.currentClassId);
		int currentCrewId = myAccount.instance.account.mInfo.currentCrewId;
		this.makeDrivercrew(currentCrewId, this.mCar, sponId);
		// The same carHolder variable is reused for the opposing side from here on.
		carId = GV.AiCarId;
		this.aCar = null;
		holderTr = this.aCarPos.transform.GetChild(0).GetChild(0).Find("AiCarObject");
		if (holderTr == null)
		{
			carHolder = new GameObject("AiCarObject");
			carHolder.transform.parent = this.aCarPos.transform.GetChild(0).GetChild(0);
			carHolder.transform.localScale = Vector3.one;
			carHolder.transform.localPosition = Vector3.zero;
			carHolder.transform.localEulerAngles = Vector3.zero;
		}
		else
		{
			carHolder = this.aCarPos.transform.GetChild(0).GetChild(0).Find("AiCarObject").gameObject;
			Transform child = carHolder.transform.GetChild(0);
			child.parent = MonoSingleton<GameManager>.instance.selfmTr;
			child.gameObject.SetActive(false);
			MonoSingleton<GameManager>.instance.pollCar.Add(child.gameObject);
		}
		this.aCar = MonoSingleton<GameManager>.instance.findPollCar(carId.ToString());
		if (this.aCar == null)
		{
			this.aCar = this.makeRaceCar(carHolder.transform, "MyCar/" + carId, 0);
			this.aCar.name = carId.ToString();
		}
		else
		{
			this.aCar.transform.parent = carHolder.transform;
			this.aCar.transform.localScale = Vector3.one;
			this.aCar.transform.localPosition = Vector3.zero;
			this.aCar.transform.localEulerAngles = Vector3.zero;
		}
		this.aCar.SetActive(true);
		this.aCar.transform.GetComponent<CarType>().CarSponTextureInitialize(this.aCar.name, GV.AiSponId.ToString());
		this.CreateClassForCar(this.aCar, carId.ToString(), GV.AiClassId);
		this.makeDrivercrew(GV.AiCrewId, this.aCar, GV.AiSponId);
	}

	/// <summary>
	/// Builds the pit crews for both sides and textures both pit boxes; it returns early only when
	/// mPitCrew is unassigned.
	/// </summary>
	protected void setCrews()
	{
		if (this.mPitCrew == null)
		{
			return;
		}
		int sponId = MonoSingleton<GameManager>.instance.gameUi.checkSponID();
		int crewId = myAccount.instance.account.mInfo.currentCrewId;
		this.pitmCrewAni = new Animation[4];
		this.pitmCrewAni = this.AICrewCreate(crewId, sponId, this.mPitCrew.transform);
		this.changePitStopTexture(sponId, this.mCarPos);
		this.pitAiCrewAni = new Animation[4];
		// The opposing crew is placed under aPitCrew and its pit box is found under aCarPos.
		this.pitAiCrewAni = this.AICrewCreate(GV.AiCrewId, GV.AiSponId, this.aPitCrew.transform);
		this.changePitStopTexture(GV.AiSponId, this.aCarPos);
	}

	/// <summary>
	/// Player half of setCrews.
	/// </summary>
	protected void myCrewMake()
	{
		if (this.mPitCrew == null)
		{
			return;
		}
		int sponId = MonoSingleton<GameManager>.instance.gameUi.checkSponID();
		int crewId = myAccount.instance.account.mInfo.currentCrewId;
		this.pitmCrewAni = new Animation[4];
		this.pitmCrewAni = this.AICrewCreate(crewId, sponId, this.mPitCrew.transform);
		this.changePitStopTexture(sponId, this.mCarPos);
	}

	/// <summary>
	/// Opposing half of setCrews, guarded on aPitCrew.
	/// </summary>
	protected void otherCrewMake()
	{
		if (this.aPitCrew == null)
		{
			return;
		}
		this.pitAiCrewAni = new Animation[4];
		this.pitAiCrewAni = this.AICrewCreate(GV.AiCrewId, GV.AiSponId, this.aPitCrew.transform);
		this.changePitStopTexture(GV.AiSponId, this.aCarPos);
	}

	/// <summary>
	/// Replaces the class part under the car's CarType.CarClass transform. The path is "Car_Class/"
	/// + car id + "_" + class name; for car "12" and a converted name "A" it is "Car_Class/12_A".
	/// </summary>
	private void CreateClassForCar(GameObject cars, string carid, int classId)
	{
		string className = null;
		className = MonoSingleton<GameManager>.instance.converterStrClasstoClassId(classId);
		Transform carClass = cars.GetComponent<CarType>().CarClass;
		string name = carid + "_" + className;
		string classPath = "Car_Class/" + carid + "_" + className;
		if (carClass.childCount != 0)
		{
			for (int i = 0; i < carClass.childCount; i++)
			{
				// Children named "GameObject" are left in place; every other child goes to the
				// class pool.
				if (!carClass.GetChild(i).name.Equals("GameObject"))
				{
					Transform child = carClass.GetChild(i);
					child.parent = MonoSingleton<GameManager>.instance.selfmTr;
					child.gameObject.SetActive(false);
					MonoSingleton<GameManager>.instance.pollCarClass.Add(child.gameObject);
				}
			}
		}
		// The pool is searched by the path string, but the object's name is then set to the name
		// without the "Car_Class/" prefix.
		GameObject classObj = MonoSingleton<GameManager>.instance.findPollCarClass(classPath);
		if (classObj == null)
		{
			// makeRaceCar adds "Prefabs/", so this loads "Prefabs/Car_Class/...".
			classObj = this.makeRaceCar(carClass, classPath, 0);
		}
		else
		{
			classObj.transform.parent = carClass;
			classObj.transform.localScale = Vector3.one;
			classObj.transform.localPosition = Vector3.zero;
			classObj.transform.localEulerAngles = Vector3.zero;
			classObj.SetActive(true);
		}
		classObj.name = name;
	}

	/// <summary>
	/// Fills each child slot of pitTr with a crew member and returns their animations by slot
	/// index. The name is crew id + "_" + slot name; crew 3 in a slot named "Left" gives "3_Left",
	/// loaded from "PitCrew/3_Left".
	/// </summary>
	public Animation[] AICrewCreate(int mCrewID, int spId, Transform pitTr)
	{
		// The result array has four entries, one for each slot index from 0 to 3.
		Animation[] anis = new Animation[4];
		string crewName = string.Empty;
		int childCount = pitTr.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			int slotChildCount = pitTr.GetChild(i).childCount;
			crewName = mCrewID + "_" + pitTr.transform.GetChild(i).name;
			// Only the first child of a slot is pooled, on the premise that a slot holds at most
			// one crew member.
			if (slotChildCount != 0)
			{
				Transform selfmTr = MonoSingleton<GameManager>.instance.selfmTr;
				Transform child = pitTr.GetChild(i).GetChild(0);
				child.parent = selfmTr;
				child.gameObject.SetActive(false);
				MonoSingleton<GameManager>.instance.pollCrew.Add(child.gameObject);
			}
			GameObject crew = MonoSingleton<GameManager>.instance.findPollCrew(crewName);
			if (crew != null)
			{
				// A pooled crew member is reparented and then takes the slot's world rotation,
				// which overrides the zeroed local angles just set.
				crew.transform.parent = pitTr.transform.GetChild(i);
				crew.transform.localScale = Vector3.one;
				crew.transform.localEulerAngles = Vector3.zero;
				crew.transform.rotation = pitTr.transform.GetChild(i).rotation;
				crew.transform.localPosition = Vector3.zero;
				crew.SetActive(true);
			}
			else
			{
				crew = this.makeRaceCar(pitTr.transform.GetChild(i), "PitCrew/" + crewName, 0);
				crew.name = crewName;
				crew.transform.rotation = pitTr.transform.GetChild(i).rotation;
				crew.transform.localPosition = Vector3.zero;
				crew.SetActive(true);
			}
			// The animation is read from the crew object's first child, so crew prefabs need one
			// with an Animation component.
			anis[i] = crew.transform.GetChild(0).GetComponent<Animation>();
			textureaction textureaction = crew.GetComponent<textureaction>();
			if (textureaction == null)
			{
				textureaction = crew.AddComponent<textureaction>();
			}
			// Head texture is chosen by sponsor and slot name, body texture by crew id and
			// sponsor.
			textureaction.CrewHeadTextureInit(spId.ToString(), pitTr.transform.GetChild(i).name, true);
			textureaction.CrewBodyTextureInit(mCrewID.ToString(), spId.ToString(), true);
		}
		return anis;
	}

	/// <summary>
	/// Replaces the driver under the car's "Driver_Axis", found under the car's first child. The
	/// name is crew id + "_5100", so crew 3 uses "3_5100".
	/// </summary>
	private void makeDrivercrew(int _id, GameObject Car, int sponid)
	{
		Transform driverAxis = Car.transform.GetChild(0).Find("Driver_Axis");
		if (driverAxis.childCount != 0)
		{
			GameObject oldDriver = driverAxis.GetChild(0).gameObject;
			oldDriver.transform.parent = MonoSingleton<GameManager>.instance.selfmTr;
			oldDriver.SetActive(false);
			MonoSingleton<GameManager>.instance.pollCrew.Add(oldDriver);
		}
		string driverName = _id + "_5100";
		GameObject driver = MonoSingleton<GameManager>.instance.findPollCrew(driverName);
		if (driver != null)
		{
			driver.SetActive(true);
			driver.transform.parent = driverAxis;
			driver.transform.localScale = Vector3.one;
			// The driver is turned 90 degrees about the local Y axis in both branches.
			driver.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
			driver.transform.localPosition = Vector3.zero;
		}
		else
		{
			driver = this.makeRaceCar(driverAxis, "PitCrew/" + driverName, 0);
			driver.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
			driver.name = driverName;
		}
		Animation ani = driver.transform.GetChild(0).GetComponent<Animation>();
		// Automatic play is turned off and the idle clip is then started in a loop, so the driver
		// plays "driver_idle" rather than its default clip.
		ani.playAutomatically = false;
		driver.SetActive(true);
		ani.wrapMode = WrapMode.Loop;
		ani.Play("driver_idle");
		textureaction textureaction = driver.GetComponent<textureaction>();
		if (textureaction == null)
		{
			textureaction = driver.AddComponent<textureaction>();
		}
		// "5100" stands in for the slot name that AICrewCreate passes for pit crew heads.
		textureaction.CrewHeadTextureInit(sponid.ToString(), "5100", true);
		textureaction.CrewBodyTextureInit(_id.ToString(), sponid.ToString(), true);
	}

	/// <summary>
	/// Loads "Textures/PitBox/" + sponsor id + "_PB", for example "Textures/PitBox/7_PB" for
	/// sponsor 7, and sets it on the "PitBox_1" child of mObj.
	/// </summary>
	private void changePitStopTexture(int sponID, GameObject mObj)
	{
		Transform pitBox = mObj.transform.Find("PitBox_1");
		string textureName = sponID + "_PB";
		Texture texture = Resources.Load("Textures/PitBox/" + textureName, typeof(Texture)) as Texture;
		if (texture == null)
		{
			// A missing texture is logged and then still assigned, leaving the material without a
			// main texture.
			Utility.LogError("texture_null");
		}
		pitBox.gameObject.GetComponent<Renderer>().material.mainTexture = texture;
		texture = null;
		// Asks Unity to free assets that are no longer referenced once the texture has been
		// applied.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Turns on a "Nozzle" effect at every boost point of the car. Only the first boost point is
	/// checked, so the effects are assumed to be present on all points or on none.
	/// </summary>
	protected void NozzleEffect(GameObject car)
	{
		Transform[] boosts = car.GetComponent<CarType>().boosts;
		int count = boosts.Length;
		GameObject[] effects = new GameObject[count];
		GameObject prefab = null;
		string effectName = null;
		Transform existing = boosts[0].Find("Nozzle");
		if (existing != null)
		{
			for (int i = 0; i < count; i++)
			{
				boosts[i].Find("Nozzle").gameObject.SetActive(true);
			}
		}
		else
		{
			prefab = (Resources.Load("Prefabs/Effect/Nozzle", typeof(GameObject)) as GameObject);
			effectName = "Nozzle";
			// First use creates one instance per boost point and names it "Nozzle" so the Find
			// above matches it next time.
			for (int j = 0; j < count; j++)
			{
				effects[j] = UnityEngine.Object.Instantiate<GameObject>(prefab);
				effects[j].transform.parent = boosts[j];
				effects[j].transform.localPosition = Vector3.zero;
				effects[j].transform.localScale = Vector3.one;
				effects[j].transform.localEulerAngles = Vector3.zero;
				effects[j].name = effectName;
			}
		}
	}

	/// <summary>
	/// Same reuse-or-create logic as NozzleEffect, for the "Boost" effect.
	/// </summary>
	protected void BoostEffect(GameObject car)
	{
		Transform[] boosts = car.GetComponent<CarType>().boosts;
		int count = boosts.Length;
		GameObject[] effects = new GameObject[count];
		GameObject prefab = null;
		string effectName = null;
		Transform existing = boosts[0].Find("Boost");
		if (existing != null)
		{
			for (int i = 0; i < count; i++)
			{
				boosts[i].Find("Boost").gameObject.SetActive(true);
			}
		}
		else
		{
			prefab = (Resources.Load("Prefabs/Effect/Boost", typeof(GameObject)) as GameObject);
			effectName = "Boost";
			for (int j = 0; j < count; j++)
			{
				effects[j] = UnityEngine.Object.Instantiate<GameObject>(prefab);
				effects[j].transform.parent = boosts[j];
				effects[j].transform.localPosition = Vector3.zero;
				effects[j].transform.localScale = Vector3.one;
				effects[j].transform.localEulerAngles = Vector3.zero;
				effects[j].name = effectName;
			}
		}
	}

	/// <summary>
	/// Hides the "Boost" effect at each boost point; each one has to exist already, so BoostEffect
	/// must have run for this car first.
	/// </summary>
	protected void BoostEffectDisable(GameObject car)
	{
		Transform[] boosts = car.GetComponent<CarType>().boosts;
		int count = boosts.Length;
		for (int i = 0; i < count; i++)
		{
			boosts[i].Find("Boost").gameObject.SetActive(false);
		}
	}
}

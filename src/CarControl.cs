/*
 * Base class for the race car controllers. Subclasses set a car up for city or drag races, attach
 * pit-crew animations, and start or end the car. The base class spins the wheels. setWheel has to
 * run after mCarObj is set: it takes the four tire transforms and leaves spinning off until a
 * subclass sets bWheel.
 */
using UnityEngine;

public abstract class CarControl : MonoBehaviour
{
	protected Animation mAni;
	protected Animation[] pitmCrewAni;
	protected Animation mCarAni;
	protected GameObject mCarObj;
	protected Transform flWheel, frWheel, rlWheel, rrWheel;
	protected bool bWheel;

	public abstract void citySetting(GameObject obj);

	public abstract void citySetting(GameObject obj, cameraCtrl cam);

	public abstract void dragSetting(GameObject obj);

	public abstract void dragSetting(GameObject obj, cameraCtrl cam);

	public abstract void setPitCrewAnimation(Animation[] m);

	public abstract void RaceStartCar();

	public abstract void RaceEndCar();

	protected abstract void AnimationUpdate();

	protected void rotateWheel()
	{
		if(!bWheel)
			return;

		// 100 × 30 gives 3000 degrees per second about local z, e.g. 50 degrees in a 1/60 s frame.
		float tirespeed = (100.0f * 30.0f * Time.deltaTime);
		flWheel.Rotate(0f, 0f, tirespeed);
		frWheel.Rotate(0f, 0f, tirespeed);
		rlWheel.Rotate(0f, 0f, tirespeed);
		rrWheel.Rotate(0f, 0f, tirespeed);
	}

	protected void setWheel()
	{
		bWheel = false;
		// Tires must hold at least four transforms, in the order front-left, front-right,
		// rear-left, rear-right.
		flWheel = mCarObj.GetComponent<CarType>().Tires[0];
		frWheel = mCarObj.GetComponent<CarType>().Tires[1];
		rlWheel = mCarObj.GetComponent<CarType>().Tires[2];
		rrWheel = mCarObj.GetComponent<CarType>().Tires[3];
	}
}

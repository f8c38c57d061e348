/*
 * Drives an AI opponent's car along prebaked animation clips, using the clip playback speed as its
 * velocity. RaceStartCar waits a tire delay, reads speed limits from the AI and car stat tables,
 * starts clip R1 and starts AniSpeedUpdate, which raises aniSpeed every 0.1 s up to a cap. Every
 * LateUpdate, AnimationUpdate applies aniSpeed to the clip named in aniClipName, reports elapsed
 * race time to GameManager.aAniTime and moves the minimap icon. In a city race, the end of R1
 * starts a chain of pit-crew coroutines that finishes in PitOutAnimation playing R2; a drag race
 * ends after R1. RaceEndCar stops the coroutines and drops the animation references.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A car control AI
/// </summary>
public class aCarCtrl : CarControl
{
	/// <summary>
	/// R1 clip time saved by dragStop and restored by dragResume.
	/// </summary>
	private float tempLength;
	
	/// <summary>
	/// R1 playback speed saved by dragStop and restored by dragResume.
	/// </summary>
	private float tempSpeed;
	
	/// <summary>
	/// Cap for aniSpeed before gBoost and GV.xDel are added, from getAIMaxAnimation.
	/// </summary>
	private float maxAni;
	
	/// <summary>
	/// Amount added to aniSpeed on each 0.1 s tick, from getAIMaxDeltaAnimation.
	/// </summary>
	private float deltaAni;
	
	/// <summary>
	/// Current playback speed that AnimationUpdate writes into the active clip each frame.
	/// </summary>
	private float aniSpeed;
	
	/// <summary>
	/// Fraction that scales both the per-tick increase and the cap; this class only ever sets it to
	/// 0.
	/// </summary>
	private float gBoost;

	/// <summary>
	/// When true, AniSpeedUpdate exits its loop on its next tick.
	/// </summary>
	private bool bSpeed;

	private Transform mIcon;
	
	/// <summary>
	/// Total clip time of the whole race (R1, plus R2 in a city race), used to scale the minimap.
	/// </summary>
	private float totalLeng;

	/// <summary>
	/// Selects which branch AnimationUpdate runs; an empty string makes AnimationUpdate do nothing.
	/// </summary>
	private string aniClipName;
	
	/// <summary>
	/// True while GasAction waits for refuelling; crewPitAniStart waits for it to clear before pit
	/// out.
	/// </summary>
	private bool bGas;

	public override void citySetting(GameObject obj, cameraCtrl cam)
	{
	}

	public override void dragSetting(GameObject obj, cameraCtrl cam)
	{
	}

	/// <summary>
	/// Must run before each race, because RaceEndCar sets mAni and mCarObj to null.
	/// </summary>
	public override void citySetting(GameObject obj)
	{
		mAni = transform.GetComponent<Animation>();
		mAni.Stop();
		mCarObj = obj;
		if (mCarAni != null)
		{
			mCarAni.Stop();
		}
		setWheel();
	}

	public override void dragSetting(GameObject obj)
	{
		mAni = transform.GetComponent<Animation>();
		mAni.Stop();
		mCarObj = obj;
		if (mCarAni != null)
		{
			mCarAni.Stop();
		}
		setWheel();
	}

	/// <summary>
	/// The stop loop reads indices 0 to 3, so the previous crew array needs four entries; the crew
	/// coroutines also index 0 to 3 of the new one.
	/// </summary>
	public override void setPitCrewAnimation(Animation[] m)
	{
		if (pitmCrewAni != null)
		{
			for (int i = 0; i < 4; i++)
			{
				pitmCrewAni[i].Stop();
			}
		}
		pitmCrewAni = new Animation[m.Length];
		pitmCrewAni = m;
	}

	/// <summary>
	/// With aniSpeed at 0, AnimationUpdate keeps writing speed 0 to R1, so the car holds still
	/// until dragResume.
	/// </summary>
	public void dragStop()
	{
		StopCoroutine("AniSpeedUpdate");
		aniSpeed = 0f;
		tempSpeed = mAni["R1"].speed;
		tempLength = mAni["R1"].time;
		bWheel = false;
	}

	/// <summary>
	/// Restarting AniSpeedUpdate continues the ramp from the saved speed, not from 1.
	/// </summary>
	public void dragResume()
	{
		mAni["R1"].speed = tempSpeed;
		aniSpeed = tempSpeed;
		mAni["R1"].time = tempLength;
		StartCoroutine("AniSpeedUpdate");
		bWheel = true;
	}

	public override void RaceStartCar()
	{
		StartCoroutine("StartRaceDelay");
	}
	
	public override void RaceEndCar()
	{
		StopCoroutine("StartRaceDelay");
		StopCoroutine("PitAnimationPlay");
		StopCoroutine("crewPitAniStart");
		StopCoroutine("GasAction");
		StopCoroutine("PitOutAnimation");
		// Clearing aniClipName below stops AnimationUpdate from writing aniSpeed back into these
		// clips.
		mAni["R1"].speed = 0f;
		if (GV.mRaceType == raceType.CityRace)
		{
			mAni["R2"].speed = 0f;
		}
		bSpeed = true;
		aniClipName = string.Empty;
		bWheel = false;
		if (pitmCrewAni != null)
		{
			for (int i = 0; i < 4; i++)
			{
				pitmCrewAni[i].Stop();
			}
		}
		pitmCrewAni = null;
		if (mCarAni != null)
		{
			mCarAni.Stop();
		}
		mCarAni = null;
		mAni = null;
		mCarObj = null;
	}

	private IEnumerator StartRaceDelay()
	{
		bWheel = true;
		float tireDelay = getAITireDelay();
		// The wait length comes from the AI tire stat.
		yield return new WaitForSeconds(tireDelay);
		gBoost = 0f;
		aniSpeed = 1f;
		maxAni = getAIMaxAnimation();
		deltaAni = getAIMaxDeltaAnimation();
		bSpeed = false;
		// Resets the reported race time before the clips start.
		MonoSingleton<GameManager>.instance.aAniTime = 0f;
		if (GV.mRaceType == raceType.CityRace)
		{
			mIcon = MonoSingleton<GameManager>.instance.gameUi.cityA.transform;
			totalLeng = mAni["R2"].length + mAni["R1"].length;
		}
		else
		{
			mIcon = MonoSingleton<GameManager>.instance.gameUi.dragA.transform;
			totalLeng = mAni["R1"].length;
		}
		StartCoroutine("AniSpeedUpdate");
		mAni.Play("R1");
		aniClipName = "R1";
		if (GV.mRaceType == raceType.CityRace)
		{
			// The PitIn clip starts only after R1 completes.
			mAni.PlayQueued("PitIn", QueueMode.CompleteOthers, PlayMode.StopAll);
			List<AnimationEvent> pitInEvent = new List<AnimationEvent>();
			// Assigning empty arrays removes any animation events from the R2 (city) or R1 (drag)
			// clip.
			mAni["R2"].clip.events = pitInEvent.ToArray();
		}
		else
		{
			List<AnimationEvent> dragRevent = new List<AnimationEvent>();
			mAni["R1"].clip.events = dragRevent.ToArray();
		}
	}

	public void makeSkidMark()
	{
	}

	private IEnumerator AniSpeedUpdate()
	{
		WaitForSeconds mWait = new WaitForSeconds(0.1f);
		while (true)
		{
			// Example with deltaAni 0.05, gBoost 0, GV.xDel 0 and maxAni 1.5: aniSpeed goes 1.05,
			// 1.1 and so on, and reaches 1.5 after 10 ticks, about 1 s.
			aniSpeed += deltaAni + deltaAni * gBoost + GV.xDel;
			if (aniSpeed >= maxAni + maxAni * gBoost + GV.xDel)
			{
				aniSpeed = maxAni + maxAni * gBoost + GV.xDel;
			}
			// The increase runs once more before this check, so setting bSpeed allows one last
			// step.
			if (bSpeed)
			{
				break;
			}
			yield return mWait;
		}
		yield break;
	}

	private void LateUpdate()
	{
		AnimationUpdate();
		rotateWheel();
	}

	private void displayMiniMap(float aTime)
	{
		if (GV.mRaceType == raceType.CityRace)
		{
			// Icon height is a linear share of 320; for example aTime 5 of totalLeng 20 gives y
			// 80.
			float per = aTime / totalLeng;
			float icY = 320f * per;
			// A zero height is skipped, so the icon is not moved back to the origin at time 0.
			if (icY == 0f)
			{
				return;
			}
			mIcon.localPosition = new Vector3(0f, icY, 0f);
		}
		else
		{
			float per = aTime / totalLeng;
			float icY = 320f * per;
			if (icY == 0f)
			{
				return;
			}
			mIcon.localPosition = new Vector3(0f, icY, 0f);
		}
	}

	protected override void AnimationUpdate()
	{
		string text = aniClipName;
		if (text != null)
		{
			if (!(text == "R1"))
			{
				if (!(text == "R2"))
				{
					if (text == "PitIn")
					{
						// While the PitIn clip plays, its speed is kept at 1 and does not follow
						// aniSpeed.
						if (mAni.isPlaying)
						{
							mAni["PitIn"].speed = 1f;
						}
						if (!mAni.IsPlaying("PitIn"))
						{
							aniClipName = string.Empty;
						}
					}
				}
				else
				{
					mAni["R2"].speed = aniSpeed;
					if (!mAni.IsPlaying("R2"))
					{
						aniClipName = string.Empty;
						bWheel = false;
						bSpeed = true;
						// Reports the full race length once R2 ends, so the final time does not
						// depend on where the clip stopped.
						MonoSingleton<GameManager>.instance.aAniTime = mAni["R2"].length + mAni["R1"].length;
						displayMiniMap(mAni["R2"].length + mAni["R1"].length);
					}
					else
					{
						// R2 time is offset by the length of R1, so the reported time and the icon
						// carry on from where R1 ended.
						MonoSingleton<GameManager>.instance.aAniTime = mAni[aniClipName].time + mAni["R1"].length;
						displayMiniMap(mAni[aniClipName].time + mAni["R1"].length);
					}
				}
			}
			else
			{
				mAni["R1"].speed = aniSpeed;
				if (!mAni.IsPlaying("R1"))
				{
					if (GV.mRaceType == raceType.CityRace)
					{
						// In a city race, R1 hands over to the pit stop; the race continues when
						// PitOutAnimation later sets aniClipName to R2.
						aniClipName = "PitIn";
						StartCoroutine("PitAnimationPlay");
						MonoSingleton<GameManager>.instance.aAniTime = mAni["R1"].length;
						displayMiniMap(mAni["R1"].length);
						bSpeed = true;
					}
					else
					{
						aniClipName = string.Empty;
						bWheel = false;
						MonoSingleton<GameManager>.instance.aAniTime = mAni["R1"].length;
						displayMiniMap(mAni["R1"].length);
						bSpeed = true;
					}
				}
				else
				{
					MonoSingleton<GameManager>.instance.aAniTime = mAni[aniClipName].time;
					displayMiniMap(mAni[aniClipName].time);
				}
			}
		}
	}

	public void PitInAnimation()
	{
		StartCoroutine("PitAnimationPlay");
	}

	private IEnumerator PitAnimationPlay()
	{
		// Takes the car body's own Animation, which crewPitAniStart uses to raise and lower each
		// side.
		mCarAni = mCarObj.GetComponent<CarType>().CarAni;
		pitmCrewAni[1].Play("chief_idle_stand");
		pitmCrewAni[0].wrapMode = WrapMode.Default;
		pitmCrewAni[2].wrapMode = WrapMode.Default;
		pitmCrewAni[3].wrapMode = WrapMode.Default;
		StartCoroutine("crewPitAniStart");
		yield return new WaitForSeconds(0.4f);
		yield return new WaitForSeconds(0.5f);
		// Runs 0.9 s after the pit sequence starts.
		bWheel = false;
		yield return new WaitForSeconds(0.1f);
	}

	private IEnumerator PitOutAnimation()
	{
		float tireDelay = getAITireDelay();
		bWheel = true;
		yield return new WaitForSeconds(tireDelay);
		// Keeps the maxAni and deltaAni read at race start and restarts the ramp from speed 1 for
		// R2.
		aniSpeed = 1f;
		gBoost = 0f;
		bSpeed = false;
		StartCoroutine("AniSpeedUpdate");
		mAni.Play("R2");
		aniClipName = "R2";
	}

	private IEnumerator GasAction()
	{
		pitmCrewAni[3].Play("gas_insert");
		bGas = true;
		// Crew index 5 is the gas stat; the result is used as a wait in seconds.
		float delay = getCrewAbility(5);
		yield return new WaitForSeconds(delay);
		bGas = false;
		pitmCrewAni[3].Play("gas_exit");
		pitmCrewAni[3].PlayQueued("gas_exit_idle", QueueMode.CompleteOthers, PlayMode.StopAll);
	}

	/// <summary>
	/// Crew roles by index are 0 tire, 1 chief, 2 jack and 3 gas. Crew ability values set run-clip
	/// speeds (a higher value plays faster) and wait times in seconds. The order is: run in, driver
	/// delay, right side up and refuel start, right tire change, jack to the left, left side up,
	/// left tire change, exits, wait for gas, chief delay, then pit out.
	/// </summary>
	public IEnumerator crewPitAniStart()
	{
		float delay = getCrewAbility(3);
		pitmCrewAni[0]["City_tire_run_R"].speed = delay;
		pitmCrewAni[0].Play("City_tire_run_R");
		AnimationState _ani = pitmCrewAni[0].PlayQueued("tire_crew_idle_R", QueueMode.CompleteOthers, PlayMode.StopAll);
		_ani.wrapMode = WrapMode.Loop;
		pitmCrewAni[3].Play("City_gas_run");
		delay = getCrewAbility(2);
		pitmCrewAni[2]["City_jack_run_pushup_R"].speed = delay;
		pitmCrewAni[2].Play("City_jack_run_pushup_R");
		_ani = pitmCrewAni[2].PlayQueued("jack_pushup_idle_R", QueueMode.CompleteOthers, PlayMode.StopAll);
		_ani.wrapMode = WrapMode.Loop;
		// Waits until both the tire and jack run-in clips have finished.
		while (pitmCrewAni[0].IsPlaying("City_tire_run_R") || pitmCrewAni[2].IsPlaying("City_jack_run_pushup_R"))
		{
			yield return null;
		}
		delay = getCrewAbility(1);
		yield return new WaitForSeconds(delay);
		mCarAni.Play("Right_Up");
		StartCoroutine("GasAction");
		delay = getCrewAbility(4);
		yield return new WaitForSeconds(delay);
		delay = getCrewAbility(2);
		pitmCrewAni[2]["jack_run_pushup_L"].speed = delay;
		pitmCrewAni[2].Play("jack_run_pushup_L");
		pitmCrewAni[2].PlayQueued("jack_run_pushup_L_Up", QueueMode.CompleteOthers, PlayMode.StopAll);
		delay = getCrewAbility(3);
		pitmCrewAni[0]["tire_run_L"].speed = delay;
		pitmCrewAni[0].Play("tire_run_L");
		mCarAni.Play("Right_Down");
		// Waits as long as the left jack clip lasts at its base length, not adjusted for the speed
		// set above.
		float _timeDelay = pitmCrewAni[2]["jack_run_pushup_L"].length;
		yield return new WaitForSeconds(_timeDelay);
		mCarAni.Play("Left_Up");
		delay = getCrewAbility(4);
		yield return new WaitForSeconds(delay);
		pitmCrewAni[0].Play("tire_exit");
		pitmCrewAni[0].PlayQueued("tire_exit_idle", QueueMode.CompleteOthers, PlayMode.StopAll);
		pitmCrewAni[2].Play("jack_exit");
		pitmCrewAni[2].PlayQueued("jack_exit_idle", QueueMode.CompleteOthers, PlayMode.StopAll);
		mCarAni.Play("Left_Down");
		// Pit out cannot start before GasAction clears bGas.
		while (bGas)
		{
			yield return null;
		}
		delay = getCrewAbility(0);
		yield return new WaitForSeconds(delay);
		StartCoroutine("PitOutAnimation");
		yield break;
	}

	private AIStorage.Item getAIItems()
	{
		AIStorage.Item result;
		// A nonzero oldevtid overrides the race-type lookup; any race type other than city or drag
		// uses currentDrag_id2.
		if (MonoSingleton<GameManager>.instance.gameUi.oldevtid == 0)
		{
			if (GV.mRaceType == raceType.CityRace)
			{
				result = AIStorage.Get(myRes.instance.mRes.currentCity_id);
			}
			else if (GV.mRaceType == raceType.DragRace)
			{
				result = AIStorage.Get(myRes.instance.mRes.currentDrag_id1);
			}
			else
			{
				result = AIStorage.Get(myRes.instance.mRes.currentDrag_id2);
			}
		}
		else
		{
			result = AIStorage.Get(MonoSingleton<GameManager>.instance.gameUi.oldevtid);
		}
		return result;
	}

	/// <summary>
	/// Returns def + LV * plus, with table stats stored in thousandths; for example default 500,
	/// plus 20 and LV 3 give 0.5 + 0.06 = 0.56. An index outside 0 to 5 returns 0.
	/// </summary>
	private float getCrewAbility(int index)
	{
		float def = 0f;
		float plus = 0f;
		int LV = 0;
		crewStorage.Item cItems = crewStorage.Get(GV.AiCrewId);
		AIStorage.Item aItem = getAIItems();
		switch (index)
		{
		case 0:
			LV = aItem.Chief_LV;
			def = (float)cItems.Chief_Stat_Default * 0.001f;
			plus = (float)cItems.Chief_Stat_Plus * 0.001f;
			break;
		case 1:
			LV = aItem.Driver_LV;
			def = (float)cItems.Driver_Stat_Default * 0.001f;
			plus = (float)cItems.Driver_Stat_Plus * 0.001f;
			break;
		case 2:
			LV = aItem.Jack_LV;
			def = (float)cItems.Jack_Stat_Default * 0.001f;
			plus = (float)cItems.Jack_Stat_Plus * 0.001f;
			break;
		case 3:
			LV = aItem.Tire__LV1;
			def = 0.001f * (float)cItems.Tire_Stat_Default_1;
			plus = 0.001f * (float)cItems.Tire_Stat_Plus_1;
			break;
		case 4:
			LV = aItem.Tire_LV2;
			def = (float)cItems.Tire_Stat_Default_2 * 0.001f;
			plus = (float)cItems.Tire_Stat_Plus_2 * 0.001f;
			break;
		case 5:
			LV = aItem.Gas_LV;
			def = (float)cItems.Gas_Stat_Default * 0.001f;
			plus = (float)cItems.Gas_Stat_Plus * 0.001f;
			break;
		}
		return def + (float)LV * plus;
	}

	private float getAITireDelay()
	{
		float result = 0f;
		carStorage.Item cItems = carStorage.Get(GV.AiCarId);
		// Uses the same thousandths formula as getCrewAbility, with car tire stats and the AI tire
		// level.
		result = (float)cItems.Tire_Stat_Default * 0.001f + (float)getAIItems().Tire_LV * (float)cItems.Tire_Stat_Plus * 0.001f;
		return result;
	}

	private float getAIMaxAnimation()
	{
		float result = 0f;
		carStorage.Item cItems = carStorage.Get(GV.AiCarId);
		// Example: engine default 1200, plus 50 and level 2 give 1.2 + 0.1 = 1.3 as maxAni.
		result = (float)cItems.Engine_Stat_Default * 0.001f + (float)getAIItems().Engine_LV * (float)cItems.Engine_Stat_Plus * 0.001f;
		return result;
	}

	private float getAIMaxDeltaAnimation()
	{
		float result = 0f;
		carStorage.Item cItems = carStorage.Get(GV.AiCarId);
		// The intake stat sets deltaAni, so it decides how fast the car reaches maxAni.
		result = (float)cItems.R_Intake_Stat_Default * 0.001f + (float)getAIItems().R_Intake_LV * (float)cItems.R_Intake_Stat_Plus * 0.001f;
		return result;
	}
}

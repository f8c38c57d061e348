using UnityEngine;
using System.Collections;

public class trackcarCtrl : MonoBehaviour
{
	public int mRank;

	Animation mAni;
	GameObject mCar;
	string strClipName;
	bool bMy;
	int mTrackCount;

	float aniSpeed;
	float limitAni;
	float deltaAni;
	bool bBrake;

	float tempSpeed;
	float tempLength;

	public int getCarTrackCount
	{
		get { return mTrackCount; }
	}

	public void setAnimation(int i, GameObject obj, string strClips)
	{
		mRank = i;
		mCar = obj;
		strClipName = strClips;
		mAni = GetComponent<Animation>();
		resumeAllAnimation();
	}

	public void setMyAnimation(int i, GameObject obj, string strClips)
	{
		bMy = true;
		mRank = i;
		mCar = obj;
		strClipName = strClips;
		mAni = GetComponent<Animation>();
		MonoSingleton<GameManager>.instance.gameUi.LabTimeStart = true;
		resumeAllAnimation();
	}

	public void setReplaceAnimation(int myCarNumber, GameObject obj, string strClips)
	{
		mRank = myCarNumber;
		mCar = obj;
		strClipName = strClips;
		mCar.SetActive(true);
	}

	public void resumeAllAnimation()
	{
		if (bMy)
		{
			aniSpeed = MonoSingleton<GameManager>.instance.gameUi.initAnispeed();
			GV.runMyCar = true;
		}
		else
		{
			aniSpeed = MonoSingleton<GameManager>.instance.gameUi.initAIAnispeed();
		}
		accelSection(0);
		mCar.SetActive(true);
		mAni[strClipName].wrapMode = WrapMode.Loop;
		mAni.Play(strClipName);
		StopCoroutine("AniSpeedUpdate");
		StartCoroutine("AniSpeedUpdate");
	}

	public void PauseAniTimeCheck()
	{
		StopCoroutine("AniSpeedUpdate");
		tempSpeed = aniSpeed;
		tempLength = mAni[strClipName].time;
		aniSpeed = 0f;
	}

	public void StartAnimation()
	{
		aniSpeed = tempSpeed;
		mAni[strClipName].time = tempLength;
		StartCoroutine("AniSpeedUpdate");
	}

	public void StopAnimation()
	{
		StopCoroutine("AniSpeedUpdate");
		aniSpeed = 0f;
		mAni.Stop();
		if (bMy)
		{
			GV.runMyCar = false;
		}
	}

	public float getAniLength()
	{
		return mAni[strClipName].time;
	}

	/// <summary>
	/// Every 0.1 s the speed steps toward the section's limit. The player's boost scales the step
	/// and the limit, and the tap bonus GV.xDel adds to both.
	/// </summary>
	IEnumerator AniSpeedUpdate()
	{
		WaitForSeconds mWait = new WaitForSeconds(0.1f);
		while (true)
		{
			float boost = 0f;
			float tap = 0f;
			if (bMy)
			{
				boost = GV.gBoost;
				tap = GV.xDel;
			}
			float limit = limitAni + limitAni * boost + tap;
			if (bBrake)
			{
				aniSpeed -= deltaAni;
				if (aniSpeed <= limit)
				{
					aniSpeed = limit;
				}
			}
			else
			{
				aniSpeed += deltaAni + deltaAni * boost + tap;
				if (aniSpeed >= limit)
				{
					aniSpeed = limit;
				}
			}
			yield return mWait;
		}
	}

	/// <summary>
	/// An empty durability gauge sets GV.gDuraMinus to the track's pit-stop speed, which slows
	/// the player's car until it is repaired.
	/// </summary>
	void LateUpdate()
	{
		if (bMy)
		{
			mAni[strClipName].speed = aniSpeed * GV.gDuraMinus;
		}
		else
		{
			mAni[strClipName].speed = aniSpeed;
		}
	}

	void startSection()
	{
		accelSection(0);
	}

	void accelSection(int x)
	{
		bBrake = false;
		if (bMy)
		{
			limitAni = MonoSingleton<GameManager>.instance.gameUi.getMaxAnimation();
			deltaAni = MonoSingleton<GameManager>.instance.gameUi.getMaxDeltaAnimation();
		}
		else
		{
			limitAni = MonoSingleton<GameManager>.instance.gameUi.getAIMaxAnimation(mTrackCount);
			deltaAni = MonoSingleton<GameManager>.instance.gameUi.getAIMaxDeltaAnimation(mTrackCount);
		}
	}

	void brakeSection(int x)
	{
		bBrake = true;
		if (bMy)
		{
			limitAni = MonoSingleton<GameManager>.instance.gameUi.getMinAnimation();
			deltaAni = MonoSingleton<GameManager>.instance.gameUi.getMinDeltaAnimation();
		}
		else
		{
			limitAni = MonoSingleton<GameManager>.instance.gameUi.getAIMinAnimation(mTrackCount);
			deltaAni = MonoSingleton<GameManager>.instance.gameUi.getAIMinDeltaAnimation(mTrackCount);
		}
	}

	/// <summary>
	/// Sent by the track clip at its end, once a lap. In training only the player's laps count, for
	/// the lap bonus; in a race every car reports its laps, and LoopCountAI takes the lap being
	/// started (laps done + 1).
	/// </summary>
	void finishEvent()
	{
		mTrackCount++;
		if (GV.mRaceMode == raceMode.trainingRace)
		{
			if (bMy)
			{
				MonoSingleton<GameManager>.instance.gameUi.trackTrainingCount();
			}
		}
		else
		{
			MonoSingleton<GameManager>.instance.gameUi.checkRankPoint(mRank, mTrackCount);
			MonoSingleton<GameManager>.instance.gameUi.LoopCountAI(mTrackCount + 1, bMy);
		}
	}
}

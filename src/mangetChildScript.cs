/*
 * Moves one sprite outward to endPos, waits a random time, then flies it to a target while
 * shrinking it. setLerpingTime must supply the out and back durations before setStartPos starts
 * the motion. FixedUpdate runs each phase in turn. Index 0 triggers the spread effect on arrival,
 * and index 19 deactivates the parent at the end.
 */
using UnityEngine;
using System.Collections;
using System;

public class mangetChildScript : MonoBehaviour
{
	Vector3				endPos;
	Vector3				mTPos;
	int					mIndex;

	bool				bCheck;

	float				xStart;
	float				yStart;

	private bool		_isLerping;
	private bool		_isBack;
	private float		_timeStartedLerping;
	private float		timeTakenDuringLerp = 1f;

	public void		setLerpingTime(float x, float y)
	{
		xStart = x;
		yStart = y;
	}

	public void		setStartPos(Vector3 pos, Vector3 mTargetPos, int idx)
	{
		StopCoroutine("abcSize");

		_isBack = false;
		endPos = pos;
		mTPos = mTargetPos;
		timeTakenDuringLerp = xStart;
		_timeStartedLerping = Time.time;
		_isLerping = true;
		mIndex = idx;

		transform.GetComponent<UISprite>().SetDimensions(32, 32);
		bCheck = true;
	}

	void		startTargetPos()
	{
		StartCoroutine("startMovePos");
	}

	IEnumerator startMovePos()
	{
		float	val = UnityEngine.Random.value;
		yield return new WaitForSeconds(val);

		_timeStartedLerping = Time.time;
		timeTakenDuringLerp = yStart;

		_isBack = true;

		StartCoroutine("abcSize");
	}

	void	FixedUpdate()
	{
		if (_isLerping)
		{
			float timeSinceStarted = Time.time - _timeStartedLerping;
			float percentageComplete = timeSinceStarted / timeTakenDuringLerp;

			// The lerp starts from the current position each step rather than a fixed start, so
			// the sprite eases in quickly and reaches endPos once the fraction hits 1.
			transform.localPosition = Vector3.Lerp(transform.localPosition, endPos, percentageComplete);
			if (percentageComplete >= 1.0f)
			{
				_isLerping = false;
				if (mIndex == 0)
				{
					MonoSingleton<GameManager>.instance.gameUi.spreadEffect();
				}
				startTargetPos();
			}
		}

		if (_isBack)
		{
			float timeSinceStarted = Time.time - _timeStartedLerping;
			float percentageComplete = timeSinceStarted / timeTakenDuringLerp;

			// Repeating the lerp with the same fraction t leaves (1 − t)^20 of the gap; at t =
			// 0.1, about 12% remains.
			for (int i = 0; i < 20; ++i)
			{
				transform.position = Vector3.Lerp(transform.position, mTPos, percentageComplete);
			}

			if (percentageComplete >= 1.0f)
			{
				_isBack = false;
				if (mIndex == 19)
				{
					transform.parent.gameObject.SetActive(false);
				}
			}
		}

	}

	/// <summary>
	/// Shrinks the sprite one pixel every 0.005 s from 31 down to 17, then sets 16 and stops.
	/// </summary>
	IEnumerator abcSize()
	{
		var	sp = transform.GetComponent<UISprite>();


		int	i = 32;

		while (true)
		{
			i -= 1;
			if (i == 16)
			{
				sp.SetDimensions(16, 16);
				break;
			}

			sp.SetDimensions(i, i);
			yield return new WaitForSeconds(0.005f);
		}
	}
}

/*
 * Runs the timers behind the boost button: an active boost that drains two sprite fills, a
 * cooldown that refills them, and an event-boost variant. Each entry point first calls Init, which
 * finds the target's children again and clears any running timer. It then installs a callback that
 * FixedUpdate runs each physics step while bTimeChk is set. When a normal boost ends, its callback
 * calls waitBoostTime, which swaps in the cooldown callback, so the two phases chain on their own.
 */
using UnityEngine;
using System;

public class boostProgress : MonoBehaviour
{
	GameObject	img;
	GameObject	iconOn;
	GameObject	icon_cool;

	UISprite	spTime;
	UISprite	boostSp;

	bool		bTimeChk;
	float		totalTime;
	float		maxTime;
	Action		callback;

	/// <summary>
	/// x is the boost length in seconds, y is a percentage stored in GV.gBoost as y * 0.01, and z
	/// is the cooldown passed on to waitBoostTime.
	/// </summary>
	public void	pressBoostTime(float x, float y, float z, GameObject target)
	{
		MonoSingleton<AccountManager>.instance._audio.playBoost();

		Init(target);

		target.GetComponent<Animation>().Stop();
		target.GetComponent<Animation>().Play("Btn_Boost_Loop");
		iconOn.GetComponent<BoxCollider>().enabled = false;
		totalTime = 0f;
		maxTime = x;
		spTime.fillAmount = 1f;

		callback = (() => {
			totalTime += Time.deltaTime;
			if (totalTime >= maxTime)
			{
				bTimeChk = false;
				spTime.fillAmount = boostSp.fillAmount = 1f;
				img.SetActive(false);
				GV.boostPress = false;

				GV.gBoost = 0f;
				if (MonoSingleton<GameManager>.instance.mTrackMgr != null)
				{
					MonoSingleton<GameManager>.instance.mTrackMgr.BoostStart(false);
				}

				waitBoostTime(z, target);
				MonoSingleton<AccountManager>.instance._audio.playStopBoost();

				target.GetComponent<Animation>().Stop();
				target.transform.Find("img_Effect").gameObject.SetActive(false);
			}
			else
			{
				// The fill drains linearly; for example, with x = 5, after 2 s delta is 0.4 and
				// both sprites show 0.6.
				float	delta = totalTime / maxTime;
				spTime.fillAmount = 1f - delta;
				boostSp.fillAmount = 1f - delta;
			}
		});

		// The timer is armed only when a track manager exists; otherwise bTimeChk stays false from
		// Init and the callback never runs.
		if (MonoSingleton<GameManager>.instance.mTrackMgr != null)
		{
			bTimeChk = true;
			MonoSingleton<GameManager>.instance.mTrackMgr.BoostStart(true);
			GV.gBoost = y * 0.01f;
		}

	}

	public void	waitEvtBoostTime(float x, GameObject target)
	{
		Init(target);

		spTime.fillAmount = boostSp.fillAmount = 1f;
		iconOn.GetComponent<BoxCollider>().enabled = true;
		img.SetActive(true);

		boostSp.color = new Color32(214, 46, 134, 255);
	}

	public void	pressBoostTimeEvt(float x, float y, float z, GameObject target)
	{
		MonoSingleton<AccountManager>.instance._audio.playBoost();

		Init(target);

		iconOn.GetComponent<BoxCollider>().enabled = false;

		target.GetComponent<Animation>().Play("Btn_Boost_Loop");
		totalTime = 0f;
		maxTime = x;
		spTime.fillAmount = boostSp.fillAmount = 1f;

		callback = delegate() {
			totalTime += Time.deltaTime;
			if (totalTime >= maxTime)
			{
				bTimeChk = false;

				GV.gEvtBoost = 0f;
				MonoSingleton<GameManager>.instance.EvtBoostEffect(false, 0f);

				iconOn.GetComponent<BoxCollider>().enabled = false;
				GV.boostPress = false;

				MonoSingleton<AccountManager>.instance._audio.playStopBoost();

				boostSp.color = new Color32(60, 60, 60, 255);
				spTime.fillAmount = boostSp.fillAmount = 1f;

				target.GetComponent<Animation>().Stop();
				target.transform.Find("img_Effect").gameObject.SetActive(false);
			}
			else
			{
				float	delta = totalTime / maxTime;
				spTime.fillAmount = 1f - delta;
				boostSp.fillAmount = 1f - delta;
			}
		};

		bTimeChk = true;
		MonoSingleton<GameManager>.instance.EvtBoostEffect(true, x);

		GV.gEvtBoost = y * 0.01f;
	}

	/// <summary>
	/// The cooldown fill climbs from 0 to 1 over x seconds. When it completes with auto-boost on,
	/// the animation and collider are left off.
	/// </summary>
	public void waitBoostTime(float x, GameObject target)
	{
		Init(target);

		iconOn.GetComponent<BoxCollider>().enabled = false;

		totalTime = 0f;
		maxTime = x;
		spTime.fillAmount = 0f;

		callback = delegate() {
			totalTime += Time.deltaTime;
			if (totalTime >= maxTime)
			{
				bTimeChk = false;

				spTime.fillAmount = boostSp.fillAmount = 1f;
				img.SetActive(true);

				if (MonoSingleton<GameManager>.instance.gameUi.autoBoostCheck())
				{}
				else
				{
					target.GetComponent<Animation>().Play();
					iconOn.GetComponent<BoxCollider>().enabled = true;
				}

			}
			else
			{
				float	delta = totalTime / maxTime;
				spTime.fillAmount = delta;
				boostSp.fillAmount = delta;
			}
		};

		bTimeChk = true;
	}

	/// <summary>
	/// Must run before the other members touch the cached sprites. Clearing bTimeChk and callback
	/// here stops any timer still running from an earlier call.
	/// </summary>
	void	Init(GameObject target)
	{
		img = target.transform.Find("img_1").gameObject;
		iconOn = target.transform.Find("icon_On").gameObject;
		icon_cool = target.transform.Find("img_Cooltime").gameObject;

		spTime = icon_cool.GetComponent<UISprite>();
		boostSp = iconOn.GetComponent<UISprite>();

		bTimeChk = false;

		img.SetActive(false);
		spTime.fillAmount = 0f;

		callback = null;
	}

	/// <summary>
	/// Uses spTime and img, so Init must have run at least once beforehand.
	/// </summary>
	public void	reset()
	{
		totalTime = 0f;
		maxTime = 0f;
		bTimeChk = false;
		callback = null;

		spTime.fillAmount = 1f;
		img.SetActive(false);
	}

	void	FixedUpdate()
	{
		if (bTimeChk == false)	return;

		// Called from FixedUpdate, so the callback's Time.deltaTime is the fixed timestep.
		callback();
	}

}

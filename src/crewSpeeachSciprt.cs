/*
 * During training races, shows a speech bubble every minute, starting two seconds after enable,
 * with a random localized tip. Disabling the object stops the loop and hides the bubble.
 */
using UnityEngine;
using System.Collections;
using System;

public class crewSpeeachSciprt : MonoBehaviour {

	public GameObject speech;

	Animation	anim;
	Transform	mTr;

	void	Awake()
	{
		anim = speech.GetComponent<Animation>();
		mTr = speech.transform.GetChild(0).Find("Label");
	}

	void	OnEnable()
	{
		if (GV.mRaceMode == raceMode.trainingRace)
		{
			StartCoroutine("startSpeechAction");
		}
	}

	void	OnDisable()
	{
		if (GV.mRaceMode == raceMode.trainingRace)
		{
			StopCoroutine("startSpeechAction");
			anim["SpeechTip"].time = 0f;
			speech.SetActive(false);
		}
	}

	IEnumerator	startSpeechAction()
	{
		yield return new WaitForSeconds(2f);

		float	length = anim["SpeechTip"].length;
		int		ind = 0;

		while (true)
		{
			anim["SpeechTip"].time = 0f;
			anim["SpeechTip"].speed = 1f;

			// Random.Range with ints excludes the upper bound, so the id falls between 15000 and
			// 15019.
			ind = UnityEngine.Random.Range(0, 20) + 15000;

			MonoSingleton<GameManager>.instance.ChangeUILocalization(mTr, ind);

			speech.SetActive(true);
			anim.Play("SpeechTip");

			yield return new WaitForSeconds(length);
			speech.SetActive(false);

			yield return new WaitForSeconds(60f);
		}
	}
}

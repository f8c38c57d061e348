/*
 * Runs the boost button's timed cycle. pressBoostTime starts the boost, sets GV flags and installs
 * a per-tick callback that FixedUpdate runs while bTimeChk is set. The callback drains both icons'
 * fill and, once the duration passes, ends the boost and greys the icon. OnReset restores the
 * ready state.
 */
using UnityEngine;

public class pvpBoostCtrl : MonoBehaviour
{

	public UISprite iconOn;
	public UISprite iconCool;

	bool bTimeChk;
	float totalTime;
	float maxTime;
	System.Action callback;

	void Start()
	{

	}

	void Update()
	{
	}
	public void OnReset()
	{
		bTimeChk = false;
		iconOn.transform.GetComponent<BoxCollider> ().enabled = true;
		iconOn.fillAmount = 1;
		iconCool.fillAmount = 1;

		GetComponent<Animation> ().Play ();
		
		iconOn.transform.Find ("img_1").gameObject.SetActive (true);

        callback = null;
        iconOn.color = new Color32 (214, 46, 134, 255);
	}

	public void pressBoostTime (float x,float y,float z,GameObject obj)
	{
        MonoSingleton<AccountManager>.instance._audio.playBoost();
		GetComponent<Animation> ().Stop ();
		GetComponent<Animation> ().Play ("Btn_Boost_Loop");
		// Disabling the collider stops a second press while the boost runs; OnReset turns it back
		// on.
		iconOn.transform.GetComponent<BoxCollider> ().enabled = false;

		totalTime = 0;
		// x sets the boost duration in seconds, counted by adding Time.deltaTime each fixed step.
		maxTime = x;

		callback = () => {
			totalTime += Time.deltaTime;

			if (totalTime >= maxTime) {
				bTimeChk = false;
				iconOn.fillAmount = 1;
				iconCool.fillAmount = 1;

				iconOn.transform.Find ("img_1").gameObject.SetActive (false);
				MonoSingleton<GameManager>.instance.EvtBoostEffect (false, 0);
                MonoSingleton<AccountManager>.instance._audio.playStopBoost();
				GetComponent<Animation> ().Stop ();

				iconOn.transform.Find ("img_Effect").gameObject.SetActive (false);
				iconOn.color = new Color32 (60, 60, 60, 255);
				GV.gEvtBoost = 0;
				GV.boostPress = false;
				obj.SetActive (false);
			} else {
				// Fill falls linearly: with maxTime 4 and 1 second elapsed, both icons show 0.75.
				float sliderPer = totalTime / maxTime;
				iconOn.fillAmount = 1 - sliderPer;
				iconCool.fillAmount = 1 - sliderPer;
			}
		};

		GV.gEvtBoost = 1.0f;
		bTimeChk = true;

		MonoSingleton<GameManager>.instance.EvtBoostEffect (true, 0);

		GV.boostPress = true;
	}

	void FixedUpdate()
	{
		if (!bTimeChk)
			return;

		callback ();
	}
}

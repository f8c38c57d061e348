/*
 * Runs a timing game over five nuts in turn. Update fills the current nut's gauge over screwTime
 * seconds up to maxFill, and OnScrew grades a press by how full the gauge is. After a grade,
 * DelaySpeed moves on to the next nut, either at once or after an Invoke delay, and after the
 * fifth nut it sets getScrewStatus on the pvpmgr. ScrewReset must be called first, since it caches
 * the objects and starts the first gauge.
 */
using UnityEngine;
using System.Collections;

public class screwCtrl : MonoBehaviour
{
	public GameObject screwBtn;
	public GameObject screwAlert;
	private UISprite[] gages;

	public GameObject[] NutsGages;
	private GameObject[] NutsReady;
	private GameObject[] NutsComplete;
	private GameObject[] NutsOutline;
	private GameObject[] NutsRotate;

	public GameObject[] nutObjs;

	private Animation[] NutsCompletAnimation;

	int screwCnt;
	public float screwTime;

	pvpmgr _pvpmgr;

	/// <summary>
	/// Fill thresholds on a gauge that runs from 0 to 0.248: a press below NOTHING is ignored,
	/// below EARLY it is early, below PERFECT it is good, and anything higher is late.
	/// </summary>
	const float EARLY = 0.2f;
	const float PERFECT = 0.24f;
	const float NOTHING = 0.166f;

	const float EARLYDELAY = 1f;
	const float GOODDELAY = 0.5f;
	const float LATEDELAY = 1.0f;

	public float deltime;

	bool bPressGear;

	/// <summary>
	/// Hooks the press event and caches each nut's parts; NutsGages and nutObjs need at least five
	/// entries.
	/// </summary>
	private void InitObject()
	{
		screwBtn.transform.GetChild(0).GetComponent<UIEventTrigger>().onPress.Add(new EventDelegate(this,"OnScrew"));

		gages = new UISprite[5];
		NutsReady = new GameObject[5];
		NutsComplete = new GameObject[5];
		NutsOutline = new GameObject[5];
		NutsRotate = new GameObject[5];
		NutsCompletAnimation = new Animation[5];

		for(int i=0;i<5;++i)
		{
			gages[i] = NutsGages[i].transform.Find("Gage_2").GetComponent<UISprite>();
			NutsReady[i] = nutObjs[i].transform.Find("Nut_Ready").gameObject;
			NutsComplete[i] = nutObjs[i].transform.Find("Nut_Complete").gameObject;

			NutsOutline[i] = nutObjs[i].transform.Find("Nut_Outline").gameObject;
			NutsRotate[i] = nutObjs[i].transform.Find("Nut_Rotate").gameObject;

			NutsCompletAnimation[i] = nutObjs[i].GetComponent<Animation>();
		}
	}

	public void ScrewReset(pvpmgr a)
	{
		// Objects are cached only on the first reset, and later resets keep the first pvpmgr that
		// was passed in.
		if(_pvpmgr == null)
		{
			_pvpmgr = a;
			InitObject();
		}

		for(int i=0;i<5;++i)
		{
			gages[i].fillAmount = 0.0f;
			NutsGages[i].SetActive(false);
			nutObjs[i].SetActive(false);

			NutsReady[i].SetActive(true);
			NutsComplete[i].SetActive(false);

			NutsOutline[i].SetActive(false);
			NutsRotate[i].SetActive(false);
		}

		isPause = false;
		// The fill time shrinks as GV.screwTime grows: a GV.screwTime of 1 gives 3 seconds.
		screwTime = (4f - GV.screwTime);
		screwCnt = 0;	

		Invoke("DelaySpeed",0.2f);
	}

	public void OnScrew()
	{
		if(screwCnt >= 5)
			return;

		float value = gages[screwCnt].fillAmount;
	
		if(value < NOTHING)
			return;

		// Early and late presses still count the nut, but the next gauge starts only after a 1 s
		// delay, while a good press starts it at once. Presses during the delay read the next
		// gauge, which is still at 0, and are ignored.
		if(value < EARLY) //early
		{
			isPause = false;
			_pvpmgr.judgeText.GetComponent<judgeTextCtrl>().showText(2);

			MonoSingleton<AccountManager>.instance._audio.boltPefect();
			Invoke("DelaySpeed",EARLYDELAY);
		}else
		if(value < PERFECT)//good
		{
			isPause = false;
			_pvpmgr.judgeText.GetComponent<judgeTextCtrl>().showText(0);

			MonoSingleton<AccountManager>.instance._audio.boltEtc();

			if(screwAlert.activeSelf)
				screwAlert.SetActive(false);
			StartCoroutine("nutsRotation",screwCnt);

			screwCnt++;
			DelaySpeed();
			return;
		}else
		{//late
			isPause = false;
			MonoSingleton<AccountManager>.instance._audio.boltEtc();
			_pvpmgr.judgeText.GetComponent<judgeTextCtrl>().showText(3);
			Invoke("DelaySpeed",LATEDELAY);
		}

		if(screwAlert.activeSelf)
			screwAlert.SetActive(false);
		StartCoroutine("nutsRotation",screwCnt);	

		screwCnt ++;
	}

	IEnumerator nutsRotation(int m)
	{
		NutsRotate[m].SetActive(true);
		NutsOutline[m].SetActive(false);

		float val = NutsCompletAnimation[m]["Nut_complete_1"].length;
		NutsCompletAnimation[m]["Nut_complete_1"].time = 0;
		NutsCompletAnimation[m].Play("Nut_complete_1");

		yield return new WaitForSeconds(val);
		NutsRotate[m].SetActive(false);
		NutsComplete[m].SetActive(true);
	}

	/// <summary>
	/// Hides the previous gauge, shows the current gauge and nut, and restarts the timer. After the
	/// fifth nut it only reports completion.
	/// </summary>
	void DelaySpeed()
	{
		if(screwCnt == 5)
		{
			_pvpmgr.getScrewStatus = true;
			return;			
		}

		if(screwCnt != 0)
			NutsGages[screwCnt-1].SetActive(false);

		NutsGages[screwCnt].SetActive(true);
		nutObjs[screwCnt].SetActive(true);
		screwTime = (4f - GV.screwTime);
		deltime = 0;
		isPause = true;
	}

	/// <summary>
	/// True while the current gauge is filling; a graded press or a timeout sets it to false.
	/// </summary>
	bool isPause;

	const float maxFill = 0.248f;

	void Update()
	{
		if(!isPause)
			return;

		deltime += Time.deltaTime;

		// When time runs out the gauge is held full and stops filling, so any later press is
		// graded as late.
		if(deltime >= screwTime)
		{
			isPause = false;
			deltime = 0f;
			
			gages[screwCnt].fillAmount = maxFill;
		}else{
			// The fill grows in a straight line: with 3 s in total and 1.5 s passed, the fill is
			// 0.124. It passes EARLY after about 2.42 s, which shows the alert and the nut outline
			// once.
			gages[screwCnt].fillAmount = (deltime / screwTime) * maxFill;

			if(gages[screwCnt].fillAmount > EARLY)
			{
				if(!screwAlert.activeSelf)
				{
					screwAlert.SetActive(true);
					NutsOutline[screwCnt].SetActive(true);
				}
			}
		}
	}
}

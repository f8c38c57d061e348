/*
 * Fills a gauge and counts up a seconds label over a set duration, then shows the icon_V check
 * mark. The Start* methods cache the children on first use and arm the timer, and Update advances
 * it each frame. The tire variant also plays five screw sounds spread across the duration.
 */
using UnityEngine;
using System.Collections;

public class gasProgress : MonoBehaviour
{
    private UILabel		lbTime;
    private UISprite	spTime;

    private bool		bTimeChk;
    private float		maxTime;
    private float		deltaTime;

    // Use this for initialization
    void Start ()
	{
	}

    /// <summary>
    /// Caches the children if needed, then zeroes the label and gauge and hides the check mark
    /// without starting the timer.
    /// </summary>
    public void ResetProgress()
    {
		if (lbTime == null)
		{
			lbTime = transform.Find("Label_Time").GetComponent<UILabel>();
			spTime = transform.Find("Gage").Find("Up").GetComponent<UISprite>();
		}

        lbTime.text = string.Format("{0:#0.000}s", 0f);
        spTime.fillAmount = 0f;
		transform.Find("icon_V").gameObject.SetActive(false);
    }

    public void StartProgress(float delay)
	{
		transform.Find("icon_V").gameObject.SetActive(false);
		if (lbTime == null)
		{
			lbTime = transform.Find("Label_Time").GetComponent<UILabel>();
			spTime = transform.Find("Gage").Find("Up").GetComponent<UISprite>();
		}

		lbTime.text = string.Format ("{0:#0.000}s", 0f);
		spTime.fillAmount = 0f;

		maxTime = delay;
		deltaTime = 0f;
        bTimeChk = true;
        
    }

    public void StartTireProgress(float delay)
    {
        transform.Find("icon_V").gameObject.SetActive(false);
        if (lbTime == null)
        {
            lbTime = transform.Find("Label_Time").GetComponent<UILabel>();
            spTime = transform.Find("Gage").Find("Up").GetComponent<UISprite>();
        }

        lbTime.text = string.Format("{0:#0.000}s", 0f);
        spTime.fillAmount = 0f;

        maxTime = delay;
        deltaTime = 0f;
        bTimeChk = true;

        StartCoroutine("nutsSound", delay);
    }


	/// <summary>
	/// The duration is delay / delta; for example, 3 / 1.5 gives 2 s. A zero delta makes maxTime
	/// infinite, so the gauge stays at 0.
	/// </summary>
	public void StartJackProgress(float delay, float delta)
	{
		float	sDelay = delay / delta;
		transform.Find("icon_V").gameObject.SetActive(false);
		if (lbTime == null)
		{
			lbTime = transform.Find("Label_Time").GetComponent<UILabel>();
			spTime = transform.Find("Gage").Find("Up").GetComponent<UISprite>();
		}

		lbTime.text = string.Format ("{0:#0.000}s", 0f);
		spTime.fillAmount = 0f;

		maxTime = sDelay;
		deltaTime = 0f;
		bTimeChk = true;
	}

    IEnumerator nutsSound(float delay)
    {
        int	rand;
        // Taking rand % 2 maps 0–5 onto sound 0 or 1, with three values each.
        rand = Random.Range(0, 6);
        MonoSingleton<AccountManager>.instance._audio.playBoltScrew(rand % 2);

        // Each wait is a fifth of the duration, so the five sounds play at 0%, 20%, 40%, 60% and
        // 80%.
        yield return new WaitForSeconds(delay * 0.2f);

        rand = Random.Range(0, 6);
        MonoSingleton<AccountManager>.instance._audio.playBoltScrew(rand % 2);

        yield return new WaitForSeconds(delay * 0.2f);

        rand = Random.Range(0, 6);
        MonoSingleton<AccountManager>.instance._audio.playBoltScrew(rand % 2);

        yield return new WaitForSeconds(delay * 0.2f);

        rand = Random.Range(0, 6);
        MonoSingleton<AccountManager>.instance._audio.playBoltScrew(rand % 2);

        yield return new WaitForSeconds(delay * 0.2f);

        rand = Random.Range(0, 6);
        MonoSingleton<AccountManager>.instance._audio.playBoltScrew(rand % 2);

        yield return new WaitForSeconds(delay * 0.2f);
    }

	// Update is called once per frame
	void Update ()
	{
		if (bTimeChk == false)	return;

		deltaTime += Time.deltaTime;

		// The comparison is strict, so completion comes on the first frame past maxTime. The label
		// then shows maxTime modulo 60: 2.5 shows "2.500s", and 75 wraps to "15.000s".
		if (deltaTime > maxTime)
		{
			bTimeChk = false;

			lbTime.text = string.Format ("{0:#0.000}s", maxTime % 60f);
			spTime.fillAmount = 1f;

			transform.Find("icon_V").gameObject.SetActive(true);
		}
		else
		{
			lbTime.text = string.Format ("{0:#0.000}s", deltaTime % 60f);
			spTime.fillAmount = deltaTime / maxTime;
		}
	}
}

/*
 * Drives the success popup: OnInit resets the label, shows the object and replays the
 * Revolution_Success clip from its start. Each OnLevel method writes "+N LEVEL" and plays a sound,
 * with the fifth using a different one.
 */
using UnityEngine;

public class evoSucces : MonoBehaviour
{
	public UILabel lbLevel;

	public void OnInit()
	{		
		lbLevel.text = string.Format("{0} LEVEL ", 0);
		Animation ani = transform.GetComponent<Animation>();
		transform.gameObject.SetActive( true);
		// Rewinding the clip to 0 makes a repeated OnInit play from the start.
		ani[ "Revolution_Success"].time = 0f;
		ani.Play( "Revolution_Success");
	}

	public void OnLevel01()
	{
		lbLevel.text = string.Format("+{0} LEVEL ", 1);
		AccountManager.instance._audio.OnEvo();
	}

	public void OnLevel02()
	{
		lbLevel.text = string.Format("+{0} LEVEL ", 2);
		AccountManager.instance._audio.OnEvo();
	}

	public void OnLevel03()
	{
		lbLevel.text = string.Format("+{0} LEVEL ", 3);
		AccountManager.instance._audio.OnEvo();
	}

	public void OnLevel04()
	{
		lbLevel.text = string.Format("+{0} LEVEL ", 4);
		AccountManager.instance._audio.OnEvo();
	}

	public void OnLevel05()
	{
		lbLevel.text = string.Format("+{0} LEVEL ", 5);
		AccountManager.instance._audio.OnEvoSuccess();
	}
}

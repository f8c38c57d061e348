/*
 * Drives a teamSlot: Awake initialises it, and while enabled a coroutine calls checkDollar at
 * once, then every second; enabling also runs checkExp, disabling stops the loop.
 */
using UnityEngine;
using System.Collections;


public class TeamCtrl : MonoBehaviour
{
	public teamSlot _team;
	public GameObject slot;

void Awake()
{	
	if (_team == null)
	{
	_team = slot.GetComponent<teamSlot>();
	}
	_team.Init();

}

void Start()
{
	StartCoroutine("checkupgradedollar");
}

public void resetStatus()
{
	if(_team == null)
	{
		return ;
	}
	
	_team.reFreshCarDollar();
}

/// <summary>
/// Unlike resetStatus, this fetches a missing slot instead of returning.
/// </summary>
public void resetClass()
{
	if (_team == null)
	{
		_team = slot.GetComponent<teamSlot>();
	}
	
	_team.CarResetClass();
}




void OnEnable()
{
	if (_team == null)
	{
		return;
	}

	StartCoroutine ("checkupgradedollar");
	_team.checkExp();

}

void OnDisable()
{

	if(_team == null)
	{
		return ;
	}

	StopCoroutine("checkupgradedollar");

}

IEnumerator checkupgradedollar()
{
	_team.checkDollar();
	WaitForSeconds wa = new WaitForSeconds(1.0f);
	while(true)
	{
		yield return wa;
		_team.checkDollar();
	}
}

}

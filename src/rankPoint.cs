/*
 * Keeps a three-row race board showing lap counts, the player's marker, pit info, final-lap flags
 * and slow indicators. Callers report laps, slow states and pit status, and most of these calls
 * only set the bRankChk dirty flag. The next FixedUpdate then rebuilds the rows from the player's
 * rank and clears the flag. The *Test and checkMyPos methods instead rewrite the row labels
 * directly.
 */
using UnityEngine;
using System.Collections;

public class rankPoint : MonoBehaviour
{
	public Transform[]		ranks;
	public Transform[]		mes;
	public UILabel[]		laps;
	public GameObject[]		finalLap;
	public GameObject[]		slowly;

	/// <summary>
	/// Indexes 0–2 hold the AI lap counts and index 3 holds the player's, as FixedUpdate reads
	/// them.
	/// </summary>
	int[]		aiTrackCount = new int[4];
	bool		bRankChk;
	bool		bmyPit;

	public GameObject[]		mePitInfo;
	bool[]		bSlowly;


	void	OnEnable()
	{
		for (int i = 0; i < 3; ++i)
		{
			mes[i].gameObject.SetActive(false);
			laps[i].text = string.Format("{0}LAP", 0);
			finalLap[i].SetActive(false);
			aiTrackCount[i] = 0;
			slowly[i].gameObject.SetActive(false);
			mePitInfo[i].gameObject.SetActive(false);
		}

		aiTrackCount[3] = 0;
		bRankChk = false;

		// Allocated here, so checkSlowPoint and slowInfoCheck need OnEnable to have run first.
		bSlowly = new bool[3];

		bmyPit = false;
	}

	public void	checkLastLap(int m)
	{
		finalLap[m].SetActive(true);
	}

	public void	checkSlowPoint(bool b, int idx)
	{
		bSlowly[idx] = b;
	}

	/// <summary>
	/// While pitting, the coroutine marks the board dirty every 0.1 s so the pit info is refreshed;
	/// turning it off forces one last refresh.
	/// </summary>
	public void	checkMyPitInfo(bool b)
	{
		bmyPit = b;
		if (b)
        {
			StartCoroutine("loopMyCheck");
		}
		else
		{
			StopCoroutine("loopMyCheck");
			bRankChk = true;
		}
	}

	IEnumerator loopMyCheck()
	{
		WaitForSeconds wa = new WaitForSeconds(0.1f);
		while (true)
		{
			bRankChk = true;
			yield return wa;
		}
	}
    
	public void	checkLapCount(int m, int t)
	{
		laps[m].text = string.Format("{0}LAP", t);
	}

	/// <summary>
	/// m == 3 means the player reached the last lap; otherwise m is an AI whose row shifts down by
	/// one when its index is at or above the player's rank.
	/// </summary>
	public void	checkLastLapTest(int m)
	{
		// Example with the player at rank 1: m = 0 marks row 0, m = 1 marks row 2, and m = 2 marks
		// nothing because that AI is pushed off the three rows.
		if (m == 3)
		{
			if (myAccount.instance.account.mInfo.raceRank < 3)
			{
				finalLap[myAccount.instance.account.mInfo.raceRank].SetActive(true);
			}
		}
		else
		{
			if (myAccount.instance.account.mInfo.raceRank <= m)
			{
				if (m == 0)
				{
					finalLap[1].SetActive(true);
				}
				else if (m == 1)
				{
					finalLap[2].SetActive(true);
				}
				else if (m == 2)
				{
				}
			}
			else
			{
				finalLap[m].SetActive(true);
			}
		}

	}

	public void	checkLapCountTest(int m, int t)
	{
		aiTrackCount[m] = t;
		bRankChk = true;
	}

	public void	checkMyRank()
	{
		bRankChk = true;
	}

	/// <summary>
	/// m is the player's row, and rows from m downward shift down by one, dropping the old last
	/// row. For example, m = 1 puts t in row 1 and moves the old row 1 into row 2. m = 4 rebuilds
	/// all rows from aiTrackCount.
	/// </summary>
	public void checkMyPosTest(int m, int t)
	{
		for (int i = 0; i < 3; ++i)
		{
			mes[i].gameObject.SetActive(false);
		}

		if (m != 4)
		{
			mes[m].gameObject.SetActive(true);
			string[] tt = new string[3];

			if (m == 0)
			{
				tt[0] = laps[0].text;
				tt[1] = laps[1].text;
				tt[2] = laps[2].text;
				laps[0].text = string.Format("{0}LAP", t);
				laps[1].text = tt[0];
				laps[2].text = tt[1];
			}
			else if (m == 1)
			{
				tt[1] = laps[1].text;
				tt[2] = laps[2].text;
				laps[1].text = string.Format("{0}LAP", t);
				laps[2].text = tt[1];
			}
			else if (m == 2)
			{
				tt[2] = laps[2].text;
				laps[2].text = string.Format("{0}LAP", t);
			}
		}
		else
		{
			for (int i = 0; i < 3; ++i)
			{
				laps[i].text = string.Format("{0}LAP", aiTrackCount[i]);
			}
		}

	}


	public void	checkMyPos(int m, int t)
	{
		for (int i = 0; i < 3; ++i)
		{
			mes[i].gameObject.SetActive(false);
		}

		if (m != 4)
		{
			mes[m].gameObject.SetActive(true);
			string[] tt = new string[3];

			if (m == 0)
			{
				tt[0] = laps[0].text;
				tt[1] = laps[1].text;
				tt[2] = laps[2].text;
				laps[0].text = string.Format("{0}LAP", t);
				laps[1].text = tt[0];
				laps[2].text = tt[1];
			}
			else if (m == 1)
			{
				tt[1] = laps[1].text;
				tt[2] = laps[2].text;
				laps[1].text = string.Format("{0}LAP", t);
				laps[2].text = tt[1];
			}
			else if (m == 2)
			{
				tt[2] = laps[2].text;
				laps[2].text = string.Format("{0}LAP", t);
			}
		}
	}

	/// <summary>
	/// id is the AI index and idx is the row whose slow indicator is set.
	/// </summary>
	void	slowInfoCheck(int id, int idx)
	{
		if (bSlowly[id])
		{
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(slowly[idx], true);
		}
		else
		{
			MonoSingleton<GameManager>.instance.ChangeObjectStatus(slowly[idx], false);
		}
	}

	void	FixedUpdate()
	{
		if (bRankChk == false)	return;

		// For ranks 0–2, the player's count goes into row rank, and AIs 0 and 1 fill the other
		// rows in order. The player's row has its slow indicator off.
		if (myAccount.instance.account.mInfo.raceRank < 3)
		{
			int		myIdx = myAccount.instance.account.mInfo.raceRank;
			if (myAccount.instance.account.mInfo.raceRank == 0)
			{
				laps[0].text = string.Format("{0}LAP", aiTrackCount[3]);
				laps[1].text = string.Format("{0}LAP", aiTrackCount[0]);
				laps[2].text = string.Format("{0}LAP", aiTrackCount[1]);

				slowInfoCheck(0, 1);
				slowInfoCheck(1, 2);
				MonoSingleton<GameManager>.instance.ChangeObjectStatus(slowly[0], false);
			}
			else if (myAccount.instance.account.mInfo.raceRank == 1)
			{
				laps[0].text = string.Format("{0}LAP", aiTrackCount[0]);
				laps[1].text = string.Format("{0}LAP", aiTrackCount[3]);
				laps[2].text = string.Format("{0}LAP", aiTrackCount[1]);
				slowInfoCheck(0, 0);
				slowInfoCheck(1, 2);
				MonoSingleton<GameManager>.instance.ChangeObjectStatus(slowly[1], false);
			}
			else if (myAccount.instance.account.mInfo.raceRank == 2)
			{
				laps[0].text = string.Format("{0}LAP", aiTrackCount[0]);
				laps[1].text = string.Format("{0}LAP", aiTrackCount[1]);
				laps[2].text = string.Format("{0}LAP", aiTrackCount[3]);
				slowInfoCheck(0, 0);
				slowInfoCheck(1, 1);
				MonoSingleton<GameManager>.instance.ChangeObjectStatus(slowly[2], false);
			}

			for (int i = 0; i < 3; ++i)
			{
				if (i == myIdx)
				{
					if(mes[i].gameObject.activeSelf == false)
						mes[i].gameObject.SetActive(true);

					if (bmyPit)
					{
						if (mePitInfo[i].activeSelf == false)
						{
							mePitInfo[i].gameObject.SetActive(true);
						}
					}
					else
					{
						if (mePitInfo[i].activeSelf == true)
						{
							mePitInfo[i].gameObject.SetActive(false);
						}
					}
				}
				else
				{
					if (mes[i].gameObject.activeSelf == true)
						mes[i].gameObject.SetActive(false);

					if (mePitInfo[i].activeSelf == true)
						mePitInfo[i].gameObject.SetActive(false);
				}
			}
		}
		else
		{
			// When the player is outside the top three, the rows show AIs 0–2 directly and the
			// player's marker and pit info are hidden.
			for (int i = 0; i < 3; ++i)
			{
				if(mes[i].gameObject.activeSelf == true)
					mes[i].gameObject.SetActive(false);

				if(mePitInfo[i].activeSelf == true)
					mePitInfo[i].gameObject.SetActive(false);

				laps[i].text = string.Format("{0}LAP", aiTrackCount[i]);
			}

			slowInfoCheck(0, 0);
			slowInfoCheck(1, 1);
			slowInfoCheck(2, 2);
		}
		// Clearing the flag makes the rebuild run once per request rather than every step.
		bRankChk = false;
	}

}

/*
 * Plain data holder for one ranking row, filled from parsed JSON by rankWinCtrl.
 */
using UnityEngine;

public class rankUserInfo{
	public int score;
	public int carID;
	public string strClass;
	public int carClass;
	public string userFlag;
	public string userNick;
	public int pvpRaceId;
	public int pvpRaceScore;
	public int rank;
}

/*
 * An opponent's PVP car stats plus profile data; carStateInit replaces pCarInfo with a fresh
 * starting car.
 */
using UnityEngine;

public class pvpAICarStat : pvpcarStat
{
	public PVPCarInfo pCarInfo;
	public int pCrewId;
	public int pSponId;

	public string userNick;
	public string userFlag;
	public string imgaeUrl;
	public int userImageIndex;
	public Texture2D userImage;

	public float xTimes;

	public void carStateInit()
	{
		pCarInfo = new PVPCarInfo();
		pCarInfo.init();
	}
}

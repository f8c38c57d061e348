using UnityEngine;

public class pvpAICarStat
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

	public int gearMax;
	public float rpmMax;
	public float rpm_decrease;
	public float earlyRange;
	public float perfectRange;

	public float[] R_Speed;
	public float[] R_SpeedAdd;
	public float[] rpm_add_gear;
	public float[] rpm_perfect;
	public float[] R1_gearTime;
	public float[] R2_gearTime;

	public float R_tireTime;
	public float R_boostTime;
	public float R_boostPower;

	public float pitTotalTime;
	public float BoostEvtTime;

	public void carStateInit()
	{
		pCarInfo = new PVPCarInfo();
		pCarInfo.init();
	}
}

/*
 * Serializable PVP car record: identity, class letter, the two class factors, and a level and a
 * star count for each of seven parts.
 */
using System;

[Serializable]
public class PVPCarInfo
{
	public int carID;
	public int carClass;
	public string strClass;
	public int colorIndex;
	public float classAdd;
	public float classMinus;

	public int bodyLv;
	public int engineLv;
	public int tireLv;
	public int gearBoxLv;
	public int intakeLv;
	public int bsPowerLv;
	public int bsTimeLv;

	public int bodyStar;
	public int engineStar;
	public int tireStar;
	public int gearBoxStar;
	public int intakeStar;
	public int bsPowerStar;
	public int bsTimeStar;

	/// <summary>
	/// Resets to the starting car: the base car and class IDs, class D, both factors 1, and every
	/// level and star at zero.
	/// </summary>
	public void init()
	{
		carID = 3000;
		carClass = 3100;
		strClass = "D";
		colorIndex = 0;
		classAdd = 1f;
		classMinus = 1f;

		bodyLv = 0;
		engineLv = 0;
		tireLv = 0;
		gearBoxLv = 0;
		intakeLv = 0;
		bsPowerLv = 0;
		bsTimeLv = 0;

		bodyStar = 0;
		engineStar = 0;
		tireStar = 0;
		gearBoxStar = 0;
		intakeStar = 0;
		bsPowerStar = 0;
		bsTimeStar = 0;
	}
}

/*
 * One pit crew: its id and the levels of its five roles. init zeroes the levels but keeps the id.
 */
using System;

[Serializable]
public class CrewInfo
{
	public int crewID;

	public int chiefLv;
	public int driverLv;
	public int tireLv;
	public int jackLv;
	public int gasLv;

	public void init()
	{
		chiefLv = 0;
		driverLv = 0;
		tireLv = 0;
		jackLv = 0;
		gasLv = 0;
	}
}

/*
 * Serializable record of one material; the constructor sets only ID, star level and image, so
 * every numeric stat starts at zero.
 */
using System;

[Serializable]
public class MatInfo
{
	public int MatID;
	public int starLv;
	public string MatImg;
	public int MatLv;

	public int Stat_Default;
	public int Up_Max;
	public int Up_Stat;
	public int Value;
	public int Up_Unit;
	public int Up_Ratio;
	public int Buy_Mat;
	public int Up_Num;

	public MatInfo(int id, int star, string img)
	{
		MatID = id;
		starLv = star;
		MatImg = img;
	}
}

/*
 * One owned car: its id, class, class upgrade, durability and ten part upgrade levels.
 */
using System;

[Serializable]
public class CarInfo
{
	public int carId;
	public int carClass;
	public string strClass;
	public int ClassUp;
	public int mDurability;

	public int engineLv;
	public int R_IntakeLv;
	public int B_IntakeLv;
	public int BodyLv;
	public int RollLv;
	public int RoofLv;
	public int TireLv;
	public int SpoilerLv;
	public int BoostLv;
	public int GearLv;

	public void partInit()
	{
		engineLv = 0;
		R_IntakeLv = 0;
		B_IntakeLv = 0;
		BodyLv = 0;
		RollLv = 0;
		RoofLv = 0;
		TireLv = 0;
		SpoilerLv = 0;
		BoostLv = 0;
		GearLv = 0;

		// partInit keeps the id and class; durability goes to -1 rather than 0.
		mDurability = -1;
	}
}

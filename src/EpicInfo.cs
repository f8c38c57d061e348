/*
 * One epic item's id and level; GameManager turns level 0 into zero ability.
 */
using System;

[Serializable]
public class EpicInfo
{
	public int epicId;
	public int epiclv;
}

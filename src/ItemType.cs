/// <summary>
/// Four item codes with gaps; no member has the value 1 or 3.
/// </summary>
public enum ItemType
{
	UtilFever = 0,
	UtilBarrierTime = 2,
	UtilFeverReward = 4,
	UtilBarrierShield = 5
}

/// <summary>
/// Names the shop ids 6100 through 6104, one member each.
/// </summary>
public enum C_ShopID
{
	ShopID6100 = 6100,
	ShopID6101 = 6101,
	ShopID6102 = 6102,
	ShopID6103 = 6103,
	ShopID6104 = 6104
}

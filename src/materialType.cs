/// <summary>
/// Members carry explicit values, so reordering them does not change their numbers.
/// </summary>
public enum materialType
{
	고급 = 4105,
	지식 = 4115,
	수조 = 4125
}

/// <summary>
/// Says where data comes from; its single value is MYSELF, equal to 0.
/// </summary>
public enum DataFromType
{
	MYSELF = 0
}

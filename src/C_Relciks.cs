/// <summary>
/// Names a single id, 5000.
/// </summary>
public enum C_Relciks
{
	Rel5000 = 5000
}

// Stand-in for NGUI's Localization: no localization file ships, so a key is its own text.
public static class Localization
{
	public static string Get (string key)
	{
		return key;
	}
}

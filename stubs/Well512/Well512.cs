// Stand-in for the Well512 random generator: hands on to System.Random.
using System;

public static class Well512
{
	static Random random = new Random();

	public static int Next (int minValue, int maxValue)
	{
		return random.Next(minValue, maxValue);
	}
}

// Stand-in for the Unbiased Time plugin: the machine's clock.
using System;

public class UnbiasedTime
{
	public static UnbiasedTime Instance = new UnbiasedTime();

	public DateTime Now ()
	{
		return DateTime.Now;
	}
}

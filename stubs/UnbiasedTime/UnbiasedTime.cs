// Stand-in for the Unbiased Time plugin: the machine's clock, moved on by offset (which a test may set).
using System;

public class UnbiasedTime
{
	public static UnbiasedTime Instance = new UnbiasedTime();
	public static TimeSpan offset;

	public DateTime Now ()
	{
		return DateTime.Now + offset;
	}
}

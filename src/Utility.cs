/*
 * Formatting and logging helpers. ChangeMoney shortens a whole-number string to its leading
 * digits, two further digits and a unit; the price formatters show values under 1000 with up to
 * two decimals and send larger ones through ChangeMoney.
 */
using System;
using System.Numerics;
using UnityEngine;

public static class Utility
{
	private static string[] units = { "K", "M", "B", "T" };

	public static string ChangeMoney(string str)
	{
		// A fractional part is cut off, not rounded, before parsing.
		int dot = str.IndexOf('.');
		if (dot >= 0)
		{
			str = str.Substring(0, dot);
		}
		BigInteger value = BigInteger.Parse(str);
		string digits = BigInteger.Abs(value).ToString();
		if (digits.Length <= 3)
		{
			return value.ToString();
		}

		// For 1234567, with seven digits: n=2 and lead=1, giving 1.23M; the two shown decimals are
		// truncated, not rounded.
		int n = (digits.Length - 1) / 3;
		int lead = digits.Length - n * 3;
		string unit;
		if (n <= units.Length)
		{
			unit = units[n - 1];
		}
		else
		{
			// Past T the suffix has two letters: n=5 gives aa, and n=6 gives ab.
			int k = n - units.Length - 1;
			unit = string.Concat((char)('a' + k / 26), (char)('a' + k % 26));
		}
		return string.Format("{0}{1}.{2}{3}", value.Sign < 0 ? "-" : "", digits.Substring(0, lead), digits.Substring(lead, 2), unit);
	}

	public static string FormatPriceDecimalValue(decimal r_num)
	{
		if (Math.Abs(r_num) < 1000)
		{
			return r_num.ToString("0.##");
		}
		return ChangeMoney(decimal.Truncate(r_num).ToString());
	}

	public static string FormatPriceValuedouble(double value)
	{
		if (Math.Abs(value) < 1000)
		{
			return value.ToString("0.##");
		}
		return ChangeMoney(Math.Truncate(value).ToString("F0"));
	}

	public static float ChangeFloat(string str1, string str2)
	{
		return (float)(double.Parse(str1) / double.Parse(str2));
	}

	public static void Log(string str)
	{
		Debug.Log(str);
	}

	public static void LogError(string str)
	{
		Debug.LogError(str);
	}

	public static void LogWarning(string str)
	{
		Debug.LogWarning(str);
	}
}

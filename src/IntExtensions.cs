/*
 * Caches strings for 0–149 and zero-padded "00"–"09" so common numbers can be shown without
 * building new strings. Values outside the caches fall back to ToString.
 */
using UnityEngine;

public static class IntExtensions
{
	public static string[] cachedInts;
	public static string[] cachedTimerInt;

	static IntExtensions()
	{
		cachedInts = new string[150];
		cachedTimerInt = new string[10];
		for (int i = 0; i < cachedInts.Length; i++)
		{
			cachedInts[i] = i.ToString();
		}

		for (int i = 0; i < cachedTimerInt.Length; i++)
		{
			// Pads a single digit: 7 becomes "07".
			cachedTimerInt[i] = string.Format("0{0}", i);
		}
	}

	public static string CachedString(this int i)
	{
		// Negative values and values of 150 or more are formatted each time.
		if (i < cachedInts.Length && i > -1)
		{
			return cachedInts[i];
		}
		else
		{
			return i.ToString();
		}
	}

	public static string CachedTimerString(this int i)
	{
		if (i < cachedTimerInt.Length)
		{
			return cachedTimerInt[i];
		}
		else
		{
			// For 10 and up, 12 gives "12", so a timer shows two digits for 0–99.
			return i.CachedString();
		}
	}
}

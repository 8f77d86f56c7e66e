/*
 * Compares two Color32 values by red, green and blue only, so colors that differ only in alpha
 * count as equal.
 */
using UnityEngine;

public static class Color32Extensions
{
	public static bool Equals(this Color32 a, Color32 b)
	{
		return a.r == b.r && a.g == b.g && a.b == b.b;
	}
}

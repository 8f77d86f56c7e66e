/*
 * Returns a random element; the int Random.Range excludes its upper bound, so every index can come
 * up.
 */
using UnityEngine;

public static class ArrayExtensions
{
	public static T GetRandom<T>(this T[] array)
	{
		return array[Random.Range(0, array.Length)];
	}
}

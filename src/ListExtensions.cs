/*
 * Calls action with the list and each index from 'from' up to but not including 'to'. If from is
 * not less than to, nothing runs; the indices are not checked against the list.
 */
using System;
using System.Collections.Generic;

public static class ListExtensions
{
	public static void DoInRange<T>(this List<T> list, int from, int to, Action<List<T>, int> action)
	{
		for (int i = from; i < to; i++)
		{
			action(list, i);
		}
	}
}

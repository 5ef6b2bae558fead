/*
 * Linear search and count over any sequence, by predicate.
 */
using System;
using System.Collections.Generic;

public static class ListUtils
{
	public static T Find<T>(IEnumerable<T> list, Predicate<T> match)
	{
		foreach (T item in list)
		{
			if (match(item))
			{
				return item;
			}
		}
		// With no match the result is the type's default, such as null or 0.
		return default(T);
	}

	public static int Count<T>(IEnumerable<T> list, Predicate<T> match)
	{
		int count = 0;
		foreach (T item in list)
		{
			if (match(item))
			{
				count++;
			}
		}
		return count;
	}
}

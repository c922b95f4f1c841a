using System;
using System.Collections.Generic;

/// <summary>
/// General helpers.
/// </summary>
public static class Utility
{
	public static void SwapValues<T>(ref T a, ref T b)
	{
		T temp = a;
		a = b;
		b = temp;
	}

	/// <summary>
	/// Minutes, seconds and hundredths, as the race HUDs show times: 65.5 gives "1:05:50".
	/// </summary>
	public static string FormatTimeString(float seconds)
	{
		TimeSpan time = TimeSpan.FromSeconds(seconds);

		return string.Format("{0}:{1:00}:{2:00}", (int)time.TotalMinutes, time.Seconds, time.Milliseconds / 10);
	}

	/// <summary>
	/// Sorts the list in place by the comparer. Stable (an insertion sort), so items that compare
	/// equal keep their order, and racers level on progress keep their places.
	/// </summary>
	public static void Sort<T>(IList<T> list, IComparer<T> comparer)
	{
		for(int i = 1; i < list.Count; i++)
		{
			T item = list[i];
			int j = i - 1;

			while(j >= 0 && comparer.Compare(list[j], item) > 0)
			{
				list[j + 1] = list[j];
				j--;
			}

			list[j + 1] = item;
		}
	}
}

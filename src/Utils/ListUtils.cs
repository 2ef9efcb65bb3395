/*
 * Extension helpers that shuffle a list in place, copy a slice out of an array, and find the key
 * that holds a given value.
 */
using System;
using System.Collections.Generic;

namespace Branovia.FindCommon.Utils
{
	public static class ListUtils
	{
		public static void Shuffle<T>(this IList<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				// Range with int arguments excludes its maximum, so j lies in 0..i and an element
				// may stay where it is, as a Fisher–Yates shuffle needs.
				int j = UnityEngine.Random.Range(0, i + 1);
				T temp = list[i];
				list[i] = list[j];
				list[j] = temp;
			}
		}

		public static T[] SubArray<T>(this T[] data, int index, int length)
		{
			T[] result = new T[length];
			Array.Copy(data, index, result, 0, length);
			return result;
		}

		public static TKey GetKeyByValue<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TValue value)
		{
			foreach (KeyValuePair<TKey, TValue> pair in dictionary)
			{
				if (Equals(pair.Value, value))
				{
					return pair.Key;
				}
			}

			// No match, or an empty dictionary, gives default(TKey), which cannot be told apart
			// from a real key equal to that default.
			return default(TKey);
		}
	}
}

/*
 * Reorders lists in place using Unity's random generator: Shuffle uniformly, and WeightedShuffle
 * by weight.
 */
using System.Collections.Generic;

namespace WowUtility
{
	public static class ListExtensions
	{
		// Fisher-Yates
		public static void Shuffle<T>(this IList<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				Swap(list, i, UnityEngine.Random.Range(0, i + 1));
			}
		}

		// draws the list's order by weight; weights[i] stays the weight of list[i]
		public static void WeightedShuffle<T>(this IList<T> list, IList<float> weights)
		{
			for (int i = 0; i < list.Count - 1; i++)
			{
				float total = 0;
				for (int j = i; j < list.Count; j++)
				{
					total += weights[j];
				}
				float draw = UnityEngine.Random.Range(0f, total);
				// Unity's float Range can return total itself, so picked starts at the last index;
				// otherwise, for example, weights 1 and 3 with a draw of 2 pick the second item.
				int picked = list.Count - 1;
				for (int j = i; j < list.Count; j++)
				{
					draw -= weights[j];
					if (draw < 0)
					{
						picked = j;
						break;
					}
				}
				Swap(list, i, picked);
				Swap(weights, i, picked);
			}
		}

		private static void Swap<T>(IList<T> list, int a, int b)
		{
			T item = list[a];
			list[a] = list[b];
			list[b] = item;
		}
	}
}

/*
 * Yields items lazily in ascending key order by repeatedly picking the minimum from a copy.
 */
using System;
using System.Collections.Generic;

namespace MelraVia
{
	internal static class SortUtil
	{
		public static IEnumerable<TSource> PartialOrderBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector,IComparer<TKey> comparer)
		{
			var lst = new List<TSource>(source);
			// Each pass rescans all remaining items, so taking k results costs k scans.
			while (lst.Count > 0)
			{
				TSource minimum = default(TSource);
				TKey minKey = default(TKey);
				foreach (var el in lst)
				{
					var key = keySelector(el);
					minimum = el;
					minKey = key;
					break;
				}
			    foreach (var el in lst)
			    {
			        var key = keySelector(el);
			        // Strict less-than keeps the earliest of equal keys, so ties keep source
			        // order.
			        if (comparer.Compare(key,minKey)<0)
			        {
			            minimum = el;
			            minKey = key;
			        }
			    }
				yield return minimum;
				lst.Remove (minimum);
				minimum = default(TSource);
			}
		}
	}
}

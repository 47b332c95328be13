/*
 * List extensions: copying a list by cloning each element through ICloneable, and filtering a
 * sequence to the first element of each key.
 */
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.MVVMFramework {
	public static class ObservableExtension {
		/// <summary>
		/// Returns a new List with every element cloned and cast back to T; a null element throws.
		/// </summary>
		public static IList<T> Clone<T>(this IList<T> listToClone) where T : System.ICloneable => listToClone.Select(item => (T)item.Clone()).ToList();

		public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, System.Func<TSource, TKey> keySelector) {
			var knownKeys = new HashSet<TKey>();
			foreach (var element in source) {
				// HashSet.Add returns false for a key already seen, so only the first element per
				// key is yielded, in source order, as the sequence is enumerated.
				if (knownKeys.Add(keySelector(element)))
					yield return element;
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace Nature
{
    /// <summary>
    /// Helper extension methods for arrays and sequences.
    /// </summary>
    public static class Extension
    {
        /// <summary>
        /// Return read-only version of array.
        /// </summary>
        /// <typeparam name="T">The element type.</typeparam>
        /// <param name="array">The array to wrap.</param>
        /// <returns>The read-only array.</returns>
        public static ReadOnlyArray<T> AsReadOnlyArray<T>(this T[] array)
        {
            return new ReadOnlyArray<T>(array);
        } // AsReadOnlyArray()

        /// <summary>
        /// Builds search dictionary key => array index
        /// </summary>
        /// <param name="array">The keys.</param>
        /// <param name="comparer">The key comparer.</param>
        /// <returns>The lookup of key to array index.</returns>
        public static Dictionary<string, int> ToIndexLookup(this string[] array, IEqualityComparer<string> comparer)
        {
            // Each key maps to its position in the array, e.g. {"a","b"} gives a=>0, b=>1.
            // ToDictionary throws if two entries are equal under the comparer. IndexOf rescans the
            // array for every key, so the build time grows with the square of the length.
            return array.ToDictionary<string, string, int>(i => i, i => Array.IndexOf<string>(array, i), comparer);
        } // ToIndexLookup

        // yields only the elements that satisfy the predicate
        public static IEnumerable<T> While<T>(this IEnumerable<T> enumerable, Func<T, bool> predicate)
        {
            using (var enumerator = enumerable.GetEnumerator())
            {
                // Unlike TakeWhile, iteration goes on past an element that fails the predicate.
                // Elements are pulled lazily, one per MoveNext.
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    if (!predicate(current))
                        continue;
                    yield return current;
                }
            }
        } // While

        // yields the first element unconditionally and the rest only if they satisfy the predicate
        public static IEnumerable<T> DoWhile<T>(this IEnumerable<T> enumerable, Func<T, bool> predicate)
        {
            bool first = true;
            using (var enumerator = enumerable.GetEnumerator())
            {
                while(enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    // The predicate is never called for the first element. An empty source yields
                    // nothing.
                    if (first || predicate(current))
                    {
                        yield return current;
                    }
                    first = false;
                }
            }
        } // DoWhile
    } // class Extension
}

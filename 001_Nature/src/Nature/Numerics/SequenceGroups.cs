/*
 * Enumerates every ordering of a fixed array of items. Each item in turn is placed first, and the
 * orderings of the remaining items, produced recursively by a smaller SequenceGroups, fill the
 * rest. The output therefore follows original positions: {a, b, c} yields abc, acb, bac, bca, cab,
 * cba.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

namespace Nature.Numerics
{
    [DebuggerDisplay("Sequence size = {SequenceSize}, Groups count = {GroupsCount}")]
    public class SequenceGroups<T> : IEnumerable<T[]>
    {
        T[] m_items;

        public SequenceGroups(T[] items)
        {
            // A null or empty input yields no arrays, while GroupsCount returns Factorial(0),
            // which is 1.
            m_items = items ?? new T[0];
        }

        public double GroupsCount { get { return Utilities.Factorial(m_items.Length); } }
        public int SequenceSize { get { return m_items.Length; } }

        IEnumerable<T[]> GetStates()
        {
            if (m_items.Length == 1)
            {
                // For one or two items, the stored array itself is yielded first, not a copy.
                yield return m_items;
                yield break;
            }
            if (m_items.Length == 2)
            {
                yield return m_items;
                yield return new[] { m_items[1], m_items[0] };
                yield break;
            }
            for (int i = 0; i < m_items.Length; i++)
            {
                var item = m_items[i];
                var a0 = new T[m_items.Length];
                a0[0] = item;
                var subgroups = new SequenceGroups<T>(m_items.Where((i0, k) => k != i).ToArray());
                foreach (T[] subGroup in subgroups)
                {
                    var j = 0;
                    for (; j < subGroup.Length; j++)
                        a0[j + 1] = subGroup[j];
                    // a0 is reused for every sub-ordering, so each result is cloned before it is
                    // yielded.
                    yield return (T[])a0.Clone();
                }
            }
        }

        IEnumerator<T[]> IEnumerable<T[]>.GetEnumerator()
        {
            return this.GetStates().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetStates().GetEnumerator();
        }
    }
}

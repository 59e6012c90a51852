/*
 * Assigns each distinct value a dense zero-based index in first-seen order and keeps the values in
 * that same order, so an index returned by Register addresses the same value in the array
 * GetValues returns.
 */
using System.Collections.Generic;
using System.Linq;

namespace Nature
{
    public class IndexBuilder<TValue>
    {
        public IndexBuilder()
        {
            m_indexLookup = new Dictionary<TValue, int>();
        }

        /// <summary>
        /// The comparer decides which registrations count as duplicates.
        /// </summary>
        public IndexBuilder(EqualityComparer<TValue> comparer)
        {
            m_indexLookup = new Dictionary<TValue, int>(comparer);
        }
        Dictionary<TValue, int> m_indexLookup;
        List<TValue> m_values = new List<TValue>();
      
        public int Register(TValue value)
        {
            // idx is the next free index; for a value already present it is discarded and the
            // stored index is returned, so a duplicate never grows the lookup or the list.
            var idx = m_indexLookup.Count;
            if (m_indexLookup.ContainsKey(value))
            {
                return m_indexLookup[value];
              
            }
            m_indexLookup.Add(value, idx);
            m_values.Add(value);
            return idx;
        }

        public TValue[] GetValues()
        {
            // Returns a new array; e.g. registering a, b, a yields indexes 0, 1, 0 and values [a,
            // b].
            return m_values.ToArray();
        }


    }
}

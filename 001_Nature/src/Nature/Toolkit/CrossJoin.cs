using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;



namespace Nature.Toolkit
{
    /// <summary>
    /// Represents a cross-joined collection that is based on a collection of collections
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="TCollection"></typeparam>
    public class CrossJoin<T, TCollection> : IEnumerable<T[]>
        where TCollection : class, IEnumerable<T>
    {
        /// <summary>
        /// Wraps each element of the last collection in a one-element array, so it can serve as a
        /// lower segment of width one.
        /// </summary>
        private class SingleElementArraysCollection : IEnumerable<T[]>
        {
            private IEnumerable<T> m_collection;

            public SingleElementArraysCollection(IEnumerable<T> collection)
            {
                m_collection = collection;
            }

            IEnumerator<T[]> IEnumerable<T[]>.GetEnumerator()
            {
                foreach (var value in m_collection)
                {
                    yield return new T[] { value };
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                foreach (var value in m_collection)
                {
                    yield return new T[] { value };
                }
            }
        }



        private TCollection[] m_collections;
        private IEnumerable<T> m_upperCollection;
        private IEnumerable<T[]> m_lowerSegment;

        public CrossJoin(IEnumerable<TCollection> collections)
        {
            // The outer sequence is read once here; the inner collections are enumerated again on
            // every pass and every Count call.
            m_collections = collections.ToArray();
            m_upperCollection = m_collections.FirstOrDefault() ?? Enumerable.Empty<T>();
            // Recursive split: first collection times the cross join of the rest. For
            // {a,b},{1,2},{x} this yields [a,1,x], [a,2,x], [b,1,x], [b,2,x].
            if (m_collections.Length > 2)
            {
                m_lowerSegment = new CrossJoin<T, TCollection>(collections.Skip(1));
            }
            else if (m_collections.Length == 2)
            {
                m_lowerSegment = new SingleElementArraysCollection(m_collections.Last());
            }
            else
            {
                // With zero or one collection the lower segment is empty; GetEnumerator emits
                // one-element rows itself, and with zero collections the empty upper collection
                // yields nothing.
                m_lowerSegment = new T[0][];
            }
        }

        /// <summary>
        /// Retrieves the source collections used to generate this cross-joined collections.
        /// </summary>
        public TCollection[] GetBaseCollections()
        {
            // Returns a copy, so callers cannot replace entries; BaseCollections hands out the
            // internal array itself.
            return m_collections.ToArray();
        }



        #region Collections
        /// <summary>
        /// Gets a source collection by the specified index.
        /// </summary>
        /// <param name="index">The index of source collection.</param>
        /// <returns></returns>
        public TCollection this[int index]
        {
            get
            {
                return m_collections[index];
            }
        }

        /// <summary>
        /// Gets all cross-joined collections.
        /// </summary>
        public IEnumerable<TCollection> BaseCollections
        {
            get
            {
                return m_collections;
            }
        }

        /// <summary>
        /// Searches the source collections in the current one for the specified object and returns
        /// the zero-based index of the first occurrence.
        /// </summary>
        /// <param name="collection">The source collection to locate in the current.</param>
        /// <returns></returns>
        public int IndexOf(TCollection collection)
        {
            return Array.IndexOf(m_collections, collection);
        }
        #endregion



        #region IEnumerable<T[]> Members
        /// <summary>
        /// Gets the number of collections in the current cross-joined collection.
        /// </summary>
        public int Length
        {
            get { return m_collections.Length; }
        }

        /// <summary>
        /// Gets the number of elements in the current cross-joined collection.
        /// </summary>
        public int Count()
        {
            // Zero collections give 0, and any empty collection makes the product 0. For sizes 2,
            // 3 and 4 the count is 24.
            int count = m_collections.Length > 0 ? 1 : 0;
            foreach (var collection in m_collections)
            {
                count *= collection.Count();
            }
            return count;
        }

        public IEnumerator<T[]> GetEnumerator()
        {
            foreach (var upperValue in m_upperCollection)
            {
                // One buffer is reused for every lower row of this upper value, so each yielded
                // row is cloned; the single-collection row is yielded directly because the buffer
                // is not reused afterwards.
                var values = new T[m_collections.Length];
                values[0] = upperValue;
                foreach (var lowerArray in m_lowerSegment)
                {
                    for (int j = 1; j < values.Length; j++)
                    {
                        values[j] = lowerArray[j - 1];
                    }
                    yield return (T[])values.Clone();
                }
                if (values.Length == 1)
                {
                    yield return values;
                }
            }
        }



        /// <summary>
        /// Allocates a fresh array per row instead of cloning; rows come in the same order as the
        /// generic enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            foreach (var upperValue in m_upperCollection)
            {
                foreach (var lowerArray in m_lowerSegment)
                {
                    var values = new T[m_collections.Length];
                    values[0] = upperValue;
                    for (int j = 0; j < lowerArray.Length; j++)
                    {
                        values[j + 1] = lowerArray[j];
                    }
                    yield return values;
                }
                if (m_collections.Length == 1)
                {
                    yield return new T[] { upperValue };
                }
            }
        }
        #endregion
    }



    /// <summary>
    /// Represents a cross-joined collection that is based on a collection of kernel element collections
    /// </summary>
    /// <typeparam name="T">The type of kernel element in the collections.</typeparam>
    public class CrossJoin<T> : CrossJoin<T, IEnumerable<T>>
    {
        public CrossJoin(IEnumerable<IEnumerable<T>> collections)
            : base(collections)
        {

        }
    }



    /// <summary>
    /// Represents a cross-joined collection that is based on a collection of collections
    /// with elements of type object.
    /// </summary>
    public class CrossJoin : CrossJoin<object>
    {
        public CrossJoin(IEnumerable<IEnumerable<object>> collections)
            : base(collections)
        {

        }
    }
}

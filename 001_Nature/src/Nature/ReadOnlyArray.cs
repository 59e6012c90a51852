/*
 * Gives read-only indexing, search and enumeration over an existing array without copying it;
 * arrays convert to it implicitly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Nature
{
    /// <summary>
    /// Read-only view of an array; the wrapped array is read in place.
    /// </summary>
    public class ReadOnlyArray<T> : IEnumerable<T>
    {
        public ReadOnlyArray(T[] data)
        {
            Data = data;
        }

        /// <summary>
        /// Exposes the wrapped array itself, so writes through Data or the original array show
        /// through this view.
        /// </summary>
        public T[] Data { get; private set; }

        public int Length { get { return Data.Length; } }

        public T this[int index] { get { return Data[index]; } }

        public int IndexOf(T item)
        {
            return Array.IndexOf(Data, item);
        }

        public int IndexOf(Func<T, bool> predicate)
        {
            // Returns -1 when no item matches.
            return Array.FindIndex(Data, item => predicate(item));
        }

        public static implicit operator ReadOnlyArray<T>(T[] data)
        {
            // A null array converts to null rather than to an empty view.
            return data == null ? null : new ReadOnlyArray<T>(data);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>)Data).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Data.GetEnumerator();
        }
    }
}

/*
 * A stack-based object pool: Acquire hands out an idle wrapper or builds a new one through
 * CreateNew, and disposing the wrapper pushes it back with Release, so items are reused last-in
 * first-out. GenericObjectPool supplies CreateNew from a delegate, and CreateObjectPool creates
 * one. Push and pop run under a write lock; the stack has no upper size limit and never discards
 * items.
 */
using Nature;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Nature.Toolkit
{
    [DebuggerDisplay("Count: {Count}")]
    public abstract class ObjectPool<T> : IObjectPool<T>
    {
        public static IObjectPool<T> CreateObjectPool(Func<T> constructor)
        {
            return new GenericObjectPool<T>(constructor);
        }

        public int Count
        {
            get { return m_items.Count; }
        }



        /// <summary>
        /// Holds only idle items; wrappers that have been handed out are not tracked.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        Stack<ObjectPoolItem<T>> m_items = new Stack<ObjectPoolItem<T>>(10);
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ReaderWriterLockSlim m_slim = new ReaderWriterLockSlim();

        protected abstract ObjectPoolItem<T> CreateNew();
        public ObjectPoolItem<T> Acquire()
        {
            this.m_slim.EnterWriteLock();
            try
            {
                // CreateNew, and with it the constructor delegate, runs while the write lock is
                // held.
                var item = m_items.Count > 0 ? m_items.Pop() : this.CreateNew();
                return item;
            }
            finally
            {
                this.m_slim.ExitWriteLock();
            }
        }

        /// <summary>
        /// There is no duplicate check: a wrapper released twice sits on the stack twice, and two
        /// later Acquire calls both receive it.
        /// </summary>
        public void Release(ObjectPoolItem<T> obj)
        {
            this.m_slim.EnterWriteLock();
            try
            {
                m_items.Push(obj);
            }
            finally
            {
                this.m_slim.ExitWriteLock();
            }

        }
    }

    public abstract class ObjectPoolItem<T> : IDisposable
    {
        private T m_item;
        private IObjectPool<T> m_pool;

        public T Unwrap()
        {
            return m_item;
        }


        protected ObjectPoolItem(IObjectPool<T> pool, T item)
        {
            m_item = item;
            m_pool = pool;
        }

        public override string ToString()
        {
            return m_item.ToString();
        }

        public override int GetHashCode()
        {
            return m_item.GetHashCode();
        }

        /// <summary>
        /// Returns the wrapper to its pool, so a using block around Acquire gives the item back at
        /// its end; after that the same item may be handed to another caller.
        /// </summary>
        void IDisposable.Dispose()
        {
            m_pool.Release(this);
        }
    }

    class GenericObjectPool<T> : ObjectPool<T>
    {
        Func<T> m_constructor;
        internal GenericObjectPool(Func<T> constructor)
        {
            m_constructor = constructor;
        }

        protected override ObjectPoolItem<T> CreateNew()
        {
            return new GenericObjectPoolItem<T>(this, m_constructor());
        }
    }

    class GenericObjectPoolItem<T> : ObjectPoolItem<T>
    {
        internal GenericObjectPoolItem(GenericObjectPool<T> pool , T item): base(pool, item)
        {
        }

    }

}

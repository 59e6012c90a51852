/*
 * Keeps one pool per item type, keyed by typeof(T), and hands out items by type. Registering the
 * same type again replaces its pool, and Acquire for an unregistered type throws
 * ObjectPoolNotRegisteredException.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace Nature.Toolkit
{
    [DebuggerDisplay("Number of pools: {Count}")]
    public class ObjectPoolContainer
    {

        public void Register<T>(IObjectPool<T> pool)
        {
            m_pools[typeof(T)] = pool;
        }

        public void Register<T>(Func<T> itemConstructor)
        {
            m_pools[typeof(T)] = new GenericObjectPool<T>(itemConstructor);
        }

        public void Register<T>()
            where T: new()
        {
            // Value types are built through Activator.CreateInstance, classes through new T().
            m_pools[typeof(T)] = new GenericObjectPool<T>(new Func<T>(() => (typeof(T)).IsClass ? new T() : Activator.CreateInstance<T>()));
        }

        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        Hashtable m_pools = new Hashtable();

        public int Count { get { return m_pools.Count; } }

        public ObjectPoolItem<T> Acquire<T>()
        {
            try
            {
                // Hashtable returns null for a missing key, so Acquire is called on null and
                // raises NullReferenceException, which is mapped to
                // ObjectPoolNotRegisteredException; a NullReferenceException thrown inside a
                // registered pool's Acquire is reported the same way.
                return ((IObjectPool<T>)m_pools[typeof(T)]).Acquire();
            }
            catch(NullReferenceException)
            {
                throw new ObjectPoolNotRegisteredException(typeof(T));
            }
        }
    }

    public class ObjectPoolNotRegisteredException: InvalidOperationException
    {
        public ObjectPoolNotRegisteredException(Type type)
        {
            this.ItemType = type;
        }

        public Type ItemType { get; private set; }
    }
        
}

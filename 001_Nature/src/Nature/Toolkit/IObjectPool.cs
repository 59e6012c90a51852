/*
 * Pool contract: Acquire hands out a wrapped item, and Release takes one back.
 */
namespace Nature.Toolkit {
    public interface IObjectPool<T> {
        ObjectPoolItem<T> Acquire();
        void Release(ObjectPoolItem<T> obj);
    }
}

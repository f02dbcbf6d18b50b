// Stand-in for the engine's object pool (UnityEngine.Pool.ObjectPool): reuses released items,
// creates new ones when none is free, and destroys releases beyond maxSize.
using System;
using System.Collections.Generic;

namespace UnityEngine.Pool
{
    public class ObjectPool<T> : IDisposable where T : class
    {
        readonly Stack<T> free = new Stack<T>();
        readonly Func<T> createFunc;
        readonly Action<T> actionOnGet, actionOnRelease, actionOnDestroy;
        readonly bool collectionCheck;
        readonly int maxSize;

        public ObjectPool(Func<T> createFunc, Action<T> actionOnGet = null, Action<T> actionOnRelease = null,
            Action<T> actionOnDestroy = null, bool collectionCheck = true, int defaultCapacity = 10, int maxSize = 10000)
        {
            // Neither argument is checked here, whereas Unity's pool throws for a null createFunc
            // or for a maxSize of zero or less.
            this.createFunc = createFunc;
            this.actionOnGet = actionOnGet;
            this.actionOnRelease = actionOnRelease;
            this.actionOnDestroy = actionOnDestroy;
            this.collectionCheck = collectionCheck;
            this.maxSize = maxSize;
        }

        public int CountAll { get; private set; }
        public int CountInactive => free.Count;
        public int CountActive => CountAll - CountInactive;

        public T Get()
        {
            T item;
            if (free.Count == 0) { item = createFunc(); CountAll++; }
            else item = free.Pop();
            actionOnGet?.Invoke(item);
            return item;
        }

        public void Release(T element)
        {
            if (collectionCheck && free.Contains(element))
                throw new InvalidOperationException("Trying to release an object that has already been released to the pool.");
            actionOnRelease?.Invoke(element);
            if (free.Count < maxSize) free.Push(element);
            else { CountAll--; actionOnDestroy?.Invoke(element); }
        }

        public void Clear()
        {
            foreach (T item in free) actionOnDestroy?.Invoke(item);
            free.Clear();
            CountAll = 0;
        }

        public void Dispose() => Clear();
    }
}

/*
 * Stores values by key under one lock, with an optional size limit that drops the oldest inserted
 * key first. SetValue adds or overwrites and marks the value snapshot stale. GetValueList rebuilds
 * that snapshot only when it is stale, and GetRandomValue picks from it. With a nonzero limit,
 * each new key is appended to a history list. Once that list holds limit keys, the key at its
 * front is removed before the next insert. Cached values that implement IDisposable are disposed
 * only by Clear(true) or Dispose(), not when they are evicted.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace GallaRen.Caching
{
    public class FmCache<TCachedType, TKeyType>
        where TCachedType : class
    {
        private bool disposed = false;
        /// <summary>
        /// Zero means unlimited; the value is set only through the constructor.
        /// </summary>
        private readonly int cacheSizeLimit = 0;
        private bool CacheLimitActive
        {
            get
            {
                return this.cacheSizeLimit != 0;
            }
        }

        private readonly object cacheSyncObject = new object();
        private Dictionary<TKeyType, TCachedType> cache = new Dictionary<TKeyType, TCachedType>();
        /// <summary>
        /// Keys in insertion order, with index 0 the oldest; filled only while a limit is active,
        /// and overwriting an existing key does not move it.
        /// </summary>
        private List<TKeyType> cacheHistoryList = new List<TKeyType>();
        private List<TCachedType> valueList = new List<TCachedType>();
        /// <summary>
        /// Set to false by every SetValue and Clear, so the next GetValueList call refills
        /// valueList from the dictionary.
        /// </summary>
        private bool isValueListUpToDate;

        public FmCache()
        {
        }

        public FmCache(int sizeLimit)
        {
            this.cacheSizeLimit = sizeLimit;
        }

        /// <summary>
        /// Values are disposed before the dictionary is emptied, because afterwards the cache holds
        /// no reference to them.
        /// </summary>
        public void Clear(bool dispose)
        {
            lock (cacheSyncObject)
            {
                if (dispose)
                {
                    DisposeObjects();
                }

                cache.Clear();
                cacheHistoryList.Clear();
                isValueListUpToDate = false;
            }
        }

        private void DisposeObjects()
        {
            foreach (TCachedType item in cache.Values)
            {
                IDisposable entry = item as IDisposable;
                if (entry != null)
                {
                    entry.Dispose();
                }
            }
        }

        /// <summary>
        /// A miss returns null (TCachedType is a class), so a missing key and a key stored with
        /// null look the same to callers and to ContainsKey.
        /// </summary>
        public TCachedType GetValue(TKeyType key)
        {
            Monitor.Enter(cacheSyncObject);
            try
            {
                TCachedType value;
                if (!cache.TryGetValue(key, out value))
                {
                    return default(TCachedType);
                }
                return value;
            }
            finally
            {
                Monitor.Exit(cacheSyncObject);
            }
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so a reference a caller keeps is cleared
        /// and refilled by later calls after any write.
        /// </summary>
        public List<TCachedType> GetValueList()
        {
            lock (cacheSyncObject)
            {
                if (!isValueListUpToDate)
                {
                    this.valueList.Clear();
                    this.valueList.AddRange(this.cache.Values);
                    this.isValueListUpToDate = true;
                }

                return this.valueList;
            }
        }

        /// <summary>
        /// GetValueList takes the same lock again, which Monitor allows for the thread that already
        /// holds it.
        /// </summary>
        public TCachedType GetRandomValue()
        {
            lock (cacheSyncObject)
            {
                List<TCachedType> list = GetValueList();
                if (list.Count == 0)
                {
                    return default(TCachedType);
                }
                else
                {
                    return list[LorroMex.Helper.FmRandom.Next(0, list.Count)];
                }
            }
        }

        public bool ContainsKey(TKeyType key)
        {
            return (GetValue(key) != null);
        }

        public void SetValue(TKeyType key, TCachedType cachedValue)
        {
            Monitor.Enter(cacheSyncObject);
            try
            {
                // Reset before the early return below, so overwriting an existing key also makes
                // the snapshot stale.
                isValueListUpToDate = false;

                if (cache.ContainsKey(key))
                {
                    cache[key] = cachedValue;
                    return;
                }

                // Example with limit 2: after A and B the history is [A, B]; inserting C removes A
                // from both cache and history, leaving [B, C].
                if (this.CacheLimitActive && cacheHistoryList.Count == this.cacheSizeLimit)
                {
                    TKeyType oldestKey = cacheHistoryList[0];
                    cache.Remove(oldestKey);
                    cacheHistoryList.RemoveAt(0);
                }
                cache[key] = cachedValue;
                if (this.CacheLimitActive)
                {
                    cacheHistoryList.Add(key);
                }
            }
            finally
            {
                Monitor.Exit(cacheSyncObject);
            }
        }

        /// <summary>
        /// The finalizer passes false, so cached values are not touched and only the disposed flag
        /// is set.
        /// </summary>
        ~FmCache()
        {
            Dispose(false);
        }

        /// <summary>
        /// The disposed flag stops a second call from disposing the values again; the dictionary
        /// itself is left filled.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    DisposeObjects();
                }
            }
            disposed = true;
        }

        public void Dispose()
        {
           Dispose(true);
           System.GC.SuppressFinalize(this);
        }
    }
}

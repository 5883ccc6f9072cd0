/*
 * Hands out one shared lock object per cache URI, so callers can lock on it while they work on
 * that entry. All map access is serialized on SyncRoot.
 */
using System;
using System.Collections.Generic;

namespace BestHTTP.Caching
{
    internal sealed class HTTPCacheFileLock
    {
        static Dictionary<Uri, object> FileLocks = new Dictionary<Uri, object>();
        static object SyncRoot = new object();

        internal static object Acquire(Uri uri)
        {
            lock(SyncRoot)
            {
                object @lock;

                if (!FileLocks.TryGetValue(uri, out @lock))
                {
                    // The first Acquire for a URI creates its object. After Remove or Clear, the
                    // next Acquire creates a new one.
                    FileLocks.Add(uri, @lock = new object());
                }

                return @lock;
            }
        }

        internal static void Remove(Uri uri)
        {
            lock (SyncRoot)
            {
                if (FileLocks.ContainsKey(uri))
                {
                    FileLocks.Remove(uri);
                }
            }
        }

        internal static void Clear()
        {
            lock (SyncRoot)
            {
                FileLocks.Clear();
            }
        }
    }
}

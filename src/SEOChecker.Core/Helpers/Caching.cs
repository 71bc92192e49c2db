/*
 * Wraps the ASP.NET runtime cache with a one-hour absolute expiry and keeps its own list of the
 * keys it inserted, so ClearCache can remove exactly those entries. Adds and removals take one
 * shared lock. An add is skipped while the key still holds a value, so the first stored item stays
 * until it expires or is removed. The file-based overloads also evict an entry when the watched
 * file changes. ClearCache can also ask Umbraco's distributed cache to refresh all servers.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;
using SEOChecker.Core.Providers.LogProvider;

namespace SEOChecker.Core.Helpers
{
    public static class Caching
    {
        private static object _lock = new Object();
        /// <summary>
        /// Keys added through AddToCache. Entries are not pruned when they expire, so the list can
        /// name keys that are no longer cached; RemoveFromCache tolerates that.
        /// </summary>
        private static List<string> _cacheIdentifiers = new List<string>();
        const int CACHINGINMINUTES = 60;

        public static void AddToCache(object itemToCache, string cacheIdentifier)
        {
            lock (_lock)
            {
                if (HttpRuntime.Cache[cacheIdentifier] == null)
                {
                    AddCacheId(cacheIdentifier);
                    // Absolute expiry is sixty minutes from now, with no sliding expiration.
                    HttpRuntime.Cache.Insert(cacheIdentifier, itemToCache, null,
                                           DateTime.Now.AddMinutes(CACHINGINMINUTES), TimeSpan.Zero);
                }
            }
        }

        public static void AddToCache(object itemToCache, string cacheIdentifier, string fileNameToWatch)
        {
            lock (_lock)
            {
                if (HttpRuntime.Cache[cacheIdentifier] == null)
                {
                    AddCacheId(cacheIdentifier);
                    // The watched file name goes through IO.MapPath before CacheDependency watches
                    // it. The next overload hands the name to CacheDependency as given.
                    HttpRuntime.Cache.Insert(cacheIdentifier, itemToCache, new CacheDependency(IO.MapPath(fileNameToWatch)),
                                           DateTime.Now.AddMinutes(CACHINGINMINUTES), TimeSpan.Zero);
                }
            }
        }

        public static void AddToCache(object itemToCache, string cacheIdentifier, string fileNameToWatch, bool isFullPath)
        {
            lock (_lock)
            {
                if (HttpRuntime.Cache[cacheIdentifier] == null)
                {
                    AddCacheId(cacheIdentifier);
                    HttpRuntime.Cache.Insert(cacheIdentifier, itemToCache, new CacheDependency(fileNameToWatch),
                                           DateTime.Now.AddMinutes(CACHINGINMINUTES), TimeSpan.Zero);
                }
            }
        }

        /// <summary>
        /// Reads without taking the lock. It returns null when the key is missing, has expired or
        /// holds an object of another type.
        /// </summary>
        public static T GetFromCache<T>(string cacheIdentifier) where T : class
        {
            return HttpRuntime.Cache[cacheIdentifier] as T;
        }


        public static void RemoveFromCache(string cacheIdentifier)
        {
            lock (_lock)
            {
                if (HttpRuntime.Cache[cacheIdentifier] != null)
                {
                    HttpRuntime.Cache.Remove(cacheIdentifier);
                }
            }
        }

        /// <summary>
        /// Reached only from inside the lock held by the AddToCache overloads, so the
        /// check-then-add on the list runs serialized.
        /// </summary>
        private static  void AddCacheId(string cacheId)
        {
            if (!CacheIds.Contains(cacheId))
            {
                CacheIds.Add(cacheId);
            }
        }

        private static List<string> CacheIds
        {
            get { return _cacheIdentifiers; }
            set
            {
                lock (_lock)
                {
                    _cacheIdentifiers = value;
                }
            }
        }

        public static void ClearCache()
        {
            ClearCache(false);
        }

        public static void ClearCache(bool disableDistributeServerNotifications)
        {
            // Each key is removed through RemoveFromCache, which takes the lock once per key. The
            // key list is then replaced with an empty one.
            foreach (var cacheId in CacheIds)
            {
                RemoveFromCache(cacheId);
            }

            CacheIds = new List<string>();

            try
            {
                // Passing true skips the notification to other servers. An exception from the
                // distributed refresh is logged and not rethrown, so the local clear still stands.
                if (!disableDistributeServerNotifications)
                {
                    global::Umbraco.Web.Composing.Current.DistributedCache.RefreshAll(CacheRefresher.UniqueId);
                }
            }
            catch (Exception e)
            {
                Logging.AddError<object>("Can't clear cache for distributed servers", e);
            }

        }
    }
}

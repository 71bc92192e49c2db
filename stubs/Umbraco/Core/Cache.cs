// Stand-in for the Umbraco 8 host: application caches and cache refreshers (single server, so a
// distributed refresh runs the refresher locally).
using System;
using System.Collections.Concurrent;
using System.Linq;
using Umbraco.Core.Events;

namespace Umbraco.Core.Cache
{
    public interface IAppCache
    {
        object Get(string key, Func<object> factory);
        void Clear();
        void Clear(string key);
    }

    public interface IAppPolicyCache : IAppCache
    {
    }

    /// <summary>An in-memory cache of the process.</summary>
    public class ObjectCacheAppCache : IAppPolicyCache
    {
        /// <summary>
        /// Items stay until Clear removes them, with no expiry or memory limit, unlike Umbraco's
        /// ObjectCacheAppCache, which keeps them in a MemoryCache that can evict them.
        /// </summary>
        private readonly ConcurrentDictionary<string, object> _items = new ConcurrentDictionary<string, object>();

        public object Get(string key, Func<object> factory) => _items.GetOrAdd(key, k => factory());

        public void Clear() => _items.Clear();

        public void Clear(string key) => _items.TryRemove(key, out _);
    }

    public class AppCaches
    {
        public AppCaches(IAppPolicyCache runtimeCache)
        {
            RuntimeCache = runtimeCache;
        }

        public IAppPolicyCache RuntimeCache { get; }
    }

    public enum MessageType
    {
        RefreshAll,
        RefreshById,
        RemoveById
    }

    public class CacheRefresherEventArgs : EventArgs
    {
        public CacheRefresherEventArgs(object msgObject, MessageType type)
        {
            MessageType = type;
            MessageObject = msgObject;
        }

        public object MessageObject { get; }
        public MessageType MessageType { get; }
    }

    public interface ICacheRefresher
    {
        Guid RefresherUniqueId { get; }
        string Name { get; }
        void RefreshAll();
        void Refresh(int id);
        void Remove(int id);
    }

    public abstract class CacheRefresherBase<TInstanceType> : ICacheRefresher
        where TInstanceType : class, ICacheRefresher
    {
        public static event TypedEventHandler<TInstanceType, CacheRefresherEventArgs> CacheUpdated;

        protected CacheRefresherBase(AppCaches appCaches)
        {
            AppCaches = appCaches;
        }

        protected abstract TInstanceType This { get; }

        protected AppCaches AppCaches { get; }

        public abstract Guid RefresherUniqueId { get; }

        public abstract string Name { get; }

        public virtual void RefreshAll() => OnCacheUpdated(This, new CacheRefresherEventArgs(null, MessageType.RefreshAll));

        public virtual void Refresh(int id) => OnCacheUpdated(This, new CacheRefresherEventArgs(id, MessageType.RefreshById));

        public virtual void Remove(int id) => OnCacheUpdated(This, new CacheRefresherEventArgs(id, MessageType.RemoveById));

        protected static void OnCacheUpdated(TInstanceType sender, CacheRefresherEventArgs args) => CacheUpdated?.Invoke(sender, args);
    }
}

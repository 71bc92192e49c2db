using SEOChecker.Core.Extensions;

namespace SEOChecker.Core.Helpers
{
    using System.Collections.Generic;

    /// <summary>
    /// The URL dictionary lives in the shared cache, so clearing that cache entry or letting it
    /// expire empties it.
    /// </summary>
    public class UrlCache : SingleTon<UrlCache>
    {
        private static readonly object _lock = new object();

        private const string CachedUrlKey = "SEOChecker.CachedUrls";

        public RequestStatus GetRequestStatus(string url)
        {
            RequestStatus status = null;
            // Reads take the same lock as Add, so a lookup cannot overlap an Add on another thread.
            lock (_lock)
            {
                Urls.TryGetValue(url, out status);
            }
            return status;
        }

        public void Add(string url, RequestStatus status)
        {
            lock (_lock)
            {
                // The first status recorded for a URL is kept, and later Adds for the same URL are
                // ignored.
                Dictionary<string, RequestStatus> urls = Urls;
                if (!urls.ContainsKey(url))
                {
                    urls.Add(url, status);
                }
            }
        }

        public void ClearUrlCache()
        {
            Caching.RemoveFromCache(CachedUrlKey);
        }

        private Dictionary<string, RequestStatus> Urls
        {
            get
            {
                // A missing entry is replaced with a new empty dictionary. This is done under the
                // lock, so only one thread creates and caches it.
                lock (_lock)
                {
                    Dictionary<string, RequestStatus> status = Caching.GetFromCache<Dictionary<string, RequestStatus>>(CachedUrlKey);
                    if (status == null)
                    {
                        status = new Dictionary<string, RequestStatus>();
                        Caching.AddToCache(status, CachedUrlKey);
                    }
                    return status;
                }
            }
        }
    }
}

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
            // Reads are not locked, so a lookup can overlap an Add running on another thread.
            if (Urls.ContainsKey(url))
            {
                status = Urls[url];
            }
            return status;
        }

        public void Add(string url, RequestStatus status)
        {
            lock (_lock)
            {
                // The first status recorded for a URL is kept, and later Adds for the same URL are
                // ignored.
                if (!Urls.ContainsKey(url))
                {
                    Urls.Add(url, status);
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
                // A missing entry is replaced with a new empty dictionary. Two threads can each
                // create one, and whichever is cached last wins.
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

using Umbraco.Core;
using Umbraco.Core.Composing;
using Umbraco.Core.Events;
using Umbraco.Core.Cache;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Providers;

namespace SEOChecker.Events
{
    /// <summary>
    /// Umbraco startup class
    /// </summary>
    public class StartupEvents : IComponent
    {
        /// <summary>
        /// Register event handler methods
        /// </summary>
        public void Initialize()
        {
            // assign event to ensure the cache is updated when the cache refresher fires
            CacheRefresherBase<CacheRefresher>.CacheUpdated += CacheCustomEvents_CacheUpdated;
        }

        /// <summary>
        /// Unused. Not Required
        /// </summary>
        public void Terminate()
        { }

        // ensure the cache is updated when the cache refresher fires
        private void CacheCustomEvents_CacheUpdated(CacheRefresher sender, CacheRefresherEventArgs e)
        {
            // clear the cache and allow it to resync
            Caching.ClearCache(true);

            // log the cache synchronisation event
            LogProvider.Logging.AddInfo<CacheRefresher>("SEO Checker cache cleared by ICacheRefresher Event");
        }
    }
}

/*
 * Flags for the redirect feature. UrlRedirectComponent hooks its request handlers only when
 * Enabled is true, and it appends the query string to redirects when ForwardQuerystring is set.
 */
namespace SEOChecker.Core.Config
{
    public class RedirectConfig
    {
        public bool Enabled { get; set; }
        public bool StoreDomain { get; set; }
        public bool EnableUrlHistoryTracking { get; set; }
        public bool StoreQueryString { get; set; }
        public bool ForwardQuerystring { get; set; }
        public bool RedirectWhenNodeExists { get; set; }
    }
}

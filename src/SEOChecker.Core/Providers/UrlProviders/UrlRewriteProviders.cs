/*
 * Rewrites a URL by first resolving it through UriResolvers, then letting every
 * UrlRewriteProviderBase implementation, in ascending Prio order, change a builder copy of it in
 * turn. Only paths that UmbracoUrlHelper treats as website requests are handed to the providers;
 * other URLs come back unchanged. The outcome is a UrlRewriteResult pairing the original and
 * rewritten strings.
 */
using System.Collections.Generic;
using Umbraco.Core.Composing;
using SEOChecker.Core.Config;
using SEOChecker.Core.Extensions.UmbracoExtensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Providers.UrlRewriteProvider;

namespace SEOChecker.Core.Providers.UrlProviders
{
    public class UrlRewriteResult
    {
        public UrlRewriteResult(string originalurl, string rewriteUrl)
        {
            OriginalUrl = originalurl;
            // An unchanged URL is stored as empty, so MustRewrite is false; the comparison is
            // case-sensitive, so "/A" against "/a" counts as a rewrite.
            RewriteUrl = rewriteUrl.Equals(originalurl)
                             ? string.Empty
                             : rewriteUrl;
        }

        public string OriginalUrl { get; private set; }

        public string RewriteUrl { get; private set; }

        public bool MustRewrite
        {
            get
            {
                return !string.IsNullOrWhiteSpace(RewriteUrl) && !RewriteUrl.Equals(OriginalUrl);
            }
        }
    }

    public class UrlRewriteProviders
    {
        private static readonly object _lock = new object();
        private static List<UrlRewriteProviderBase> _providers;

        public static UrlRewriteResult RewriteUrl(string url, UrlRewriteConfig config)
        {
            var absolutePathUri = new System.UriBuilder(UriResolvers.UriResolvers.Instance.ResolveUri(new System.Uri(url)));
            var urlBuilder = new UrlBuilder(absolutePathUri);
            var rewriteUrl = new UrlBuilder(absolutePathUri, true);
            if (UmbracoUrlHelper.IsWebsiteRequest(urlBuilder.Path))
            {                
                foreach (var provider in Providers)
                {
                    // Providers edit rewriteUrl in place, and the config is converted again for
                    // each provider call.
                    provider.RewriteUrl(rewriteUrl, config.ToUrlRewriteConfiguration());
                }
                return new UrlRewriteResult(urlBuilder.ToString(), rewriteUrl.ToString());
            }
            // Both strings are the same here, so the result reports no rewrite.
            return new UrlRewriteResult(urlBuilder.ToString(), urlBuilder.ToString());
        }
        protected static List<UrlRewriteProviderBase> Providers
        {
            get
            {
                // On first access the list is filled and sorted by ascending Prio under the lock.
                if (_providers == null)
                {
                    lock (_lock)
                    {
                        _providers = new List<UrlRewriteProviderBase>();
                        var foundProviders = global::Umbraco.Core.Composing.TypeFinder.FindClassesOfType<UrlRewriteProviderBase>();
                        foreach (var providerType in foundProviders)
                            _providers.Add(System.Activator.CreateInstance(providerType) as UrlRewriteProviderBase);

                        _providers.Sort((p1, p2) => p1.Prio.CompareTo(p2.Prio));
                    }
                }
                return _providers;
            }
        }
    }
}

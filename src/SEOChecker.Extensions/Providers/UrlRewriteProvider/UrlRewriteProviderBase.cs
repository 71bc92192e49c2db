/*
 * Base class for rewrite steps, which change a UrlBuilder in place from the configuration. Prio
 * defaults to 100.
 */
using SEOChecker.Extensions.Umbraco.Context;

namespace SEOChecker.Extensions.Providers.UrlRewriteProvider
{
    public abstract class UrlRewriteProviderBase
    {
        public virtual int Prio
        {
            get { return 100; }
        }
        public abstract void RewriteUrl(UrlBuilder builder, UrlRewriteConfiguration config);

    }
}

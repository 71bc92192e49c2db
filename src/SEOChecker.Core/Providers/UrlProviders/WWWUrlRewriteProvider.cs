using System;
using SEOChecker.Extensions.Providers.UrlRewriteProvider;

namespace SEOChecker.Core.Providers.UrlProviders
{
    /// <summary>
    /// Adds "www." to the host when the www setting is on, and removes it when the setting is off.
    /// </summary>
    public class WWWUrlRewriteProvider : UrlRewriteProviderBase
    {
        public override void RewriteUrl(UrlBuilder builder, UrlRewriteConfiguration config)
        {
            var isWWWHost = builder.Host.StartsWith("www.", StringComparison.InvariantCultureIgnoreCase);
            if (config.ForcewwwUrls == true && !isWWWHost)
            {
                builder.Host = "www." + builder.Host;
            }
            else if (config.ForcewwwUrls == false && isWWWHost)
            {
                builder.Host = builder.Host.Substring(4);
            }
        }
    }
}

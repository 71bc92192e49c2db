using SEOChecker.Core.Extensions;
using SEOChecker.Extensions.Providers.UrlRewriteProvider;

namespace SEOChecker.Core.Providers.UrlProviders
{
    /// <summary>
    /// Adds a trailing slash to paths without a file extension when the setting is on, and removes
    /// it (from any path but the root) when the setting is off.
    /// </summary>
    public class TrailingSlashUrlRewriteProvider : UrlRewriteProviderBase
    {
        public override void RewriteUrl(UrlBuilder builder, UrlRewriteConfiguration config)
        {
            if (config.UseTrailingslash == true && builder.MustRewriteExtension())
            {
                builder.Path += "/";
            }
            else if (config.UseTrailingslash == false && !builder.IsRoot && builder.Path.EndsWith("/"))
            {
                builder.Path = builder.Path.TrimEnd('/');
            }
        }
    }
}

/*
 * Turns a UrlBuilder into a System.Uri, splitting a "host:port" Host into a separate host and
 * port. It also decides whether a path needs an extension rewrite.
 */
using System;
using System.Web;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Providers;
using SEOChecker.Extensions.Providers.UrlRewriteProvider;

namespace SEOChecker.Core.Extensions
{
    public static class UrlBuilderExtensions
    {
        public static bool MustRewriteExtension(this UrlBuilder builder)
        {
            //eg  .asp a site that has been transformed to use Umbraco
            string fileExtension = UrlHelper.GetFileExtension(builder.Path);
            // True only for paths with no trailing slash and no file extension. For example
            // "/about" gives true, while "/about/" and "/page.asp" give false.
            return (!builder.Path.EndsWith("/") && fileExtension == string.Empty);
        }

        public static Uri ToUri(this UrlBuilder builder)
        {
            // The .NET Framework UriBuilder.Query setter adds its own "?", so a leading one is
            // removed to avoid "??".
            string query = builder.Query.StartsWith("?") ? builder.Query.Substring(1) : builder.Query;

            int portNumber = builder.GetPortNumber();
            // 0 means the Host has no ":port" part or the port text doesn't parse. The
            // two-argument UriBuilder below then keeps the scheme's default port.
            if (portNumber != 0)
            {
                UriBuilder uriBuilder = new UriBuilder(builder.Scheme, builder.GetHostWithoutPortNumber(), portNumber)
                {
                    Path = builder.Path,
                    Query = query
                };

                return uriBuilder.Uri;
            }

            UriBuilder uriBuilder2 = new UriBuilder(builder.Scheme, builder.Host)
            {
                Path = builder.Path,
                Query = query
            };

            return uriBuilder2.Uri;
        }

        private static int GetPortNumber(this UrlBuilder builder)
        {
            var partsOfHost = builder.Host.Split(':');
            if (partsOfHost.Length > 1)
            {
                // For example, "example.com:8080" gives 8080.
                return partsOfHost[1].ToInt();
            }
            return 0;
        }

        private static string GetHostWithoutPortNumber(this UrlBuilder builder)
        {
            var partsOfHost = builder.Host.Split(':');
            if (partsOfHost.Length > 1)
            {
                return partsOfHost[0];
            }
            return builder.Host;
        }
    }
}

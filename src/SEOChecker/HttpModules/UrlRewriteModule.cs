/*
 * An HTTP module whose Init and Dispose do nothing, so requests pass through unchanged.
 */
using System.Web;

using SEOChecker.Core.Config;

namespace SEOChecker.HttpModules
{
    public class UrlRewriteModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
        }

        public void Dispose()
        {
        }
    }
}

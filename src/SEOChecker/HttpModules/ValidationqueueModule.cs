/*
 * An HTTP module whose Init registers no event handlers and whose Dispose is empty, so requests
 * pass through unchanged.
 */
using System.Web;

using SEOChecker.Core.Config;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Repository.Queue;
using SEOChecker.Core.Umbraco.Context;

namespace SEOChecker.HttpModules
{
    public class ValidationqueueModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
        }

        public void Dispose()
        {
        }
    }
}

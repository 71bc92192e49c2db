using System;
using System.Web;

namespace SEOChecker.Core.Helpers
{
    public static class VirtualPathHelper
    {
        /// <summary>
        /// Resolves a url from the current webcontext or strips the ~ if no webcontext is available
        /// </summary>
        /// <param name="url">The url to resolve</param>
        /// <returns>The resolved url</returns>
        public static string ToAbsolute(string url)
        {
            if (HttpContext.Current == null)
            {
                // Outside a request the application root is unknown, so removing "~" assumes the
                // site runs at the root.
                return url.Replace("~",String.Empty);
            }

            return VirtualPathUtility.ToAbsolute(url);
        }
    }
}

/*
 * Returns a cookie's Value passed through the AsString extension.
 */
using System.Web;

namespace SEOChecker.Core.Extensions
{
    public static class HttpCookieExtensions
    {
        public static string GetValue(this HttpCookie cookie)
        {
            return cookie.Value.AsString();
        }
    }
}

/*
 * Reads and decodes URLs passed in the query string.
 */
using System;
using System.Web;
using SEOChecker.Core.Extensions;

namespace SEOChecker.Core.Helpers
{
    public class QueryStringHelper
    {
        public static string GetEditRedirectUrl() { 
            var editRedirectUrl = UrlHelper.UrlDecode(HttpContext.Current.Request.QueryString["editurl"].AsString());
            // Blank values are returned as they are; others are made relative.
            return string.IsNullOrWhiteSpace(editRedirectUrl) ? editRedirectUrl : UrlHelper.EnsureRelativeUrl(editRedirectUrl);
        }

        public static string UrlDecode(string url)
        {
            // Every space in the decoded text becomes "+".
            return UrlHelper.UrlDecode(url.AsString()).Replace(" ", "+");
        }
    }
}

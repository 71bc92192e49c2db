/*
 * Links the HTTP request to the checker's context: it wraps the request as an IContextInfo and
 * reads the HTTP_HOST server variable. It recognises the checker's own document-validator requests
 * by an exact user-agent match, and prefixes site urls with scheme and host.
 */
using System;
using System.Web;
using SEOChecker.Core.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Context;

namespace SEOChecker.Core.Extensions
{
    public static class ContextExtensions
    {
        public static bool IsSEOCheckerValidationRequest(this IContextInfo contextInfo)
        {
            return contextInfo.UserAgent == "SEO-Checker-DocumentValidator/1.0";
        }

        public static IContextInfo ToContextInfo(this HttpContext context)
        {
            return new ContextInfo(context);
        }

        public static string HttpHost(this HttpContext context)
        {
            return context.Request.ServerVariables["HTTP_HOST"];
        }

        public static  string GetUrlWithDomainPrefix(this HttpContext context, String url, string scheme)
        {

            if (url.StartsWith("/"))
            {
                url = url.Substring(1);
            }


            var domainPrefix = string.Format("{0}://{1}/", scheme, HttpHost(HttpContext.Current));

            // A url that already starts with this exact prefix is returned unchanged.
            if (!url.StartsWith(domainPrefix))
            {
                return domainPrefix + url;
            }

            return url;

        }
    }
}

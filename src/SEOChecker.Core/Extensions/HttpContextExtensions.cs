/*
 * Helpers for the ASP.NET HttpContext. They decide whether a request may be rewritten, detect
 * POSTs, preview mode and the checker's own crawler, and find the not-found page config for the
 * request's domain and culture. They also write a finished response body and rebuild the URL from
 * the raw request line. RenderContent completes the request, so nothing should write to the
 * response after it.
 */
using System;
using System.Text;
using System.Web;
using SEOChecker.Core.Config;
using SEOChecker.Core.Exceptions;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Repository.Definition;
using SEOChecker.Core.Repository.Umbraco;
using SEOChecker.Core.Umbraco.Context;
using SEOChecker.Extensions.Providers.UrlRewriteProvider;
using Umbraco.Core.IO;
using Umbraco.Web;

namespace SEOChecker.Core.Extensions
{
    public static class HttpContextExtensions
    {
        /// <summary>
        /// Rewriting applies only when all four checks pass: the request is not a POST,
        /// UmbracoUrlHelper sees it as a website request, it is not in preview, and its user agent
        /// is not the checker bot.
        /// </summary>
        public static bool RequestIsAllowedForRewriting(this HttpContext context)
        {
            return !context.IsHttpPost() &&
                   UmbracoUrlHelper.IsWebsiteRequest(context.Request.RawUrl) &&
                   !context.InPreviewMode() &&
                    !UmbracoUrlHelper.IsSeoCheckerBot(context.Request.UserAgent);
        }

        public static bool IsHttpPost(this HttpContext context)
        {
            return context.Request.HttpMethod.Equals("post", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// The UMB_PREVIEW cookie alone is not enough. Requests under the Umbraco directory,
        /// resolved by IOHelper, never count as preview even when the cookie is present.
        /// </summary>
        public static bool InPreviewMode(this HttpContext context)
        {
            var absoluteDocument = context.Request.Url.AbsolutePath;
            return context.Request.Cookies["UMB_PREVIEW"] != null &&
                   !absoluteDocument.StartsWith(IOHelper.ResolveUrl(SystemDirectories.Umbraco));
        }

        /// <summary>
        /// Exact, case-sensitive match against two user agent strings. A null user agent gives
        /// false.
        /// </summary>
        public static bool IsSEOCheckerBot(this HttpContext context)
        {
            return context.Request.UserAgent == @"SEO-Checker-bot/1.0"
                || context.Request.UserAgent == @"SEO-Checker-DocumentValidator/1.0";
        }

        /// <summary>
        /// Resolves the root node for the request's domain, then the language of the matched
        /// domain, which is empty if none matches. It then looks up that root node's not-found
        /// config for the culture, which falls back to the first entry or null.
        /// </summary>
        public static NotFoundConfig GetNotfoundPageConfig(this HttpContext context)
        {
            var info = new ContextInfo(context);
            var domain = SingleTon<UmbracoDomainRepository>.Instance.GetRootNodeForDomain(info);
            var culture = domain.GetLanguageByDomain(info.DomainAndRootNode);
            var config = Configuration.GetRootNodeById(domain.NodeId).GetNotFoundNodeConfigByCulture(culture);
            return config;
        }

        public static void RenderContent(this HttpContext context, string content, string contentType, int statusCode)
        {
            context.Response.Clear();
            var contentBytes = Encoding.UTF8.GetBytes(content);
            // Checks the status already on the response, before it is overwritten with statusCode
            // below, and the status about to be set.
            if (context.Response.StatusCode == 404 || statusCode == 404)
            {
                // We must tell IIS to not try and handle the error, as we want to show our own body
                context.Response.TrySkipIisCustomErrors = true;
            }

            context.Response.StatusCode = statusCode;
            // Content-Length uses the UTF-8 byte count, not the string length. For example, "é" is
            // one character but two bytes.
            context.Response.AddHeader("Content-Length", contentBytes.Length.ToString());
            context.Response.ContentType = contentType;
            context.Response.BinaryWrite(contentBytes);
            context.Response.Flush();

            // Completing the request here will mean that no other actions
            // will be carried out by IIS, and also means IIS will not process
            // the customErrors handling either
            context.ApplicationInstance.CompleteRequest();
        }

        /// <summary>
        /// The path and query come from RawUrl, the request line as sent, split at '?'. Host and
        /// scheme come from Request.Url, and the UriBuilder keeps the port.
        /// </summary>
        public static Uri RawUri(this HttpContext context)
        {
            var uriBuilder = new UriBuilder(context.Request.Url);
            var rawUrlSplitted = context.Request.RawUrl.Split('?');
            uriBuilder.Host = context.Request.Url.DnsSafeHost;
            uriBuilder.Scheme = context.Request.Url.Scheme;
            uriBuilder.Path = rawUrlSplitted[0];
            uriBuilder.Query = rawUrlSplitted.Length > 1 ? $"{rawUrlSplitted[1]}" : string.Empty;
            return new UrlBuilder(uriBuilder).ToUri();
        }

        public static string RawUrl(this HttpContext context)
        {
            // The string form of RawUri after a further pass through UrlBuilder.
            return new UrlBuilder(new UriBuilder(context.RawUri())).ToString();
        }
    }
}

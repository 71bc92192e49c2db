/*
 * Renders 404 pages and classifies request paths and node ids as content, media or other.
 * TryRenderNotFoundPage writes either the configured not-found node's content or a built-in HTML
 * page with status 404, but only when no page id was stored for the request. The path checks
 * compare the URL extension against fixed extension lists and the media root folders.
 * GetContentType(int) defaults to Content when neither lookup finds the id.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Web;
using Umbraco.Web;
using SEOChecker.Core.Entities;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Repository.Umbraco;
using SEOChecker.Core.Umbraco.Context;
using System.Web.Mvc;
using System.Web.Routing;
using SEOChecker.Core.Providers;

namespace SEOChecker.Core.Helpers
{
    public class NotFoundHelper
    {
        public static void TryRenderNotFoundPage(HttpContext context)
        {
            try
            {
                // A 410 response is left alone, and so is any request for which SEO Checker or
                // Umbraco already found a page id.
                if (context.Response.StatusCode != 410 && GetNotFoundPageId() == 0)
                {
                    context.Response.TrySkipIisCustomErrors = true;
                    var notFoundConfig = context.GetNotfoundPageConfig();
                    var content = string.Empty;
                    if (notFoundConfig != null)
                    {
                        var node = SingleTon<UmbracoDocumentRepository>.Instance.Single
                            (notFoundConfig.NodeId, new ContextInfo(context));
                        // The UI culture is switched to the configured culture before the page is
                        // fetched, and it is not restored afterwards.
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(notFoundConfig.CultureCode);
                        // The node's URL is passed to Request.GetContent, and its result becomes
                        // the response body.
                        content = Request.GetContent(node.Url);
                    }
                    else
                    { 
                        // The raw URL is HTML-encoded before insertion, so it cannot add markup to
                        // the page.
                        content = string.Format(@"<html><body><h1>Page not found</h1><h3>No document matches the url '{0}'</h3><p>This page can be replaced with a custom 404. Check the documentation for ""custom 404"".</p><p style=""border-top: 1px solid #ccc; padding-top: 10px""><small>This page is intentionally left ugly ;-)</small></p></body></html>",
                                    HttpUtility.HtmlEncode(context.Request.RawUrl));
                    }

                    context.Response.TrySkipIisCustomErrors = true;
                    // Any exception in this method is swallowed, so the request continues without
                    // the custom page.
                    context.RenderContent(content, "text/html ", 404);
                }
            }
            catch
            {
                // ignored
            }
        }

        private static int GetNotFoundPageId()
        {
            // The SEO Checker id takes precedence; the Umbraco id is used only when the first is
            // 0.
            var nodeId = HttpContext.Current.Items[Constants.HttpItems.SEONotFoundPageId].ToInt();
            if (nodeId == 0) nodeId = HttpContext.Current.Items[Constants.HttpItems.UmbracoFoundPageId].ToInt();

            return nodeId;
        }

        public static bool CanRedirect(ContentTypeEnum contentType)
        {
            return contentType == ContentTypeEnum.Content || contentType == ContentTypeEnum.Media;
        }

        public static ContentTypeEnum GetContentType(string path)
        {
            // Content is tested first, so a ".html" path inside a media root folder counts as
            // Content.
            if (IsContent(path)) return ContentTypeEnum.Content;
            return IsMedia(path) ? ContentTypeEnum.Media : ContentTypeEnum.Other;
        }

        public static ContentTypeEnum GetContentType(int nodeId)
        {
            try
            {
                if (ContextHelper.UmbracoHelper.Content(nodeId) != null) return ContentTypeEnum.Content;
                if (ContextHelper.UmbracoHelper.Media(nodeId) != null) return ContentTypeEnum.Media;
            }
            catch
            {
                // ignored
            }

            // This is also the result when both lookups fail or throw.
            return ContentTypeEnum.Content;
        }

        public static bool IsContent(string path)
        {
            return IsValidExtension(VirtualPathUtility.GetExtension(path), ".asp.aspx.cfm.htm.html.jsp.php.xhtml");
        }

        public static bool IsMedia(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return false;
            var extension = VirtualPathUtility.GetExtension(path);
            // A path is media if it starts with a media root folder or if its extension is not a
            // page, script or style extension, so "/a.jpg" is media and "/a.css" is not.
            return SingleTon<MediaFileSystemProviders>.Instance.ValidMediaRootFolders.Any(path.StartsWith) ||
                   !IsValidExtension(extension, ".asp.aspx.cfm.htm.html.jsp.php.xhtml.scss.sass.js.css");
        }

        private static bool IsValidExtension(string extension, string allowedExtensions)
        {
            // A dot is appended to both the list and the extension so only whole entries match:
            // ".htm" finds ".htm." in the list, while ".ht" does not. An empty extension searches
            // for "." alone and always matches, so paths without an extension count as content and
            // not as media.
            allowedExtensions = $"{allowedExtensions}.";
            return allowedExtensions.Contains($"{extension}.", StringComparison.CurrentCultureIgnoreCase);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core.Entities;
using SEOChecker.Core.Config;
using System.Web.UI.WebControls;
using System.Web;
using SEOChecker.Core.Extensions;

namespace SEOChecker.Core.Helpers
{
    public class UmbracoUrlHelper
    {
        internal static List<PublishInfo> GetPublishStateOfPath(string path)
        {
            // The path is a comma-separated list of node IDs. Non-numeric and non-positive entries
            // such as -1 are dropped, and the order is kept.
            return path.Split(',')
                .Select(tmpId => tmpId.ToInt())
                .Where(id => id > 0)
                .Select(id => new { id, node = ContextHelper.UmbracoHelper.ContentQuery.Content(id) })
                .Select(a => new PublishInfo()
                {
                    DocumentId = a.id,
                    IsPublished = a.node != null
                })
                .ToList();
        }

        /// <summary>
        /// Returns the deepest ID of the unbroken published run at the start of the path. For 1
        /// published, 2 published, 3 unpublished it returns 2. If the first entry is unpublished,
        /// it returns 0.
        /// </summary>
        public static int GetFirstPublishedDocumentId(List<PublishInfo> publishInfo)
        {
            var documentId = 0;
            foreach (var info in publishInfo)
            {
                if (info.IsPublished)
                {
                    documentId = info.DocumentId;
                }
                else
                {
                    return documentId;
                }
            }
            return documentId;
        }

        /// <summary>
        /// Get the url of a node by its id.
        /// </summary>
        /// <returns>Returns the url, or "#" if errors.</returns>
        public static string NiceUrl(int nodeId, string url, bool forceDomain)
        {
            try
            {
                var hideTopLevelNode = Configuration.HideTopLevelNodeFromPath;
                var urlPath = forceDomain ? NiceUrlFullPath(nodeId, url) : ContextHelper.EnsuredContext().Url(nodeId);
                // Protocol-relative "//x" is shortened to "/x". Any exception gives "#" as the
                // URL.
                return urlPath.StartsWith("//") ? urlPath.Substring(1) : urlPath;
            }
            catch { return "#"; }
        }

        /// <summary>
        /// Generate the full url path to an Umbraco node.
        /// </summary>
        public static string NiceUrlFullPath(int nodeID, string url)
        {
            return UrlHelper.GetFullUrl(nodeID, url);
        }

        /// <summary>
        /// Determine if a given path is for public website content.
        ///
        /// Excluded from this call:
        /// - Umbraco CMS calls of any kind
        /// - Custom reserved paths
        /// - HI server calls
        /// </summary>
        /// <param name="path">HttpRequest Path</param>
        /// <returns>Returns true if the given path is for public website content</returns>
        public static bool IsWebsiteRequest(string path)
        {
            // Reserved paths are matched exactly, ignoring case. Everything else must not be a
            // system path and must be recognised as content or media.
            return !Configuration.ReservedPaths.Contains(path, StringComparison.InvariantCultureIgnoreCase)
                   && !IsSystemPath(path) && (NotFoundHelper.IsContent(path) || NotFoundHelper.IsMedia(path));
        }

        public static bool IsSystemPath(string path)
        {
            // Extension checks ignore the query string, so "/app.js?v=1" still counts as a system
            // path.
            return path.StartsWith("/base/", StringComparison.CurrentCultureIgnoreCase)
                || path.StartsWith(Configuration.UmbracoFolder, StringComparison.CurrentCultureIgnoreCase)
                || path.StartsWith("/umbraco_client/", StringComparison.CurrentCultureIgnoreCase)
                || path.StartsWith("/app_plugins/", StringComparison.CurrentCultureIgnoreCase)
                || UrlHelper.StripQueryStringFromUrl(path).EndsWith(".js", StringComparison.CurrentCultureIgnoreCase)
                || UrlHelper.StripQueryStringFromUrl(path).EndsWith(".css", StringComparison.CurrentCultureIgnoreCase)
                || UrlHelper.StripQueryStringFromUrl(path).EndsWith(".axd", StringComparison.CurrentCultureIgnoreCase)
                || UrlHelper.StripQueryStringFromUrl(path).EndsWith(".ashx", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Checks the User Agent to ensure it is not our bot
        /// </summary>
        /// <param name="userAgent">The user agent of the client</param>
        /// <returns>True if it is, false if not</returns>
        public static bool IsSeoCheckerBot(string userAgent)
        {
            // Only these exact user-agent strings match. Case or version changes will not.
            return userAgent == "SEO-Checker-DocumentValidator/1.0" || userAgent == "SEO-Checker-UrlValidator/1.0";
        }
    }
}

/*
 * Reads the site's root node, its first child, node existence and node names. The first two come
 * from the published cache and wrap the node in an UmbracoDocument for the current request, with
 * an optional culture and segment. The other two go to the database or the content service.
 */
using System.Linq;  
using System.Web;  
using SEOChecker.Core.Umbraco.DocumentWrappers;
using SEOChecker.Core.Umbraco.Context;

namespace SEOChecker.Core.Helpers
{
    public static class NodeHelper
    {
        public static UmbracoDocument GetPublishedRootNode(string culture = null, string segment = null)
        {
            // Only the first node at the root is used, so with several root nodes the rest are
            // ignored.
            var rootNode = ContextHelper.EnsuredContext().ContentCache.GetAtRoot().FirstOrDefault();
            return rootNode == null
                ? null
                : new UmbracoDocument(rootNode, new ContextInfo(HttpContext.Current), culture,
                    segment);
        }

        public static UmbracoDocument GetFirstPublishedChildNode(string culture = null, string segment = null)
        {
            var rootNode = ContextHelper.EnsuredContext().ContentCache.GetAtRoot().FirstOrDefault();
            return rootNode == null || !rootNode.Children.Any()
                ? null
                : new UmbracoDocument(rootNode.Children.First(), new ContextInfo(HttpContext.Current), culture,
                    segment);
        }

        public static bool NodeExists(int nodeId)
        {
            // Counts rows in the umbracoNode table with a parameterized id, so any node stored
            // there counts, published or not.
            return ContextHelper.DataBase.ExecuteScalar<int>("SELECT COUNT(*) FROM umbracoNode where Id = @0 ",
                nodeId) > 0;
        }

        public static string GetNodeName(int nodeId)
        {
            // The content service also returns unpublished content; a missing node gives an empty
            // string.
            var node = ContextHelper.Services.ContentService.GetById(nodeId);
            return node == null
                ? string.Empty
                : node.Name;
        }
    }
}

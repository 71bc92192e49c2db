/*
 * Extension methods over Umbraco nodes that read property values and decide sitemap and visibility
 * settings, combining per-node property values with per-document-type settings from Configuration.
 * Sitemap priority and change frequency use the node's own sitemap property value when it is
 * non-blank, and otherwise fall back to the document type's setting. Flag checks go through
 * PropertyIsTrue, which looks up properties by alias and ignores case.
 */
using System;
using System.Linq;
using SEOChecker.Core.Config;
using SEOChecker.Core.Helpers;
using umbraco;
using SEOChecker.Core.DataTypeValues;
using umbraco.interfaces;

namespace SEOChecker.Core.Extensions.UmbracoExtensions
{
    public static class NodeExtensions
    {
        public static int GetParentId(this INode node)
        {
            // Level 1 nodes yield 0, so Parent is only read below the root level.
            return node.Level > 1 ? node.Parent.Id : 0;
        }

        public static string GetPropertyValue(this INode node, string propertyAlias)
        {
            // A missing property gives an empty string rather than null.
            return node.GetProperty(propertyAlias) != null ? node.GetProperty(propertyAlias).Value : string.Empty;
        }

        public static string GetSeoSitemapPrio(this umbraco.NodeFactory.Node node)
        {
            var documentTypeConfig = Configuration.GetDocumentTypeByAlias(node.NodeTypeAlias);
            // Finds which property on this document type uses the data type with the given key; a
            // blank result means the type has no such property.
            var propertyAlias = UmbracoDocumentHelper.GetPropertyAliasByDataType(node.NodeTypeAlias, "{CF970351-15FC-45f0-890C-AEC06445DD85}");
            if (!string.IsNullOrWhiteSpace(propertyAlias))
            {
                var seoSitemapValues = new SEOCheckerXMLSitemapValues(node.GetPropertyValue(propertyAlias));
                // Example: a stored priority of "0.8" is returned as it is; a blank one falls
                // through to the document type's XmlSitemapPrio.
                if (!string.IsNullOrWhiteSpace(seoSitemapValues.XmlSitemapPrio))
                {
                    return seoSitemapValues.XmlSitemapPrio;
                }
                return documentTypeConfig.XmlSitemapPrio;
            }
            return documentTypeConfig.XmlSitemapPrio;
        }

        public static string GetChangeFrequency(this umbraco.NodeFactory.Node node)
        {
            var documentTypeConfig = Configuration.GetDocumentTypeByAlias(node.NodeTypeAlias);
            // Same lookup and fallback order as GetSeoSitemapPrio, applied to the change
            // frequency.
            var propertyAlias = UmbracoDocumentHelper.GetPropertyAliasByDataType(node.NodeTypeAlias, "{CF970351-15FC-45f0-890C-AEC06445DD85}");
            if (!string.IsNullOrWhiteSpace(propertyAlias))
            {
                var seoSitemapValues = new SEOCheckerXMLSitemapValues(node.GetPropertyValue(propertyAlias));
                if (!string.IsNullOrWhiteSpace(seoSitemapValues.XmlSitemapChangeFrequency))
                {
                    return seoSitemapValues.XmlSitemapChangeFrequency;
                }
                return documentTypeConfig.XmlSitemapChangeFrequency;
            }
            return documentTypeConfig.XmlSitemapChangeFrequency;
        }

        public static bool IsHiddenDoctypeInXmlSitemap(this umbraco.NodeFactory.Node node)
        {
            return Configuration.GetDocumentTypeByAlias(node.NodeTypeAlias).XmlSitemapDisabled;
        }

        public static bool IsHiddenNode(this umbraco.NodeFactory.Node node)
        {
            return node.PropertyIsTrue(Constants.Conventions.Content.NaviHide);
        }

        public static bool IsHiddenInSitemap(this umbraco.NodeFactory.Node node)
        {
            return node.PropertyIsTrue(Constants.Conventions.Content.SitemapHide);
        }

        public static bool ForceHTTPS(this umbraco.NodeFactory.Node node)
        {
            // The site-wide setting wins; when it is off, the node's own property decides.
            return Configuration.ForceHttps || node.PropertyIsTrue(Constants.Conventions.Content.ForceHttps);
        }

        public static bool PropertyIsTrue(this umbraco.NodeFactory.Node node, string propertyName)
        {
            var hideIfTrue = node.GetCaseInsensitiveProperty(propertyName);

            // Only the exact value "1" counts as true; a missing property, "0", "true" or a blank
            // value all give false.
            return hideIfTrue != null && hideIfTrue.Value == "1";
        }

        public static bool IsProtected(this umbraco.NodeFactory.Node node)
        {
            return library.IsProtected(node.Id, node.Path);
        }

        public static IProperty GetCaseInsensitiveProperty(this umbraco.NodeFactory.Node node, string propertyName)
        {
            // Matches the alias with an ordinal case-insensitive comparison and returns the first
            // match, or null when none matches.
            return node.PropertiesAsList.FirstOrDefault(property => string.Equals(property.Alias, propertyName, StringComparison.OrdinalIgnoreCase));
        }
    }
}

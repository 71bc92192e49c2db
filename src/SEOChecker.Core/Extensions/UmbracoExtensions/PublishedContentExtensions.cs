/*
 * Extension methods that read published nodes for sitemap, visibility, HTTPS and template
 * decisions. Flag properties count as true only when their value reads as the string "1", found by
 * alias without regard to case. Sitemap priority and change frequency take the node's own
 * SEOChecker.XMLSitemap property value first and fall back to the document type's configuration.
 * Several members rely on the plugin Configuration and on services reached through ContextHelper.
 */
using SEOChecker.Core.Config;
using SEOChecker.Core.DataTypeValues;
using SEOChecker.Core.Helpers;
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using SEOChecker.Extensions.Umbraco.Document;
using Umbraco.Core.Models;
using Umbraco.Core.Models.PublishedContent;

namespace SEOChecker.Core.Extensions.UmbracoExtensions
{
    public static class PublishedContentExtensions
    {
        public static string GetTemplateAlias(this IPublishedContent content)
        {
            // A node with no template gives an empty string; a template id that cannot be loaded
            // gives null.
            if (!content.TemplateId.HasValue)
                return string.Empty;
            var fileService = ContextHelper.Services.FileService;
            var template = fileService.GetTemplate(content.TemplateId.Value);
            return template?.Alias;
        }

        public static string GetDocumentTypeAlias(this IPublishedContent content)
        {
            return content.ContentType?.Alias;
        }

        public static bool IsHiddenDoctypeInXmlSitemap(this IPublishedContent node)
        {
            DocumentTypeConfig docTypeConfig = Configuration.GetDocumentTypeByAlias(node.ContentType.Alias);
            //Hide when contains diablesitemap
            return docTypeConfig.XmlSitemapDisabled;
        }

        public static bool IsHiddenNode(this IPublishedContent node)
        {
            return node.PropertyIsTrue("umbracoNavihide");
        }

        public static bool IsHiddenInSitemap(this IPublishedContent node)
        {
            return node.PropertyIsTrue("seoXmlSiteMapHide");
        }

        public static bool ForceHTTPS(this IPublishedContent node)
        {
            // The global setting wins; the node's seoForceHTTPS property is only read when the
            // global setting is off.
            var forceHttps = Configuration.ForceHttps;
            if (!forceHttps)
            {
                forceHttps = node.PropertyIsTrue("seoForceHTTPS");
            }
            return forceHttps;
        }


        public static bool PropertyIsTrue(this IPublishedContent node, string propertyName)
        {
            var prop = GetCaseInsensitiveProperty(node, propertyName);

            // Only the exact text "1" counts, so a value such as "True" returns false, and a
            // missing property returns false.
            return prop != null && prop.GetValue().AsString() == "1";
        }

        public static bool IsProtected(this IPublishedContent node)
        {
            return ContextHelper.UmbracoHelper.MembershipHelper.IsProtected(node.Path);
        }

        public static IPublishedProperty GetCaseInsensitiveProperty(this IPublishedContent node, string propertyName)
        {
            // Returns the first property whose alias matches ignoring case, or null.
            return node.Properties.FirstOrDefault(
                p => p.Alias.Equals(propertyName, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// For example, a node whose sitemap property holds priority "0.8" returns "0.8". A node
        /// whose value is blank, or whose type has no property using that editor, returns the
        /// document type's configured priority.
        /// </summary>
        public static string GetSeoSitemapPrio(this IPublishedContent node)
        {
            var docTypeConfig = Configuration.GetDocumentTypeByAlias(node.ContentType.Alias);
            var propertyAlias = UmbracoDocumentHelper.GetPropertyAliasByDataType(node.ContentType.Alias, "SEOChecker.XMLSitemap");
            if (!string.IsNullOrWhiteSpace(propertyAlias))
            {
                var values = new SEOCheckerXMLSitemapValues(node.GetPropertyValue(propertyAlias));
                if (!string.IsNullOrWhiteSpace(values.XmlSitemapPrio))
                {
                    return values.XmlSitemapPrio;
                }
                return docTypeConfig.XmlSitemapPrio;
            }
            return docTypeConfig.XmlSitemapPrio;
        }

        /// <summary>
        /// Same lookup order as GetSeoSitemapPrio, applied to change frequency.
        /// </summary>
        public static string GetChangeFrequency(this IPublishedContent node)
        {
            var docTypeConfig = Configuration.GetDocumentTypeByAlias(node.ContentType.Alias);
            var propertyAlias = UmbracoDocumentHelper.GetPropertyAliasByDataType(node.ContentType.Alias, "SEOChecker.XMLSitemap");
            if (!string.IsNullOrWhiteSpace(propertyAlias))
            {
                var values = new SEOCheckerXMLSitemapValues(node.GetPropertyValue(propertyAlias));
                if (!string.IsNullOrWhiteSpace(values.XmlSitemapChangeFrequency))
                {
                    return values.XmlSitemapChangeFrequency;
                }
                return docTypeConfig.XmlSitemapChangeFrequency;
            }
            return docTypeConfig.XmlSitemapChangeFrequency;
        }

        public static string GetPropertyValue(this IPublishedContent node, string propertyAlias)
        {
            var prop = node.GetProperty(propertyAlias);
            if (prop != null)
            {
                // The property is read a second time by alias here rather than using prop. A
                // missing property gives an empty string.
                return node.GetProperty(propertyAlias).GetValue().AsString();
            }
            return string.Empty;
        }
    }
}

/*
 * Resolves Umbraco documents and document-type settings for the current context. The node lookups
 * ask the UmbracoDomainRepository singleton for the domain's root node and fall back to NodeHelper
 * when it returns null. The property lookups load a document type through the content type
 * service, scan all its property types for a property editor alias, and cache the result under a
 * key built from the document type alias. Config values are deserialized as XML through
 * SerializerHelper.
 */
using System;
using SEOChecker.Core.Umbraco.DocumentWrappers;
using System.Linq;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Core.Entities;
using SEOChecker.Core.Repository.Umbraco;
using Umbraco.Core.Models;
using SEOChecker.Core.DataTypeValues;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Extensions.UmbracoExtensions;

namespace SEOChecker.Core.Helpers
{
    /// <summary>
    /// Helper class for working with and getting information for Umbraco documents
    /// </summary>
    public class UmbracoDocumentHelper
    {
        /// <summary>
        /// Get the published root node (first node under domain node) or if none is found
        /// it will return the root node in the content tree.
        /// </summary>
        /// <returns></returns>
        public static IUmbracoDocument GetPublishedRootNode(IContextInfo contextInfo, string culture = null, string segment = null)
        {
            var rootNode = SingleTon<UmbracoDomainRepository>.Instance.GetRootNodeForDomain(contextInfo);
            // Without a domain root, NodeHelper supplies the root, and the culture and segment
            // arguments are not passed to it.
            if (rootNode == null)
            {
                return NodeHelper.GetPublishedRootNode();
            }

            // Only the domain root's node id is taken, and culture and segment go straight into
            // the document wrapper.
            return new UmbracoDocument(rootNode.NodeId, contextInfo, culture, segment);
        }

        /// <summary>
        /// Get the first published child of the published root node
        /// </summary>
        /// <returns></returns>
        public static IUmbracoDocument GetFirstPublishedChildNode(IContextInfo contextInfo, string culture = null, string segment = null)
        {
            var rootNode = SingleTon<UmbracoDomainRepository>.Instance.GetRootNodeForDomain(contextInfo);
            if (rootNode != null)
            {
                var root = ContextHelper.UmbracoHelper.ContentQuery.Content(rootNode.NodeId);
                // The first child in the order Children yields is used. With no children, or no
                // domain root, NodeHelper's first child is returned instead.
                if (root.Children.Count() > 0)
                {
                    return new UmbracoDocument(root.Children.First().Id, contextInfo, culture, segment);
                }
            }
            return NodeHelper.GetFirstPublishedChildNode();
        }

        /// <summary>
        /// Returns the alias of the first property whose editor alias matches ignoring case, so
        /// doctype "page" with editor "X" uses the key SEOChecker.PropertyAlias_page_X.
        /// </summary>
        public static string GetPropertyAliasByDataType(string doctype, string propertyEditorAlias)
        {
            var key = $"SEOChecker.PropertyAlias_{doctype}_{propertyEditorAlias}";
            var alias = Caching.GetFromCache<string>(key);
            if (alias == null)
            {
                var docType = ContextHelper.Services.ContentTypeService.Get(doctype);
                var properties = docType.GetAllPropertyTypes();
                foreach (var property in properties)
                {
                    if (property.PropertyEditorAlias.Equals(propertyEditorAlias, StringComparison.CurrentCultureIgnoreCase))
                    {
                        alias = property.Alias;
                        // The found alias is cached as the value, and the key is passed as the
                        // second argument.
                        Caching.AddToCache(alias, key);
                        break;
                    }
                }

                // When nothing matches, an empty string is cached for the key, but this call still
                // returns null.
                if (alias == null)
                {
                    Caching.AddToCache(string.Empty, key);
                }
            }

            return alias;
        }

        public static SEOCheckerDataTypeConfig GetSEOCheckerDataTypeConfig(string doctype)
        {
            // No separator follows the prefix, so doctype "page" gives
            // SEOChecker.DataTypeConfigpage_SEOChecker.
            var key = $"SEOChecker.DataTypeConfig{doctype}_SEOChecker";
            var dataTypeConfig = Caching.GetFromCache<SEOCheckerDataTypeConfig>(key);
            if (dataTypeConfig == null)
            {
                var docType = ContextHelper.Services.ContentTypeService.Get(doctype);
                var properties = docType.GetAllPropertyTypes();
                foreach (var property in properties)
                {
                    // Unlike the alias lookup, this comparison is exact and case-sensitive.
                    if (property.PropertyEditorAlias == "SEOChecker")
                    {
                        var config = GetDataTypeConfiguration(property.DataTypeId);

                        // Deserialize already returns a new config for blank or unreadable XML, so
                        // the null fallback only covers a null from its as cast.
                        dataTypeConfig =
                            SerializerHelper.Deserialize<SEOCheckerDataTypeConfig>(config) ??
                            new SEOCheckerDataTypeConfig();
                        Caching.AddToCache(dataTypeConfig, key);
                        break;
                    }
                }
            }

            // Only reached when no property matches. An empty string is cached under the key and
            // null is returned.
            if (dataTypeConfig == null)
            {
                Caching.AddToCache(string.Empty, key);
            }

            return dataTypeConfig;
        }


        public static SEOCheckerSocialDataTypeConfig GetSEOCheckerSocialDataTypeConfig(string doctype)
        {
            // Same steps as the SEOChecker config lookup, but it matches the social editor alias
            // and caches under its own key.
            var key = $"SEOChecker.DataTypeConfig{doctype}_SEOChecker.SEOCheckerSocialPropertyEditor";
            var dataTypeConfig = Caching.GetFromCache<SEOCheckerSocialDataTypeConfig>(key);
            if (dataTypeConfig == null)
            {
                var docType = ContextHelper.Services.ContentTypeService.Get(doctype);
                var properties = docType.GetAllPropertyTypes();
                foreach (var property in properties)
                {
                    if (property.PropertyEditorAlias == "SEOChecker.SEOCheckerSocialPropertyEditor")
                    {
                        var config = GetDataTypeConfiguration(property.DataTypeId);

                        dataTypeConfig =
                            SerializerHelper.Deserialize<SEOCheckerSocialDataTypeConfig>(config) ??
                            new SEOCheckerSocialDataTypeConfig();
                        Caching.AddToCache(dataTypeConfig, key);
                        break;
                    }
                }
            }

            if (dataTypeConfig == null)
            {
                Caching.AddToCache(string.Empty, key);
            }

            return dataTypeConfig;
        }

        /// <summary>
        /// Returns null when no data type has the id, and Deserialize turns that into a default
        /// config.
        /// </summary>
        private static string GetDataTypeConfiguration(int datatypeNodeId)
        {
            var dataType = ContextHelper.Services.DataTypeService.GetDataType(datatypeNodeId);
            return dataType?.Configuration.AsString();
        }
    }
}

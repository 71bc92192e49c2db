/*
 * Extension methods that read Umbraco document types and folders into the plugin's own
 * definitions. GetAllPropertyTypes collects properties from a type and then from each parent in
 * turn. GetProperties sorts them by name and adds a @nodeName entry first, and ToContentDefinition
 * bundles those properties with parent, children, template and composition details. Several
 * members call Umbraco services through ContextHelper, so they need a running Umbraco context.
 */
using SEOChecker.Core.Config;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Extensions.RepositoryExtensions;
using SEOChecker.Core.Repository.Definition;
using SEOChecker.Core.Repository.Definition.Umbraco;
using System;
using System.Collections.Generic;
using System.Linq;
using Umbraco.Core.Models;

namespace SEOChecker.Core.Extensions.UmbracoExtensions
{
    public static class ContentTypeExtensions
    {
        /// <summary>
        /// True only when the plugin configuration has an entry for this type's alias.
        /// </summary>
        public static bool SEOCheckerConfigurationContainsDocumentType(this IContentType dt)
        {
            var docconfig = Configuration.GetDocumentTypeByAlias(dt.Alias);
            return docconfig != null;
        }

        public static bool ContainsSEOCheckerDatatype(this IContentType dt)
        {
            // Searches properties inherited from parents too; the editor alias is matched
            // case-insensitively.
            return dt.GetAllPropertyTypes().Any(pt => pt.PropertyEditorAlias.Equals("SEOChecker", StringComparison.CurrentCultureIgnoreCase));
        }

        public static bool HasChildren(this IContentType ct)
        {
            return ContextHelper.Services.ContentTypeService.HasChildren(ct.Id);
        }

        public static bool HasMaster(this IContentType ct)
        {
            // Root-level types have ParentId -1, so any id above zero counts as having a parent
            // type.
            return ct.ParentId > 0;
        }

        public static IEnumerable<PropertyDefinition> GetProperties(this IContentType ct)
        {
            // Properties are ordered by display name before the pseudo-property is added.
            var result = ct.GetAllPropertyTypes().OrderBy(o => o.Name).Select(d =>
                new PropertyDefinition()
                {
                    PropertyId = d.Id,
                    PropertyAlias = d.Alias,
                    PropertyName = d.Name,
                    PropertyEditorAlias = d.PropertyEditorAlias
                }).ToList();
            // A synthetic @nodeName entry with id -99 always sits first, so the node name can be
            // chosen like a real property.
            result.Insert(0, new PropertyDefinition()
                {
                    PropertyId = -99,
                    PropertyAlias = "@nodeName",
                    PropertyName = "@nodeName",
                    PropertyEditorAlias = "Umbraco.Textbox"
                });
            return result;
        }

        public static UmbracoContentDefinition ToContentDefinition(this IContentType ct)
        {
            // Stays empty for root-level types whose ParentId is -1.
            string parentAlias = string.Empty;

            // Be defensive when looking up parents
            if (ct.ParentId > -1)
            {
                var parent = ContextHelper.Services.ContentTypeService.Get(ct.ParentId);
                // It's legit for parent to be null, could be invalid ID or possibly a document type container
                if (parent != null)
                {
                    parentAlias = parent.Alias;
                }
                else
                {
                    // When the parent lookup returns null, the numeric parent id is kept as text
                    // so the definition still records a parent.
                    parentAlias = ct.ParentId.ToString();
                }
            }

            var result = new UmbracoContentDefinition(ct.Alias)
            {
                Name = ct.Name,
                DefinitionProviderAlias = string.Empty,
                HasChildren = ct.HasChildren(),
                ParentAlias = parentAlias,
                HasTemplate = ct.AllowedTemplates.Any()
            };
            // Properties from GetProperties include the @nodeName entry.
            result.Properties.AddRange(ct.GetProperties());
            result.Compositions = ct.CompositionAliases();
            return result;
        }

        public static UmbracoContentDefinition ToContentDefinition(this EntityContainer container)
        {
            // A folder's definition uses its numeric id as the alias, has no properties, and has
            // children when the entity service returns any.
            var result = new UmbracoContentDefinition($"{container.Id}")
            {
                Name = container.Name,
                Icon = "icon-folder",
                DefinitionProviderAlias = string.Empty,
                IsFolder = true,
                HasChildren = ContextHelper.Services.EntityService.GetChildren(container.Id).Any(),
                ParentAlias = container.ParentId.ToString(),
                Properties = new List<PropertyDefinition>()
            };

            return result;
        }

        public static IEnumerable<PropertyType> GetAllPropertyTypes(this IContentType ct)
        {
            var properties = new List<PropertyType>();
            // Fills the list in a single upward walk; see AppendPropertyTypes for the order and
            // duplicate rule.
            AppendPropertyTypes(ct, properties);
            return properties;
        }

        /// <summary>
        /// Appends the property types.
        /// </summary>
        /// <param name="ct">The ct.</param>
        /// <param name="properties">The properties.</param>
        private static void AppendPropertyTypes(this IContentType ct, ICollection<PropertyType> properties)
        {
            // Walks from the type up through its parents. A property is added only if no property
            // with the same alias, ignoring case, is already in the list, so the child's version
            // wins. For example, a child with "title" and a parent with "Title" and "desc" gives
            // title and desc. The walk stops at a type with no parent, or when a parent cannot be
            // loaded.
            while (true)
            {
                var propertyTypes = ct.CompositionPropertyTypes;
                foreach (var pt in propertyTypes)
                {
                    if (properties.Any(cpt => cpt.Alias.Equals(pt.Alias, StringComparison.CurrentCultureIgnoreCase)) == false)
                        properties.Add(pt);
                }

                if (ct.HasMaster() == false) break;
                ct = ContextHelper.Services.ContentTypeService.Get(ct.ParentId);
                if (ct == null)
                    return;
            }
        }
    }
}

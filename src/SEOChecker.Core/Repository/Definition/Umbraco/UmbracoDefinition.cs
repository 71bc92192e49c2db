/*
 * Exposes Umbraco document types and their folders as a tree of content definitions for the
 * checker's settings. GetChildren reads the parent alias three ways: blank means the tree root, a
 * positive number means a document type folder id, and anything else is taken as a document type
 * alias. GetAllProperties and Single read the same content type service, and the fixed properties
 * give the tree's name, icon and priority.
 */
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Extensions.UmbracoExtensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Providers.LogProvider;
using Umbraco.Core.Models;
using Umbraco.Core.Models.Entities;

namespace SEOChecker.Core.Repository.Definition.Umbraco
{
    public class UmbracoDefinition : IDefinitionRepository
    {
        public UmbracoDefinition()
        {
            Alias = string.Empty;
        }

        public IEnumerable<IContentDefinition> GetChildren(string parentAlias)
        {
            Logging.AddDebug<UmbracoDefinition>($"Getting children for '{parentAlias}'");

            // Get Document types
            if (string.IsNullOrWhiteSpace(parentAlias))
            {
                Logging.AddDebug<UmbracoDefinition>("Alias is root");
                // Root level: top-level folders come first, then the document types whose ParentId
                // is -1, the root.
                var contenttypes = ContextHelper.Services.EntityService.GetRootEntities(UmbracoObjectTypes.DocumentTypeContainer)
                            .Select(r => ContextHelper.Services.ContentTypeService.GetContainer(r.Id))
                            .Select(item => item.ToContentDefinition()).Cast<IContentDefinition>().ToList();

                contenttypes.AddRange(ContextHelper.Services.ContentTypeService.GetAll()
                                                               .Where(ctr => ctr.ParentId == -1)
                                                               .Select(item => item.ToContentDefinition()).Cast<IContentDefinition>().ToList());
                return contenttypes;
            }
            // A value whose ToInt() result is above zero is treated as a folder id: its child
            // folders come first, then the content types under it.
            if (parentAlias.ToInt() > 0)
            {
                Logging.AddDebug<UmbracoDefinition>("Alias is DocumentTypeContainer");
                var id = parentAlias.ToInt();

                var contenttypes = ContextHelper.Services.EntityService.GetChildren(id, UmbracoObjectTypes.DocumentTypeContainer)
                                                .Select(r => ContextHelper.Services.ContentTypeService.GetContainer(r.Id))
                                                .Select(item => item.ToContentDefinition()).Cast<IContentDefinition>().ToList();

                contenttypes.AddRange(ContextHelper.Services.ContentTypeService.GetChildren(id)
                                                   .Select(item => item.ToContentDefinition()).Cast<IContentDefinition>().ToList());

                return contenttypes;
            }

            Logging.AddDebug<UmbracoDefinition>($"Alias is doctype '{parentAlias}'");
            // Relies on the alias naming an existing document type, since parent.Id is read from
            // the lookup result directly.
            var parent = ContextHelper.Services.ContentTypeService.Get(parentAlias);
            return ContextHelper.Services.ContentTypeService.GetChildren(parent.Id)
                                .Select(item => item.ToContentDefinition()).Cast<IContentDefinition>()
                                .ToList();
        }

        public IEnumerable<PropertyDefinition> GetAllProperties()
        {
            var result = new List<PropertyDefinition>();
            var contenttypes = ContextHelper.Services.ContentTypeService.GetAll();
            foreach (var contenttype in contenttypes)
            {
                var contentdefinition = contenttype.ToContentDefinition();
                // Properties of all content types are appended in turn, with no removal of
                // duplicates.
                result.AddRange(contentdefinition.Properties);
            }
            return result;
        }

        public IContentDefinition Single(string alias)
        {
            // Like the alias branch of GetChildren, this reads the lookup result directly.
            return ContextHelper.Services.ContentTypeService.Get(alias).ToContentDefinition();
        }

        public string DefinitionPrefix => string.Empty;

        public string Alias { get; set; }

        public string RepositoryName => TranslationHelper.Localize("seoCheckerTree/Tree_Settings_Documenttype");


        public string TreeIcon => "icon-item-arrangement";

        public int Prio
        {
            get { return 1; }
        }
    }
}

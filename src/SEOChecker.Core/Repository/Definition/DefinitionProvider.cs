/*
 * Gathers content definitions from every discovered IDefinitionRepository and offers lookups over
 * them. GetDefinitions finds the repository types by reflection once, sorts them by Prio and
 * caches the list under a fixed key; GetChildren and GetAllProperties both work through that list.
 * Single goes straight to the Umbraco content type service instead. Tree ids built by RenderTreeId
 * use '~' separators, and ContentDefinitionOption splits such an id back into a provider alias and
 * an optional id.
 */
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Extensions.UmbracoExtensions;
using SEOChecker.Core.Repository.Definition.Umbraco;
using NPoco;
using System;
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core.Helpers;
using Newtonsoft.Json;
using Umbraco.Core.Composing;
using Umbraco.Core.Persistence;
using System.Data;

namespace SEOChecker.Core.Repository.Definition
{
    /// <summary>
    /// this is the main entry point
    /// this will execute all the various definition repositories and fetch all the content
    /// Each definitionRespository can be a different CMS using the same alias as the id
    /// </summary>
    public class DefinitionFactory : SingleTon<DefinitionFactory>
    {
        public List<IDefinitionRepository> GetDefinitions()
        {
            // When the cache already holds a list under this key it is returned as is, and the
            // reflection scan below runs only on a miss.
            var cacheItem = Caching.GetFromCache<List<IDefinitionRepository>>("SEOChecker.DefinitionTypes");

            if (cacheItem != null)
                return cacheItem;

            cacheItem = new List<IDefinitionRepository>();

            foreach (var type in global::Umbraco.Core.Composing.TypeFinder.FindClassesOfType<IDefinitionRepository>())
            {
                // Each found type is created through a public parameterless constructor, so a
                // repository type without one makes this call throw.
                var prov = Activator.CreateInstance(type) as IDefinitionRepository;
                cacheItem.Add(prov);
            }

            // Ascending Prio fixes the order in which GetAllProperties merges the repositories'
            // properties, lowest Prio first.
            cacheItem = cacheItem.OrderBy(d => d.Prio).ToList();
            Caching.AddToCache(cacheItem, "SEOChecker.DefinitionTypes");

            return cacheItem;
        }

        public IContentDefinition Single(string alias)
        {
            //is container
            if (alias.ToInt() > 0)
            {
                // An alias that converts to a positive integer is taken as a container id, so a
                // numeric alias such as "1050" is never looked up as a content type alias.
                var containerId = ContextHelper.Services.ContentTypeService.GetContainer(alias.ToInt());

                if (containerId == null)
                    throw new ArgumentNullException(string.Format("Cannot find a content type container with id {0}", alias));

                return containerId.ToContentDefinition();
            }

            var item = ContextHelper.Services.ContentTypeService.Get(alias);

            if (item == null)
                throw new ArgumentNullException(string.Format("Cannot find a content type  with alias {0}", alias));

            return item.ToContentDefinition();
        }

        public string RenderTreeId(IContentDefinition item)
        {
            // Example: provider alias "umbraco" and alias "home" give
            // "SEOCheckerDefinition~umbraco~home"; ContentDefinitionOption reads segment 1 as the
            // provider alias and segment 2 as the id.
            return string.Format("SEOCheckerDefinition~{0}~{1}", item.DefinitionProviderAlias, item.Alias);
        }

        public IEnumerable<IContentDefinition> GetChildren(ContentDefinitionOption definitionOption)
        {
            // Providers are matched on Alias with case-sensitive Equals; when none matches,
            // FirstOrDefault gives null and the call on the next line throws a
            // NullReferenceException.
            var definition = GetDefinitions().FirstOrDefault(d => d.Alias.Equals(definitionOption.DefinitionAlias));
            return definition.GetChildren(definitionOption.DefinitionId);
        }

        public IEnumerable<PropertyDefinition> GetAllProperties()
        {
            List<PropertyDefinition> itemsToReturn = new List<PropertyDefinition>();
            foreach (IDefinitionRepository repo in GetDefinitions())
            {
                itemsToReturn.AddRange(repo.GetAllProperties());
            }

            // Properties from all repositories are concatenated in Prio order and then reduced by
            // alias, so an alias shared by several repositories appears once.
            return itemsToReturn.DistinctByAlias();
        }
    }

    public class ContentDefinitionOption
    {
        public ContentDefinitionOption(string parent)
        {
            // The parent is expected in RenderTreeId form; a string with no '~' has no segment 1,
            // and indexing it throws IndexOutOfRangeException.
            var splittedParent = parent.Split('~');

            //it came in like this  so attempt to get out the option.
            DefinitionAlias = splittedParent[1];
            DefinitionId = string.Empty;

            // The id segment is optional; with only two segments DefinitionId stays empty, and
            // GetChildren passes that empty id on to the repository.
            if (splittedParent.Length > 2)
            {
                DefinitionId = splittedParent[2];
            }
        }

        public string DefinitionAlias { get; set; }
        public string DefinitionId { get; set; }
    }

    /// <summary>
    /// Serialized under the lower camel-case names set on each property, so JSON consumers depend
    /// on those keys rather than on the C# names.
    /// </summary>
    public class PropertyDefinition
    {
        [JsonProperty("propertyId")]
        public int PropertyId { get; set; }
        [JsonProperty("propertyAlias")]
        public string PropertyAlias { get; set; }
        [JsonProperty("propertyName")]
        public string PropertyName { get; set; }
        [JsonProperty("propertyEditorAlias")]
        public string PropertyEditorAlias { get; set; }
    }
}

/*
 * A source of definitions: children are fetched by parent alias, a single item by alias, and all
 * properties in one call. DefinitionPrefix, RepositoryName, TreeIcon and the Prio number describe
 * the repository itself.
 */
using System;
using System.Collections.Generic;
using SEOChecker.Core.Helpers;
using Umbraco.Core.Models;

namespace SEOChecker.Core.Repository.Definition
{
    public interface IDefinitionRepository
    {
        IEnumerable<IContentDefinition> GetChildren(string parentAlias);
        IEnumerable<PropertyDefinition> GetAllProperties();

        IContentDefinition Single(string alias);

        string DefinitionPrefix { get; }

        string Alias { get; set; }
        string RepositoryName { get; }
        string TreeIcon { get; }
        /// <summary>
        /// Priority number 
        /// </summary>
        int Prio { get; }
    }
}

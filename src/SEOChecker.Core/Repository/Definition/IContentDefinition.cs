/*
 * Describes a definition through its provider alias, its own alias, icon and name, its parent
 * alias, folder and template flags, compositions and properties. ContainsSEOCheckerDatatype is
 * read-only and is left to each implementation to derive.
 */
using System.Collections.Generic;
using SEOChecker.Core.Helpers;
using Umbraco.Core.Models;

namespace SEOChecker.Core.Repository.Definition
{
    public interface IContentDefinition
    {

        string DefinitionProviderAlias { get; set; }
        string Alias { get; set; }
        string Icon { get; set; }
        string Name { get; set; }
        bool HasChildren { get; set; }

        string ParentAlias { get; set; }

        bool IsFolder { get; set; }

        bool HasTemplate { get; set; }

        IEnumerable<string> Compositions { get; set; }

        List<PropertyDefinition> Properties { get; set; }        
        
        bool ContainsSEOCheckerDatatype { get; }

    }
}

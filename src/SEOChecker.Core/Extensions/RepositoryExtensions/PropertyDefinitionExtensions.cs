/*
 * Removes properties that use the three SEOChecker editors. Matching is exact and case-sensitive,
 * and the filter runs lazily when enumerated.
 */
using SEOChecker.Core.Repository.Definition;
using System.Collections.Generic;
using System.Linq;

namespace SEOChecker.Core.Extensions.RepositoryExtensions
{
    public static class PropertyDefinitionExtensions
    {
        public static IEnumerable<PropertyDefinition> FilterSEOCheckerProperties(this IEnumerable<PropertyDefinition> properties)
        {
            return properties.Where(p => p.PropertyEditorAlias != "SEOChecker" 
            && p.PropertyEditorAlias != "SEOChecker.RobotsTxt"
            && p.PropertyEditorAlias != "SEOChecker.XMLSitemap");
        }
    }
}

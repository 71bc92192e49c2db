/*
 * Drops PropertyDefinitions whose alias already appeared, keeping the first of each in input
 * order. Aliases are compared ordinally and case-sensitively, and every item is checked against
 * all kept items.
 */
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core.Repository.Definition;

namespace SEOChecker.Core.Extensions
{
    public static class PropertyDefinitionExtensions
    {
        public static IEnumerable<PropertyDefinition> DistinctByAlias(this IEnumerable<PropertyDefinition> lst)
        {
            List<PropertyDefinition> distinctLst = new List<PropertyDefinition>();

            foreach (PropertyDefinition item in lst)
            {
                if (!distinctLst.Any(p => p.PropertyAlias.Equals(item.PropertyAlias))) 
                {
                    distinctLst.Add(item);
                }
            }
            return distinctLst;
        }
    }
}

/*
 * Lists every property type alias for selection lists, preceded by an empty entry and followed by
 * "@nodeName".
 */
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core.Models.DTO;

namespace SEOChecker.Core.Helpers
{
    [System.Obsolete("Remove in V2")]
    public static class PreValueHelper
    {
        public static List<string> GetAllProperties()
        {
            var list = new List<string> { "" };
            var properties = ContextHelper.DataBase.Fetch<PreValueDTO>("select distinct * from cmsPropertyType order by Alias");
            list.AddRange(properties.Select(item => item.Alias));
            list.Add("@nodeName");
            // Distinct keeps the first occurrence, so the empty entry stays first and an alias
            // used by several property types appears once.
            return list.Distinct().ToList();
        }
    }
}

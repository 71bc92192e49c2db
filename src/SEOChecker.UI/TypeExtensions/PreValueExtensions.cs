/*
 * Turns an Umbraco PreValue into a new dictionary with exactly two entries, "value" and
 * "sortOrder", copied from its properties.
 */
using System.Collections.Generic;

namespace SEOChecker.UI.TypeExtensions
{
    public static class PreValueExtensions
    {
        public static IDictionary<string, object> PreValueAsDictionary(this Umbraco.Core.Models.PreValue preValue)
        {
            return new Dictionary<string, object>
            {
                {"value", preValue.Value },
                {"sortOrder", preValue.SortOrder }
            };
        }
    }
}

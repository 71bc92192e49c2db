/*
 * Reads a dictionary entry as a string, returning an empty string when the key is absent instead
 * of letting the indexer throw.
 */
using System.Collections.Generic;
using SEOChecker.Core.Extensions;

namespace SEOChecker.DataTypes.Extensions
{
    public static class DictionaryExtensions
    {
        public static string GetStringValue(this IDictionary<string, object> dictionary, string key)
        {
            if (!dictionary.ContainsKey(key))
            {
                return string.Empty;
            }

            return dictionary[key].AsString();
        }
    }
}

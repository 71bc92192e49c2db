/*
 * Typed reads from a string-keyed object dictionary. A missing key or a value of another type
 * yields null. A boolean is true only when the value's text parses as true.
 */
using System.Collections.Generic;

namespace SEOChecker.Core.Extensions
{
    public static class DictionaryExtensions
    {
        public static T GetValue<T>(this IDictionary<string, object> values, string key) where T : class
        {
            return !values.ContainsKey(key) ? default :
                values[key] as T;
        }

        public static bool GetBoolean(this IDictionary<string, object> values, string key)
	    {
            return values.ContainsKey(key) && bool.TryParse(values[key].AsString(), out var result) && result;
	    }
    }
}

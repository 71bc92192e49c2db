/*
 * Reads a named prevalue from a dictionary as a string, giving an empty string when the key is
 * absent instead of throwing.
 */
using System.Collections.Generic;
using Umbraco.Core.Models;

namespace SEOChecker.Core.Extensions
{
    public static class PrevalueExtensions
    {
        public static string GetPrevalue(this IDictionary<string, PreValue> preValues, string prevalueName)
        {
            if (!preValues.ContainsKey(prevalueName))
            {
                return string.Empty;
            }
            return preValues[prevalueName].Value.AsString();
        }
    }
}

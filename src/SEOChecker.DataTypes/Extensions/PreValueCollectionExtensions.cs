using Umbraco.Core.Models;

namespace SEOChecker.DataTypes.Extensions
{
    /// <summary>
    /// Extension helpers for Umbraco pre-value collections used by SEOChecker data types.
    /// </summary>
    public static class PreValueCollectionExtensions
    {
        public static void Add(this PreValueCollection preValues, string key, string value)
        {
            // Existing keys are left untouched, so calling this twice never overwrites or throws
            // on duplicates.
            if (!preValues.PreValuesAsDictionary.ContainsKey(key))
            {
                preValues.FormatAsDictionary().Add(key, new PreValue(value));
            }
        }
    }
}

using SEOChecker.Core.Extensions;

namespace SEOChecker.Core.Helpers
{
    /// <summary>
    /// Helper for Anomalies with the TypeFinder
    /// </summary>
    public static class TypeHelper
    {
        /// <summary>
        /// Sets empty string values instead of null on the object instance.
        /// </summary>
        /// <param name="o"></param>
        public static void SetEmptyValuesInsteadOfNull(object o)
        {
            // Null or whitespace string properties are rewritten using AsString(); non-string
            // properties are left untouched.
            foreach (var propertyInfo in TypeFinder.GetAllPublicProperties(o.GetType()))
            {
                var value = propertyInfo.GetValue(o, null);
                if (propertyInfo.PropertyType == typeof(string) && string.IsNullOrWhiteSpace(value.AsString()))
                {
                    propertyInfo.SetValue(o,value.AsString(), null);
                }
            }
        }
    }
}

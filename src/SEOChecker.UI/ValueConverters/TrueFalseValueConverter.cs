/*
 * Sends booleans to the UI as "1" or "0", and reads "1" or "true" in any case as true; every other
 * posted value becomes false.
 */
namespace SEOChecker.UI.ValueConverters
{

    using SEOChecker.Core.Extensions;
    using SEOChecker.UI.Definition;

    public class TrueFalseValueConverter : IFieldValueConverter
    {
        public object ToUIValue(object o)
        {
            return o.ToBoolean() ? "1" : "0";
        }

        public object FromUIValue(object o)
        {
            return o.AsString().Equals("1") || o.AsString().Equals("true", System.StringComparison.InvariantCultureIgnoreCase);
        }
    }
}

/*
 * Sends integers to the UI as strings and turns posted values back into integers with ToInt.
 */
namespace SEOChecker.UI.ValueConverters
{
    using SEOChecker.Core.Extensions;
    using SEOChecker.UI.Definition;

    public class IntegerValueConverter : IFieldValueConverter
    {
        public object ToUIValue(object o)
        {
            return o.AsString();
        }

        public object FromUIValue(object o)
        {
            return o.ToInt();
        }
    }
}

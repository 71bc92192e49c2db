/*
 * Maps the three-state BooleanEnum to the text 0, 1 or 2 for the UI, and back from an integer.
 */
using SEOChecker.Core.Config;
using SEOChecker.Core.Extensions;
using SEOChecker.UI.Definition;

namespace SEOChecker.ValueConverters
{
    public class IgnoreBooleanValueConverter : IFieldValueConverter
    {
        public object ToUIValue(object o)
        {
            var value = o.ToEnum<BooleanEnum>();
            if (value == BooleanEnum.False)
                return "0";
            if (value == BooleanEnum.True)
                return "1";
            // Any other enum value, including Ignore, becomes 2.
            return "2";
        }

        public object FromUIValue(object o)
        {
            var value = o.ToInt();

            if (value == 0)
                return BooleanEnum.False;
            if (value == 1)
                return BooleanEnum.True;
            // Every integer other than 0 or 1, for example 2 or 5, reads back as Ignore.
            return BooleanEnum.Ignore;
        }
    }
}

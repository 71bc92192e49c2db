/*
 * Writes enum values as camel-case strings, so Desc becomes "desc".
 */
using Newtonsoft.Json.Converters;

namespace SEOChecker.UI.JSONConverters
{
    public class CamelCaseEnumConverter : StringEnumConverter
    {
        public CamelCaseEnumConverter()
        {
            this.CamelCaseText = true;
        }
    }
}

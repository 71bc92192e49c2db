/*
 * Ignores the passed value and in both directions returns the configuration of a new T, so the
 * field carries that configuration instead of user input.
 */
namespace SEOChecker.UI.ValueConverters
{
    using SEOChecker.UI.Definition;

    public class ConfigurationValueConverter<T> : IFieldValueConverter
                  where T : IFieldConfiguration, new()
    {
        public object FromUIValue(object o)
        {
            return GetConfig();
        }

        public object ToUIValue(object o)
        {
            return GetConfig();
        }

        public object GetConfig()
        {
            return ((IFieldConfiguration)new T()).GetConfig();
        }
    }
}

/*
 * Field value converter for file uploads that always sends an empty string to the UI and passes
 * posted values back unchanged.
 */
using SEOChecker.UI.Definition;

namespace SEOChecker.ValueConverters
{
    public class FileUploadValueConverter : IFieldValueConverter
    {
        public object ToUIValue(object o)
        {
            return string.Empty;
        }

        public object FromUIValue(object o)
        {
            return o;
        }
    }
}

/*
 * Shows a mail template file in the UI as its string hash code, and maps a posted hash back by
 * hashing each template from IO.GetMailTemplates until one matches; no match yields an empty
 * string.
 */
namespace SEOChecker.UI.ValueConverters
{
    using SEOChecker.Core.Extensions;
    using SEOChecker.Core.Helpers;
    using SEOChecker.UI.Definition;

    public class MailTemplateFileConverter : IFieldValueConverter
    {
        public object ToUIValue(object o)
        {
            return o.AsString().GetHashCode().ToString();
        }

        public object FromUIValue(object o)
        {
            foreach (var file in IO.GetMailTemplates())
            {
                if (file.GetHashCode().AsString().Equals(o.AsString()))
                {
                    return file;
                }
            }

            return string.Empty;
        }
        

    }
}

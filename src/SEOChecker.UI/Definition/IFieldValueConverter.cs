/*
 * Converts an untyped value to and from its UI form.
 */
namespace SEOChecker.UI.Definition
{
    public interface IFieldValueConverter
    {
        object ToUIValue(object o);

        object FromUIValue(object o);
    }
}

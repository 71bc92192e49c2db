/*
 * Contract whose one method returns an untyped configuration object.
 */
namespace SEOChecker.UI.Definition
{
    public interface IFieldConfiguration
    {
        object GetConfig();
    }
}

/*
 * default(ValidationMode) is Always, the first member, with value 0.
 */
namespace SEOChecker.Core.DataTypeValues
{
    public enum ValidationMode
    {
        Always,
        Never,
        OnSave
    }
}

namespace SEOChecker.UI.Attributes.ValidationAttributes
{
    public class LocalizedNumericAttribute : LocalizeRegularExpressionAttribute
    {
        /// <summary>
        /// Only whole digit strings pass, so "123" is valid and "12a" fails.
        /// </summary>
        public LocalizedNumericAttribute(string label) : base("[0-9]*", label)
        {
        }
    }
}

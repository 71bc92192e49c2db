namespace SEOChecker.UI.Attributes.ValidationAttributes
{
    public class LocalizedEmailAttribute : LocalizeRegularExpressionAttribute
    {
        /// <summary>
        /// Checks an email-shaped pattern: a local part, "@", then a domain. Failures get the
        /// localized invalid message.
        /// </summary>
        public LocalizedEmailAttribute(string label) : base("[a-zA-Z0-9_.+-]+@[a-zA-Z0-9-]+.[a-zA-Z0-9-.]+", label)
        {
        }
    }
}

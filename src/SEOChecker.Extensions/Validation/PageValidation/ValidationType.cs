namespace SEOChecker.Extensions.Validation.PageValidation
{
    /// <summary>
    /// Whether an error comes from content the editor entered or from the template markup.
    /// </summary>
    public enum ValidationType
    {
        Content,
        Template,
        /// <summary>
        /// Older validators give their severity here: stored as a content issue with ErrorType
        /// Error or Warning.
        /// </summary>
        Error,
        Warning
    }
}

namespace SEOChecker.Extensions.Validation
{
    /// <summary>
    /// Type of the error/warning
    /// </summary>
    public enum ValidationErrorType
    {
        /// <summary>
        /// Error and Warning are the levels the issue lists show. The older levels are stored as
        /// one of them: High as Error, Normal and Suggestion as Warning.
        /// </summary>
        Error,
        Warning,
        High,
        Normal,
        Suggestion
    }
}

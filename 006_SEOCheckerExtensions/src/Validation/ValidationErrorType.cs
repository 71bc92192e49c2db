namespace SEOChecker.Extensions.Validation
{
    /// <summary>
    /// Type of the error/warning
    /// </summary>
    public enum ValidationErrorType
    {
        /// <summary>
        /// Error and Warning are the only two levels.
        /// </summary>
        Error,
        Warning
    }
}

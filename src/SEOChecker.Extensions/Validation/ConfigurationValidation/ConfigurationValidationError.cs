namespace SEOChecker.Extensions.Validation.ConfigurationValidation
{
    using SEOChecker.Extensions.Umbraco.Document;

    /// <summary>
    /// A problem found in the site configuration rather than on a page, so it carries no document
    /// id, template or property.
    /// </summary>
    public class ConfigurationValidationError
    {
        /// <summary>
        /// Validator alias that have found the errors
        /// </summary>
        public string ValidatorAlias { get; set; }

        /// <summary>
        /// Main error code
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        /// Short description of the error
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// Full description of the error with a recommendation how to fix the error
        /// </summary>
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Type of the error/warning. Reads as Error or Warning: High as Error, Normal and
        /// Suggestion as Warning.
        /// </summary>
        public ValidationErrorType ErrorType
        {
            get => _errorType == ValidationErrorType.High ? ValidationErrorType.Error
                : _errorType > ValidationErrorType.High ? ValidationErrorType.Warning : _errorType;
            set => _errorType = value;
        }

        private ValidationErrorType _errorType;
        /// <summary>
        /// Category of the error, as on ValidationError.
        /// </summary>
        public string Category { get; set; }
    }
}

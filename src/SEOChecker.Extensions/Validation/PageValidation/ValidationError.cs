namespace SEOChecker.Extensions.Validation.PageValidation
{
    using SEOChecker.Extensions.Umbraco.Document;

    /// <summary>
    /// One problem a page validator found on one document. Grouped into a ValidationResult per
    /// document; DocumentID and ValidatorAlias are the keys used when stored errors are removed.
    /// </summary>
    public class ValidationError
    {
        /// <summary>
        /// Node id of the document/page
        /// Is used if remove all errors for the given node
        /// </summary>
        public int DocumentID { get; set; }

        /// <summary>
        /// Validator alias that have found the errors
        /// is used for removing of errors
        /// </summary>
        public string ValidatorAlias { get; set; }

        /// <summary>
        /// Main error code. Used for searching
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
        /// Suggestion as Warning, and a ValidationType of Warning makes it a Warning.
        /// </summary>
        public ValidationErrorType ErrorType
        {
            get => _validationType == ValidationType.Warning ? ValidationErrorType.Warning
                : _errorType == ValidationErrorType.High ? ValidationErrorType.Error
                : _errorType > ValidationErrorType.High ? ValidationErrorType.Warning : _errorType;
            set => _errorType = value;
        }

        private ValidationErrorType _errorType;

        /// <summary>
        /// Category/Tab of the error.
        /// Can be used for grouping errors in the SEO Dashboard
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Template of the document
        /// </summary>
        public string Template { get; set; }

        /// <summary>
        /// If True, the error would be displayed in AnalyzeControlllerResult (Analyze Node in context menu)
        /// otherwise the error will be displayed in the SEO Dashboard
        /// </summary>
        public bool GlobalError { get; set; }

        /// <summary>
        /// Type of the error. The error can belong to the content or to the template; the older
        /// Error and Warning read as Content.
        /// </summary>
        public ValidationType ValidationType
        {
            get => _validationType == ValidationType.Template ? ValidationType.Template : ValidationType.Content;
            set => _validationType = value;
        }

        private ValidationType _validationType;

        /// <summary>
        /// Property responsible for the error
        /// </summary>
        public DocumentProperty Property { get; set; }
    }
}

namespace SEOChecker.Extensions.Validation.PageValidation
{
    using System.Collections.Generic;

    /// <summary>
    /// Result set of the page validators
    /// </summary>
    public class ValidationResult
    {
        /// <summary>
        /// Starts with an empty error list, so validators can add to ValidationErrors without a
        /// null check.
        /// </summary>
        public ValidationResult(int documentId)
        {
            DocumentId = documentId;
            // The setter is private, so callers add to this list instead of replacing it.
            ValidationErrors = new List<ValidationError>();
        }

        /// <summary>
        /// The Umbraco Document Id of the analyzed page
        /// </summary>
        public int DocumentId { get; private set; }

        /// <summary>
        /// All errors for the given node
        /// </summary>
        public List<ValidationError> ValidationErrors { get; private set; }
    }
}

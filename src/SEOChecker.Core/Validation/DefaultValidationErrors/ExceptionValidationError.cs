/*
 * Defines three fixed validation errors that the document validator adds when a page cannot be
 * checked normally: an unexpected exception, a document without a published version, and a
 * protected page. Each constructor takes the document id and template alias and fills in every
 * other field with constant values. The description text comes from the localization keys under
 * seoCheckerReportIssues.
 */
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation;
using SEOChecker.Extensions.Validation.PageValidation;
using System;

namespace SEOChecker.Core.Validation.DefaultValidationErrors
{
    /// <summary>
    /// Exception validation error
    /// </summary>
    public class ExceptionValidationError : ValidationError
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ExceptionValidationError(int documentId, string template)
        {
            DocumentID = documentId;
            Template = template;
            // The description is localized when the error is constructed, so it uses whatever
            // language is active at that moment.
            ErrorDescription = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueExceptionValidator");
            ValidatorAlias = "ExceptionValidator";
            Error = "ExceptionError";
            // The preview wrapper looks for this ErrorCode. When it is present, the wrapper skips
            // the trial-license notice.
            ErrorCode = "ExceptionError";
            // All three errors use the General category and the Error validation type.
            Category = Constants.ValidationErrorCategories.General;
            ValidationType = ValidationType.Error;
            ErrorType = ValidationErrorType.Normal;
        }
    }

    /// <summary>
    /// No Published Parent Validation Error
    /// </summary>
    public class NoPublishedParentValidationError : ValidationError
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public NoPublishedParentValidationError(int documentId, string template)
        {
            DocumentID = documentId;
            Template = template;
            // DocumentValidator adds this error when validation throws and the document has no
            // published version.
            ErrorDescription = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueNoPublishedParentValidation");
            ValidatorAlias = "NoPublishedParentValidation";
            Error = "NoPublishedParentValidationError";
            ErrorCode = "NoPublishedParentValidationError";
            Category = Constants.ValidationErrorCategories.General;
            ValidationType = ValidationType.Error;
            ErrorType = ValidationErrorType.Normal;
        }
    }

    /// <summary>
    /// Protected Page Validation Error
    /// </summary>
    public class ProtectedPageValidationError : ValidationError
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ProtectedPageValidationError(int documentId, string template)
        {
            DocumentID = documentId;
            Template = template;
            // Nothing in these files constructs this error. DocumentValidator skips protected
            // pages without adding it.
            ErrorDescription = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueProtectedPageValidator");
            ValidatorAlias = "ProtectedPageValidator";
            Error = "ProtectedPageError";
            ErrorCode = "ProtectedPageError";
            Category = Constants.ValidationErrorCategories.General;
            ValidationType = ValidationType.Error;
            ErrorType = ValidationErrorType.Normal;
        }
    }
}

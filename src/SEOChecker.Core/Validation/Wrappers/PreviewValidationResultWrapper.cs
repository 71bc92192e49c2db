/*
 * Turns a ValidationResult into two lists of display strings for a preview: positive keyword
 * messages and error messages. Positive messages are built first and only when the result has no
 * unpublished error. Error handling then removes template errors unless the caller may see them.
 * In trial mode, it keeps only keyword issues and adds one license notice that counts the hidden
 * errors. The remaining errors are listed with keyword issues first, then metadata issues, then
 * the rest. Because errors are removed from the passed result's ValidationErrors, the order of the
 * two steps matters.
 */
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Validation;
using SEOChecker.Extensions.Validation.PageValidation;
using System.Collections.Generic;
using System.Linq;

namespace SEOChecker.Core.Validation.Wrappers
{
    public class PreviewValidationResultWrapper
    {
        public List<string> PositiveMessages { get; private set; }
        public List<string> ErrorMessages { get; private set; }

        public PreviewValidationResultWrapper(ValidationResult validationresult, bool isTrial, bool seeTemplateErrors)
        {
            PositiveMessages = new List<string>();
            ErrorMessages = new List<string>();
            ParseValidationResult(validationresult, isTrial, seeTemplateErrors);
        }

        private void ParseValidationResult(ValidationResult validationresult, bool isTrial, bool seeTemplateErrors)
        {
            if (!validationresult.ValidationErrors.Any(v => v.ValidatorAlias == "unpublishedvalidator"))
            {
                // This step runs before AddErrorMessages so that it sees the errors before any are
                // removed for trial mode or template visibility.
                AddPositiveMessages(validationresult);
            }

            AddErrorMessages(validationresult, isTrial, seeTemplateErrors);
        }

        private void AddErrorMessages(ValidationResult validationresult, bool isTrial, bool seeTemplateErrors)
        {
            if (!seeTemplateErrors)
            {
                //removes template errors
                validationresult.ValidationErrors.RemoveAll(v => v.ValidationType == ValidationType.Template);
            }

            //if we are on a trial license add a message
            if (isTrial)
            {
                //Only display this if we didn't just hit an exception
                if (!validationresult.ValidationErrors.Any(v => v.ErrorCode == "ExceptionError"))
                {
                    //counts the hidden non-keyword errors
                    var count = validationresult.ValidationErrors.Count(v => v.Category != Constants.ValidationErrorCategories.KeywordIssues);

                    //removes everything except the keyword errors
                    validationresult.ValidationErrors.RemoveAll(v => v.Category != Constants.ValidationErrorCategories.KeywordIssues);

                    // The notice uses the LicenseIssues category, so the sort below places it
                    // after the keyword and metadata issues.
                    var error = new ValidationError
                    {
                        Category = Constants.ValidationErrorCategories.LicenseIssues,
                        DocumentID = validationresult.DocumentId,
                        Error = "TrialLicense",
                        ErrorCode = "TrialLicense",
                        ErrorDescription = string.Format(TranslationHelper.Localize("seoCheckerReportIssues/reportIssueTrialModeDescription"), count),
                        ErrorType = ValidationErrorType.Normal,
                        Template = string.Empty,
                        ValidationType = ValidationType.Error,
                        ValidatorAlias = "KeywordLicensingValidator"
                    };

                    validationresult.ValidationErrors.Add(error);
                }
            }

            //show keyword errors first then other errors
            var errors = validationresult.ValidationErrors
                .OrderBy(v => v.Category == Constants.ValidationErrorCategories.KeywordIssues ? 0 : 1)
                .ThenBy(v => v.Category == Constants.ValidationErrorCategories.MetaData ? 0 : 1)
                .ThenBy(v => v.Category);

            foreach (var error in errors)
            {
                // When an error has a blank description, its validator alias is shown instead.
                ErrorMessages.Add(string.IsNullOrWhiteSpace(error.ErrorDescription)
                    ? error.ValidatorAlias
                    : error.ErrorDescription);
            }
        }

        private void AddPositiveMessages(ValidationResult result)
        {
            //no generic errors exist?
            if (result.ValidationErrors.All(v => !v.IsGeneralError()))
            {
                if (KeywordValidationHelper.SEOTitleContainsKeyword(result.ValidationErrors))
                    PositiveMessages.Add(TranslationHelper.Localize("seoCheckerDataType/reportKeywordUsedSEOTitle"));

                if (KeywordValidationHelper.MetaDescriptionContainsKeyword(result.ValidationErrors))
                    PositiveMessages.Add(TranslationHelper.Localize("seoCheckerDataType/reportKeywordUsedMetaDescription"));

                if (KeywordValidationHelper.H1TextContainsKeyword(result.ValidationErrors))
                    PositiveMessages.Add(TranslationHelper.Localize("seoCheckerDataType/reportKeywordUsedH1"));

                if (KeywordValidationHelper.BodyTextContainsKeyword(result.ValidationErrors))
                    PositiveMessages.Add(TranslationHelper.Localize("seoCheckerDataType/reportKeywordUsedBodyText"));
            }
        }
    }
}

/*
 * Warns, in edit mode only, when a document's URL does not contain its focus keyword. The page
 * HTML is ignored; the check runs on document.Url through
 * ValidationHelper.ValidateContentContainsKeyword.
 */
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using HtmlAgilityPack;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.ContentValidators.Keywords
{
    public class UrlKeywordValidator : IPageValidator
    {
        public string Alias
        {
            get
            {
                return "UrlKeywordValidator";
            }
        }

        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            // The root node and any page whose relative URL is just "/" are excluded, since a home
            // address has no path segment to hold the keyword. Documents without a focus keyword
            // are skipped as well.
            if (contextInfo.EditMode &&
                    !document.FocusKeyword.IsNullOrWhiteSpace()
                    && document.DocumentState != Extensions.Umbraco.Document.DocumentState.RootNode
                    && UrlHelper.MakeRelativeUrl(document.Url) != "/") {

                // Unlike the other keyword checks, isValidatingBodyContent is not passed here, so
                // the helper's default for that parameter applies.
                if (!ValidationHelper.ValidateContentContainsKeyword(document.FocusKeyword, document.Url)) {
                    result.ValidationErrors.Add(new ValidationError
                    {
                        DocumentID = document.DocumentId,
                        Template = document.TemplateAlias,
                        ValidatorAlias = Alias,
                        ErrorType = Extensions.Validation.ValidationErrorType.Warning,
                        ErrorCode = Alias,
                        Error = Alias,
                        ErrorDescription = ((IPageValidator)this).FormatErrorDescription(), 
                        Category = ValidationErrorCategories.KeywordIssues,
                        ValidationType = Extensions.Validation.PageValidation.ValidationType.Content
                    });
                }
            }
        }
    }
}

/*
 * Reports, in edit mode only, a document that has no focus keyword. Parse adds one KeywordIssues
 * content error when FocusKeyword is null, empty or whitespace. The page HTML is not examined.
 */
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using HtmlAgilityPack;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.ContentValidators.Keywords
{
    public class FocusKeywordExistsValidator : IPageValidator
    {
        public string Alias
        {
            get
            {
                return "FocusKeywordNotSpecified";
            }
        }

        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            // This is the inverse of the guard in the other keyword validators, which skip such
            // documents. A document missing its keyword therefore gets this one entry instead of a
            // warning from each of them.
            if(contextInfo.EditMode && document.FocusKeyword.IsNullOrWhiteSpace()) {
                result.ValidationErrors.Add(new ValidationError
                {
                    DocumentID = document.DocumentId,
                    ValidatorAlias = Alias,
                    ErrorCode = Alias,
                    Error = Alias,
                    ErrorDescription = ((IPageValidator)this).FormatErrorDescription(),
                    Category = ValidationErrorCategories.KeywordIssues,
                    Template = document.TemplateAlias,
                    ValidationType = Extensions.Validation.PageValidation.ValidationType.Content
                });
            }
        }
    }
}

/*
 * Warns, in edit mode only, when the page title does not contain the focus keyword. Parse reads
 * the text of the first title element inside head and checks it with
 * ValidationHelper.ValidateContentContainsKeyword. A miss adds a KeywordIssues warning.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.ContentValidators.Keywords
{
    public class SEOTitleFocusKeywordValidator : IPageValidator
    {
        public string Alias
        {
            get
            {
                return "SEOTitleFocusKeywordValidator";
            }
        }

        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            // Both conditions must hold. Outside edit mode, or with a blank focus keyword, the
            // page is not inspected at all.
            if (contextInfo.EditMode && !document.FocusKeyword.IsNullOrWhiteSpace())
            {
                var titleNodes = htmlDocument.DocumentNode.SelectNodes("//head/title");
                // No title element means no warning, and with several titles only the first is
                // read. The later whitespace check also skips an empty <title></title>, so a
                // missing title is not reported as a keyword miss.
                if (titleNodes != null)
                {
                    var titleContent = titleNodes[0].InnerText;

                    if (!titleContent.IsNullOrWhiteSpace() && !ValidationHelper.ValidateContentContainsKeyword(document.FocusKeyword, titleContent, isValidatingBodyContent: true))
                    {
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
}

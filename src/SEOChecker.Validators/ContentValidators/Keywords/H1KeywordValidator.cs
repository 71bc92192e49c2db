/*
 * Warns, in edit mode only, when the page's h1 headings do not contain the focus keyword. Parse
 * joins the text of every h1 and passes it to ValidationHelper.ValidateContentContainsKeyword.
 * Documents without a focus keyword, pages without h1 elements and headings with no text are all
 * skipped.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;
using System.Text;

namespace SEOChecker.Validators.ContentValidators.Keywords
{
    public class H1KeywordValidator : IPageValidator
    {
        public string Alias
        {
            get
            {
                return "H1KeywordFocusKeywordNotFound";
            }
        }

        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            if (contextInfo.EditMode && !document.FocusKeyword.IsNullOrWhiteSpace())
            {
                var h1Nodes = htmlDocument.DocumentNode.SelectNodes("//h1");

                if (h1Nodes != null)
                {
                    var sb = new StringBuilder();

                    foreach (var h1Node in h1Nodes)
                    {
                        // Each heading is wrapped in spaces so words from adjacent headings stay
                        // apart. "Red" and "Shoes" become " Red  Shoes " rather than "RedShoes".
                        sb.AppendFormat(" {0} ", h1Node.InnerText);
                    }

                    string h1Content = sb.ToString();

                    // The whitespace check matters because the padding alone makes the string
                    // non-empty. Headings with no text leave only spaces, and these are skipped
                    // instead of warned about.
                    if (!h1Content.IsNullOrWhiteSpace() && !ValidationHelper.ValidateContentContainsKeyword(document.FocusKeyword, h1Content, isValidatingBodyContent: true))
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

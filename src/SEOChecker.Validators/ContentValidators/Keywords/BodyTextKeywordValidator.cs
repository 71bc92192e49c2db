/*
 * Warns, in edit mode only, when the page body never mentions the document's focus keyword. Parse
 * copies the body element into a separate HtmlDocument and strips its h1 headings with RemoveH1.
 * It then tests the remaining text with ValidationHelper.ValidateContentContainsKeyword. Documents
 * without a focus keyword are skipped.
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
    public class BodyTextKeywordValidator : IPageValidator
    {
        public string Alias
        {
            get
            {
                return "BodyTextFocusKeywordNotFound";
            }
        }

        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            if(contextInfo.EditMode && !document.FocusKeyword.IsNullOrWhiteSpace()) {

                var bodyNode = htmlDocument.DocumentNode.SelectSingleNode("//body");
                if (bodyNode != null)
                {
                    // Working on a copy means removing headings below leaves the caller's
                    // htmlDocument, and its h1 elements, unchanged.
                    var bodyHtmlDocument = new HtmlDocument();
                    bodyHtmlDocument.LoadHtml(bodyNode.OuterHtml);

                    // Remove H1
                    RemoveH1(bodyHtmlDocument.DocumentNode);

                    var bodyText = bodyHtmlDocument.DocumentNode.InnerText;

                    // An empty or whitespace-only body produces no warning.
                    if(!bodyText.IsNullOrWhiteSpace()) {

                        if(!ValidationHelper.ValidateContentContainsKeyword(document.FocusKeyword, bodyText, isValidatingBodyContent: true)) {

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

        /// <summary>
        /// "//h1" searches the whole document the node belongs to, which here is the body copy.
        /// Each heading is detached from its parent, taking any nested markup with it.
        /// </summary>
        private void RemoveH1(HtmlNode bodyNode)
        {
            var headerNodes = bodyNode.SelectNodes("//h1");

            if (headerNodes!= null)
            {
                foreach (var headerNode in headerNodes)
                {
                    headerNode.ParentNode.RemoveChild(headerNode);
                }
            }
        }
    }
}

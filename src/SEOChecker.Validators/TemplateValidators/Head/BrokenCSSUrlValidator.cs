/*
 * Reports stylesheet links that cannot be requested. Parse takes each link element that has an
 * href and a rel of exactly stylesheet. It resolves the href against the page URL with
 * UrlHelper.FixInternalLink and hands the result to Request.ParseRequest. It adds one BrokenCSSUrl
 * warning for each result whose IsValid is false.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.TemplateValidators.Head
{
    public class BrokenCSSUrlValidator : IPageValidator
    {
        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            // Check all stylesheet link[@href] nodes to check they can be requested
            var linkNodes = htmlDocument.DocumentNode.SelectNodes("//link[@href and @rel='stylesheet']");
            // A rel such as Stylesheet, or one listing several words, fails the exact comparison,
            // so that link is never checked.
            if (linkNodes != null)
            {
                foreach (HtmlNode node in linkNodes)
                {
                    // The XPath already demands an href, so the empty fallback only guards the
                    // lookup. Error keeps the raw href so separate broken links can be told apart,
                    // and a repeated link is reported once per occurrence.
                    string url = node.Attributes["href"] != null ? node.Attributes["href"].Value : string.Empty;
                    var requestObject = Request.ParseRequest(UrlHelper.FixInternalLink(url, contextInfo.Url));
                    if (requestObject.IsValid == false)
                    {
                        result.ValidationErrors.Add(new ValidationError()
                        {
                            DocumentID = document.DocumentId,
                            ValidatorAlias = Alias,
                            ErrorCode = "BrokenCSSUrl",
                            Error = url,
                            Template = document.TemplateAlias,
                            ErrorDescription = GetErrorDescription(url),
                            Category = ValidationErrorCategories.BrokenLinks,
                            ValidationType = ValidationType.Warning
                        });
                    }
                }
            }
        }

        private string GetErrorDescription(string url)
        {
            // The description is used as a format string, and the url fills its {0} placeholder.
            return string.Format(this.FormatErrorDescription(), url);
        }

        public string Alias
        {
            get
            {
                return "BrokenCSSUrlValidator";
            }
        }
    }
}

/*
 * Reports script files that cannot be requested. Parse takes each script element that has a src
 * and a type of exactly text/javascript. It resolves the src against the page URL with
 * UrlHelper.FixInternalLink and hands the result to Request.ParseRequest. It adds one BrokenJSUrl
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
    public class BrokenJSUrlValidator : IPageValidator
    {
        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            // Check all script[text/javascript] nodes to check they can be requested
            var scriptNodes = htmlDocument.DocumentNode.SelectNodes("//script[@src and @type='text/javascript']");
            // Scripts without a type attribute, or with any other type value, are never selected
            // and so never checked.
            if (scriptNodes != null)
            {
                foreach (HtmlNode node in scriptNodes)
                {
                    // The XPath already demands a src, so the empty fallback only guards the
                    // lookup. Error keeps the raw src, and a repeated script is reported once per
                    // occurrence.
                    string url = node.Attributes["src"] != null ? node.Attributes["src"].Value : string.Empty;
                    var requestObject = Request.ParseRequest(UrlHelper.FixInternalLink(url, contextInfo.Url));
                    if(requestObject.IsValid == false) 
                    {
                        result.ValidationErrors.Add(new ValidationError()
                        {
                            DocumentID = document.DocumentId,
                            ValidatorAlias = Alias,
                            ErrorCode = "BrokenJSUrl",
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
            // The description is a format string whose {0} placeholder receives the url.
            return string.Format(this.FormatErrorDescription(), url);
        }

        public string Alias
        {
            get
            {
                return "BrokenJSUrlValidator";
            }
        }
    }
}

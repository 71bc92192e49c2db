/*
 * Reports each hyperlink on the page whose target does not answer successfully. Parse visits each
 * a element with an href and skips addresses that UrlHelper.IgnoreUrlStartingWith excludes. It
 * resolves the rest with UrlHelper.FixInternalLink against the page URL, requests them, and adds
 * one BrokenLinks error per failing link.
 */
using HtmlAgilityPack;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Umbraco.Parser;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.ContentValidators.Links
{
    public class BrokenLinkValidator : IPageValidator
    {
        public string Alias
        {
            get
            {
                return "BrokenLinks";
            }
        }

        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            var brokenLinkNodes = htmlDocument.DocumentNode.SelectNodes("//a[@href]");
            if (brokenLinkNodes != null)
            {
                foreach (var brokenLinkNode in brokenLinkNodes)
                {
                    var urlValue = brokenLinkNode.Attributes["href"] != null ? brokenLinkNode.Attributes["href"].Value : string.Empty;
                    var innerText = brokenLinkNode.Attributes["href"] != null ? brokenLinkNode.InnerText : string.Empty;

                    // Skipped links are neither requested nor reported.
                    if(UrlHelper.IgnoreUrlStartingWith(urlValue, contextInfo)) {

                        continue;
                    }

                    // Each link costs one request. A link repeated on the page is requested and
                    // reported once per occurrence.
                    var status = Request.ParseRequest(UrlHelper.FixInternalLink(urlValue, contextInfo.Url), true);
                    if (!status.IsValid)
                    {
                        // The status code becomes part of the error code: a 404 gives
                        // "BrokenLink_404". This code is also passed to FormatErrorDescription to
                        // build the description.
                        var errorCode = string.Format("BrokenLink_{0}", status.StatusCode);
                        
                        result.ValidationErrors.Add(new ValidationError
                        {
                            DocumentID = document.DocumentId,
                            Template = document.TemplateAlias,
                            GlobalError = true,
                            Error = urlValue,
                            ErrorDescription = GetErrorDescription(errorCode, innerText, urlValue),
                            ValidatorAlias = Alias,
                            ErrorCode = errorCode,
                            Category = Core.Constants.ValidationErrorCategories.BrokenLinks,
                            Property = PropertyValueParser.GetPropertyAliasForError(urlValue, "href=\"{0}\"", document)
                        }); 
                    }
                }
            }
        }

        /// <summary>
        /// Fills the formatted description with the URL as {0} and the link text as {1}. When the
        /// text is blank, as for an image-only link, the URL is used instead.
        /// </summary>
        private string GetErrorDescription(string errorCode, string caption, string url)
        {
            return string.Format(((IPageValidator)this).FormatErrorDescription(errorCode), url, caption.IsNullOrWhiteSpace() ? url : caption);
        }
    }
}

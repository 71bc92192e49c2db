/*
 * Reports each image on the page whose source does not answer successfully. Parse reads the src of
 * each img element and skips addresses that UrlHelper.IgnoreUrlStartingWith excludes. It resolves
 * the rest against the page URL with UrlHelper.FixInternalLink, requests them, and adds a
 * MediaIssues error for each failure.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Umbraco.Parser;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Validators.ContentValidators.Media
{
    public class BrokenMediaValidator : IPageValidator
    {
        public string Alias
        {
            get
            {
                return "BrokenMedia";
            }
        }

        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            var imageNodes = htmlDocument.DocumentNode.SelectNodes("//img");
            if (imageNodes != null)
            {
                foreach (var imageNode in imageNodes)
                {
                    // An img without src yields an empty string. That value then goes through the
                    // same ignore test and request as any other.
                    var urlValue = imageNode.Attributes["src"] != null ? imageNode.Attributes["src"].Value : string.Empty;

                    if(UrlHelper.IgnoreUrlStartingWith(urlValue, contextInfo)) {

                        continue;
                    }

                    var status = Request.ParseRequest(UrlHelper.FixInternalLink(urlValue, contextInfo.Url), true);
                    if (!status.IsValid)
                    {
                        // The error code carries the status: a 500 gives "BrokenMedia_500". It is
                        // passed to FormatErrorDescription to build the message.
                        var errorCode = string.Format("BrokenMedia_{0}", status.StatusCode);

                        result.ValidationErrors.Add(new ValidationError
                        {
                            DocumentID = document.DocumentId,
                            Template = document.TemplateAlias,
                            Error = urlValue,
                            ErrorDescription = GetErrorDescription(errorCode, urlValue),
                            ValidatorAlias = Alias,
                            ErrorCode = errorCode,
                            Category = ValidationErrorCategories.MediaIssues,
                            Property = PropertyValueParser.GetPropertyAliasForError(urlValue, "src=\"{0}\"", document)
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Fills the formatted description's {0} with the image URL. Unlike the link check, there
        /// is no caption argument and GlobalError is left unset.
        /// </summary>
        private string GetErrorDescription(string errorCode, string image)
        {
            return string.Format(((IPageValidator)this).FormatErrorDescription(errorCode), image);
        }
    }
}

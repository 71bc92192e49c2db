/*
 * Warns when a page shows no sign of a Google tracking install. Parse searches the page's full
 * inner HTML with three independent checks and adds one MissingGoogleAnalyticsAccount warning only
 * when all three fail, so any single match suppresses it. Scripts and comments are searched as
 * plain text, so tracking code loaded from an external file is not seen.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.PageValidation;
using System.Text.RegularExpressions;

namespace SEOChecker.Validators.TemplateValidators.Code
{
    public class GoogleAnalyticsValidator : IPageValidator
    {
        public void Parse(ValidationResult result, IUmbracoDocument document, HtmlDocument htmlDocument, IContextInfo contextInfo)
        {
            if (!AnalyticsCodeExists(htmlDocument.DocumentNode.InnerHtml) && !GoogleTagManagerExists(htmlDocument.DocumentNode.InnerHtml) && !GoogleAnalyticsObjectExists(htmlDocument.DocumentNode.InnerHtml))
            {
                result.ValidationErrors.Add(new ValidationError()
                {
                    DocumentID = document.DocumentId,
                    ValidatorAlias = Alias,
                    ErrorCode = Alias,
                    Error = Alias,
                    ErrorDescription = this.FormatErrorDescription(),
                    Template = document.TemplateAlias,
                    Category = ValidationErrorCategories.Google,
                    ValidationType = ValidationType.Warning
                });
            }
        }

        private bool AnalyticsCodeExists(string html)
        {
            // Check for Google Analytics (Asynchronous)
            // If the GA code is in a moveable .js file this code won't pick it up
            var gaTest = new Regex(@"(_setAccount|getTracker|google-analytics.com).+?", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // Both patterns must match, but they may match anywhere in the HTML and need not be
            // near each other. Example: UA-12345-1 matches, while UA-123-1 does not because the
            // first number needs 4 to 10 digits; IgnoreCase also accepts ua-12345-1.
            var gaTest2 = new Regex(@"(UA-\d{4,10}-\d{1,4})", RegexOptions.IgnoreCase | RegexOptions.Multiline);

            return gaTest.IsMatch(html) && gaTest2.IsMatch(html);
        }

        private bool GoogleTagManagerExists(string html)
        {
            // Check for Google Tag Manager
            var gtmTest = new Regex(@"googletagmanager", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // Any occurrence in any letter case counts, including one inside a URL or a comment.
            return gtmTest.IsMatch(html);
        }

        private bool GoogleAnalyticsObjectExists(string html)
        {
            // Check for other types of GA installs (i.e. Magento)
            var gaTest = new Regex(@"GoogleAnalyticsObject", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            var gaTest2 = new Regex(@"UA-xxxx", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // A page containing GoogleAnalyticsObject still fails this check when the text UA-xxxx
            // appears anywhere in it, in any letter case.
            return gaTest.IsMatch(html) && !gaTest2.IsMatch(html);
        }

        public string Alias
        {
            get
            {
                return "MissingGoogleAnalyticsAccount";
            }
        }
    }
}

using System.Collections.Generic;

using static SEOChecker.Core.Constants;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Validation;
using SEOChecker.Extensions.Validation.ConfigurationValidation;

namespace SEOChecker.Validators.ConfigurationValidators
{
    /// <summary>
    /// Checks if the site is configured to redirect to url with or without a trailing slash
    /// </summary>
    /// <seealso cref="SEOChecker.Extensions.Validation.ConfigurationValidation.IConfigurationValidator" />
    public class TrailingSlashValidator : IConfigurationValidator
    {
        /// <summary>
        /// Parses the specified result.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="contextInfo">The context information.</param>
        void IConfigurationValidator.Parse(List<Extensions.Validation.ConfigurationValidation.ConfigurationValidationError> result, IContextInfo contextInfo)
        {
            /* We want to test whether the site rewrites urls to have a trailing slash */
            var node = UmbracoDocumentHelper.GetFirstPublishedChildNode(contextInfo, null, null);
            // With no published child node there is no URL to probe, so the check reports nothing
            // rather than a false issue.
            if (node == null)
            {
                return;
            }

            var url = node.Url;
            // Builds the opposite slash form, so the pair always covers both variants whichever
            // form the node URL has.
            var convertedUrl = ConvertUrl(url);
            var urlStatus = Request.ParseRequest(url);
            // Both forms are requested because the site may redirect in either direction; only one
            // of them has to answer with a redirect.
            var convertedUrlStatus = Request.ParseRequest(convertedUrl);


            // Only a 301 counts; a 302 or a 200 on both forms is reported. The redirect target is
            // not compared, so any 301 on either form passes.
            if (urlStatus.StatusCode != 301 && convertedUrlStatus.StatusCode != 301)
            {
                result.Add(new Extensions.Validation.ConfigurationValidation.ConfigurationValidationError
                {
                    ErrorCode = "TrailingSlash",
                    Error = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueTrailingSlashValidator"),
                    ErrorDescription = string.Format(TranslationHelper.Localize("seoCheckerReportIssues/reportIssueTrailingSlashValidatorDescription"), url),
                    ErrorType = ValidationErrorType.Suggestion,
                    Category = ValidationErrorCategories.RewriteConfiguration,
                    ValidatorAlias = Alias
                });
            }
        }

        /// <summary>
        /// Converts the URL.
        /// </summary>
        /// <param name="url">The URL.</param>
        private string ConvertUrl(string url)
        {
            // Example: "/about" becomes "/about/" and "/about/" becomes "/about". An empty URL
            // would become "/".
            if (!url.EndsWith("/"))
            {
                return url + "/";
            }

            // Drops only one trailing slash; "/a//" becomes "/a/".
            return url.Substring(0, url.Length - 1);
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias => "TrailingSlashValidator";
    }
}

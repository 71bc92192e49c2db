/*
 * Checks whether a page requested with an ".aspx" suffix is permanently redirected back to its
 * clean URL. Parse takes the first published child node for the context and makes its URL unique
 * through UrlHelper. It then requests the stripped URL with ".aspx" appended and compares the
 * response's status and Location with the clean URL. Any mismatch adds a RewriteConfiguration
 * suggestion.
 */
using System.Collections.Generic;

using static SEOChecker.Core.Constants;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Validation;
using SEOChecker.Extensions.Validation.ConfigurationValidation;

namespace SEOChecker.Validators.ConfigurationValidators
{
    /// <summary>
    /// Class TrimAspxValidator.
    /// </summary>
    /// <seealso cref="SEOChecker.Extensions.Validation.ConfigurationValidation.IConfigurationValidator" />
    public class TrimAspxValidator : IConfigurationValidator
    {
        /// <summary>
        /// Parses the specified result.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="contextInfo">The context information.</param>
        public void Parse(List<Extensions.Validation.ConfigurationValidation.ConfigurationValidationError> result, IContextInfo contextInfo)
        {
            /* We want to test whether the site rewrites urls to not include .aspx in them */
            var node = UmbracoDocumentHelper.GetFirstPublishedChildNode(contextInfo, null, null);
            // With no published child page there is nothing to request, so no check is made.
            if (node == null)
            {
                // Returning here leaves the result list untouched, which reads the same as a
                // passing check.
                return;
            }

            // This value is both the expected redirect target and the URL shown in the error
            // description.
            var url = UrlHelper.GetUniqueUrl(node.Url);
            // The trailing slash is removed before ".aspx" is added, so the suffix attaches to the
            // last path segment and not after a slash.
            var result2 = Request.ParseRequest(string.Format("{0}.aspx", UrlHelper.StripLastSlash(url)));

            // Both conditions must hold to pass: status exactly 301, and a Location equal to the
            // URL by case-sensitive ordinal comparison. A 302, or a 301 to a differently cased or
            // differently slashed URL, still raises the suggestion. So does a missing Location.
            if (result2.StatusCode != 301 || !url.Equals(result2.Location))
            {
                // The description is formatted with the clean URL, not the ".aspx" URL that was
                // requested.
                result.Add(new Extensions.Validation.ConfigurationValidation.ConfigurationValidationError
                {
                    ErrorCode = "TrimAspx",
                    Error = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueTrimAspxValidator"),
                    ErrorDescription = string.Format(TranslationHelper.Localize("seoCheckerReportIssues/reportIssueTrimAspxValidatorDescription"), url),
                    ErrorType = ValidationErrorType.Suggestion,
                    Category = ValidationErrorCategories.RewriteConfiguration,
                    ValidatorAlias = Alias
                });
            }
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias => "TrimAspxValidator";
    }
}

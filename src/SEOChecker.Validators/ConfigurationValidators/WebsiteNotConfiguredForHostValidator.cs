/*
 * Checks whether the site still answers on the alternate host form of its root URL. Parse takes
 * the published root node, converts its URL with UrlHelper.ConvertWWWUrl and requests the result.
 * If the response is not valid, one suggestion is added, coded by whether the converted URL is a
 * www one. Exceptions are written to the log instead of becoming validation entries.
 */
using System;
using System.Collections.Generic;

using static SEOChecker.Core.Constants;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Providers;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Validation;
using SEOChecker.Extensions.Validation.ConfigurationValidation;

namespace SEOChecker.Validators.ConfigurationValidators
{
    /// <summary>
    /// Class WebsiteNotConfiguredForHostValidator.
    /// </summary>
    /// <seealso cref="SEOChecker.Extensions.Validation.ConfigurationValidation.IConfigurationValidator" />
    public class WebsiteNotConfiguredForHostValidator : IConfigurationValidator
    {
        /// <summary>
        /// Parses the specified result.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="contextInfo">The context information.</param>
        public void Parse(List<Extensions.Validation.ConfigurationValidation.ConfigurationValidationError> result, IContextInfo contextInfo)
        {
            // The try covers the node lookup, URL conversion and request, so a failure in any of
            // them reaches the logging catch.
            try
            {
                /* We want to test whether the host is configured to have a www target host or not */
                var rootNode = NodeHelper.GetPublishedRootNode(null, null);
                // A site with no published root node adds nothing, and nothing is logged.
                if (rootNode != null)
                {
                    // The converted URL, not the root node's own URL, is what gets requested and
                    // reported.
                    var url = UrlHelper.ConvertWWWUrl(rootNode.Url);

                    // Validity is judged by the request helper's IsValid, not by a specific status
                    // code as in the robots.txt checks.
                    if (!Request.ParseRequest(url).IsValid)
                    {
                        // The error code is chosen from the converted URL. If that URL is a www
                        // one, the failure is reported as "WebsiteNotConfiguredForWWWHost";
                        // otherwise as "WebsiteNotConfiguredForNonWWWHost".
                        result.Add(new Extensions.Validation.ConfigurationValidation.ConfigurationValidationError
                        {
                            ErrorCode = UrlHelper.IsWWWUrl(url) ? "WebsiteNotConfiguredForWWWHost" : "WebsiteNotConfiguredForNonWWWHost",
                            Error = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueWebsiteNotConfiguredForHost"),
                            ErrorDescription = string.Format(TranslationHelper.Localize("seoCheckerReportIssues/reportIssueWebsiteNotConfiguredForHostDescription"), url),
                            ErrorType = ValidationErrorType.Suggestion,
                            Category = ValidationErrorCategories.General,
                            ValidatorAlias = Alias
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the robots.txt checks, a failure here leaves a log entry. Still no
                // validation error is added, so the report looks the same as when the check
                // passes.
                LogProvider.Logging.AddError<WebsiteNotConfiguredForHostValidator>("Error getting the request for the hostvalidator", ex);
            }
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias => "WebsiteNotConfiguredForHostValidator";
    }
}

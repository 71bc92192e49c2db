/*
 * Flags a suggestion when the site's robots.txt shuts Googlebot out of the site root. Parse gets
 * the file text from RobotTxtContent, runs it through RobotsTxtParser and looks for a user-agent
 * group named exactly "Googlebot". A single error with the "RobotsTxtBlockGoogleRequest" code is
 * added to the shared result list only when that group disallows "/" and allows nothing. Every
 * failure, from fetching the file to parsing it, ends the check silently with no entry.
 */
using System.Collections.Generic;
using System.Linq;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Parsers.Robots;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Validation;
using SEOChecker.Extensions.Validation.ConfigurationValidation;

namespace SEOChecker.Validators.ConfigurationValidators
{
    /// <summary>
    /// Class RobotsTxtBlockGoogleValidator.
    /// </summary>
    /// <seealso cref="SEOChecker.Extensions.Validation.ConfigurationValidation.IConfigurationValidator" />
    public class RobotsTxtBlockGoogleValidator : IConfigurationValidator
    {
        /// <summary>
        /// Parses the specified result.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="contextInfo">The context information.</param>
        public void Parse(List<Extensions.Validation.ConfigurationValidation.ConfigurationValidationError> result, IContextInfo contextInfo)
        {
            // Catching everything means a missing, unreachable or unparsable robots.txt adds
            // nothing here.
            try
            {
                // The name match is exact and case-sensitive, so a "googlebot" group is not found.
                // SingleOrDefault throws when two groups share the name, and the catch below then
                // drops the check.
                var robots = RobotsTxtParser.Parse(RobotTxtContent()).UserAgents.SingleOrDefault(a => a.Name == "Googlebot");

                // A single Allow entry of any path suppresses the suggestion, even when "/" is
                // disallowed.
                if (robots != null && robots.Disallow.Contains("/") && robots.Allow.Count == 0)
                {
                    // Suggestion severity, unlike the Warning that RobotsTxtExistsValidator raises
                    // for a missing file.
                    result.Add(new Extensions.Validation.ConfigurationValidation.ConfigurationValidationError
                    {
                        ErrorCode = "RobotsTxtBlockGoogleRequest",
                        Error = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueRobotsTxtBlockGoogleRequest"),
                        ErrorDescription = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueRobotsTxtBlockGoogleRequestDescription"),
                        ErrorType = ValidationErrorType.Suggestion,
                        Category = ValidationErrorCategories.General,
                        ValidatorAlias = Alias
                    });
                }
            }
            catch
            {
                // do nothing
            }
        }

        /// <summary>
        /// Robots.txt content
        /// </summary>
        /// <returns>Robots.txt content</returns>
        protected virtual string RobotTxtContent()
        {
            // Virtual, so a subclass can supply robots.txt text without an HTTP request. The
            // application-relative path is made absolute and then formatted into a full URL before
            // it is fetched.
            return Request.GetContent(IO.FormatUrl(System.Web.VirtualPathUtility.ToAbsolute("~/robots.txt")));
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias => "RobotsTxtBlockGoogleValidator";
    }
}

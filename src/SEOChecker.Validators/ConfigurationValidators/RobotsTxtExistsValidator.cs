/*
 * Adds a Warning when the site's robots.txt cannot be fetched with a plain 200 response. Parse
 * requests the file's URL, built the same way as in the Googlebot check, and treats both non-200
 * status codes and any thrown exception as a missing file. At most one error with the code
 * "robots.txt" is added to the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Web;

using static SEOChecker.Core.Constants;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Validation;
using SEOChecker.Extensions.Validation.ConfigurationValidation;

namespace SEOChecker.Validators.ConfigurationValidators
{
    /// <summary>
    /// Class RobotsTxtExistsValidator.
    /// </summary>
    /// <seealso cref="SEOChecker.Extensions.Validation.ConfigurationValidation.IConfigurationValidator" />
    public class RobotsTxtExistsValidator : IConfigurationValidator
    {
        /// <summary>
        /// Parses the specified result.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="contextInfo">The context information.</param>
        public void Parse(List<Extensions.Validation.ConfigurationValidation.ConfigurationValidationError> result, IContextInfo contextInfo)
        {
            // Both branches below overwrite this value, so the initial true never decides the
            // outcome.
            var isValidRobotsTxt = true;
            try
            {
                // Only an exact 200 passes. A redirect such as 301, or any other 2xx code, still
                // reports the file as missing.
                isValidRobotsTxt = Request.ParseRequest(IO.FormatUrl(VirtualPathUtility.ToAbsolute("~/robots.txt"))).StatusCode == 200;
            }
            catch (Exception)
            {
                // Network failures and bad URLs count as a missing file rather than propagating to
                // the caller.
                isValidRobotsTxt = false;
            }

            // A single flag feeds one error, so a failed request and a non-200 status produce the
            // same entry.
            if (!isValidRobotsTxt)
            {
                result.Add(new Extensions.Validation.ConfigurationValidation.ConfigurationValidationError
                {
                    ErrorCode = "robots.txt",
                    Error = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueRobotsTxtExists"),
                    ErrorDescription = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueRobotsTxtDescription"),
                    ErrorType = ValidationErrorType.Warning,
                    Category = ValidationErrorCategories.General,
                    ValidatorAlias = Alias
                });
            }
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias => "RobotsTxtExists";
    }
}

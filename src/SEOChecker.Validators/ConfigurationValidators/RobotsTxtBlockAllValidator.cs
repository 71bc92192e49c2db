/*
 * Errors when robots.txt blocks the whole site for every crawler. Parse fetches the file through
 * RobotTxtContent and parses it with RobotsTxtParser. It inspects only the group whose user agent
 * is exactly "*".
 */
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Parsers.Robots;
using SEOChecker.Core.Parsers.Robots.Model;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.ConfigurationValidation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SEOChecker.Validators.ConfigurationValidators
{
    public class RobotsTxtBlockallValidator : IConfigurationValidator
    {
        public string Alias
        {
            get
            {
                return "RobotsTxtBlockAllValidator";
            }
        }

        public void Parse(List<ConfigurationValidationError> result, IContextInfo contextInfo)
        {
            try
            {
                var robotsTxtContent = RobotTxtContent();
                var robotsTxtParser = RobotsTxtParser.Parse(robotsTxtContent);

                // SingleOrDefault throws if the file declares more than one "*" group. The catch
                // below then ends Parse with no error added, as it does for any fetch or parse
                // failure.
                var allUserAgents = robotsTxtParser.UserAgents.SingleOrDefault(a => a.Name == "*");

                // "User-agent: *" with "Disallow: /" and no Allow lines is flagged. Adding any
                // Allow line, for example "Allow: /public", clears it.
                if (allUserAgents != null && allUserAgents.Disallow.Contains("/") && allUserAgents.Allow.Count == 0)
                {
                    result.Add(new ConfigurationValidationError
                    {
                        ErrorCode = "RobotsTxtBlockAllRequest",
                        Error = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueRobotsTxtBlockAllRequest"),
                        ErrorDescription = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueRobotsTxtBlockAllRequesttDescription"),
                        ErrorType = Extensions.Validation.ValidationErrorType.Error,
                        Category = ValidationErrorCategories.General,
                        ValidatorAlias = Alias
                    });
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Resolves "~/robots.txt" against the application root, turns it into a request URL with
        /// IO.FormatUrl and downloads it. It is protected virtual, so a subclass can return the
        /// content directly.
        /// </summary>
        protected virtual string RobotTxtContent()
        {
            return Request.GetContent(IO.FormatUrl(System.Web.VirtualPathUtility.ToAbsolute("~/robots.txt")));
        }
    }
}

/*
 * Warns when no 404 page is configured anywhere. Parse scans the entries of
 * Configuration.RootNodeConfiguration. It adds a single General warning only if none of them has
 * any NotFoundConfig entry.
 */
using SEOChecker.Core.Config;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.ConfigurationValidation;
using System.Collections.Generic;
using SEOChecker.Core.Extensions;

namespace SEOChecker.Validators.ConfigurationValidators
{
    public class Custom404Validator : IConfigurationValidator
    {
        public string Alias
        {
            get
            {
                return "Custom404Validator";
            }
        }

        public void Parse(List<ConfigurationValidationError> result, IContextInfo contextInfo)
        {
            var contains404 = false;

            // One root with a not-found entry is enough for the whole site. With three roots where
            // only the second has one, the loop stops there and nothing is reported. An empty
            // RootNodeConfiguration leaves contains404 false and produces the warning.
            foreach (var item in Configuration.RootNodeConfiguration)
            {
                if (item.NotFoundConfig.Count > 0)
                {
                    contains404 = true;
                    break;
                }
            }

            if (!contains404)
            {
                result.Add(new ConfigurationValidationError
                {
                    ErrorCode = "404PageMissing",
                    Error = TranslationHelper.Localize("seoCheckerReportIssues/reportIssue404PageMissing"),
                    ErrorType = Extensions.Validation.ValidationErrorType.Warning,
                    ErrorDescription = TranslationHelper.Localize("seoCheckerReportIssues/reportIssue404PageMissingDescription"),
                    Category = ValidationErrorCategories.General,
                    ValidatorAlias = Alias
                });
            }
        }
    }
}

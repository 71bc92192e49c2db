/*
 * Adds a Warning in the SEOCheckerConfiguration category when the shared Configuration holds no
 * document type entries. The check reads only that static configuration. It ignores contextInfo
 * and makes no HTTP requests, so its result depends on what is loaded when Parse runs.
 */
using System.Collections.Generic;
using SEOChecker.Core.Config;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Validation;
using SEOChecker.Extensions.Validation.ConfigurationValidation;

namespace SEOChecker.Validators.ConfigurationValidators
{
    /// <summary>
    /// Class SEODocumentTypeConfigurationSetValidator.
    /// </summary>
    /// <seealso cref="SEOChecker.Extensions.Validation.ConfigurationValidation.IConfigurationValidator" />
    public class SEODocumentTypeConfigurationSetValidator : IConfigurationValidator
    {
        /// <summary>
        /// Parses the specified result.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="contextInfo">The context information.</param>
        public void Parse(List<ConfigurationValidationError> result, IContextInfo contextInfo)
        {
            // Only an empty collection triggers the warning. Entries that are present but
            // incomplete are not inspected here.
            if (Configuration.DocumentTypeConfiguration.Count == 0)
            {
                // One entry at most, whatever the number of document types on the site.
                result.Add(new ConfigurationValidationError
                {
                    ErrorCode = "SEODocumentTypeConfigurationMissing",
                    Error = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueSEODocumentTypeConfigurationMissing"),
                    ErrorDescription = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueSEODocumentTypeConfigurationMissingDescription"),
                    ErrorType = ValidationErrorType.Warning,
                    Category = ValidationErrorCategories.SEOCheckerConfiguration,
                    ValidatorAlias = Alias
                });
            }
        }

        /// <summary>
        /// Gets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias => "SEODocumentTypeConfigurationValidator";
    }
}

/*
 * Checks that the site redirects upper-case URLs. Parse takes the first published child node,
 * uppercases its unique URL and requests it. It adds a RewriteConfiguration error unless the
 * answer is 301. Nothing happens when no published child exists.
 */
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.ConfigurationValidation;
using System.Collections.Generic;

namespace SEOChecker.Validators.ConfigurationValidators
{
    public class LowercaseUrlValidator : IConfigurationValidator
    {
        public string Alias
        {
            get
            {
                return "LowercaseUrlValidator";
            }
        }

        public void Parse(List<ConfigurationValidationError> result, IContextInfo contextInfo)
        {
            var childNode = UmbracoDocumentHelper.GetFirstPublishedChildNode(contextInfo);

            if (childNode != null)
            {
                string url = UrlHelper.GetUniqueUrl(childNode.Url);

                string urlUpperCase = url.ToUpper();

                // Only a permanent redirect passes. A 200 means the upper-case address serves the
                // page itself, and 302, 404 or any other code is flagged just the same. The
                // reported URL is the original, not the uppercased one.
                if (Request.ParseRequest(urlUpperCase).StatusCode != 301)
                    result.Add(new ConfigurationValidationError
                    {
                        ErrorCode = "LowercaseUrl",
                        Error = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueLowercaseUrlValidator"),
                        ErrorDescription = string.Format(TranslationHelper.Localize("seoCheckerReportIssues/reportIssueLowercaseUrlValidatorDescription"), url),
                        ErrorType = Extensions.Validation.ValidationErrorType.Error,
                        Category = ValidationErrorCategories.RewriteConfiguration,
                        ValidatorAlias = Alias
                    });
            }
        }
    }
}

/*
 * Flags a site whose published root page answers directly on two hostnames. Parse requests the
 * root node's URL and the form produced by UrlHelper.ConvertWWWUrl. It adds one
 * RewriteConfiguration error when both return status 200, so neither form redirects to the other.
 * Nothing is reported when there is no published root node.
 */
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.ConfigurationValidation;
using System.Collections.Generic;

namespace SEOChecker.Validators.ConfigurationValidators
{
    public class CanonicalHostnameValidator : IConfigurationValidator
    {
        public string Alias
        {
            get
            {
                return "CanonicalHostnameValidator";
            }
        }

        public void Parse(List<ConfigurationValidationError> result, IContextInfo contextInfo)
        {
            var rootNode = NodeHelper.GetPublishedRootNode();

            if (rootNode != null)
            {
                string url = UrlHelper.ConvertWWWUrl(rootNode.Url);

                // Try http request
                var rootUrlstatus = Request.ParseRequest(rootNode.Url);
                var wwwUrlStatus = Request.ParseRequest(url);

                // Only an exact 200 from both counts. If either answers with a redirect such as
                // 301, or with any failure code, no error is added.
                if (rootUrlstatus.StatusCode == 200 && wwwUrlStatus.StatusCode == 200)
                {
                    result.Add(new ConfigurationValidationError
                    {
                        ErrorCode = "CanonicalHostname",
                        Error = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueCanonicalHostname"),
                        ErrorDescription = string.Format(TranslationHelper.Localize("seoCheckerReportIssues/reportIssueCanonicalHostnameDescription"), rootNode.Url),
                        ErrorType = Extensions.Validation.ValidationErrorType.Error,
                        Category = ValidationErrorCategories.RewriteConfiguration,
                        ValidatorAlias = Alias
                    });  
                }
            }
        }
    }
}

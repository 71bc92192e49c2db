/*
 * Errors when the published root page tells robots not to follow its links. Parse loads the root
 * page's HTML through GetRootDocumentHtml and finds the first robots meta tag in the head. It adds
 * a General error if that tag's content mentions nofollow.
 */
using HtmlAgilityPack;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.ConfigurationValidation;
using System.Collections.Generic;

namespace SEOChecker.Validators.ConfigurationValidators
{
    public class MetaRobotsNoFollowAllValidator : IConfigurationValidator
    {
        public string Alias
        {
            get
            {
                return "RootNodeRobotNoFollowValidator";
            }
        }

        public void Parse(List<ConfigurationValidationError> result, IContextInfo contextInfo)
        {
            var document = GetRootDocumentHtml();
            // The attribute test is case-sensitive, so name="Robots" is not matched. Only the
            // first matching tag inside head is examined, and a page without one produces no
            // error.
            var robotsMetaTag = document.DocumentNode.SelectSingleNode("//head/meta[@name='robots']");

            if (robotsMetaTag != null && ContainsNoFollow(robotsMetaTag.Attributes["content"].Value))
            {
                result.Add(new ConfigurationValidationError
                {
                    ErrorCode = "RootNodeContainsRobotNoFollow",
                    Error = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueRootNodeContainsRobotNoFollow"),
                    ErrorDescription = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueRootNodeContainsRobotNoFollowDescription"),
                    ErrorType = Extensions.Validation.ValidationErrorType.Error,
                    Category = ValidationErrorCategories.General,
                    ValidatorAlias = Alias
                });
            }
        }

        private static bool ContainsNoFollow(string value)
        {
            // Case-insensitive substring test, so content="noindex, NOFOLLOW" is a match.
            return value.Contains("nofollow", System.StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Protected virtual, so a subclass can supply the HTML instead of fetching the root node's
        /// URL over HTTP.
        /// </summary>
        protected virtual HtmlDocument GetRootDocumentHtml()
        {
            var rootNode = NodeHelper.GetPublishedRootNode();
            var document = new HtmlDocument();
            document.LoadHtml(Request.GetContent(rootNode.Url));

            return document;
        }
    }
}

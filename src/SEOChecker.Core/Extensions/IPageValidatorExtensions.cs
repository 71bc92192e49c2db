/*
 * Looks up localized issue text under "seoCheckerReportIssues/reportIssue" followed by either the
 * validator's alias or a given error code.
 */
using SEOChecker.Core.Helpers;
using Umbraco.Core;
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Core.Extensions
{
    public static class IPageValidatorExtensions
    {
        public static string FormatErrorDescription(this IPageValidator validator)
        {
            return TranslationHelper.Localize($"seoCheckerReportIssues/reportIssue{validator.Alias}");
        }

        public static string FormatErrorDescription(this IPageValidator validator, string errorCode)
        {
            return TranslationHelper.Localize($"seoCheckerReportIssues/reportIssue{errorCode}");
        }
    }
}

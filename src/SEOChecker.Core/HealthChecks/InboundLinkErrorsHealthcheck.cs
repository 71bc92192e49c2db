/*
 * Umbraco health check that reports three SEO Checker states: broken inbound links, on-page
 * validation issues and configuration issues. Each check queries the shared instance of its
 * repository and reports Success when the query returns no items, or Warning otherwise, with a
 * localized message chosen the same way.
 */
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Repository.ConfigurationIssues;
using Umbraco.Web.HealthCheck;
using SEOChecker.Core.Repository.Redirects;
using SEOChecker.Core.Repository.ValidationIssues;

namespace SEOChecker.Core.HealthChecks
{
    [HealthCheck("6D03A225-4E37-487E-9CCC-F79CFF8024BA", "SEO Checker issues",
    Description = "Checks if there are still some SEO issues to fix on the site.",
    Group = "SEO Checker")]
    public class InboundLinkErrorsHealthcheck : global::Umbraco.Web.HealthCheck.HealthCheck
    {

        public override IEnumerable<HealthCheckStatus> GetStatus()
        {
            // The statuses are always returned in this order: inbound links, on-page,
            // configuration.
            return new[] { CheckBrokenInboundLinks(), CheckONPageErrors(), CheckConfigurationErrors() };
        }

        private HealthCheckStatus CheckBrokenInboundLinks()
        {
            // Any() stops at the first item, so one broken link is enough to turn the status into
            // a Warning.
            var anonymousCheck = !SingleTon<RedirectsRepository>.Instance.GetAllBrokenLinks(string.Empty, true, true).Any();
            var message = anonymousCheck
                ? Helpers.ContextHelper.Services.TextService.Localize("SeoChecker/inboundLinksValid")
                : Helpers.ContextHelper.Services.TextService.Localize("SeoChecker/inboundLinksNotValid");
            // ResultType is set from the same flag as the message, so text and severity always
            // agree.
            return new HealthCheckStatus(message)
            {
                ResultType = anonymousCheck ? StatusResultType.Success : StatusResultType.Warning
            };
        }

        private HealthCheckStatus CheckONPageErrors()
        {
            var anonymousCheck = !SingleTon<ValidationIssuesRepository>.Instance.GetAll(true, true, true).Any();
            var message = anonymousCheck
                ? Helpers.ContextHelper.Services.TextService.Localize("SeoChecker/onPageValid")
                : Helpers.ContextHelper.Services.TextService.Localize("SeoChecker/onPageNotValid");
            return new HealthCheckStatus(message)
            {
                ResultType = anonymousCheck ? StatusResultType.Success : StatusResultType.Warning
            };
        }

        private HealthCheckStatus CheckConfigurationErrors()
        {
            var anonymousCheck = !SingleTon<ConfigurationIssuesRepository>.Instance.GetAll(true, true, null).Any();
            var message = anonymousCheck
                ? Helpers.ContextHelper.Services.TextService.Localize("SeoChecker/configurationValid")
                : Helpers.ContextHelper.Services.TextService.Localize("SeoChecker/configurationNotValid");
            return new HealthCheckStatus(message)
            {
                ResultType = anonymousCheck ? StatusResultType.Success : StatusResultType.Warning
            };
        }

        public override HealthCheckStatus ExecuteAction(HealthCheckAction action)
        {
            // Returns null; none of the statuses built above carry actions for this method to run.
            return null;
        }
    }
}

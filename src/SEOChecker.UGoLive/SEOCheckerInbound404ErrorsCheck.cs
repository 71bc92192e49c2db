/*
 * Reports a pass/fail go-live check for inbound links. It fetches broken links from the redirects
 * repository and returns success when none come back, or failure otherwise.
 */
namespace SEOChecker.UGoLive
{
    using global::SEOChecker.Core;
    using global::SEOChecker.Core.Repository.Redirects;
    using Our.Umbraco.uGoLive.Attribution;
    using Our.Umbraco.uGoLive.Checks;
    using System;

    [Check("3596D5B2-0833-49CF-BD5A-69306507BD4A", "Inbound link issues", "Leaving inbound links issues unsolved can be bad for your ranking", "SEO Checker")]
    public class SEOCheckerInbound404ErrorsCheck : AbstractCheck
    {
        public override CheckResult Check()
        {
            // Only the Count of the returned collection is read afterwards; the items themselves
            // are never inspected.
            var brokenInboundLinks = SingleTon<RedirectsRepository>.Instance.GetAllBrokenLinks(string.Empty, true, true);

            // For example, three broken inbound links give a Count of 3 and a Fail status, with a
            // fixed message that leaves out the number.
            if (brokenInboundLinks.Count <= 0)
                return Success();

            return Failure();
        }

        private CheckResult Success()
        {
            var result = new CheckResult();
            result.Status = CheckResultStatus.Success;
            result.Message = "There aren't any inbound issues found, good work";
            return result;
        }

        private CheckResult Failure()
        {
            var result = new CheckResult();
            result.Status = CheckResultStatus.Fail;
            result.Message = "Found inbound link issues.";
            return result;
        }
    }
}

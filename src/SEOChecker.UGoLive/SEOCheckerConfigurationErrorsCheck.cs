/*
 * Reports a pass/fail go-live check in the SEO Checker group. It asks the validation-issues
 * repository for its issues, returns success when the list is empty and returns failure otherwise.
 */
namespace SEOChecker.UGoLive
{
    using global::SEOChecker.Core;
    using global::SEOChecker.Core.Repository.ValidationIssues;
    using Our.Umbraco.uGoLive.Attribution;
    using Our.Umbraco.uGoLive.Checks;
    using System;

    [Check("C4B4D282-12CB-44AC-8263-389D70415895", "Configuration issues", "Leaving SEO Issues unsolved can be bad for your ranking", "SEO Checker")]
    public class SEOCheckerConfigurationErrorsCheck : AbstractCheck
    {
        public override CheckResult Check()
        {
            var brokenLinks = SingleTon<ValidationIssuesRepository>.Instance.GetAll(true, true, true);

            // A count of zero gives Success, and one or more issues of any kind give Failure.
            // Neither message includes the count.
            if (brokenLinks.Count <= 0)
                return Success();

            return Failure();
        }

        private CheckResult Success()
        {
            var result = new CheckResult();
            result.Status = CheckResultStatus.Success;
            result.Message = "There aren't any SEO issues found, good work";
            return result;
        }

        private CheckResult Failure()
        {
            var result = new CheckResult();
            result.Status = CheckResultStatus.Fail;
            result.Message = "Found SEO issues.";
            return result;
        }
    }
}

/*
 * Reports a pass/fail go-live check for content validation. It asks the validation-issues
 * repository for its issues and returns success only when the list is empty.
 */
namespace SEOChecker.UGoLive
{
    using global::SEOChecker.Core;
    using global::SEOChecker.Core.Repository.ValidationIssues;
    using Our.Umbraco.uGoLive.Attribution;
    using Our.Umbraco.uGoLive.Checks;
    using System;

    [Check("39401954-E477-40E1-AB2D-FABDB4D1EBCF", "Validation issues", "Leaving SEO Issues in content unsolved can be bad for your ranking", "SEO Checker")]
    public class SEOCheckerValidationErrorsCheck : AbstractCheck
    {
        public override CheckResult Check()
        {
            // The three true arguments are passed as they stand, and only the Count of the result
            // is used afterwards.
            var brokenLinks = SingleTon<ValidationIssuesRepository>.Instance.GetAll(true, true, true);

            if (brokenLinks.Count <= 0)
                return Success();

            return Failure();
        }

        /// <summary>
        /// Each call builds a new CheckResult, so no result state carries over from one run of the
        /// check to the next.
        /// </summary>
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

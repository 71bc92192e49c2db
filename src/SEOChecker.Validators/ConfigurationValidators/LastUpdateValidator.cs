/*
 * Warns when the site looks stale. Parse reads the newest creation date among published documents
 * straight from the database. It adds a General warning when IsOlderThan reports that date as
 * older than one month before now.
 */
using SEOChecker.Core.Config;
using static SEOChecker.Core.Constants;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using SEOChecker.Extensions.Validation.ConfigurationValidation;
using System;
using System.Collections.Generic;

namespace SEOChecker.Validators.ConfigurationValidators
{
    public class LastUpdateValidator : IConfigurationValidator
    {
        public string Alias
        {
            get
            {
                return "LastUpdateValidator";
            }
        }

        public void Parse(List<ConfigurationValidationError> result, IContextInfo contextInfo)
        {
            // The inner join limits MAX(createDate) to nodes whose umbracoDocument row has
            // published = 1, so unpublished drafts never count toward freshness.
            var query = @"SELECT MAX(createDate) FROM umbracoNode INNER JOIN umbracoDocument ON umbracoNode.Id = umbracoDocument.NodeId AND umbracoDocument.published = 1";
            var createDate = ContextHelper.DataBase.ExecuteScalar<DateTime>(query);

            // AddMonths(-1) clamps the day to the previous month's length. A run on the 31st
            // therefore gets a cutoff on that month's last day, such as the 28th or 30th.
            var date = DateTime.Now.AddMonths(-1);

            if (createDate.IsOlderThan(date))
            {
                result.Add(new ConfigurationValidationError
                {
                    ErrorCode = "LastUpdate",
                    Error = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueLastUpdate"),
                    ErrorDescription = TranslationHelper.Localize("seoCheckerReportIssues/reportIssueLastUpdateDescription"),
                    ErrorType = Extensions.Validation.ValidationErrorType.Warning,
                    Category = ValidationErrorCategories.General,
                    ValidatorAlias = Alias
                });
            }
        }
    }
}

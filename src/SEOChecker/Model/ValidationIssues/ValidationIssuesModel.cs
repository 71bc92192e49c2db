/*
 * Builds one page of the active validation issues overview. It matches the ignored issues page
 * except for the query. Here the repository is asked for all issues, passing whether the current
 * user may view template issues, two true flags and the current local time.
 */
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Repository.ValidationIssues;
using SEOChecker.UI.Model.Overview;

namespace SEOChecker.Model.ValidationIssues
{
    public class ValidationIssuesModel : OverviewPageModel<ValidationIssueItem>,  ISelectAllOverview
    {
        protected override IEnumerable<IOverviewRow> GetData()
        {
            // The permission check runs on every request, so template issues appear only for users
            // allowed to see them. DateTime.Now is local server time, not UTC.
            var allIssues = SingleTon<ValidationIssuesRepository>.Instance.GetAll(UmbracoPermissionsHelper.CurrentUserIsAllowedToViewTemplateIssues(), true, true, System.DateTime.Now);

            if (!string.IsNullOrWhiteSpace(Filter))
            {
                // The title is matched in the current culture and the description in the invariant
                // culture, both ignoring case. A row matches if either field contains the filter.
                allIssues = allIssues.Where(d => d.DocumentTitle.Contains(Filter, System.StringComparison.CurrentCultureIgnoreCase)
                                                 || d.ErrorDescription.Contains(Filter, System.StringComparison.InvariantCultureIgnoreCase)
                    );
            }

            // The count is taken after filtering and before paging.
            Paging.RecordCount = allIssues.Count();

            return allIssues.Skip(Paging.Start).Take(Paging.RecordsPerPage)
                .Select(v => new ValidationIssueItem
                {
                    IssueId = v.IssueId,
                    DocumentId = v.DocumentID,
                    DocumentTitle = v.DocumentTitle,
                    TemplateId = v.TemplateID,
                    TemplateTitle = v.TemplateTitle,
                    Category = v.Category,
                    ErrorDescription = v.ErrorDescription
                });
        }

        bool ISelectAllOverview.SelectAll
        {
            get => base.SelectAll;
            set => base.SelectAll = value;
        }
    }
}

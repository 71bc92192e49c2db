/*
 * Builds one page of the ignored validation issues overview from the validation issues repository,
 * optionally filtered, and maps each issue to a ValidationIssueItem. SelectAll is implemented
 * explicitly for ISelectAllOverview and only forwards to the base page model.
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
    public class IgnoredValidationIssuesModel : OverviewPageModel<ValidationIssueItem>,  ISelectAllOverview
    {
        protected override IEnumerable<IOverviewRow> GetData()
        {
            var allIssues = SingleTon<ValidationIssuesRepository>.Instance.GetIgnoredItems();

            if (!string.IsNullOrWhiteSpace(Filter))
            {
                // A row matches when the filter occurs in the document title (current culture,
                // case ignored) or in the error description (invariant culture, case ignored).
                allIssues = allIssues.Where(d => d.DocumentTitle.Contains(Filter, System.StringComparison.CurrentCultureIgnoreCase)
                    || d.ErrorDescription.Contains(Filter, System.StringComparison.InvariantCultureIgnoreCase)
                    );
            }

            // The count is taken after filtering, so paging totals match the filtered list.
            Paging.RecordCount = allIssues.Count();

            // Selected is not set here, so every row starts unselected.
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

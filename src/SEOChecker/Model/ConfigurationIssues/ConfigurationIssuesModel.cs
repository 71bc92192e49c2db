/*
 * Two overview page models for configuration issues, one for the current issues and one for the
 * ignored ones. Each GetData reads from ConfigurationIssuesRepository, applies the optional Filter
 * to the error text or description, and maps the rows to ConfigurationIssuesItem. Both expose the
 * base SelectAll through ISelectAllOverview.
 */
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core.Repository.ConfigurationIssues;
using SEOChecker.Core.Extensions;
using SEOChecker.UI.Model.Overview;
using Newtonsoft.Json;

namespace SEOChecker.Model.ConfigurationIssues
{
    public class ConfigurationIssuesModel : OverviewPageModel<ConfigurationIssuesItem>, ISelectAllOverview
    { 
        protected override IEnumerable<IOverviewRow> GetData()
        {
            var items = ConfigurationIssuesRepository.Instance.GetAll(true, true, System.DateTime.Now);
            if (!string.IsNullOrWhiteSpace(Filter))
            {
                // The error text is compared with CurrentCultureIgnoreCase and the description
                // with InvariantCultureIgnoreCase, so a filter of seo also matches SEO.
                items = items.Where(d => d.Error.Contains(Filter, System.StringComparison.CurrentCultureIgnoreCase) || d.ErrorDescription.Contains(Filter, System.StringComparison.InvariantCultureIgnoreCase));
            }
            // RecordCount is taken from the filtered set before paging. For example, 45 matches
            // with 20 per page and Start 40 return the last 5 rows.
            Paging.RecordCount = items.Count();

            return items.Skip(Paging.Start).Take(Paging.RecordsPerPage).Select(v => new ConfigurationIssuesItem
            {
                IssueId = v.IssueId,
                Title = v.Error,
                Category = v.Category,
                ErrorDescription = v.ErrorDescription
            });
        }

        bool ISelectAllOverview.SelectAll
        {
            get => SelectAll;
            set => SelectAll = value;
        }
    }

    public class IgnoredConfigurationIssuesModel : OverviewPageModel<ConfigurationIssuesItem>, ISelectAllOverview
    {
        protected override IEnumerable<IOverviewRow> GetData()
        {
            // The rows are mapped first, so the filter below tests Title, which holds the same
            // error text.
            var items = ConfigurationIssuesRepository.Instance.GetAllIgnoredItems().Select(v => new ConfigurationIssuesItem
            {
                IssueId = v.IssueId,
                Title = v.Error,
                Category = v.Category,
                ErrorDescription = v.ErrorDescription
            });
            if (!string.IsNullOrWhiteSpace(Filter))
            {
                items = items.Where(d => d.Title.Contains(Filter, System.StringComparison.CurrentCultureIgnoreCase) || d.ErrorDescription.Contains(Filter, System.StringComparison.InvariantCultureIgnoreCase));
            }

            // Unlike the current-issues model, no paging is applied and RecordCount is not set
            // here, so every matching ignored issue is returned.
            return items;
        }

        bool ISelectAllOverview.SelectAll
        {
            get => SelectAll;
            set => SelectAll = value;
        }
    }
}

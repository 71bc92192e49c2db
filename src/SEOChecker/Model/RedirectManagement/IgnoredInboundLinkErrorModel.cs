/*
 * Builds one page of the ignored inbound link errors overview. It loads the ignored items from the
 * redirects repository, optionally narrows them by URL, records the total for paging, and then
 * maps the requested slice to overview rows. Each row gets a formatted URL, a display title and a
 * localized error message. The explicit ISelectAllOverview implementation passes SelectAll
 * straight through to the base page model.
 */
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Repository.Redirects;
using SEOChecker.UI.Model.Overview;

namespace SEOChecker.Model.RedirectManagement
{
    public class IgnoredInboundLinkErrorModel : OverviewPageModel<IgnoredInboundLinkErrorOverviewItem>, ISelectAllOverview
    {
        protected override IEnumerable<IOverviewRow> GetData()
        {
            var allLinks = SingleTon<RedirectsRepository>.Instance.GetAllIgnoredItems();
            if (!string.IsNullOrWhiteSpace(Filter))
            {
                allLinks = allLinks.Where(d => d.Url.Contains(Filter, System.StringComparison.CurrentCultureIgnoreCase));
            }
            // The count is taken after filtering, so paging totals reflect only the rows that
            // match.
            Paging.RecordCount = allLinks.Count();

            // Paging.Start is used as a record offset, not a page number. Url and DisplayUrl both
            // combine the path and the query string before formatting.
            return allLinks.Skip(Paging.Start).Take(Paging.RecordsPerPage)
                .Select(r => new IgnoredInboundLinkErrorOverviewItem
            {
                RedirectId = r.NotFoundId,
                Url = FormatUrl(UrlHelper.CombineUrlAndQueryString(r.Url, r.QueryString), r.Domain),
                DisplayUrl = FormatUrlTitle(UrlHelper.CombineUrlAndQueryString(r.Url, r.QueryString), r.Domain, r.WildCard),
                DisplayError = FormatUrlErrorMessage(r.Url)
            });
        }

        private string FormatUrlTitle(string url, string domain, bool wildCard)
        {
            var urlTitle = FormatUrl(url, domain);

            if (wildCard)
                urlTitle = string.Concat(urlTitle, "/*");

            return urlTitle;
        }

        private string FormatUrl(string url, string domain)
        {
            url = UrlHelper.EnsureFirstSlash(url.AsString());
            // With no domain the path stays relative. With a domain, the path is made absolute
            // against a URL built from the domain name.
            if (!string.IsNullOrWhiteSpace(domain))
            {
                var fullUrlHost = UrlHelper.BuildUrlFromDomainName(domain);
                url = UrlHelper.MakeFullUrl(url, fullUrlHost);
            }
            return url;
        }

        /// <summary>
        /// The caller passes the stored URL without its query string, and it is inserted into the
        /// localized format string.
        /// </summary>
        private string FormatUrlErrorMessage(string message)
        {
            return string.Format(TranslationHelper.Localize("seoCheckerRedirectManager/inboundLinkErrorMessage"), message);
        }

        bool ISelectAllOverview.SelectAll
        {
            get => base.SelectAll;
            set => base.SelectAll = value;
        }
    }
}

/*
 * Provides the paged overview of stored redirects, reusing RedirectOverviewItem rows. GetData
 * fetches from the repository singleton with Filter and the content and media switches, and
 * matches Filter against the URL, redirect URL and last referrer. It then records the total count
 * and projects one page. Unlike the broken-link overview, it leaves RedirectTo and
 * ShowIgnoreOption at their defaults and puts a leading slash on relative redirect URLs.
 */
using Newtonsoft.Json;
using SEOChecker.Core;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Entities;
using SEOChecker.Core.Repository.Redirects;
using SEOChecker.Core.Helpers;
using SEOChecker.UI.Model.Overview;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SEOChecker.Model.RedirectManagement
{
    public class RedirectManagementModel : OverviewPageModel<RedirectOverviewItem>, ISelectAllOverview
    {
        protected override IEnumerable<IOverviewRow> GetData()
        {
            // Filter and the content and media switches go to the repository, and Filter is
            // matched again below.
            var query = SingleTon<RedirectsRepository>.Instance.GetAll(Filter, IncludeContent, IncludeMedia);

            if (!string.IsNullOrWhiteSpace(Filter))
            {
                // A row is kept if the URL, redirect URL or last referrer contains Filter,
                // ignoring case. The URL is compared in the current culture and the other two in
                // the invariant culture.
                query = query.Where(d =>
                    d.Url.Contains(Filter, StringComparison.CurrentCultureIgnoreCase) ||
                    d.RedirectUrl.Contains(Filter, StringComparison.InvariantCultureIgnoreCase) ||
                    d.LastReferer.Contains(Filter, StringComparison.InvariantCultureIgnoreCase));
            }

            // Counting before Skip and Take gives the pager the full match total. For example, 45
            // matches with RecordsPerPage 10 still report 45.
            Paging.RecordCount = query.Count();

            return query
                .Skip(Paging.Start)
                .Take(Paging.RecordsPerPage)
                .Select(r => new RedirectOverviewItem
                {
                    RedirectUrl = FormatRedirectUrl(r.DocumentID, r.RedirectUrl, r.ContentType),
                    RedirectId = r.NotFoundId,
                    Url = FormatUrl(UrlHelper.CombineUrlAndQueryString(r.Url, r.QueryString), r.Domain),
                    Referrer = r.LastReferer,
                    DisplayUrl = FormatUrlTitle(UrlHelper.CombineUrlAndQueryString(r.Url, r.QueryString), r.Domain,
                        r.WildCard),
                    Accessed = string.Format(TranslationHelper.Localize("seoCheckerRedirectManager/overviewAccessedFormat"),
                        r.TimesAccessed),
                    LastTimeAccessed = string.Format("{0:g}", r.LastTimeAccessed)
                });
        }

        /// <summary>
        /// This formatting matches the broken-link overview's own copy, so a change here is not
        /// picked up there.
        /// </summary>
        private string FormatUrl(string url, string domain)
        {
            url = UrlHelper.EnsureFirstSlash(url.AsString());
            if (!string.IsNullOrWhiteSpace(domain))
            {
                var domainUrl = UrlHelper.BuildUrlFromDomainName(domain);
                url = UrlHelper.MakeFullUrl(url, domainUrl);
            }

            return url;
        }

        private string FormatUrlTitle(string url, string domain, bool wildCard)
        {
            var titleUrl = FormatUrl(url, domain);
            if (wildCard)
            {
                titleUrl = string.Format("{0}/*", titleUrl);
            }

            return titleUrl;
        }

        /// <summary>
        /// Relative redirect URLs get a leading slash first, and absolute ones pass through
        /// unchanged. A positive documentId then replaces the result with the document's URL from
        /// NiceUrlHelper, so the slash handling only shows when documentId is zero or less.
        /// </summary>
        private string FormatRedirectUrl(int documentId, string redirectUrl, ContentTypeEnum contentType)
        {
            redirectUrl = UrlHelper.IsRelativeUrl(redirectUrl)
                ? UrlHelper.EnsureFirstSlash(redirectUrl)
                : redirectUrl;

            if (documentId <= 0)
            {
                return redirectUrl;
            }

            var url = NiceUrlHelper.NiceUrl(documentId, contentType);

            return url;
        }

        public bool IncludeMedia { get; set; }
        public bool IncludeContent { get; set; }

        /// <summary>
        /// This explicit interface implementation maps ISelectAllOverview.SelectAll onto the base
        /// SelectAll, so both names read and write the same base state.
        /// </summary>
        bool ISelectAllOverview.SelectAll
        {
            get { return base.SelectAll; }
            set { base.SelectAll = value; }
        }
    }
}

/*
 * Provides the paged overview of broken links, plus the row type shared with the redirect
 * overview. GetData gets rows from the repository singleton and narrows them by Filter. It records
 * the total for paging, then projects one page into RedirectOverviewItem rows with formatted URLs
 * and localized access counts. The private formatters join the path and query string, ensure a
 * leading slash, prefix a domain when one is set and mark wildcard entries for display.
 */
using Newtonsoft.Json;
using SEOChecker.Core;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Entities;
using SEOChecker.Core.Repository.Redirects;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Repository.Definition;
using SEOChecker.Model.Fields;
using SEOChecker.UI.Model.Overview;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SEOChecker.Model.RedirectManagement
{
    public class InboundLinkManagementModel : OverviewPageModel<RedirectOverviewItem>, ISelectAllOverview
    {
        protected override IEnumerable<IOverviewRow> GetData()
        {
            // Filter and the content and media switches are passed to the repository, and Filter
            // is also matched against the rows below.
            var query = SingleTon<RedirectsRepository>.Instance.GetAllBrokenLinks(
                Filter, IncludeContent, IncludeMedia);

            if (!string.IsNullOrWhiteSpace(Filter))
            {
                // A row is kept if any of three fields contains Filter, ignoring case. Url is
                // compared in the current culture, while the decoded URL and redirect URL are
                // compared in the invariant culture.
                query = query.Where(d =>
                    d.Url.Contains(Filter, StringComparison.CurrentCultureIgnoreCase) ||
                    d.DecodedUrl.Contains(Filter, StringComparison.InvariantCultureIgnoreCase) ||
                    d.RedirectUrl.Contains(Filter, StringComparison.InvariantCultureIgnoreCase));
            }

            // The count is taken from the filtered query before Skip and Take, so the pager sees
            // the full match total rather than the page size. The query is enumerated once for the
            // count and again for the page.
            Paging.RecordCount = query.Count();

            // Skip and Take select one page; for example, Start 20 with RecordsPerPage 10 yields
            // matches 21 to 30. Every content type other than Media is reported as Content.
            // ShowIgnoreOption is set to true on every row.
            return query
                .Skip(Paging.Start)
                .Take(Paging.RecordsPerPage)
                .Select(r => new RedirectOverviewItem
                {
                    RedirectUrl = FormatRedirectUrl(r.DocumentID, r.RedirectUrl, r.ContentType),
                    RedirectId = r.NotFoundId,
                    RedirectTo = new RedirectInfoModel
                    {
                        ContentType = r.ContentType == ContentTypeEnum.Media ? ContentTypeEnum.Media : ContentTypeEnum.Content
                    },
                    Url = FormatUrl(UrlHelper.CombineUrlAndQueryString(r.Url, r.QueryString), r.Domain),
                    Referrer = r.LastReferer,
                    DisplayUrl = FormatUrlTitle(UrlHelper.CombineUrlAndQueryString(r.Url, r.QueryString), r.Domain,
                        r.WildCard),
                    Accessed = string.Format(TranslationHelper.Localize("seoCheckerRedirectManager/overviewAccessedFormat"),
                        r.TimesAccessed),
                    LastTimeAccessed = string.Format("{0:g}", r.LastTimeAccessed),
                    ShowIgnoreOption = true
                });
        }

        /// <summary>
        /// The url goes through AsString and EnsureFirstSlash. With a blank domain it stays a path;
        /// otherwise it is made absolute against the URL that BuildUrlFromDomainName builds from
        /// the domain.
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
        /// A documentId of zero or less is treated as no document, and the stored redirect URL is
        /// returned unchanged. Otherwise NiceUrlHelper supplies the document's URL and redirectUrl
        /// is not used.
        /// </summary>
        private string FormatRedirectUrl(int documentId, string redirectUrl, ContentTypeEnum contentType)
        {
            if (documentId <= 0)
            {
                return redirectUrl;
            }

            var url = NiceUrlHelper.NiceUrl(documentId, contentType);

            return url;
        }

        /// <summary>
        /// Both switches are handed to the repository call in GetData along with Filter.
        /// </summary>
        public bool IncludeMedia { get; set; }
        public bool IncludeContent { get; set; }

        /// <summary>
        /// This explicit interface implementation exposes the base SelectAll through
        /// ISelectAllOverview, so both names read and write the same base state.
        /// </summary>
        bool ISelectAllOverview.SelectAll
        {
            get { return base.SelectAll; }
            set { base.SelectAll = value; }
        }
    }

    /// <summary>
    /// One overview row, serialized under camelCase names and used by both overview models.
    /// RedirectTo is created in the constructor, so it is not null unless it is set to null.
    /// </summary>
    public class RedirectOverviewItem : IOverviewRow
    {
        public RedirectOverviewItem()
        {
            RedirectTo = new RedirectInfoModel();
        }

        /// <summary>
        /// RedirectId receives the record's NotFoundId in both GetData projections.
        /// </summary>
        [JsonProperty("redirectId")]
        public int RedirectId { get; set; }
        [JsonProperty("selected")]
        public bool Selected { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
        [JsonProperty("displayUrl")]
        public string DisplayUrl { get; set; }
        [JsonProperty("redirectUrl")]
        public string RedirectUrl { get; set; }
        [JsonProperty("redirectTitle")]
        public string RedirectTitle { get; set; }
        [JsonProperty("referrer")]
        public string Referrer { get; set; }
        [JsonProperty("accessed")]
        public string Accessed { get; set; }
        [JsonProperty("lastTimeAccessed")]
        public string LastTimeAccessed { get; set; }
        [JsonProperty("showIgnoreOption")]
        public bool ShowIgnoreOption { get; set; }
        [JsonProperty("redirectTo")]
        public RedirectInfoModel RedirectTo { get; set; }
    }
}

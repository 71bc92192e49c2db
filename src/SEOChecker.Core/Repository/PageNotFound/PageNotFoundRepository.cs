/*
 * Records requested URLs that were not found, resolves incoming URLs against those records for
 * redirects, and batches hit counts before writing them. Insert replaces any existing row with the
 * same url, domain and query string. Get tries a match with progressively looser filters and
 * caches what it finds; when nothing matches, it retries each parent folder and accepts only rows
 * flagged as wildcard there. UpdateStats collects hits in the singleton's in-memory Statistics
 * list, and they reach the table only when CommitStats writes them and empties the list.
 */
using static SEOChecker.Core.Config.Configuration;
using SEOChecker.Core.Entities;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Extensions.DTOMappingExtensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Models.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SEOChecker.Core.Repository.PageNotFound
{
    public class PageNotFoundRepository : SingleTon<PageNotFoundRepository>, IPageNotFoundRepository
    {
        /// <summary>
        /// Hits gathered since the last CommitStats, one entry per NotFoundId, shared by every
        /// caller of the singleton instance.
        /// </summary>
        private List<PageNotFoundStatistics> Statistics { get; set; }

        /// <summary>
        /// Taken when an entry is added to Statistics and when the list is cleared.
        /// </summary>
        private readonly object _lock = new object();

        public PageNotFoundRepository()
        {
            Statistics = new List<PageNotFoundStatistics>();
        }

        public void Insert(Uri uri, Uri referer, ContentTypeEnum contentType)
        {
            // Records a plain not-found hit: no target document or redirect and no wildcard, with
            // domain and query string storage taken from the redirect configuration.
            Insert(uri, referer, documentId: 0, redirect: string.Empty, isNotFound: true, contentType: contentType, storeDomain: RedirectConfig.StoreDomain, wildCard: false, storeQueryString: RedirectConfig.StoreQueryString);
        }

        /// <summary>
        /// Stores a non-wildcard row, with domain and query string storage taken from the redirect
        /// configuration.
        /// </summary>
        public void Insert(Uri uri, Uri referer, int documentId, string redirect, bool isNotFound, ContentTypeEnum contentType)
        {
            Insert(uri, referer, documentId, redirect, isNotFound, contentType, RedirectConfig.StoreDomain, false, RedirectConfig.StoreQueryString);
        }

        public void Insert(Uri uri, Uri referer, int documentId, string redirect, bool isNotFound, ContentTypeEnum contentType, bool storeDomain, bool wildCard, bool storeQueryString)
        {
            // Get builds its candidates from AbsolutePath with the same UrlHelper call, so stored
            // and looked-up paths are normalised alike.
            var url = UrlHelper.StripFirstAndLastSlash(uri.AbsolutePath);
            // With storage switched off, Domain and QueryString are stored empty, which is exactly
            // what the looser lookups in Get match on.
            var domain = storeDomain ? uri.GetHostAndPort() : string.Empty;
            var queryString = storeQueryString ? UrlHelper.FormatQueryString(uri.Query) : string.Empty;
            // Referers rejected by IsValidReferer, such as pages under /umbraco/, are stored as
            // empty.
            var refererAddress = IsValidReferer(referer) ? referer.OriginalString : string.Empty;

            // A target document takes precedence: for a positive documentId any redirect URL is
            // dropped, so the row redirects only by document.
            if (documentId > 0)
            {
                redirect = string.Empty;
            }

            var redirectPageNotFound = new SEOCheckerPageNotFoundDTO()
            {
                Url = url,
                DocumentID = documentId,
                Ignore = false,
                TimesAccessed = 1,
                LastTimeAccessed = DateTime.Now,
                RedirectUrl = redirect.AsString(),
                Referer = refererAddress,
                ContentType = contentType.AsString(),
                Domain = domain,
                QueryString = queryString,
                WildCard = wildCard
            };

            // Deleting first keeps one row per url, domain and query string; the new row resets
            // TimesAccessed to 1 and Ignore to false.
            ContextHelper.DataBase.
                Execute("DELETE FROM SEOChecker_PageNotFound WHERE Url = @0 AND Domain = @1 AND QueryString = @2 ",
                url, domain.AsString(), queryString.AsString());
            ContextHelper.DataBase.Save(redirectPageNotFound);
        }

        public PageNotFoundResult Get(Uri uri)
        {
            Providers.LogProvider.Logging.AddDebug <PageNotFoundRepository>(string.Format("Trying to resolve Uri '{0}'", uri));

            return Get(uri, false);
        }

        private PageNotFoundResult Get(Uri uri, bool wildCardSearch)
        {
            // The cache key uses the full original string, so the same path under a different host
            // or query string is cached separately.
            var urlCleaned = UrlHelper.StripFirstAndLastSlash(uri.OriginalString);
            PageNotFoundResult result = Caching.GetFromCache<PageNotFoundResult>(cacheIdentifier: string.Format("SEOChecker-redirectresult-{0}", urlCleaned));

            // A cached result that is not a wildcard row does not count in a wildcard search, so
            // the search moves on to the parent folder, or ends with null when there is none.
            if (result != null && wildCardSearch && !result.WildCard)
            {
                if (uri.HasParentFolder())
                {
                    result = Get(uri.GetParentFolder(), wildCardSearch: true);
                }
                else
                {
                    result = null;
                }
            }
            else if (result == null)
            {
                //we could have these options:
                //base url    -/test
                //extensionless url    - /test
                //extensionurl -/test.aspx
                //aspx url - /test.aspx

                var strippedFirstLastSlahes = UrlHelper.StripFirstAndLastSlash(uri.AbsolutePath);
                var extension = UrlHelper.GetFileExtension(strippedFirstLastSlahes);
                var strippedFirstLastSlahesAndExtension = UrlHelper.StripSlashesAndExtension(strippedFirstLastSlahes);

                var originalUrl = UrlHelper.StripFirstAndLastSlash(strippedFirstLastSlahes);
                // The candidates cover the path without its extension, with it, with .aspx and as
                // originally given, so a row stored in any of those forms matches.
                var extensionUrl = String.Format("{0}{1}",
                    strippedFirstLastSlahesAndExtension, extension);
                var aspxUrl = String.Format("{0}.aspx",
                    strippedFirstLastSlahesAndExtension);

                // Lookups run from most to least specific, and the first hit wins: domain plus
                // query string, then query string with an empty domain, then both empty.
                result = GetUsingDomainAndQuerystring(strippedFirstLastSlahesAndExtension, extensionUrl, aspxUrl, originalUrl, uri.GetHostAndPort(), UrlHelper.FormatQueryString(uri));
                result = result ?? GetUsingQuerystring(strippedFirstLastSlahesAndExtension, extensionUrl, aspxUrl, originalUrl, UrlHelper.FormatQueryString(uri));

                if (result == null)
                {
                    result = GetWithoutQueryStringAndDomain(strippedFirstLastSlahesAndExtension, extensionUrl, aspxUrl, originalUrl);
                }

                // A direct lookup caches any hit; a wildcard search caches only wildcard rows,
                // under the key of the folder being tried.
                if (result != null)
                {
                    if (!wildCardSearch)
                    {
                        Caching.AddToCache(result, string.Format("SEOChecker-redirectresult-{0}", urlCleaned));
                    }
                    else if (result.WildCard)
                    {
                        Caching.AddToCache(result, string.Format("SEOChecker-redirectresult-{0}", urlCleaned));
                    }
                }

                // Nothing matched at this level, so the parent folder is tried as a wildcard
                // search; this repeats upward until a wildcard row is found or HasParentFolder is
                // false.
                if (result == null && uri.HasParentFolder())
                {
                    result = Get(uri.GetParentFolder(), wildCardSearch: true);
                }
                else if (result != null && wildCardSearch && !result.WildCard)
                {
                    // A non-wildcard row found during a wildcard search is dropped, and here the
                    // search ends with null instead of climbing further.
                    result = null;
                }
            }

            return result;
        }

        private PageNotFoundResult GetUsingDomainAndQuerystring(string extensionlesUrl,
            string extensionUrl,
            string aspxUrl,
            string original, string domain, string queryString)
        {
            // The placeholders bind by index, so @3 is original even though it is listed before
            // @2; with no ORDER BY, which row comes back when several match is left to the
            // database.
            var tableResult = ContextHelper.DataBase.
                Fetch<SEOCheckerPageNotFoundDTO>("SELECT * FROM SEOChecker_PageNotFound WHERE (Url = @0 OR Url = @1 OR Url = @3 OR Url = @2) AND Domain = @4 AND QueryString = @5 ", extensionlesUrl, extensionUrl, aspxUrl, original, domain, queryString).
                FirstOrDefault();

            if (tableResult == null)
            {
                return null;
            }

            var notFoundResult = tableResult.ToPageNotFoundResult();

            return notFoundResult;
        }

        private PageNotFoundResult GetUsingQuerystring(string extensionlesUrl,
            string extensionUrl,
            string aspxUrl,
           string original, string queryString)
        {
            // Domain = '' matches only rows stored without a domain.
            var tableResult = ContextHelper.DataBase.
                Fetch<SEOCheckerPageNotFoundDTO>("SELECT * FROM SEOChecker_PageNotFound WHERE (Url = @0 OR Url = @1 OR Url = @3 OR Url = @2) AND Domain = '' AND QueryString = @4 ", extensionlesUrl, extensionUrl, aspxUrl, original, queryString).
                FirstOrDefault();

            if (tableResult == null)
            {
                return null;
            }

            var notFoundResult = tableResult.ToPageNotFoundResult();

            return notFoundResult;
        }

        private PageNotFoundResult GetWithoutQueryStringAndDomain(string extensionlesUrl, string extensionUrl, string aspxUrl, string original)
        {
            var tableResult = ContextHelper.DataBase.
                Fetch<SEOCheckerPageNotFoundDTO>("SELECT * FROM SEOChecker_PageNotFound WHERE (Url = @0 OR Url = @1 OR Url = @3 OR Url = @2) AND Domain = '' AND QueryString = '' ", extensionlesUrl, extensionUrl, aspxUrl, original).
                FirstOrDefault();

            if (tableResult == null)
            {
                return null;
            }

            var notFoundResult = tableResult.ToPageNotFoundResult();

            return notFoundResult;
        }

        public void UpdateStats(PageNotFoundResult pageNotFoundResult, Uri referer)
        {
            try
            {
                // Null and ignored results are not counted.
                if (pageNotFoundResult != null && !pageNotFoundResult.Ignore)
                {
                    var refererAddress = IsValidReferer(referer) ? referer.OriginalString : string.Empty;

                    // Existing entries are found without taking the lock; only creating a new
                    // entry takes it.
                    var statsItem = Statistics.FirstOrDefault(s => s.NotFoundId == pageNotFoundResult.NotFoundId);

                    if (statsItem == null)
                    {
                        lock (_lock)
                        {
                            statsItem = new PageNotFoundStatistics(pageNotFoundResult.NotFoundId);
                            Statistics.Add(statsItem);
                        }
                    }
                    statsItem.UpdateStats(refererAddress);
                }
            }
            catch (Exception ex)
            {
                Providers.LogProvider.Logging.AddError<PageNotFoundRepository>("Error update Redirect stats", ex);
            }
        }

        public void CommitStats()
        {
            try
            {
                // Each entry produces one UPDATE that adds its pending hits to the stored count (5
                // stored plus 3 pending gives 8) and overwrites LastTimeAccessed.
                for (int i = 0; i < Statistics.Count; i++)
                {
                    var current = Statistics[i];
                    var sb = new StringBuilder();
                    sb.Append("UPDATE SEOChecker_PageNotFound SET LastTimeAccessed = @0, TimesAccessed = (TimesAccessed +@1 ) ");

                    // Referer is overwritten only when a non-blank latest referer was collected;
                    // otherwise the stored one is kept.
                    if (!string.IsNullOrWhiteSpace(current.LatestReferer))
                    {
                        sb.Append(" , Referer = @2 ");
                    }

                    sb.Append(" WHERE NotFoundId = @3 ");

                    // All four values are always passed, and @2 simply goes unused when the
                    // Referer clause is left out.
                    ContextHelper.DataBase.Execute(sb.ToString(), current.LastTimeAccessed, current.TimesAccessed, current.LatestReferer, current.NotFoundId);
                }
            }
            catch (Exception ex)
            {
                // After an error the remaining entries are not written, and the list is still
                // cleared in the block below.
                Providers.LogProvider.Logging.AddError<PageNotFoundRepository>("Error commiting Redirect stats", ex);
            }

            try
            {
                lock (_lock)
                {
                    Statistics.Clear();
                }
            }
            catch (Exception ex)
            {
                Providers.LogProvider.Logging.AddError<PageNotFoundRepository>("Error Clear stats collection", ex);
            }
        }

        /// <summary>
        /// Rejects null, blank and any referer whose path starts with /umbraco/ in any letter case,
        /// so back-office pages are never stored as referers.
        /// </summary>
        private bool IsValidReferer(Uri referer)
        {
            if (referer == null)
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(referer.OriginalString))
            {
                return false;
            }

            if (referer.AbsolutePath.StartsWith("/umbraco/", StringComparison.CurrentCultureIgnoreCase))
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Result of one lookup, built from a table row; apart from NotFoundId and ContentType its
    /// values are fixed once constructed.
    /// </summary>
    public class PageNotFoundResult
    {
        public PageNotFoundResult(int notFoundId, int documentId, string redirectUrl, int htmlStatusCode, bool found, bool ignore, bool wildCard, ContentTypeEnum contentType)
        {
            NotFoundId = notFoundId;
            DocumentId = documentId;
            HtmlStatusCode = htmlStatusCode;
            Found = found;
            Ignore = ignore;
            RedirectUrl = redirectUrl;
            ContentType = contentType;
            WildCard = wildCard;
        }

        public int NotFoundId { get; set; }
        public int DocumentId { get; private set; }
        public string RedirectUrl { get; private set; }
        public int HtmlStatusCode { get; private set; }
        /// <summary>
        /// Only 301 has its own text; every other code reads as "404 Not found".
        /// </summary>
        public string HtmlStatusDescription { get { return GetStatusDescription(); } }
        public bool Found { get; private set; }
        /// <summary>
        /// Usable for a redirect only when Found is set and the rendered URL is anything other than
        /// "#".
        /// </summary>
        public bool ValidForRedirect { get { return Found && !RenderNiceUrl().AsString().Equals("#"); } }
        public bool Ignore { get; private set; }
        public bool WildCard { get; private set; }
        public ContentTypeEnum ContentType { get; set; }

        private string GetStatusDescription()
        {
            switch (HtmlStatusCode)
            {
                case 301:
                    return "301 Moved Permanently";
            }

            return "404 Not found";
        }

        /// <summary>
        /// This function handles the DocumentId/RedirectUrl difference
        /// It should be used everytime the 'redirect' page should be rendered
        /// </summary>
        public string RenderNiceUrl()
        {
            // DocumentId 0 means the row points at its stored RedirectUrl, which Insert keeps only
            // in that case; otherwise the URL is built from the document and its content type.
            if (DocumentId == 0)
            {
                return this.RedirectUrl;
            }

            return NiceUrlHelper.NiceUrl(DocumentId, ContentType);
        }
    }
}

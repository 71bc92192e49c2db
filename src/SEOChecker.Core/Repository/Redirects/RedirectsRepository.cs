/*
 * Reads and writes SEOChecker_PageNotFound. A row with a DocumentId above 0 or a non-empty
 * RedirectUrl acts as a redirect, and a row with neither is a broken-link issue. Queries start
 * from a fixed base built with NPoco's Sql builder and add optional filters: search terms ORed
 * across text columns, and a content-type filter only when exactly one of content or media is
 * wanted. Before a redirect is compared or stored, FormatRedirectInfo normalises it in place, and
 * each write except ClearAllIssues then clears the cache.
 */
using NPoco;
using SEOChecker.Core.Entities;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Extensions.DTOMappingExtensions;
using SEOChecker.Core.Extensions.UmbracoExtensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Models.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;

namespace SEOChecker.Core.Repository.Redirects
{
    public class RedirectsRepository : SingleTon<RedirectsRepository>, IRedirectsRepository
    {
        /// <summary>
        /// A nodeId of 0 means no document filter, and an empty search list adds no search clause.
        /// </summary>
        public IEnumerable<RedirectInfo> GetAll(bool includeContent, bool includeMedia)
        {
            return GetAllRedirects(0, new List<string>(), includeContent, includeMedia);
        }

        public IEnumerable<RedirectInfo> GetAll(int nodeId)
        {
            return GetAllRedirects(nodeId, new List<string>(), true, true);
        }

        public IEnumerable<RedirectInfo> GetAll(string searchCriteria, bool includeContent, bool includeMedia)
        {
            return GetAllRedirects(0, SearchHelper.ConvertSearchQueryToList(searchCriteria), includeContent, includeMedia);
        }

        private IEnumerable<RedirectInfo> GetAllRedirects(int nodeId, List<string> searchCriteria, bool includeContent, bool includeMedia)
        {
            var type = string.Empty;
            var sql = Sql.Builder.Append(@"SELECT * FROM SEOChecker_PageNotFound WHERE [Ignore] =@0 AND (DocumentId > 0 OR not RedirectUrl ='' )".ParseEscapedColumns(), false);
            if (nodeId != 0)
            {
                sql.Append(" AND DocumentId = @0 ", nodeId);
            }

            if (searchCriteria.Count > 0)
            {
                sql.Append(" AND ( ");
                sql.AppendSearchCriteria("Referer", searchCriteria);
                sql.Append(" OR ");
                sql.AppendSearchCriteria("Url", searchCriteria);
                sql.Append(" OR ");
                sql.AppendSearchCriteria("Domain", searchCriteria);
                sql.Append(" OR ");
                sql.AppendSearchCriteria("RedirectUrl", searchCriteria);
                sql.Append(" OR ");
                sql.AppendSearchCriteria("QueryString", searchCriteria);
                sql.Append(" ) ");
            }

            // Runs only when exactly one flag is set: content true and media false filters on the
            // lowercase Content name. When both flags are true or both are false no filter is
            // added, so asking for neither still returns both.
            if ((includeContent && !includeMedia) || (includeMedia && !includeContent))
            {
                type = includeMedia ? ContentTypeEnum.Media.AsLowerString() : ContentTypeEnum.Content.AsLowerString();

                sql.Append(" AND contentType =  @0  ", type);
            }

            sql.Append(" order by TimesAccessed desc");

            // Fetch reads all rows at once, unlike the broken-link query below.
            return ContextHelper.DataBase.Fetch<SEOCheckerPageNotFoundDTO>(sql).Select(item => item.ToRedirectInfo()).ToList();
        }

        public IEnumerable<RedirectInfo> GetAllBrokenLinks(string searchCriteria, bool showContent, bool showMedia)
        {
            return GetAllBrokenLinks(false, searchCriteria, showContent, showMedia);
        }

        public RedirectInfo Single(int issueId)
        {
            return ContextHelper.DataBase.Fetch<SEOCheckerPageNotFoundDTO>("SELECT * FROM SEOChecker_PageNotFound where NotFoundId = @0", issueId).Select(item => item.ToRedirectInfo()).FirstOrDefault();
        }
        public IEnumerable<RedirectInfo> GetAllIgnoredItems()
        {
            return GetAllBrokenLinks(true, string.Empty, true, true);
        }

        /// <summary>
        /// Broken links are rows with DocumentId 0 and an empty RedirectUrl. With ignored false,
        /// rows whose Ignore is NULL also count as not ignored; with ignored true only rows flagged
        /// 1 match. Unlike the redirect search, QueryString is not searched.
        /// </summary>
        private IEnumerable<RedirectInfo> GetAllBrokenLinks(bool ignored, string searchCriteria, bool includeContent, bool includeMedia)
        {
            var searchArray = SearchHelper.ConvertSearchQueryToList(searchCriteria);

            var type = string.Empty;

            var sql = Sql.Builder.Append((ignored ? @"SELECT * FROM SEOChecker_PageNotFound WHERE( [Ignore] =@0 ) AND DocumentId  = 0  and RedirectUrl ='' " : @"SELECT * FROM SEOChecker_PageNotFound WHERE( [Ignore] =@0  OR [Ignore] is null ) AND DocumentId  = 0  and RedirectUrl ='' ").ParseEscapedColumns(), ignored);

            if ((includeContent && !includeMedia) || (includeMedia && !includeContent))
            {
                type = includeMedia ? ContentTypeEnum.Media.AsLowerString() : ContentTypeEnum.Content.AsLowerString();

                sql.Append(" AND contentType =  @0  ", type);
            }

            if (searchArray.Count > 0)
            {
                sql.Append(" AND ( ");
                sql.AppendSearchCriteria("Referer", searchArray);
                sql.Append(" OR ");
                sql.AppendSearchCriteria("Domain", searchArray);
                sql.Append(" OR ");
                sql.AppendSearchCriteria("Url", searchArray);
                sql.Append(" OR ");
                sql.AppendSearchCriteria("RedirectUrl", searchArray);
                sql.Append(" ) ");
            }
            sql.Append(@" order by TimesAccessed desc ");

            // Query streams rows, so the database is read only as the caller enumerates, and each
            // new enumeration runs the query again.
            return ContextHelper.DataBase.Query<SEOCheckerPageNotFoundDTO>(sql).Select(item => item.ToRedirectInfo());
        }

        public void AddInboundLinkErrorToIgnoreList(int issueId)
        {
            ContextHelper.DataBase.Execute(@"UPDATE SEOChecker_PageNotFound SET [Ignore] = 1 WHERE NotFoundId = @0".ParseEscapedColumns(), issueId);

            Caching.ClearCache();
        }

        public void RemoveFromIgnoreList(int issueId)
        {
            ContextHelper.DataBase.Execute(@"UPDATE SEOChecker_PageNotFound SET [Ignore] = 0 WHERE NotFoundId = @0".ParseEscapedColumns(), issueId);

            Caching.ClearCache();
        }

        

        public void DeleteItem(int issueId)
        {
            ContextHelper.DataBase.Execute("DELETE FROM SEOChecker_PageNotFound WHERE NotFoundId = @0", issueId);

            Caching.ClearCache();
        }

        /// <summary>
        /// FormatRedirectInfo runs before the lookup so the match uses the stored form of Url,
        /// Domain and QueryString. A matched row with another NotFoundId is deleted before this one
        /// is saved, and only that single id is removed.
        /// </summary>
        public void Save(RedirectInfo redirectInfo)
        {
            FormatRedirectInfo(redirectInfo);

            var existingNotFundId = GetNotFoundId(redirectInfo);

            if (existingNotFundId > 0)
            {
                DeleteItem(existingNotFundId);
            }

            ContextHelper.DataBase.Save(redirectInfo.ToDto());

            Caching.ClearCache();
        }

        /// <summary>
        /// Normalises in place and may run several times on the same object, since Save and then
        /// GetNotFoundId both call it. The Encoded flag in RedirectInfo keeps EncodeUrl from
        /// encoding twice.
        /// </summary>
        protected static void FormatRedirectInfo(RedirectInfo redirectInfo)
        {
            if (redirectInfo.DocumentID < 0)
            {
                redirectInfo.DocumentID = 0;
            }

            // A document target wins: a positive DocumentID clears RedirectUrl, so after
            // formatting a row holds only one kind of target.
            if (redirectInfo.DocumentID != 0)
            {
                redirectInfo.RedirectUrl = string.Empty;
            }

            if (!string.IsNullOrWhiteSpace(redirectInfo.RedirectUrl))
            {
                redirectInfo.RedirectUrl = SEOChecker.Core.Helpers.UrlHelper.StripFirstSlash(redirectInfo.RedirectUrl);
            }

            if (!string.IsNullOrWhiteSpace(redirectInfo.Url))
            {
                redirectInfo.Url = redirectInfo.Url.EnsureRelativeUrl().StripFirstAndLastSlash();
            }

            // DateTime.MinValue is the default of an unset DateTime, so a new entry gets the
            // current local time.
            if (redirectInfo.LastTimeAccessed == DateTime.MinValue)
            {
                redirectInfo.LastTimeAccessed = DateTime.Now;
            }

            // No domain or query string is stored as empty, as the lookups compare them.
            redirectInfo.Domain = redirectInfo.Domain.AsString();
            redirectInfo.QueryString = redirectInfo.QueryString.AsString();

            redirectInfo.EncodeUrl();
        }

        public void FixInboundLink(int issueId, object selectedValue)
        {
            ContextHelper.DataBase.Execute("UPDATE SEOChecker_PageNotFound SET DocumentId = @1 WHERE NotFoundId = @0 ", issueId, selectedValue);

            Caching.ClearCache();
        }

        /// <summary>
        /// Counts other redirect rows that share Url, Domain and QueryString, leaving out the row
        /// with this NotFoundId. The argument is normalised and encoded in place first.
        /// </summary>
        public bool Exists(RedirectInfo redirectInfo)
        {
            FormatRedirectInfo(redirectInfo);

            return ContextHelper.DataBase.ExecuteScalar<int>(@"SELECT Count(*) FROM SEOChecker_PageNotFound WHERE Url = @1 AND Domain = @2 AND QueryString = @3  And NotFoundId <> @0 AND (DocumentID <> 0 OR  RedirectUrl <> '' )", redirectInfo.NotFoundId, redirectInfo.Url, redirectInfo.Domain, redirectInfo.QueryString) > 0;
        }

        /// <summary>
        /// ExecuteScalar takes the first column of the first row, and gives 0 when nothing matches;
        /// Save treats 0 as no existing row.
        /// </summary>
        private int GetNotFoundId(RedirectInfo redirectInfo)
        {
            FormatRedirectInfo(redirectInfo);

            return ContextHelper.DataBase.ExecuteScalar<int>(@"SELECT NotFoundId FROM SEOChecker_PageNotFound WHERE Url = @1 AND Domain = @2 AND QueryString = @3  And NotFoundId <> @0 AND (DocumentID = 0 OR  RedirectUrl = '' )", redirectInfo.NotFoundId, redirectInfo.Url, redirectInfo.Domain, redirectInfo.QueryString);
        }
        /// <summary>
        /// Deletes only broken-link rows not flagged as ignored; redirects and ignored issues stay.
        /// </summary>
        public void ClearAllIssues()
        {
            ContextHelper.DataBase.Execute(@"DELETE FROM SEOChecker_PageNotFound WHERE( [Ignore] =0  OR [Ignore] is null ) AND DocumentId  = 0  and RedirectUrl ='' ".ParseEscapedColumns());
        }

        /// <summary>
        /// A per-request flag held in HttpContext.Items, so it needs a current request. The getter
        /// gives false when the key is absent, and the setter uses Add, which throws if the key was
        /// already set in the same request.
        /// </summary>
        public bool IsConfigured
        {
            get
            {
                return HttpContext.Current.Items.Contains("SEOCheckerUrlModule") && HttpContext.Current.Items["SEOCheckerUrlModule"].ToBoolean();
            }
            set
            {
                HttpContext.Current.Items.Add("SEOCheckerUrlModule", value);
            }
        }
    }
}

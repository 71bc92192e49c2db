/*
 * Contract for tracking 404s: look up an entry by uri, insert a new one with its referer and
 * content type, update its stats, and commit the collected stats.
 */
using System;
using SEOChecker.Core.Entities;

namespace SEOChecker.Core.Repository.PageNotFound
{
    internal interface IPageNotFoundRepository
    {
        void Insert(Uri uri, Uri referer, ContentTypeEnum contentType);
        PageNotFoundResult Get(Uri uri);
        void UpdateStats(PageNotFoundResult pageNotFoundResult, Uri referer);
        void CommitStats();
    }
}

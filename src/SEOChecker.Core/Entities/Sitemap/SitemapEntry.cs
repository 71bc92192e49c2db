/*
 * One sitemap row: URL, last update, priority and change frequency.
 */
using System;

namespace SEOChecker.Core.Entities.Sitemap
{
    public class SitemapEntry
    {
        #region Properties

        public string Url { get; set; }

        public DateTime UpdateDate { get; set; }

        public string SitemapPrio { get; set; }

        public string ChangeFrequency { get; set; }

        #endregion Properties
    }
}

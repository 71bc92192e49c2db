namespace SEOChecker.Core.Repository.PageNotFound
{
    using System;

    /// <summary>
    /// Page not found statistics representation 
    /// </summary>
    public class PageNotFoundStatistics
    {
        /// <summary>
        /// Page not found statistics
        /// </summary>
        /// <param name="notFoundId">Not found page id</param>
        public PageNotFoundStatistics(int notFoundId)
        {
            // A new record counts as accessed now, but TimesAccessed starts at zero until
            // UpdateStats is called.
            NotFoundId = notFoundId;
            LastTimeAccessed = DateTime.Now;
        }

        /// <summary>
        /// Updates the statistics 
        /// </summary>
        /// <param name="referer">Referer</param>
        public void UpdateStats(string referer)
        {
            // An empty or whitespace referer keeps the previous referer instead of clearing it.
            if (!string.IsNullOrWhiteSpace(referer))
            {
                LatestReferer = referer;
            }

            LastTimeAccessed = DateTime.Now;

            // For example, after a new record and three UpdateStats calls, TimesAccessed is 3.
            TimesAccessed++;
        }

        /// <summary>
        /// Gets notfoundId
        /// </summary>
        public int NotFoundId { get; private set; }

        /// <summary>
        /// Gets lastTimeAccessed
        /// </summary>
        public DateTime LastTimeAccessed { get; private set; }

        /// <summary>
        /// Gets timesAccessed
        /// </summary>
        public int TimesAccessed { get; private set; }

        /// <summary>
        /// Gets latestReferer
        /// </summary>
        public string LatestReferer { get; private set; }
    }
}

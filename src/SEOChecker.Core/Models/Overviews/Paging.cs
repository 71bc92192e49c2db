/*
 * Splits an in-memory list into zero-based pages and reports their bounds; the constructor
 * computes every figure once, and GetPagedResult returns the items of the current page.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SEOChecker.Core.Models.Overviews
{
    public class Paging<T>
    {
        public Paging(List<T> list, int resultsPerPage, int currentPage)
        {
            Items = list;
            ItemCount = list.Count;
            ResultsPerPage = resultsPerPage;
            // Example: 25 items at 10 per page gives PageCount 3; a requested page 5 is clamped to
            // the last page, 2, so PageStart is 20 and PageEnd is 25.
            PageCount = (int)Math.Ceiling((double)ItemCount / resultsPerPage);
            CurrentPage = currentPage < PageCount ? currentPage : PageCount - 1;
            PageStart = ResultsPerPage * CurrentPage;
            PageEnd = DetermineEndRecord();
        }

        /// <summary>
        /// Exclusive end index, capped at the item count.
        /// </summary>
        private int DetermineEndRecord()
        {
            int endRecordNr = PageStart + ResultsPerPage;
            if (endRecordNr >= ItemCount)
                endRecordNr = ItemCount;
            return endRecordNr;
        }

        public List<T> GetPagedResult()
        {
            return Items.Skip(PageStart).Take(ResultsPerPage).ToList();
        }

        #region Public
        private List<T> Items { get; set; }

        internal int ItemCount { get; private set; }

        internal int ResultsPerPage { get; private set; }

        internal int CurrentPage { get; private set; }

        internal int PageCount { get; private set; }

        internal int PageStart { get; private set; }

        internal int PageEnd { get; private set; }
        #endregion
    }
}

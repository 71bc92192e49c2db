/*
 * Declares a queue of document IDs awaiting analysis, where each entry has a children flag and a
 * priority. Entries are read back as AnalyserQueuedItem lists and processed per context or per
 * page, and settable publish, cancel and configured flags are exposed.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace SEOChecker.Core.Repository.Queue 
{
    public interface IAnalyserQueueRepository
    {
        void AddToQueue(int documentID, bool includeChildren, int priority);

        void ClearAll();

        void RemoveFromQueue(int documentID);

        List<AnalyserQueuedItem> GetItemsToProcess();
        IEnumerable<AnalyserQueuedItem> GetAll();

        int QueuedItemsCount();

        void ProcessQueue(SEOChecker.Extensions.Umbraco.Context.IContextInfo context);

        void ProcessPageQueue(HttpContext context, List<int> issueIds, Guid actionId);
        string GetLastExecutedAction(Guid actionId);

        DateTime? LastRun();
        bool PublishInProgress { get; set; }
        bool Cancel { get; set; }
        bool IsConfigured { get; set; }
    }
}

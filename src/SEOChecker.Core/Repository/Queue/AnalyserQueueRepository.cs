using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using NPoco;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Extensions.DTOMappingExtensions;
using SEOChecker.Core.Models.DTO;
using SEOChecker.Core.Providers.LogProvider;
using SEOChecker.Core.Validation;

namespace SEOChecker.Core.Repository.Queue
{
    using SEOChecker.Extensions.Umbraco.Context;
    using SEOChecker.Core.Helpers;
    using SEOChecker.Core.Umbraco.Context;

    /// <summary>
    /// Progress message for one page validation run, keyed by ActionId.
    /// </summary>
    public class PageQueueInfo
    {
        public Guid ActionId { get; set; }
        public string Message { get; set; }
        public bool Finished { get; set; }
    }

    /// <summary>
    /// Analyser Queued Item
    /// </summary>
    public class AnalyserQueuedItem
    {
        /// <summary>
        /// Analyser Queued Item constructor
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="documentName"></param>
        /// <param name="path"></param>
        /// <param name="queuedDateTime"></param>
        public AnalyserQueuedItem(int documentId, string documentName, string path, DateTime queuedDateTime)
        {
            this.DocumentId = documentId;
            this.DocumentName = documentName;
            this.QueuedDateTime = queuedDateTime;
            this.Path = path;
        }
        /// <summary>
        /// Document Id
        /// </summary>
        public int DocumentId { get; private set; }
        /// <summary>
        /// Document Name 
        /// </summary>
        public string DocumentName { get; private set; }
        /// <summary>
        /// Path
        /// </summary>
        public string Path { get; private set; }
        /// <summary>
        /// Queue datetime 
        /// </summary>
        public DateTime QueuedDateTime { get; private set; }

    }
    /// <summary>
    /// AnalyserQueueRepository
    /// </summary>
    public class AnalyserQueueRepository : SingleTon<AnalyserQueueRepository>, IAnalyserQueueRepository
    {
        /// <summary>
        /// Add item to queue
        /// </summary>
        /// <param name="documentID"></param>
        /// <param name="includeChildren">if set to true, the whole tree including child nodes will be added</param>
        /// <param name="priority"></param>
        public void AddToQueue(int documentID, bool includeChildren, int priority)
        {
            
            // Queues published documents that have a template and are not already queued; the left
            // join with the null test below stops duplicate entries.
            StringBuilder sql = new StringBuilder();
            sql.Append(" INSERT INTO SEOChecker_Queue (DocumentID, QueuedDateTime,Priority) ");
            sql.AppendFormat(SQLExtensions.ParseGetDate(" SELECT DISTINCT id as DocumentId, GetDate() as QueuedDateTime, {0} as Priority FROM umbracoNode INNER join umbracoDocument on umbracoNode.id = umbracoDocument.nodeId " +
                          " INNER JOIN umbracoContent on umbracoNode.id = umbracoContent.nodeId INNER JOIN cmsDocumentType on umbracoContent.contentTypeId = cmsDocumentType.contentTypeNodeId " +
                          " AND NOT cmsDocumentType.templateNodeId is null AND NOT cmsDocumentType.templateNodeId = 0  Left Join SEOChecker_Queue on umbracoNode.id = SEOChecker_Queue.DocumentId "), priority);

            //add constraint to where
            var path = string.Empty; 
            if (includeChildren)
            {
                var parentDocument = ContextHelper.UmbracoHelper.Content(documentID);
                // Descendant paths begin with the parent's path and a separator; the parent node
                // itself is matched by its id.
                path = string.Format("{0},%", parentDocument.Path);
                sql.Append(" WHERE (path like @0 OR umbracoNode.id = @1)  ");
            }
            else
            {
                // Both parameters are always passed; @0 is used only for the subtree branch.
                sql.Append(" WHERE umbracoNode.id =  @1 ");
            }

            sql.Append(" AND umbracoDocument.published=1 AND SEOChecker_Queue.DocumentId is NULL ");

            ContextHelper.DataBase.Execute(sql.ToString(), path, documentID);

        }
        /// <summary>
        /// Clear queue
        /// </summary>
        public void ClearAll()
        {
            // Sets Cancel so that a ProcessQueue loop running now stops before its next item.
            Cancel = true;
            ContextHelper.DataBase.Execute("DELETE FROM SEOChecker_Queue");
        }

        /// <summary>
        /// Remove item from queue
        /// </summary>
        /// <param name="documentID"></param>
        public void RemoveFromQueue(int documentID)
        {
            ContextHelper.DataBase.Execute("DELETE FROM SEOChecker_Queue WHERE DocumentId = @0",documentID);
        }
        /// <summary>
        /// Retrieves the next queued items to validate
        /// </summary>
        /// <returns>50 Items</returns>
        public List<AnalyserQueuedItem> GetItemsToProcess()
        {
            
            // Lower Priority values come first, then older entries; at most 50 items are handled
            // per run.
            return ContextHelper.DataBase.Query<SEOCheckerQueueDTOView>("select SEOChecker_Queue.*,umbracoNode.text,umbracoNode.path from SEOChecker_Queue Inner join umbracoNode on SEOChecker_Queue.DocumentId = umbracoNode.id ORDER BY Priority, QueuedDateTime ").Take(50).ToList().Select(item => item.ToAnalyserQueuedItem()).ToList();
        }

        /// <summary>
        /// Retrieves all queued items
        /// </summary>
        /// <returns></returns>
        public IEnumerable<AnalyserQueuedItem> GetAll()
        {
            // The query runs lazily when the result is enumerated.
            return ContextHelper.DataBase.Query<SEOCheckerQueueDTOView>("select SEOChecker_Queue.*,umbracoNode.text,umbracoNode.path from SEOChecker_Queue Inner join umbracoNode on SEOChecker_Queue.DocumentId = umbracoNode.id ORDER BY Priority, QueuedDateTime ").Select(item => item.ToAnalyserQueuedItem());
        }
        /// <summary>
        /// Get count of queued items
        /// </summary>
        /// <returns>Number of queued items</returns>
        public int QueuedItemsCount()
        {
            return ContextHelper.DataBase.ExecuteScalar<int>("SELECT count(*) FROM SEOChecker_Queue");
        }
        /// <summary>
        /// Validate queued items
        /// </summary>
        /// <param name="context">Required to create the userContext (UmbracoContext)</param>
        public void ProcessQueue(IContextInfo context)
        {
            try
            {
                // The run date is recorded even when another run is still in progress and this
                // call does nothing.
                LastRunDate = System.DateTime.Now;
                if (!InProgress)
                {

                    InProgress = true;
                    Cancel = false;
                    var itemsToProcess = GetItemsToProcess();
                    foreach (var item in itemsToProcess)
                    {
                        // ClearAll can set Cancel during the loop, so the remaining items are
                        // skipped.
                        if (Cancel)
                        {
                            break;
                        }
                        try
                        {
                            DocumentValidator.Validate(item.DocumentId, context, true);

                            // An item is removed only after it validates; a failed item stays
                            // queued and is tried again on the next run.
                            RemoveFromQueue(item.DocumentId);

                        }
                        catch (Exception ex)
                        {
                            Logging.AddError<AnalyserQueueRepository>(string.Format("Error validating document '{0}'", item.DocumentId),
                                ex);
                            InError = true;
                        }

                    }

                    // If anything outside the per-item catch throws, the outer catch resets
                    // InProgress.
                    InProgress = false;
                }
            }
            catch (Exception ex)
            {
                Logging.AddError<AnalyserQueueRepository>("Error in analyser queue module", ex);
                InProgress = false;
            }
            finally
            {
                // Cancel is always reset so a cancel request affects only the run in progress.
                Cancel = false;
            }
        }

        #region Page validation


        /// <summary>
        /// Validates list of issue
        /// </summary>
        /// <param name="context"></param>
        /// <param name="issueIds"></param>
        /// <param name="actionId"></param>
        public void ProcessPageQueue(HttpContext context, List<int> issueIds, Guid actionId)
        {
            try
            {

                // Marks a page validation as running before the items are fetched;
                // ExecutePageValidation resets it when it finishes normally.
                SingleTon<AnalyserQueueRepository>.Instance.PublishInProgress = true;
                var info = new ValidationInfo
                {
                    Id = actionId,
                    Context = context,
                    Items = GetPageQueuedItems(issueIds),
                };
                ExecutePageValidation(info);
            }
            catch (Exception ex)
            {
                Logging.AddError<AnalyserQueueRepository>("Error validating page issues", ex);
                lock (_lock)
                {
                    _pageQueueInfo.Add(new PageQueueInfo { ActionId = actionId, Message = "DONE" });
                }
                SingleTon<AnalyserQueueRepository>.Instance.PublishInProgress = false;
            }
        }

        public bool PageValidationstarted(Guid actionId)
        {
            lock (_lock)
            {
                return _pageQueueInfo.Any(v => v.ActionId == actionId);
            }
        }

        private void ExecutePageValidation(ValidationInfo model)
        {
            try
            {
                // Binds the given request to this thread so the validator can use
                // HttpContext.Current.
                System.Web.HttpContext.Current = model.Context;

                var context = new ContextInfo(model.Context);


                foreach (var item in model.Items)
                {
                    // The last message per action id is the page currently being validated;
                    // GetLastExecutedAction reads it for progress.
                    lock (_lock)
                    {
                        _pageQueueInfo.Add(new PageQueueInfo { ActionId = model.Id, Message = item.DocumentName });
                    }
                    try {
                        DocumentValidator.Validate(item.DocumentId, context, true);
                    }
                    catch (Exception)
                    {
                        //Ignore this error
                    }
                }
                lock (_lock)
                {
                    // All progress entries for this action are dropped, then a single "DONE" entry
                    // remains as the final state.
                    _pageQueueInfo.RemoveAll(p => p.ActionId == model.Id);
                    _pageQueueInfo.Add(new PageQueueInfo { ActionId = model.Id, Message = "DONE" });
                }
                SingleTon<AnalyserQueueRepository>.Instance.PublishInProgress = false;

            }
            catch (Exception ex)
            {

                Logging.AddError<AnalyserQueueRepository>("Error validating page issues", ex);

            }

        }
        /// <summary>
        /// Retrieve queued items by issue id
        /// </summary>
        /// <param name="issueIds"></param>
        private static IEnumerable<AnalyserQueuedItem> GetPageQueuedItems(IEnumerable<int> issueIds)
        {
            var result = new List<AnalyserQueuedItem>();
            // Pages that have any of the given issues; DISTINCT keeps each page once when it has
            // several of them.
            var sql = Sql.Builder.Append("SELECT DISTINCT DocumentID, [text],[path] FROM SEOChecker_ValidationIssues INNER Join umbracoNode on SEOChecker_ValidationIssues.DocumentID = umbracoNode.id ".ParseEscapedColumns());
            var whereClause = "WHERE";
            foreach (var issue in issueIds)
            {
                // Issue ids are joined with OR; with no ids there is no WHERE clause, so pages
                // with any issue are selected.
                sql.Append(string.Format(" {0} IssueId = @0", whereClause), issue);
                whereClause = "OR";
            }
            var results = ContextHelper.DataBase.Fetch<SEOCheckerQueueDTOView>(sql);
            foreach (var item in results)
            {
                result.Add(item.ToAnalyserQueuedItem());
            }

            return result;
        }
        private class ValidationInfo
        {
            public Guid Id { get; set; }
            public HttpContext Context { get; set; }
            public IEnumerable<AnalyserQueuedItem> Items { get; set; }
        }

        #endregion

        /// <summary>
        /// Returns the last actional executed action
        /// </summary>
        /// <param name="actionId"></param>
        /// <returns></returns>
        public string GetLastExecutedAction(Guid actionId)
        {
            // The most recent entry is the current state of the action; an unknown id gives an
            // empty string.
            PageQueueInfo value;
            lock (_lock)
            {
                value = _pageQueueInfo.LastOrDefault(p => p.ActionId == actionId);
            }
            if (value!=null)
            {
                return value.Message;
            }
            return string.Empty;
        }
        /// <summary>
        /// Indicator if last validation process was in error
        /// </summary>
        public bool InError { get; private set; }

        /// <summary>
        /// Returns the date the last process was run
        /// </summary>
        /// <returns></returns>
        public DateTime? LastRun()
        {
            return LastRunDate;
        }
        /// <summary>
        /// Indicator if a validation process is in progress
        /// </summary>
        private static bool InProgress { get; set; }
        /// <summary>
        /// Store last execution date;
        /// </summary>
        private static DateTime? LastRunDate { get; set; }
        /// <summary>
        /// Indicator if a page validation process is in progress
        /// </summary>
        public bool PublishInProgress { get; set; }

        /// <summary>
        /// Will cancel further processing of queued items
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Returns true if the http context was setup , else false
        /// </summary>
        public bool IsConfigured
        {
            get
            {
                // Reads a per-request flag; returns false when the flag was never set for this
                // request.
                return HttpContext.Current.Items.Contains("SEOCheckerValidationQueue") && HttpContext.Current.Items["SEOCheckerValidationQueue"].ToBoolean();
            }
            set
            {
                // Items.Add throws if the key was already set in this request, so this setter
                // works only once per request.
                HttpContext.Current.Items.Add("SEOCheckerValidationQueue",value);
            }
        }

        private List<PageQueueInfo> _pageQueueInfo = new List<PageQueueInfo>();
        private object _lock = new object();
    }
}

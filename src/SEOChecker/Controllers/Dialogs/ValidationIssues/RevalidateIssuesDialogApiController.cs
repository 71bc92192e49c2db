/*
 * Runs bulk revalidation of validation issues as a polled dialog. Initialize keeps the ids of the
 * rows marked Selected. The client then calls Refresh repeatedly with the model. For a given model
 * Id, processing starts only while the queue reports that validation has not started, and every
 * call reads back the last executed action. Finished becomes true once that status starts with
 * "DONE".
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.MVC.Attributes;
using SEOChecker.Core.Repository.Queue;
using SEOChecker.Model.Dialogs.ValidationIssues;
using SEOChecker.Model.ValidationIssues;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;
using SEOChecker.Core;

namespace SEOChecker.Controllers.Dialogs.ValidationIssues
{
    [PluginController("SEOChecker")]
    [SEOCheckerAuthorize("validation")]
    public class RevalidateIssuesDialogApiController : UmbracoAuthorizedApiController
    {
        [HttpPost]
        public RevalidateValidationIssuesDialog Initialize(IEnumerable<ValidationIssueItem> selectedItems)
        {
            // Rows posted without Selected set are dropped.
            var ids = selectedItems.Where(s => s.Selected).Select(s => s.IssueId).ToList();

            var model = new RevalidateValidationIssuesDialog
            {
                PageName = TranslationHelper.Localize("seoCheckerBulkActions/bulkActionRevalidate"),
                Selected = ids
            };

            return model;
        }

        [HttpPost]
        public RevalidateValidationIssuesDialog Refresh(RevalidateValidationIssuesDialog model)
        {
            var instance = AnalyserQueueRepository.Instance;

            // This check stops repeated polls from starting another run for the same Id.
            if (!instance.PageValidationstarted(model.Id))
            {
                instance.ProcessPageQueue(HttpContext.Current, model.Selected, model.Id);
            }

            model.StatusMessage = instance.GetLastExecutedAction(model.Id);

            // This is a case-insensitive prefix test. For example, a status of "done: 12 pages"
            // counts as finished.
            model.Finished = model.StatusMessage.AsString().StartsWith("DONE", System.StringComparison.InvariantCultureIgnoreCase);

            return model;
        }
    }
}

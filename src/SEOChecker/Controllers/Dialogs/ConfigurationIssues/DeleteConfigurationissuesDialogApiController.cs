/*
 * Backs the delete dialog for configuration issues in two posted steps. Initialize wraps the
 * posted selection in a dialog model with a localized page name. Delete takes that model back and
 * puts each selected issue id on the repository's ignore list, then attaches a processed
 * notification. Both calls need the "validation" permission.
 */
using System.Collections.Generic;
using System.Web.Http;
using SEOChecker.Core;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.MVC.Attributes;
using SEOChecker.Core.Repository.ConfigurationIssues;
using SEOChecker.Model.Dialogs.ConfigurationIssues;
using SEOChecker.Model.Dialogs.ValidationIssues;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.TypeExtensions;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

namespace SEOChecker.Controllers.Dialogs.ConfigurationIssues
{
    [PluginController("SEOChecker")]
    [SEOCheckerController]
    [SEOCheckerAuthorize("validation")]
    public class DeleteConfigurationissuesDialogApiController : UmbracoAuthorizedApiController
    {
        [HttpPost]
        public DeleteConfigurationIssuesDialog Initialize(IEnumerable<Model.ConfigurationIssues.ConfigurationIssuesItem> selectedItems)
        {
            var model = new DeleteConfigurationIssuesDialog()
            {
                SelectedItems = selectedItems,
                PageName = TranslationHelper.Localize("delete")
            };

            return model;
        }

        [HttpPost]
        public DeleteConfigurationIssuesDialog Delete(DeleteConfigurationIssuesDialog model)
        {
            // Each selected issue is added to the ignore list rather than deleted outright. An
            // empty selection skips the loop and still returns the notification.
            foreach (var item in model.SelectedItems)
            {
                ConfigurationIssuesRepository.Instance.AddItemToIgnoreList(item.IssueId);
            }
            
            model.SetNotification(TranslationHelper.Localize("seoCheckerGeneral/notificationProcessed"), TranslationHelper.Localize("seoCheckerBulkActions/bulkActionDeleteExecuted"));

            return model;
        }
    }
}

/*
 * Backs the dialog for bulk handling of validation issues. Initialize wraps the items the client
 * selected into a dialog model with a localized title, and the client posts that model back to
 * Delete once the user has chosen. Delete walks the posted items, either adds each ticked issue to
 * the ignore list or deletes it, then attaches a localized result notification and returns the
 * same model.
 */
using Newtonsoft.Json;
using SEOChecker.Core;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.MVC.Attributes;
using SEOChecker.Core.Repository.ValidationIssues;
using SEOChecker.Model.Dialogs.ValidationIssues;
using SEOChecker.Model.ValidationIssues;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.TypeExtensions;
using System.Collections.Generic;
using System.Web;
using System.Web.Http;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;
using SEOChecker.UI.Model;

namespace SEOChecker.Controllers.Dialogs.ValidationIssues
{
    [PluginController("SEOChecker")]
    [SEOCheckerController]
    [SEOCheckerAuthorize("validation")]
    public class DeleteValidationIssuesDialogApiController : UmbracoAuthorizedApiController
    {
        [HttpPost]
        public DeleteValidationIssuesDialog Initialize(IEnumerable<ValidationIssueItem> selectedItems)
        {
            var model = new DeleteValidationIssuesDialog();
            model.SelectedItems = selectedItems;
            model.PageName = TranslationHelper.Localize("delete");

            return model;
        }

        [HttpPost]
        public DeleteValidationIssuesDialog Delete(DeleteValidationIssuesDialog model)
        {
            // Only entries whose Selected flag is still set in the posted model are acted on, so
            // items unticked in the dialog pass through untouched.
            foreach (var item in model.SelectedItems)
            {
                if (!item.Selected)
                {
                    continue;
                }

                // The dialog's ignore option chooses for every selected item whether it is ignored, and
                // kept, or deleted.
                if (model.IgnoreOption)
                {
                    SingleTon<ValidationIssuesRepository>.Instance.AddItemToIgnoreList(item.IssueId);
                }
                else
                {
                    SingleTon<ValidationIssuesRepository>.Instance.DeleteItem(item.IssueId);
                }
            }

            // The header is the same for both actions and only the description follows the ignore
            // option, so the notification says which of the two was carried out.
            model.SetNotification(TranslationHelper.Localize("seoCheckerGeneral/notificationProcessed"),
                model.IgnoreOption
                ? TranslationHelper.Localize("seoCheckerBulkActions/bulkActionIgnoreListExecuted")
                : TranslationHelper.Localize("seoCheckerBulkActions/bulkActionDeleteExecuted"), false);

            return model;
        }
    }
}

/*
 * Backs the redirect delete dialog in two posted steps. Initialize builds the dialog from the
 * overview rows and offers the ignore option when any row allows it. Delete then handles every
 * selected row the same way, based on the single IgnoreOption flag: it either puts the inbound
 * link error on the ignore list or deletes the redirect. Both calls need the "redirectmanagement"
 * permission.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using SEOChecker.Core;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.MVC.Attributes;
using SEOChecker.Core.Repository.Redirects;
using SEOChecker.Model.Dialogs.Redirects;
using SEOChecker.Model.RedirectManagement;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.TypeExtensions;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

namespace SEOChecker.Controllers.Dialogs.Redirects
{
    [PluginController("SEOChecker")]
    [SEOCheckerController]
    [SEOCheckerAuthorize("redirectmanagement")]
    public class DeleteRedirectsDialogApiController : UmbracoAuthorizedApiController
    {
        [HttpPost]
        public DeleteRedirectsDialog Initialize(IEnumerable<RedirectOverviewItem> selectedItems)
        {
            var model = new DeleteRedirectsDialog()
            {
                SelectedItems = selectedItems,
                PageName = TranslationHelper.Localize("delete"),
                ShowIgnoreOption = selectedItems.Any(s=> s.ShowIgnoreOption)
            };

            return model;
        }

        [HttpPost]
        public DeleteRedirectsDialog Delete(DeleteRedirectsDialog model)
        {
            foreach (var item in model.SelectedItems)
            {
                // The flag belongs to the dialog, not to a row, so the whole batch is either
                // ignored or deleted; there is no per-row choice.
                if (model.IgnoreOption)
                {
                    RedirectsRepository.Instance.AddInboundLinkErrorToIgnoreList(item.RedirectId);
                }
                else
                {
                    RedirectsRepository.Instance.DeleteItem(item.RedirectId);
                }
            }
            
            model.SetNotification(TranslationHelper.Localize("seoCheckerGeneral/notificationProcessed"), TranslationHelper.Localize("seoCheckerBulkActions/bulkActionDeleteExecuted"));

            return model;
        }
    }
}

/*
 * Serves the redirect-management and inbound-link-error screens. The three Initialize actions
 * return a posted model unchanged and build a localized default only when none is sent; the
 * content and media include flags are set on the redirect and inbound-link models but left at
 * their defaults on the ignored model. SaveInboundLinkErrors parses the posted rows, points each
 * row with a chosen node at that node through the redirects repository, and answers with a freshly
 * built model carrying a saved notification. The other actions remove rows from the ignore list,
 * clear issues, or classify a URL as content or media.
 */
using Newtonsoft.Json;

using SEOChecker.Core;
using SEOChecker.Core.MVC.Attributes;
using SEOChecker.Core.Repository.Redirects;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.Model;
using SEOChecker.UI.TypeExtensions;

using System;
using System.IO;
using System.Web;
using System.Collections.Generic;
using System.Web.Http;

using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

using SEOChecker.Core.Helpers;
using SEOChecker.Core.Extensions;
using SEOChecker.Model.RedirectManagement;

namespace SEOChecker.Controllers.RedirectManagement
{
    [PluginController("SEOChecker")]
    [SEOCheckerController]
    [SEOCheckerAuthorize("redirectmanagement")]
    public class RedirectmanagementApiController : UmbracoAuthorizedApiController
    {
        [HttpPost]
        public RedirectManagementModel Initialize(RedirectManagementModel model)
        {
            if (model == null)
            {
                model = InitializeModel();
            }

            return model;
        }

        [HttpPost]
        public InboundLinkManagementModel InitializeInboundLinkErrors(InboundLinkManagementModel model)
        {
            if (model == null)
            {
                model = InitializeInboundLinkErrorsModel();
            }

            return model;
        }

        [HttpPost]
        public InboundLinkManagementModel SaveInboundLinkErrors(Object m)
        {
            // The body is taken as a plain object and its string form is parsed as JSON, so it
            // must serialize to an array of redirect overview items.
            var items = JsonConvert.DeserializeObject<IEnumerable<RedirectOverviewItem>>(m.ToString());

            foreach (var item in items)
            {
                // Rows whose chosen target converts to an id of 0 or less are left unfixed, e.g. a
                // target id of 1055 fixes the row while 0 skips it.
                var nodeId = item.RedirectTo.Id.ToInt();
                if (nodeId > 0)
                {
                    SingleTon<RedirectsRepository>.Instance.FixInboundLink(item.RedirectId, nodeId);
                }
            }

            // The posted model is not reused, so the returned state holds only defaults plus the
            // saved notification.
            var model = InitializeInboundLinkErrorsModel();

            model.ShowSavedNotification();
            return model;
        }

        [HttpPost]
        public IgnoredInboundLinkErrorModel InitializeIgnoredInBoundLinkErrors(IgnoredInboundLinkErrorModel model)
        {
            if (model == null)
            {
                model = InitializeIgnoredInBoundLinkErrors();
            }

            return model;
        }

        [HttpPost]
        public StatusMessage RemoveFromIgnoreList(IEnumerable<IgnoredInboundLinkErrorOverviewItem> selectedItems)
        {
            try
            {
                foreach (var item in selectedItems)
                {
                    // Rows are matched by RedirectId; an exception stops the loop with earlier
                    // rows already changed and is returned as an error message.
                    SingleTon<RedirectsRepository>.Instance.RemoveFromIgnoreList(item.RedirectId);
                }

                return new StatusMessage
                {
                    Header = TranslationHelper.Localize("seoCheckerGeneral/notificationProcessed"),
                    Description = TranslationHelper.Localize("seoCheckerBulkActions/bulkActionRemovedIgnoreListExecuted"),
                    IsError = false
                };
            }
            catch (Exception ex)
            {
                return new StatusMessage
                {
                    Header = TranslationHelper.Localize("seoCheckerGeneral/notificationError"),
                    Description = ex.Message,
                    IsError = true
                };
            }
        }

        [HttpGet]
        public string GetContentTypeOfRedirectUrl(string redirectUrl)
        {
            // A URL counts as media only when it contains a dot and NotFoundHelper.IsContent says
            // it is not content. For example, "/about-us" has no dot and returns "content" without
            // calling IsContent, while "/img/logo.png" returns "media" when IsContent is false. A
            // null URL throws at Contains.
            if (redirectUrl.Contains(".") && !NotFoundHelper.IsContent(redirectUrl))
            {
                return "media";
            }

            return "content";
        }

        [HttpPost]
        public StatusMessage ClearAllIssues()
        {
            try
            {
                // This is one repository call with no selection from the client, and failures are
                // reported like the other actions.
                SingleTon<RedirectsRepository>.Instance.ClearAllIssues();

                return new StatusMessage
                {
                    Header = TranslationHelper.Localize("seoCheckerGeneral/notificationProcessed"),
                    Description = TranslationHelper.Localize("seoCheckerBulkActions/bulkActionClearAllIssuesExecuted"),
                    IsError = false
                };
            }
            catch (Exception ex)
            {
                return new StatusMessage
                {
                    Header = TranslationHelper.Localize("seoCheckerGeneral/notificationError"),
                    Description = ex.Message,
                    IsError = true
                };
            }
        }

        private RedirectManagementModel InitializeModel()
        {
            var model = new RedirectManagementModel();
            model.PageName = TranslationHelper.Localize("seoCheckerRedirectManager/title");
            model.NoRecordsMessage = TranslationHelper.Localize("seoCheckerRedirectManager/overviewNoResult");
            // Redirects sit directly under the root segment -1, unlike the inbound-link screens,
            // which hang under the issues or settings branches.
            model.Path = new string[] { "-1", "SEOCheckerRedirectManager" };
            model.IncludeContent = true;
            model.IncludeMedia = true;

            return model;
        }

        private InboundLinkManagementModel InitializeInboundLinkErrorsModel()
        {
            var model = new InboundLinkManagementModel();
            model.PageName = TranslationHelper.Localize("seoCheckerRedirectManager/inboundLinkIssuesTitle");
            model.NoRecordsMessage = TranslationHelper.Localize("seoCheckerRedirectManager/InboundLinkIssuesNoResult");
            model.Path = new string[] { "-1", "SEOCheckerIssues", "SEOCheckerInboundLinkIssues" };
            model.IncludeContent = true;
            model.IncludeMedia = true;

            return model;
        }

        private IgnoredInboundLinkErrorModel InitializeIgnoredInBoundLinkErrors()
        {
            var model = new IgnoredInboundLinkErrorModel();
            model.PageName = TranslationHelper.Localize("seoCheckerRedirectManager/ignoredInboundLinkIssuesTitle");
            model.NoRecordsMessage = TranslationHelper.Localize("seoCheckerRedirectManager/ignoredInboundLinkIssuesNoResult");
            model.Path = new string[] { "-1", "SEOCheckerSettings", "SEOCheckerIgnoredIssues", "SEOCheckerIgnoredInboundLinkIssues" };

            return model;
        }
    }
}

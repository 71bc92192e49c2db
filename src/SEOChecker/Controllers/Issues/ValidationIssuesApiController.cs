/*
 * Serves the validation-issue screens. The two Initialize actions return a posted model unchanged
 * and build a localized default only when none is sent, and RemoveFromIgnoreList and
 * ClearAllIssues act on the validation-issues repository. Neither initializer runs validation;
 * they only set titles, empty-list messages and the navigation path, and allow the record count to
 * change. The data-changing actions return a StatusMessage whose IsError flag and header tell the
 * client whether the call failed.
 */
using Newtonsoft.Json;
using SEOChecker.Core;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.MVC.Attributes;
using SEOChecker.Core.Repository.ValidationIssues;
using SEOChecker.Model.ValidationIssues;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.Model;
using System;
using System.Collections.Generic;
using System.Web.Http;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;
using TranslationHelper = SEOChecker.Core.Helpers.TranslationHelper;

namespace SEOChecker.Controllers.Issues
{
    [PluginController("SEOChecker")]
    [SEOCheckerController]
    [SEOCheckerAuthorize("validation")]
    public class ValidationIssuesApiController : UmbracoAuthorizedApiController
    {
        [HttpPost]
        public ValidationIssuesModel Initialize(ValidationIssuesModel model)
        {
            // Only a missing body triggers a new model; a posted one is sent back as the client's
            // current state.
            if (model == null)
            {
                model = InitializeModel();
            }

            return model;
        }

        [HttpPost]
        public IgnoredValidationIssuesModel InitializeIgnoredIssues(IgnoredValidationIssuesModel model)
        {
            if (model == null)
            {
                model = InitializeIgnoredModel();
            }

            return model;
        }

        [HttpPost]
        public StatusMessage RemoveFromIgnoreList(IEnumerable<ValidationIssueItem> selectedItems)
        {
            try
            {
                // Each selected issue is taken off the ignore list by IssueId. A failure mid-loop
                // leaves earlier items changed, and a null list throws here and is reported as an
                // error.
                foreach (var item in selectedItems)
                {
                    SingleTon<ValidationIssuesRepository>.Instance.RemoveItemFromIgnoreList(item.IssueId);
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
                // The exception message is passed through as the description, not a localized
                // text.
                return new StatusMessage
                {
                    Header = TranslationHelper.Localize("seoCheckerGeneral/notificationError"),
                    Description = ex.Message,
                    IsError = true
                };
            }
        }

        private ValidationIssuesModel InitializeModel()
        {
            var model = new ValidationIssuesModel();
            model.PageName = TranslationHelper.Localize("seoCheckerValidationIssues/title");
            model.NoRecordsMessage = TranslationHelper.Localize("seoCheckerValidationIssues/noResult");
            // The path leads from -1 through SEOCheckerIssues to the validation-issues node, while
            // the ignored variant below hangs under the settings branch instead.
            model.Path = new[]
            {
                "-1",
                "SEOCheckerIssues",
                "SEOCheckerValidationIssues"
            };
            model.AllowRecordCountChange = true;

            return model;
        }

        private IgnoredValidationIssuesModel InitializeIgnoredModel()
        {
            var model = new IgnoredValidationIssuesModel();
            model.PageName = TranslationHelper.Localize("seoCheckerValidationIssues/ignoredTitle");
            model.NoRecordsMessage = TranslationHelper.Localize("seoCheckerValidationIssues/ignorednoResult");
            model.Path = new[]
            {
                "-1",
                "SEOCheckerSettings",
                "SEOCheckerIgnoredIssues",
                "SEOCheckerIgnoredValidationIssues"
            };
            model.AllowRecordCountChange = true;

            return model;
        }

        [HttpPost]
        public StatusMessage ClearAllIssues()
        {
            try
            {
                // Clearing is a single repository call with no selection from the client.
                SingleTon<ValidationIssuesRepository>.Instance.ClearAllIssues();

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
    }
}

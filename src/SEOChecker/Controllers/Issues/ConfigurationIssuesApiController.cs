/*
 * Serves the configuration-issue screens. Initialize and InitializeIgnoredissues return the posted
 * model as is and build a fresh one only when none is sent, while RemoveFromIgnoreList and
 * ClearAllIssues change data through the configuration-issues repository. Building the
 * active-issues model first runs ConfigurationValidator.Validate, but the ignored-issues model
 * does no validation. The data-changing actions report through a StatusMessage instead of
 * throwing, turning any exception into a localized error header with the exception message.
 */
using Newtonsoft.Json;

using SEOChecker.Core;
using SEOChecker.Core.MVC.Attributes;
using SEOChecker.Core.Repository.ConfigurationIssues;
using SEOChecker.Core.Validation.ConfigurationValidators;

using SEOChecker.UI.Model;
using SEOChecker.UI.Attributes;

using System;
using System.IO;
using System.Web;
using System.Collections.Generic;
using System.Web.Http;

using SEOChecker.Core.Helpers;
using SEOChecker.Model.ValidationIssues;
using SEOChecker.Core.Extensions;
using SEOChecker.Model.ConfigurationIssues;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;
using TranslationHelper = SEOChecker.Core.Helpers.TranslationHelper;

namespace SEOChecker.Controllers.Issues
{
    [PluginController("SEOChecker")]
    [SEOCheckerController]
    [SEOCheckerAuthorize("validation")]
    public class ConfigurationIssuesApiController : UmbracoAuthorizedApiController
    {
        [HttpPost]
        public ConfigurationIssuesModel Initialize(ConfigurationIssuesModel model)
        {
            // A posted model is returned untouched as the client's current state, so validation
            // and localization run only on first load.
            if (model == null)
            {
                model = InitializeModel();
            }

            return model;
        }

        [HttpPost]
        public IgnoredConfigurationIssuesModel InitializeIgnoredissues(IgnoredConfigurationIssuesModel model)
        {
            if (model == null)
            {
                model = InitializeIgnoredModel();
            }

            return model;
        }

        private ConfigurationIssuesModel InitializeModel()
        {
            // Validation runs before the model is made, so the configuration check repeats each
            // time a fresh model is built.
            ConfigurationValidator.Validate();

            var model = new ConfigurationIssuesModel();
            model.PageName = TranslationHelper.Localize("seoCheckerConfigurationIssues/title");
            // The path runs from -1 through SEOCheckerIssues to this screen's node.
            model.Path = new[]
            {
                "-1",
                "SEOCheckerIssues",
                "SEOCheckerConfigurationIssues"
            };
            model.NoRecordsMessage = TranslationHelper.Localize("seoCheckerConfigurationIssues/noResult");
            model.AllowRecordCountChange = true;

            return model;
        }

        private IgnoredConfigurationIssuesModel InitializeIgnoredModel()
        {
            var model = new IgnoredConfigurationIssuesModel();
            model.PageName = TranslationHelper.Localize("seoCheckerConfigurationIssues/ignoredTitle");
            // The ignored list sits under the settings branch, one level deeper than the active
            // list.
            model.Path = new[]
            {
                "-1",
                "SEOCheckerSettings",
                "SEOCheckerIgnoredIssues",
                "SEOCheckerIgnoredConfigurationIssues"
            };
            model.NoRecordsMessage = TranslationHelper.Localize("seoCheckerConfigurationIssues/noIgnoredResult");
            model.AllowRecordCountChange = true;

            return model;
        }

        [HttpPost]
        public StatusMessage RemoveFromIgnoreList(IEnumerable<ValidationIssueItem> selectedItems)
        {
            try
            {
                // Each selected issue is passed by IssueId to the repository's DeleteItem. If one
                // throws, the items handled before it stay changed and the rest are skipped, and a
                // null list throws here and comes back as an error message.
                foreach (var item in selectedItems)
                {
                    SingleTon<ConfigurationIssuesRepository>.Instance.DeleteItem(item.IssueId);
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

        [HttpPost]
        public StatusMessage ClearAllIssues()
        {
            try
            {
                SingleTon<ConfigurationIssuesRepository>.Instance.ClearAllIssues();

                return new StatusMessage
                {
                    Header = TranslationHelper.Localize("seoCheckerGeneral/notificationProcessed"),
                    Description = TranslationHelper.Localize("seoCheckerBulkActions/bulkActionClearAllIssuesExecuted"),
                    IsError = false                   
                };
            }
            catch (Exception ex)
            {
                // Any failure, including one from the repository, is reported with the raw
                // exception message rather than a localized text.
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

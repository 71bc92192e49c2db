/*
 * Backs the back-office validation screen. It can either queue an immediate SEO validation of a
 * content tree or save it as a weekly scheduled task. Initialize builds the model from a stored
 * task when an id is given, and otherwise from defaults based on the root document and the current
 * user. Validate puts the chosen root, optionally with its children, on the analyser queue;
 * SaveValidation checks the schedule fields and saves a ValidationTask. Both post methods collect
 * problems in the model's message lists, log caught exceptions onto the model and return it.
 * SyncTree sets the model's tree path.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

using Umbraco.Web.Mvc;

using SEOChecker.Core.Entities;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Providers;
using SEOChecker.Core.Repository.Queue;
using SEOChecker.Core.Repository.ScheduledTasks;
using SEOChecker.Core.Repository.Umbraco;
using SEOChecker.Licensing;
using SEOChecker.Model.Validation;
using SEOChecker.TypeExtensions;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.TypeExtensions;
using SEOChecker.Core.MVC.Attributes;

namespace SEOChecker.Controllers.Validation
{
    /// <summary>
    /// Api for validation functionality
    /// </summary>
    [PluginController("SEOChecker")]
    [SEOCheckerController]
    [SEOCheckerAuthorize("validation")]
    public class SEOCheckerValidateApiController : Umbraco.Web.WebApi.UmbracoAuthorizedApiController
    {
        [HttpGet]
        public ValidateUIModel Initialize(int? id)
        {
            // A null id means a new validation built from defaults; any value is treated as a
            // scheduled task id and loaded from the repository.
            var model = id.HasValue ? InitializeDBModel(id.Value) : InitializeEmptyModel();
            model.PageName = TranslationHelper.Localize("seoCheckerValidate/validationTitle");
            model.ScheduleValidationPageName = TranslationHelper.Localize("seoCheckerValidate/scheduledValidationTitle");
            SyncTree(model);

            return model;
        }

        /// <summary>
        /// Maps a stored task onto the UI model. If no content exists for task.ValidationRoot, no
        /// root page is selected.
        /// </summary>
        private static ValidateUIModel InitializeDBModel(int id)
        {
            var task = ScheduledTaskRepository.Instance.Single(id);
            var m = new ValidateUIModel();
            var node = ContextHelper.Services.ContentService.GetById(task.ValidationRoot);

            // The day options are added here, before the stored DaysToExecute value is applied to
            // them further down with SetSelected.
            m.Days.AddDays();
            m.IncludeChildren = task.IncludeChilderen;
            m.RootNode.Id = node?.Id;
            m.RootNode.Name = node?.Name;
            m.RootNode.ContentType = ContentTypeEnum.Content;
            m.NotifyEmailAddress = task.NotificationEmailAddress;
            m.Id = id;
            // IsTrial reflects the current license, not anything stored with the task.
            m.IsTrial = ProductLicense.Instance.IsTrial();

            m.Days.SetSelected(task.DaysToExecute);
            m.ScheduledTaskName = task.TaskName;
            m.ScheduledValidation = true;
            m.NextRunTime = task.NextRun.ToString();
            // A null LastExecuted gives a null string rather than an empty one.
            m.LastTimeExecuted = task.LastExecuted?.ToString();
            m.Time = new Model.Fields.TimeSelectorModel
            {
                Hour = task.ExecuteHour,
                Minute = task.ExecuteMinute
            };
            return m;
        }

        private static ValidateUIModel InitializeEmptyModel()
        {
            var m = new ValidateUIModel();
            var node = UmbracoDocumentRepository.Instance.GetRootDocument();
            // New validations include child pages by default only on a full license; in trial mode
            // the option starts off.
            m.IncludeChildren = !ProductLicense.Instance.IsTrial();
            m.Days.AddDays();
            // Unlike InitializeDBModel, node is dereferenced directly, so GetRootDocument must
            // return a document here.
            m.RootNode.Id = node.Id;
            m.IsTrial = ProductLicense.Instance.IsTrial();
            m.RootNode.Name = node.Name;
            m.RootNode.ContentType = ContentTypeEnum.Content;
            // The notification address defaults to the current back-office user's email.
            m.NotifyEmailAddress = UmbracoUserHelper.GetBackOfficeUser().Email;
            m.Time = new Model.Fields.TimeSelectorModel
            {
                Hour = 0,
                Minute = 0
            };

            return m;
        }

        [HttpPost]
        public ValidateUIModel Validate(ValidateUIModel uiModel)
        {
            try
            {
                // A missing root id and an id of 0 are both treated as no page selected.
                if (uiModel.RootNode.Id.GetValueOrDefault(0) == 0)
                {
                    uiModel.ValidationMessages.Add(TranslationHelper.Localize("seoCheckerValidate/rootnodeValidationError"));
                }
                if (!uiModel.IsInValid)
                {
                    // Only the root id and the include-children flag come from the model; the
                    // third argument is fixed at 10. Nothing is stored as a scheduled task, and
                    // this method does not call SyncTree.
                    AnalyserQueueRepository.Instance.AddToQueue(uiModel.RootNode.Id.GetValueOrDefault(0), uiModel.IncludeChildren, 10);
                    uiModel.SetNotification(TranslationHelper.Localize("seoCheckerValidate/notificationHeader"), TranslationHelper.Localize("seoCheckerValidate/notificationDescription"));
                }
            }
            catch (Exception ex)
            {
                LogProvider.Logging.AddError<SEOCheckerValidateApiController>("Error adding pages to queue", ex);
                uiModel.AddExceptionMessage(ex);
            }
            return uiModel;
        }

        [HttpPost]
        public ValidateUIModel SaveValidation(ValidateUIModel uiModel)
        {
            try
            {
                // A missing email configuration for the scheduledtask alias is reported in
                // Warnings rather than ValidationMessages.
                if (Core.Config.Configuration.GetEmailConfigByAlias("scheduledtask") == null)
                {
                    uiModel.Warnings.Add(TranslationHelper.Localize("seoCheckerValidate/scheduledTaskConfigWarning"));
                }
                // The checks below do not return early, so every failed field adds its own message
                // in one pass.
                if (uiModel.RootNode.Id.GetValueOrDefault(0) == 0)
                {
                    uiModel.ValidationMessages.Add(TranslationHelper.Localize("seoCheckerValidate/rootnodeValidationError"));
                }
                if (string.IsNullOrWhiteSpace(uiModel.ScheduledTaskName))
                {
                    uiModel.ValidationMessages.Add(TranslationHelper.Localize("seoCheckerValidate/scheduledTaskNotifyNameRequired"));
                }
                if (string.IsNullOrWhiteSpace(uiModel.NotifyEmailAddress))
                {
                    uiModel.ValidationMessages.Add(TranslationHelper.Localize("seoCheckerValidate/scheduledTaskNotifyEmailAddressRequired"));
                }
                if (!FormValidationHelper.EmailCsvIsValid(uiModel.NotifyEmailAddress))
                {
                    uiModel.ValidationMessages.Add(TranslationHelper.Localize("seoCheckerValidate/scheduledTaskNotifyEmailAddressInvalid"));
                }
                if (!uiModel.Days.SelectedItems.Any())
                {
                    uiModel.ValidationMessages.Add(TranslationHelper.Localize("seoCheckerValidate/scheduledTaskDaysRequired"));
                }

                if (!uiModel.IsInValid)
                {
                    // The saved notice uses the scheduled-validation title when the model is in
                    // scheduled mode, and the plain validation title otherwise.
                    var notificationText = uiModel.ScheduledValidation ? uiModel.ScheduleValidationPageName : uiModel.PageName;
                    // This method always writes ExecuteEvery as week. The selected days become one
                    // CSV string, and the hour and minute come from the time selector; for
                    // example, 02:30 stores ExecuteHour 2 and ExecuteMinute 30.
                    var scheduledTask = new ValidationTask
                    {
                        DaysToExecute = uiModel.Days.GetSelectedCsv(),
                        ExecuteEvery = "week",
                        ExecuteHour = uiModel.Time.Hour,
                        ExecuteMinute = uiModel.Time.Minute,
                        Id = uiModel.Id,
                        IncludeChilderen = uiModel.IncludeChildren,
                        NotificationEmailAddress = uiModel.NotifyEmailAddress,
                        TaskName = uiModel.ScheduledTaskName,
                        ValidationRoot = uiModel.RootNode.Id.GetValueOrDefault(0)
                    };

                    ScheduledTaskRepository.Instance.Save(scheduledTask);
                    // The task's id is copied back after Save, so SyncTree below can point the
                    // path at this task, and later saves from the same model carry that id.
                    uiModel.Id = scheduledTask.Id;
                    uiModel.ShowSavedNotification(notificationText);
                }


            }
            catch (Exception ex)
            {
                LogProvider.Logging.AddError<SEOCheckerValidateApiController>("Error saving validation", ex);
                uiModel.AddExceptionMessage(ex);
            }

            // SyncTree also runs after a failed save, so the path always matches the model's
            // current Id.
            SyncTree(uiModel);
            return uiModel;
        }

        private void SyncTree(ValidateUIModel model)
        {
            // An Id above zero points the path at the task's own node; for example, Id 7 gives -1,
            // SEOCheckerValidation, scheduledValidation7. A null or non-positive Id stops at
            // SEOCheckerValidation.
            model.Path = (model.Id > 0)
                ? new[] { "-1", "SEOCheckerValidation", string.Format("scheduledValidation{0}", model.Id) }
                : new[] { "-1", "SEOCheckerValidation" };
        }
    }
}

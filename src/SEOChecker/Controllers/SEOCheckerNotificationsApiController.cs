/*
 * Lets the signed-in back-office user read and save their own notification schedule. Initialize
 * builds the page model with a localized title and an intro that includes the user's email. It
 * then fills the time, days and user name from the stored notification found by that user's
 * username. Save checks the posted model, stamps it with the current username, maps it to a
 * repository Notification and saves it. Any exception is logged and put on the returned model
 * rather than thrown.
 */
using System;
using System.Linq;
using System.Web.Http;

using Umbraco.Core;
using Umbraco.Core.Models.Membership;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

using SEOChecker.Core.Helpers;
using SEOChecker.Core.Providers;
using SEOChecker.Core.Repository.NotificationsRepository;
using SEOChecker.Mapping.RepositoryModelMapping;
using SEOChecker.Mapping.UIModelMapping;
using SEOChecker.Model.Configuration;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.Model.Fields;
using SEOChecker.UI.TypeExtensions;

namespace SEOChecker.Controllers
{
    /// <summary>
    /// Api controller for the notification settings of the current user
    /// </summary>
    [PluginController("SEOChecker")]
    [SEOCheckerController]
    public class SEOCheckerNotificationsApiController : UmbracoAuthorizedApiController
    {
        public SEOCheckerNotificationsApiController()
        {
        }

        [HttpGet]
        public NotificationsUIModel Initialize()
        {
            var model = new NotificationsUIModel { 
                PageName = TranslationHelper.Localize("seoCheckerMyNotifications/title"),
                Path = new [] { "-1", "SEOCheckerMyNotifications" },
                Intro = string.Format(TranslationHelper.Localize("seoCheckerMyNotifications/intro"), UmbracoUserHelper.GetBackOfficeUser().Email)}
            ;
            // The stored record is looked up by the session user's username and mapped onto the
            // same model, so the time and day choices shown come from storage.
            NotificationRepository.Instance.Single(UmbracoUserHelper.GetBackOfficeUser().Username).ToUIModel(model);

            return model;
        }

        [HttpPost]
        public NotificationsUIModel Save(NotificationsUIModel uiModel)
        {
            try
            {
                if (!uiModel.IsInValid)
                {
                    // The username is taken from the current session, so whatever the client
                    // posted as UserName is overwritten before the mapping copies it into the
                    // repository model.
                    uiModel.UserName = UmbracoUserHelper.GetBackOfficeUser().Username;//userName is set immediately;. it will be saved from repository. Do not remove line
                    var repositoryModel = new Notification();
                    uiModel.ToRepositorymodel(repositoryModel);
                    NotificationRepository.Instance.Save(repositoryModel);

                    // The saved notice is set only on the success path; an invalid model comes
                    // back with its messages and no notice.
                    uiModel.SetNotification(TranslationHelper.Localize("seoCheckerGeneral/notificationSaved"), TranslationHelper.Localize("seoCheckerMyNotifications/notificationDescription"));
                }
            }
            catch (Exception ex)
            {
                LogProvider.Logging.AddError<SEOCheckerNotificationsApiController>("Error during save", ex);
                uiModel.AddExceptionMessage(ex);
            }
            return uiModel;
        }
    }
}

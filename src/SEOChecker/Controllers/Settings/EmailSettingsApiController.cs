/*
 * Edits the sender, subject and template for a named email configuration. The alias
 * "scheduledtask" selects the scheduled-validation texts and default template, and any other alias
 * gets the notification ones. Initialize offers the mail templates from IO.GetMailTemplates and
 * prefers stored settings over defaults. Save writes only a valid model, creating the
 * configuration when none exists for the alias.
 */
using SEOChecker.Model.Configuration;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.TypeExtensions;
using SEOChecker.Core.Config;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.MVC.Attributes;
using SEOChecker.Core.Providers;
using System;
using System.Web.Http;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

namespace SEOChecker.Controllers.Settings
{
	[PluginController("SEOChecker")]
	[SEOCheckerController]
	[SEOCheckerAuthorize("settings")]
	public class EmailSettingsApiController : UmbracoAuthorizedApiController
	{
		[HttpGet]
		public EmailNotificationSettingsModel Initialize(string emailConfig)
		{
			// string.Equals here is ordinal and case-sensitive, so an alias such as
			// "ScheduledTask" gets the notification texts.
			var model = new EmailNotificationSettingsModel
			{
				PageName = emailConfig.Equals("scheduledtask") ? TranslationHelper.Localize("seoCheckerEmailSettings/scheduledValidationTitle") : TranslationHelper.Localize("seoCheckerEmailSettings/notificationTitle"),
				Intro = emailConfig.Equals("scheduledtask") ? TranslationHelper.Localize("seoCheckerEmailSettings/scheduledValidationDescription") : TranslationHelper.Localize("seoCheckerEmailSettings/notificationDescription"),
				Path = new[] { "-1", "SEOCheckerSettings", "SEOCheckerEmailSettings", emailConfig },
				Alias = emailConfig,
				EmailTemplate = new UI.Model.Fields.DropDownSelectorModel()
			};

			// The template options are loaded and the first is selected before either branch below
			// sets SelectedItem.
			model.EmailTemplate.AddOptionsAndSelectFirst(IO.GetMailTemplates());

			try
			{
				var settings = SEOChecker.Core.Config.Configuration.GetEmailConfigByAlias(emailConfig);

				// A null result means nothing has been saved for this alias yet, so the defaults
				// for its kind are filled in instead.
				if (settings != null)
				{
					model.EmailSubject = settings.Subject;
					model.EmailTemplate.SelectedItem = settings.Template;
					model.FromAddress = settings.FromAddress;
					model.FromName = settings.FromName;
				}
				else
				{
					model.EmailSubject = emailConfig.Equals("scheduledtask") ? TranslationHelper.Localize("seoCheckerEmailSettings/defaultScheduledTaskSubject") : TranslationHelper.Localize("seoCheckerEmailSettings/defaultNotificationSubject");
					model.EmailTemplate.SelectedItem = emailConfig.Equals("scheduledtask") ? "scheduledtask-mail.cshtml" : "notification-mail.cshtml";
				}
			}
			catch (Exception exception)
			{
				// A failed lookup still returns the model with its path, titles and template list,
				// plus the exception message.
				LogProvider.Logging.AddError<EmailSettingsApiController>("Error in emailsettings", exception);
				model.AddExceptionMessage(exception);
			}

			return model;
		}

		[HttpPost]
		public EmailNotificationSettingsModel Save(EmailNotificationSettingsModel uiModel)
		{
			try
			{
				// An invalid model is returned unchanged, with nothing saved and no notification.
				if (!uiModel.IsInValid)
				{
					var emailConfig = SEOChecker.Core.Config.Configuration.GetEmailConfigByAlias(uiModel.Alias);

					if (emailConfig == null)
					{
						// A configuration created here has only its alias set until the fields
						// below are copied in; UpdateEmailConfig then stores it.
						emailConfig = new EmailConfiguration { Alias = uiModel.Alias };
					}

					emailConfig.FromName = uiModel.FromName;
					emailConfig.FromAddress = uiModel.FromAddress;
					emailConfig.Subject = uiModel.EmailSubject;
					emailConfig.Template = uiModel.EmailTemplate.SelectedItem;

					SEOChecker.Core.Config.Configuration.UpdateEmailConfig(emailConfig);
					SEOChecker.Core.Config.Configuration.Save();

					uiModel.SetNotification(TranslationHelper.Localize("seoCheckerMyNotifications/notificationHeader"), TranslationHelper.Localize("seoCheckerEmailSettings/settingsSaved"), false);
				}
			}
			catch (Exception exception)
			{
				LogProvider.Logging.AddError<EmailSettingsApiController>("Error during save", exception);
				uiModel.AddExceptionMessage(exception);
			}

			return uiModel;
		}
	}
}

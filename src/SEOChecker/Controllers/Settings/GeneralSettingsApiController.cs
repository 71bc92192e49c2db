/*
 * Reads and writes the global SEOChecker switches: URL rewriting, redirects, robots.txt, XML
 * sitemap, publish-time validation, validation limits and social settings. Initialize is a POST
 * that returns the posted model as it is, or builds one from the current configuration when
 * nothing was posted. Save copies each model field onto the shared Configuration sections, saves
 * the configuration and restarts the Umbraco application.
 */
using SEOChecker.Model.Configuration;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.TypeExtensions;
using SEOChecker.Core.Config;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.MVC.Attributes;
using SEOChecker.Core.Providers;
using System;
using System.Web.Http;
using Umbraco.Web;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

namespace SEOChecker.Controllers.Settings
{
	[PluginController("SEOChecker")]
	[SEOCheckerController]
	[SEOCheckerAuthorize("settings")]
	public class GeneralSettingsApiController : UmbracoAuthorizedApiController
	{
		[HttpPost]
		public GeneralSettingsModel Initialize(GeneralSettingsModel model)
		{
			// Only a null body leads to reading the configuration; a non-null posted model is
			// echoed back without checking it against stored values.
			return model ?? InitializeEmptyModel();
		}

		[HttpPost]
		public GeneralSettingsModel Save(GeneralSettingsModel model)
		{
			try
			{
				// Each assignment changes the shared in-memory configuration sections right away,
				// before Save persists anything.
				SEOChecker.Core.Config.Configuration.UrlRewrite.EnableUrlRewriting = model.EnableUrlRewriting;
				SEOChecker.Core.Config.Configuration.UrlRewrite.ForcewwwUrls = model.WWWPrefixOption;
				SEOChecker.Core.Config.Configuration.UrlRewrite.UseTrailingslash = model.TrailingSlashOption;

				// The redirect settings are copied field by field, and InitializeEmptyModel reads
				// the same fields back. A setting added in one method needs its counterpart in the
				// other, or it will not round-trip.
				SEOChecker.Core.Config.Configuration.RedirectConfig.Enabled = model.EnableRedirectmodule;
				SEOChecker.Core.Config.Configuration.RedirectConfig.StoreDomain = model.StoreDomainRedirectOption;
				SEOChecker.Core.Config.Configuration.RedirectConfig.StoreQueryString = model.StoreQueryStringRedirectOption;
				SEOChecker.Core.Config.Configuration.RedirectConfig.ForwardQuerystring = model.ForwardQueryStringRedirectOption;
				SEOChecker.Core.Config.Configuration.RedirectConfig.RedirectWhenNodeExists = model.RedirectWhenNodeExistsOption;

				SEOChecker.Core.Config.Configuration.RedirectConfig.EnableUrlHistoryTracking = model.EnableUrlHistoryTracking;

				SEOChecker.Core.Config.Configuration.RobotsTxt.Enabled = model.RobotsTxtEnabled;
				SEOChecker.Core.Config.Configuration.XmlSiteMap.Enabled = model.XmlSitemapEnabled;
				SEOChecker.Core.Config.Configuration.XmlSiteMap.ExcludeUmbracoNaviHide = model.ExcludeUmbracoNaviHideXmlSitemap;

				SEOChecker.Core.Config.Configuration.Triggers.TriggerOnPublish = model.ValidatePageWhenPublished;

				SEOChecker.Core.Config.Configuration.ValidationConfig.ValidateAltAttributesOnTemplate = model.ValidateALtAttributes;
				SEOChecker.Core.Config.Configuration.ValidationConfig.MetaDescriptionMaxLength = model.MaxDescriptionLength;

				SEOChecker.Core.Config.Configuration.SocialSettings.TwitterAccount = model.TwitterAccount;
				SEOChecker.Core.Config.Configuration.SocialSettings.TwitterEnabled = model.UseTwitter;

				SEOChecker.Core.Config.Configuration.SocialSettings.FaceBookEnabled = model.UseFaceBook;
				SEOChecker.Core.Config.Configuration.SocialSettings.FBAppId = model.FBAppId;

				// The configuration is saved before UmbracoApplication.Restart, so the new values
				// are already stored when the application starts again.
				SEOChecker.Core.Config.Configuration.Save();
				// The notification is set before the restart call, and its text tells the user
				// that an application restart follows the save.
				model.SetNotification(model.PageName, TranslationHelper.Localize("seoCheckerGeneral/notificationSavedandAppRestart"), false);
				UmbracoApplication.Restart();
			}
			catch (Exception exception)
			{
				// If saving throws, the restart is never reached. The in-memory sections may
				// already hold the new values, while the model returns with the exception message.
				LogProvider.Logging.AddError<GeneralSettingsApiController>("Error during save", exception);
				model.AddExceptionMessage(exception);
			}

			return model;
		}

		private GeneralSettingsModel InitializeEmptyModel()
		{
			// Each model property is read from the same Configuration section that Save writes it
			// to. The page title comes from the Umbraco text service rather than
			// TranslationHelper.
			var model = new GeneralSettingsModel
			{
				PageName = ContextHelper.Services.TextService.Localize("seoCheckerConfigSettings/title"),
				Path = new[] { "-1", "SEOCheckerSettings", "SEOCheckerGeneralSettings" },
				EnableRedirectmodule = SEOChecker.Core.Config.Configuration.RedirectConfig.Enabled,
				EnableUrlRewriting = SEOChecker.Core.Config.Configuration.UrlRewrite.EnableUrlRewriting,
				RobotsTxtEnabled = SEOChecker.Core.Config.Configuration.RobotsTxt.Enabled,
				XmlSitemapEnabled = SEOChecker.Core.Config.Configuration.XmlSiteMap.Enabled,
				ExcludeUmbracoNaviHideXmlSitemap = SEOChecker.Core.Config.Configuration.XmlSiteMap.ExcludeUmbracoNaviHide,
				ForwardQueryStringRedirectOption = SEOChecker.Core.Config.Configuration.RedirectConfig.ForwardQuerystring,
				RedirectWhenNodeExistsOption = SEOChecker.Core.Config.Configuration.RedirectConfig.RedirectWhenNodeExists,
				EnableUrlHistoryTracking = SEOChecker.Core.Config.Configuration.RedirectConfig.EnableUrlHistoryTracking,
				StoreDomainRedirectOption = SEOChecker.Core.Config.Configuration.RedirectConfig.StoreDomain,
				StoreQueryStringRedirectOption = SEOChecker.Core.Config.Configuration.RedirectConfig.StoreQueryString,
				TrailingSlashOption = SEOChecker.Core.Config.Configuration.UrlRewrite.UseTrailingslash,
				WWWPrefixOption = SEOChecker.Core.Config.Configuration.UrlRewrite.ForcewwwUrls,
				ValidateALtAttributes = SEOChecker.Core.Config.Configuration.ValidationConfig.ValidateAltAttributesOnTemplate,
				MaxDescriptionLength = SEOChecker.Core.Config.Configuration.ValidationConfig.MetaDescriptionMaxLength,
				ValidatePageWhenPublished = SEOChecker.Core.Config.Configuration.Triggers.TriggerOnPublish,
				TwitterAccount = SEOChecker.Core.Config.Configuration.SocialSettings.TwitterAccount,
				FBAppId = SEOChecker.Core.Config.Configuration.SocialSettings.FBAppId,
				UseTwitter = SEOChecker.Core.Config.Configuration.SocialSettings.TwitterEnabled,
				UseFaceBook = SEOChecker.Core.Config.Configuration.SocialSettings.FaceBookEnabled
			};

			return model;
		}
	}
}

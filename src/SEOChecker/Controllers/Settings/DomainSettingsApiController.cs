/*
 * Edits per-root-node domain settings. Initialize combines the stored root node configuration with
 * the languages that UmbracoDomainRepository reports for that node, giving one not-found page
 * entry per language. Save normalises the posted values, builds a fresh RootNodeConfig and
 * persists it.
 */
using SEOChecker.Core;
using SEOChecker.Core.Config;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.MVC.Attributes;
using SEOChecker.UI.Attributes;
using SEOChecker.Model.Configuration;
using SEOChecker.UI.TypeExtensions;
using System;
using System.Linq;
using System.Web.Http;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;
using SEOChecker.Core.Providers;
using SEOChecker.Core.Repository.Umbraco;

namespace SEOChecker.Controllers.Settings
{
	[PluginController("SEOChecker")]
	[SEOCheckerController]
	[SEOCheckerAuthorize("settings")]
	public class DomainSettingsApiController : UmbracoAuthorizedApiController
	{
		[HttpGet]
		public DomainSettingsModel Initialize(int rootNodeId)
		{
			var rootNode = SEOChecker.Core.Config.Configuration.GetRootNodeById(rootNodeId);

			var rootNodeLanguages = SingleTon<UmbracoDomainRepository>.Instance.GetRootNodeByNodeId(rootNodeId);

			var model = new DomainSettingsModel
			{
				PageName = TranslationHelper.Localize("seoCheckerDomainSettings/title"),
				Path = new[]
				{
					"-1",
					"SEOCheckerSettings",
					"SEOCheckerDomainSettings",
					rootNodeId.ToString()
				},
				Intro = TranslationHelper.Localize("seoCheckerDomainSettings/intro"),
				CanonicalDomain = rootNode.CanonicalDomain,
				RobotsTxt = rootNode.RobotsTxt,
				RootNodeId = rootNodeId
			};

			// An empty stored robots.txt is shown as the default body. Save reverses this, so only
			// custom bodies are kept.
			if (string.IsNullOrWhiteSpace(model.RobotsTxt))
			{
				model.RobotsTxt = RobotsTxtHelper.GetDefaultBody();
			}

			foreach (var lang in rootNodeLanguages.GetAllLanguages())
			{
				// Languages are matched to stored entries by exact CultureCode; a language with no
				// entry gets node id 0.
				var notFoundConfig = rootNode.NotFoundConfig.FirstOrDefault(c => c.CultureCode.Equals(lang));
				model.Languages.Add(new LanguageField
				{
					Locale = lang,
					NotfoundNodeId = notFoundConfig?.NodeId ?? 0
				});
			}

			return model;
		}

		[HttpPost]
		public DomainSettingsModel Save(DomainSettingsModel model)
		{
			try
			{

				model.CanonicalDomain = model.CanonicalDomain.ReplaceCaseInsensitive("http://", string.Empty).ReplaceCaseInsensitive("https://", string.Empty).Trim();

				var rootNode = new RootNodeConfig
				{
					RootNodeId = model.RootNodeId,
					CanonicalDomain = model.CanonicalDomain,
					RobotsTxt = model.RobotsTxt.Trim().Equals(RobotsTxtHelper.GetDefaultBody()) ? string.Empty : model.RobotsTxt.Trim()
				};

				// The new RootNodeConfig holds only the not-found entries that were posted with
				// the model.
				foreach (var lang in model.Languages)
				{
					rootNode.NotFoundConfig.Add(new NotFoundConfig
					{
						CultureCode = lang.Locale,
						NodeId = lang.NotfoundNodeId
					});
				}

				SEOChecker.Core.Config.Configuration.UpdateRootNodeConfig(rootNode);
				SEOChecker.Core.Config.Configuration.Save();
				model.ShowSavedNotification();
			}
			catch (Exception exception)
			{
				LogProvider.Logging.AddError<EmailSettingsApiController>("Error during save", exception);
				model.AddExceptionMessage(exception);
			}

			return model;
		}
	}
}

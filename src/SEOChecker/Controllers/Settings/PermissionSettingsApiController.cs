/*
 * Manages which backoffice roles hold each SEOChecker permission type. Initialize lists the
 * available role names and registers four permission types. Save walks the same role list from
 * SecurityRepository and stores each role's selected permissions, keyed by role alias, before
 * saving the configuration.
 */
using SEOChecker.Core;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.MVC.Attributes;
using SEOChecker.Core.Providers;
using SEOChecker.Core.Repository.SecurityRepository;
using SEOChecker.UI.Attributes;
using SEOChecker.Model.Configuration.PermissionSettings;
using SEOChecker.TypeExtensions;
using SEOChecker.UI.TypeExtensions;
using System;
using System.Linq;
using System.Web.Http;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;
using SEOChecker.Core.Config;

namespace SEOChecker.Controllers.Settings
{
	[PluginController("SEOChecker")]
	[SEOCheckerController]
	[SEOCheckerAuthorize("permissionSettings")]
	public class PermissionSettingsApiController : UmbracoAuthorizedApiController
	{
		[HttpGet]
		public PermissionSettingsModel Initialize()
		{
			var model = new PermissionSettingsModel
			{
				PageName = TranslationHelper.Localize("seoCheckerPermissionSettings/title"),
				Path = new[] { "-1", "SEOCheckerSettings", "SEOCheckerPermissionSettings" }
			};

			// Role Name values are shown in the UI, while Save keys permissions by role Alias.
			model.Roles.AddRange(SingleTon<SecurityRepository>.Instance.GetAvailableRoles(true).Select(r => r.Name));

			model.PermissionTypes.AddPermissionType("validation");
			model.PermissionTypes.AddPermissionType("redirectmanagement");
			model.PermissionTypes.AddPermissionType("issues");
			model.PermissionTypes.AddPermissionType("settings");

			return model;
		}

		[HttpPost]
		public PermissionSettingsModel Save(PermissionSettingsModel model)
		{
			try
			{
				// Roles come from the repository, not from the posted model, so SetPermissions is
				// called for every currently available role with whatever the model has selected
				// for its alias.
				foreach (var role in SingleTon<SecurityRepository>.Instance.GetAvailableRoles(true))
				{
					SEOChecker.Core.Config.Configuration.PermissionsConfiguration.SetPermissions(role.Alias, model.PermissionTypes.GetSelectedPermissionsForRole(role.Alias));
				}

				SEOChecker.Core.Config.Configuration.Save();
				model.ShowSavedNotification();
			}
			catch (Exception exception)
			{
				LogProvider.Logging.AddError<GeneralSettingsApiController>("Error during save", exception);
				model.AddExceptionMessage(exception);
			}

			return model;
		}
	}
}

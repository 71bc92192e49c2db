/*
 * Serves the backoffice editor for one document type's SEO defaults, keyed by document type alias.
 * Initialize builds a DefinitionSettingsModel in two passes. It first fills every choice field
 * with fixed options and selects the first one, then replaces the selections and text fields with
 * the values stored for that document type in the configuration. It also builds a tree path by
 * walking parent aliases through DefinitionFactory. Save copies the posted model back onto the
 * same configuration entry, persists it and clears the cache; any exception is logged and added to
 * the returned model instead of being thrown.
 */
using SEOChecker.Core;
using SEOChecker.Core.Config;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.MVC.Attributes;
using SEOChecker.Core.Providers;
using SEOChecker.Core.Repository.Definition;
using SEOChecker.UI.Attributes;
using SEOChecker.Model.Configuration;
using SEOChecker.UI.TypeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

namespace SEOChecker.Controllers.Settings
{
	[PluginController("SEOChecker")]
	[SEOCheckerController]
	[SEOCheckerAuthorize("settings")]
	public class DefinitionSettingsApiController : UmbracoAuthorizedApiController
	{
		[HttpGet]
		public DefinitionSettingsModel Initialize(string alias)
		{
			var model = new DefinitionSettingsModel
			{
				Alias = alias,
				PageName = TranslationHelper.Localize("seoCheckerDocumentTypeSettings/title")
			};
			// The options must be loaded before the stored SelectedItem values are assigned
			// further down. The first option is only a default until
			// documentType.DefaultTwitterCardType replaces it.
			model.TwitterCardType.AddOptionsAndSelectFirst(new Dictionary<string, string>()
			{
				{"summary", TranslationHelper.Localize("seoCheckerDocumentTypeSettings/defaultTwitterCardTypeSummaryOption")},
				{"summary_large_image", TranslationHelper.Localize("seoCheckerDocumentTypeSettings/defaultTwitterCardTypeSummaryLargeImageOption")}
			});

			model.RobotsIndex.AddOptionsAndSelectFirst(new List<string> { "index", "noindex" });
			model.RobotsFollow.AddOptionsAndSelectFirst(new List<string> { "follow", "noFollow" });
			// The priorities run from highest to lowest, so "1.0" is the default selection until
			// the stored XmlSitemapPrio is applied.
			model.XmlSitemapPriority.AddOptionsAndSelectFirst(new List<string> { "1.0", "0.9", "0.8", "0.7", "0.6", "0.5", "0.4", "0.3", "0.2", "0.1" });
			model.XmlSitemapChangeFrequency.AddOptionsAndSelectFirst(new Dictionary<string, string>()
			{
				{"hourly", TranslationHelper.Localize("seoCheckerDocumentTypeSettings/xmlSitemapChangeFrequencyOptionHourly")},
				{"daily", TranslationHelper.Localize("seoCheckerDocumentTypeSettings/xmlSitemapChangeFrequencyOptionDaily")},
				{"weekly", TranslationHelper.Localize("seoCheckerDocumentTypeSettings/xmlSitemapChangeFrequencyOptionWeekly")},
				{"monthly", TranslationHelper.Localize("seoCheckerDocumentTypeSettings/xmlSitemapChangeFrequencyOptionMonthly")},
				{"yearly", TranslationHelper.Localize("seoCheckerDocumentTypeSettings/xmlSitemapChangeFrequencyOptionYearly")},
				{"never", TranslationHelper.Localize("seoCheckerDocumentTypeSettings/xmlSitemapChangeFrequencyOptionNever")}
			});

			// The definition found for the alias is used for both the tree path and the
			// template/datatype warning.
			var item = SingleTon<DefinitionFactory>.Instance.Single(alias);
			model.Path = RenderPath(item);

			// The warning is only added when the type has a template but lacks the SEOChecker
			// datatype; types without a template never get it.
			if (!item.ContainsSEOCheckerDatatype && item.HasTemplate)
			{
				model.Warnings.Add(TranslationHelper.Localize("seoCheckerDocumentTypeSettings/dataTypeMissing"));
			}

			var documentType = SEOChecker.Core.Config.Configuration.GetDocumentTypeByAlias(alias);

			model.MetadataTitleTemplate = documentType.DocumentTitleTemplate;
			// Property lists are shown as comma-separated strings here, and Save turns them back
			// into lists with ToList.
			model.DefaultMetaDataTitle = documentType.DefaultDocumentTitleProperties.ToCsv();
			model.DefaultMetaDataDescription = documentType.DefaultDocumentDescriptionProperties.ToCsv();
			model.DefaultSocialImage = documentType.DefaultSocialImageProperties.ToCsv();
			model.TwitterCardType.SelectedItem = documentType.DefaultTwitterCardType;

			model.OgTitleTemplate = documentType.DocumentOpenGraphTemplate;
			model.TwitterCardTitleTemplate = documentType.DefaultTwitterCardTemplate;

			model.RobotsIndex.SelectedItem = documentType.RobotsTxtIndexOption;
			model.RobotsFollow.SelectedItem = documentType.RobotsTxtFollowOption;

			model.XmlSitemapExludeUmbracoNavihide = documentType.XmlSitemapDisabled;
			model.XmlSitemapPriority.SelectedItem = documentType.XmlSitemapPrio;
			model.XmlSitemapChangeFrequency.SelectedItem = documentType.XmlSitemapChangeFrequency;

			return model;
		}

		private string[] RenderPath(IContentDefinition item)
		{
			// These three fixed segments always lead the path; the definition's own ancestry is
			// appended after them.
			var pathList = new List<string>
			{
				"-1",
				"SEOCheckerSettings",
				"SEOCheckerDefinition~"
			};

			// The ancestry is collected in its own list because AppendItemsToPath inserts at index
			// 0, which would otherwise push ids in front of the fixed prefix.
			var path = new List<string>();

			AppendItemsToPath(path, item);
			pathList.AddRange(path);

			return pathList.ToArray();
		}

		private void AppendItemsToPath(List<string> pathList, IContentDefinition item)
		{
			// Inserting each tree id at the front while recursing upward leaves the list ordered
			// root first. For C, whose parent is B, whose parent is A with ParentAlias "-1", the
			// inserts give [C], then [B, C], then [A, B, C].
			pathList.Insert(0, SingleTon<DefinitionFactory>.Instance.RenderTreeId(item));

			// Recursion stops at an empty or whitespace parent alias or at "-1", so the topmost
			// definition's id is the last one inserted.
			if (string.IsNullOrWhiteSpace(item.ParentAlias) || item.ParentAlias == "-1")
			{
				return;
			}

			var parentItem = SingleTon<DefinitionFactory>.Instance.Single(item.ParentAlias);
			AppendItemsToPath(pathList, parentItem);
		}

		[HttpPost]
		public DefinitionSettingsModel Save(DefinitionSettingsModel model)
		{
			try
			{
				// The existing configuration entry is looked up by the posted alias and changed in
				// place before being written back.
				var documentType = SEOChecker.Core.Config.Configuration.GetDocumentTypeByAlias(model.Alias);

				documentType.DocumentTypeAlias = model.Alias;
				documentType.DefaultDocumentTitleProperties = model.DefaultMetaDataTitle.ToList();
				documentType.DefaultDocumentDescriptionProperties = model.DefaultMetaDataDescription.ToList();
				documentType.DefaultSocialImageProperties = model.DefaultSocialImage.ToList();
				documentType.DefaultTwitterCardType = model.TwitterCardType.SelectedItem;

				documentType.RobotsTxtIndexOption = model.RobotsIndex.SelectedItem;
				documentType.RobotsTxtFollowOption = model.RobotsFollow.SelectedItem;

				documentType.XmlSitemapDisabled = model.XmlSitemapExludeUmbracoNavihide;
				documentType.XmlSitemapPrio = model.XmlSitemapPriority.SelectedItem;
				documentType.XmlSitemapChangeFrequency = model.XmlSitemapChangeFrequency.SelectedItem;

				documentType.DocumentTitleTemplate = model.MetadataTitleTemplate;
				documentType.DocumentOpenGraphTemplate = model.OgTitleTemplate;
				documentType.DefaultTwitterCardTemplate = model.TwitterCardTitleTemplate;


				// The entry is updated in the configuration first, then the whole configuration is
				// saved, and only then is the cache cleared.
				SEOChecker.Core.Config.Configuration.UpdateDocumentType(documentType);
				SEOChecker.Core.Config.Configuration.Save();

				Caching.ClearCache();

				model.ShowSavedNotification();
			}
			catch (Exception exception)
			{
				// The same model is returned whether or not the save worked; on failure it carries
				// the exception message for the UI.
				LogProvider.Logging.AddError<EmailSettingsApiController>("Error during save", exception);
				model.AddExceptionMessage(exception);
			}

			return model;
		}
	}
}

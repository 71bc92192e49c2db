/*
 * Builds the back-office tree for the "seochecker" section. GetTreeNodes receives the id of the
 * node being expanded and picks a builder for it. Each builder makes nodes through the local
 * CreateTreeNode and adds them with AddWhenUserHasPermission, paired with a permission constant.
 * Child lists for scheduled tasks, domain root nodes and definitions are read from SingleTon
 * repository instances on every expansion. Route paths are short query strings from
 * GetValidationMonthQueryString, and GetMenuForNode gives a Delete item only to scheduled-task
 * nodes.
 */
using SEOChecker.Core;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Repository.Definition;
using SEOChecker.Core.Repository.ScheduledTasks;
using SEOChecker.Core.Repository.Umbraco;
using System;
using System.Linq;
using System.Net.Http.Formatting;
using umbraco.BusinessLogic.Actions;
using Umbraco.Core.Services;
using Umbraco.Web.Mvc;
using Umbraco.Web.Models.ContentEditing;
using Umbraco.Web.Models.Trees;
using Umbraco.Web.Trees;
using Umbraco.Web.WebApi;
using Umbraco.Web.WebApi.Filters;

namespace SEOChecker.Trees
{
   /// <summary>
   /// Access is checked against the "seochecker" section; the tree attribute supplies the
   /// application alias, tree alias, title, and the closed and open folder icons.
   /// </summary>
   [UmbracoTreeAuthorize("seochecker")]
   [PluginController("seochecker")]
   [Umbraco.Web.Trees.TreeAttribute("seochecker", "seochecker", "SEO Checker", "icon-folder", "icon-folder-open")]
   public class SEOCheckerTreeController : TreeController
   {

      /// <summary>
      /// Exact ids are tested first, in this order, and only then the definition prefix. Any id
      /// that matches none of them, including the root, yields the top-level nodes.
      /// </summary>
      protected override TreeNodeCollection GetTreeNodes(string id, FormDataCollection queryStrings)
      {
         if (id == Constants.Settings)
            return GetSettingsNodes(queryStrings);

         if (id == Constants.ScheduledValidation)
            return GetScheduledValidationNodes(queryStrings);

         if (id == Constants.ValidationMonth)
            return GetValidationMonthNodes(queryStrings);

         // ValidatioWeek is the id of the import-settings node built in GetSettingsNodes, so
         // expanding that node lists the week and day report nodes.
         if (id == Constants.ValidatioWeek)
            return GetValidationWeekNodes(queryStrings);

         if (id == Constants.EmailTemplateSettings)
            return GetEmailSettingsNodes(queryStrings);

         if (id == Constants.SeoCheckDomains)
            return RenderSEOCheckerDomainSettings(queryStrings);

         // Definition nodes from GetSettingsNodes carry this prefix followed by the definition
         // alias, so they arrive here and the whole id is passed on as the parent.
         if (id.StartsWith(Constants.SeoCheckDefinitionSettings))
            return RenderSEOCheckerDefinitionSettings(queryStrings, id);

         return GetRootNodes(queryStrings);
      }

      protected TreeNodeCollection GetRootNodes(FormDataCollection queryStrings)
      {
         var nodes = new TreeNodeCollection();
         // The scheduled-validation node is expandable only while the task repository returns at
         // least one task.
         nodes.AddWhenUserHasPermission(CreateTreeNode(Constants.ScheduledValidation, "-1", queryStrings, TranslationHelper.Localize("TreeScheduledValidation"), "icon-tab",  GetValidationMonthQueryString("isUmb", Constants.SeoChecker), false, SingleTon<ScheduledTaskRepository>.Instance.GetAll().Any()), Constants.SEOCheckerMonthlyValidation);
         nodes.AddWhenUserHasPermission(CreateTreeNode(Constants.OnSiteValidation, "-1", queryStrings, TranslationHelper.Localize("TreeOnsiteValidation"), Constants.IconCheckMarkDarkred, GetValidationMonthQueryString(Constants.ValidationDateParameter, Constants.SeoChecker), false), Constants.SEOCheckerMonthlyValidation);
         nodes.AddWhenUserHasPermission(CreateTreeNode(Constants.ValidationError, "-1", queryStrings, TranslationHelper.Localize("TreeValidationErrors"), Constants.HeartBroken, GetValidationMonthQueryString(Constants.ValidationDateParameter, Constants.SeoChecker), false), Constants.SEOCheckerValidatioError);
         // Report and settings nodes have no route path, so they get the no-permission marker, and
         // hasChildren true keeps them expandable.
         nodes.AddWhenUserHasPermission(CreateTreeNode(Constants.ValidationMonth, "-1", queryStrings, TranslationHelper.Localize("TreeValidationReport"), Constants.IconGlasses, string.Empty, false, true), Constants.SEOCheckerReportValidationMonth);
         nodes.AddWhenUserHasPermission(CreateTreeNode(Constants.Settings, "-1", queryStrings, TranslationHelper.Localize("TreeSettings"), Constants.IconCog, string.Empty, false, true), Constants.SEOCheckerSettings);
         // A fixed id keeps the information node the same across requests; its route is
         // "?information=" followed by the SeoChecker constant.
         nodes.AddWhenUserHasPermission(CreateTreeNode("566CDBBB-CBFD-4CA9-B975-918B8540F39E", "-1", queryStrings, TranslationHelper.Localize("TreeInformation"), Constants.IconMail, GetValidationMonthQueryString("information", Constants.SeoChecker), false, false), Constants.SEOCheckerSettings);
         return nodes;
      }

      /// <summary>
      /// Lists the settings children: domains, email, import, one node per definition, inbound
      /// links and general settings.
      /// </summary>
      protected TreeNodeCollection GetSettingsNodes(FormDataCollection queryStrings)
      {
         var nodes = new TreeNodeCollection();
         // The domains node is expandable only when the domain repository returns root nodes; its
         // children come from RenderSEOCheckerDomainSettings.
         nodes.AddWhenUserHasPermission(CreateTreeNode(Constants.SeoCheckDomains, Constants.Settings, queryStrings, TranslationHelper.Localize("TreedomainOptions"), Constants.IconGlobe, string.Empty, false, SingleTon<UmbracoDomainRepository>.Instance.GetRootNodes().Any()), Constants.SEOCheckerSettings);
         nodes.AddWhenUserHasPermission(CreateTreeNode(Constants.EmailTemplateSettings, Constants.Settings, queryStrings, TranslationHelper.Localize("TreeemailSettings"), "icon-tab", string.Empty, false, true), Constants.SEOCheckerSettings);
         nodes.AddWhenUserHasPermission(CreateTreeNode(Constants.ValidatioWeek, Constants.Settings, queryStrings, TranslationHelper.Localize("TreeImportSettings"), Constants.IconImportExport, string.Empty, false, true), Constants.SEOCheckerSettings);

         // Render definition tree
         foreach (var definition in SingleTon<DefinitionFactory>.Instance.GetDefinitions())
            nodes.AddWhenUserHasPermission(CreateTreeNode(Constants.SeoCheckDefinitionSettings + definition.Alias, Constants.Settings, queryStrings, definition.RepositoryName, definition.TreeIcon, string.Empty, false, true), Constants.SEOCheckerSettings);

         // The inbound-links node is gated by its own permission constant; like the
         // general-settings node after it, it is a leaf opened through a query-string route.
         nodes.AddWhenUserHasPermission(CreateTreeNode(Constants.InboundLinks, Constants.Settings, queryStrings, TranslationHelper.Localize("pvInboundLinks"), Constants.IconLogout, GetValidationMonthQueryString("isUmb", Constants.SeoChecker), false), Constants.SEOCheckerInboundLinks);
         nodes.AddWhenUserHasPermission(CreateTreeNode(Constants.SEOReportingSettingsUpdate, Constants.Settings, queryStrings, TranslationHelper.Localize("TreeGeneralSettings"), Constants.IconGlassesSrc, GetValidationMonthQueryString("T_update", Constants.SeoChecker), false), Constants.SEOCheckerSettings);
         return nodes;
      }

      private TreeNodeCollection GetValidationMonthNodes(FormDataCollection queryStrings)
      {
         var nodes = new TreeNodeCollection();
         // Month and week report nodes pass SEOCheckerReportValidationMonth as the route value,
         // giving "?isUmb=" followed by that constant for this one.
         nodes.AddWhenUserHasPermission(CreateTreeNode("f3763aa8-440b-43ae-a17c-8a12ef20ef63", Constants.ValidationMonth, queryStrings, TranslationHelper.Localize("TreeValidationReport - Month"), Constants.FwrdRewind, GetValidationMonthQueryString("isUmb", Constants.SEOCheckerReportValidationMonth), false), Constants.SEOCheckerReportValidationMonth);
         nodes.AddWhenUserHasPermission(CreateTreeNode(Constants.ValidationWeek, Constants.ValidationMonth, queryStrings, TranslationHelper.Localize("TreeValidationReport - Week"), Constants.HeartBroken, GetValidationMonthQueryString(Constants.ValidationDateParameter, Constants.SEOCheckerReportValidationMonth), false), Constants.SEOCheckerReportValidationMonth);
         nodes.AddWhenUserHasPermission(CreateTreeNode("71eb121b-9ce3-4951-9a44-f5a0d1626659", Constants.ValidationMonth, queryStrings, TranslationHelper.Localize("TreeInformation"), Constants.IconInfo, GetValidationMonthQueryString("information", Constants.SEOCheckerReportValidationMonth), false, false), Constants.SEOCheckerReportValidationMonth);
         return nodes;
      }

      /// <summary>
      /// Children of the import-settings node: a week report, a day report and an information leaf.
      /// </summary>
      private TreeNodeCollection GetValidationWeekNodes(FormDataCollection queryStrings)
      {
         var nodes = new TreeNodeCollection();
         nodes.AddWhenUserHasPermission(CreateTreeNode(Constants.ValidationWeek, Constants.ValidatioWeek, queryStrings, TranslationHelper.Localize("TreeValidationReport - Week"), Constants.FwrdRewind, GetValidationMonthQueryString("isUmb", Constants.SeoChecker), false), Constants.SEOCheckerReportValidationMonth);
         // The day node reuses the date-parameter constant as its id and, unlike its siblings, is
         // gated by the validation-error permission.
         nodes.AddWhenUserHasPermission(CreateTreeNode(Constants.ValidationDateParameter, Constants.ValidatioWeek, queryStrings, TranslationHelper.Localize("TreeValidationReport - Day"), Constants.HeartBroken, GetValidationMonthQueryString(Constants.ValidationDateParameter, Constants.SeoChecker), false), Constants.SEOCheckerValidatioError);
         nodes.AddWhenUserHasPermission(CreateTreeNode("dbc67e35-8d81-49b4-ada4-cf30c41ac2a5", Constants.ValidatioWeek, queryStrings, TranslationHelper.Localize("TreeInformation"), Constants.IconInfo, GetValidationMonthQueryString("information", Constants.SeoChecker), false, false), Constants.SEOCheckerReportValidationMonth);
         return nodes;
      }

      protected TreeNodeCollection GetEmailSettingsNodes(FormDataCollection queryStrings)
      {
         var nodes = new TreeNodeCollection();
         // Both email nodes route with the "update" parameter, each naming its own node id as the
         // value.
         nodes.AddWhenUserHasPermission(CreateTreeNode(Core.Constants.Node_EmailTemplates, Core.Constants.EmailTemplateSettings, queryStrings, TranslationHelper.Localize("EmailTemplates"), Constants.IconMail, GetValidationMonthQueryString("update", Core.Constants.Node_EmailTemplates), false), Constants.SEOCheckerSettings);
         nodes.AddWhenUserHasPermission(CreateTreeNode(Constants.EmailNotificationSettingsUpdate, Constants.EmailTemplateSettings, queryStrings, TranslationHelper.Localize("TreeNotificationOptions"), Constants.IconMail, GetValidationMonthQueryString("update", Constants.EmailNotificationSettingsUpdate), false), Constants.SEOCheckerSettings);
         return nodes;
      }

      protected TreeNodeCollection GetScheduledValidationNodes(FormDataCollection queryStrings)
      {
         var nodes = new TreeNodeCollection();
         // This seven-argument call matches the base CreateTreeNode overload (hasChildren before
         // routePath), not the local one. The node therefore keeps its menu URL, so the Delete
         // item from GetMenuForNode can show. Its id is the scheduled-validation format filled
         // with the task id.
         foreach (var task in SingleTon<ScheduledTaskRepository>.Instance.GetAll())
            nodes.AddWhenUserHasPermission(CreateTreeNode(string.Format(Constants.ScheduledValidationNodeFormat, task.Id), Constants.ScheduledValidation, queryStrings, task.TaskName, Constants.EyeOpen, false, GetValidationMonthQueryString("isUmb", task.Id.ToString())), Constants.SEOCheckerMonthlyValidation);
         return nodes;
      }

      protected TreeNodeCollection RenderSEOCheckerDomainSettings(FormDataCollection queryStrings)
      {
         var nodes = new TreeNodeCollection();

         var rootNodes = SingleTon<UmbracoDomainRepository>.Instance.GetRootNodes();
         // Each domain node's id is the content node id, and its route is "?schedulenode=" plus
         // that id.
         foreach (var x in rootNodes)
            nodes.AddWhenUserHasPermission(CreateTreeNode(x.NodeId.ToString(),Constants.SeoCheckDomains , queryStrings, x.NodeName, Constants.IconGlobe, GetValidationMonthQueryString("schedulenode", x.NodeId.ToString()), false), Constants.SEOCheckerSettings);

         return nodes;
      }

      protected TreeNodeCollection RenderSEOCheckerDefinitionSettings(FormDataCollection queryStrings, string parent)
      {
         var nodes = new TreeNodeCollection();

         // The parent id is wrapped in a ContentDefinitionOption, so the factory returns the
         // children of that definition or folder.
         var rootNodes = SingleTon<DefinitionFactory>.Instance.GetChildren(new ContentDefinitionOption(parent));
         foreach (var x in rootNodes)
         {
            // Folders get an empty route path, so CreateTreeNode marks them as having no
            // permission; other items open with "?updateDef=" plus their alias.
            var path = x.IsFolder ? string.Empty : (GetValidationMonthQueryString("updateDef", x.Alias));

            // The tree id comes from the factory's RenderTreeId, and when the item has children,
            // expanding it sends that id back through GetTreeNodes.
            nodes.AddWhenUserHasPermission(CreateTreeNode(SingleTon<DefinitionFactory>.Instance.RenderTreeId(x), parent, queryStrings, x.Name, x.Icon, path, false, x.HasChildren), Constants.SEOCheckerSettings);
         }

         return nodes;
      }

      /// <summary>
      /// Creates a tree node; a node without a route path is marked as having no permission, and the menu is removed unless requested
      /// </summary>
      public TreeNode CreateTreeNode(string id, string parentId, FormDataCollection queryStrings, string title, string icon, string routePath, bool hasmenu, bool hasChildren = false)
      {
         var node = base.CreateTreeNode(id, parentId, queryStrings, title, icon, routePath);

         // The flag is only ever raised here; passing false leaves whatever the base call set.
         if (hasChildren)
            node.HasChildren = true;

         // A route of only whitespace counts as missing too.
         if (string.IsNullOrWhiteSpace(routePath))
            node.AdditionalData[Constants.NoPermission] = Constants.NoPermissionCmd;

         // Every call to this overload in the class passes false, so nodes built here get no menu
         // URL.
         if (!hasmenu)
            node.MenuUrl = string.Empty;

         return node;
      }

      private string GetValidationMonthQueryString(string parameter, string parentId)
      {
         // Values are joined without URL encoding, so ("updateDef", "seo") gives "?updateDef=seo".
         return "?" + parameter + "=" + parentId;
      }

      protected override MenuItemCollection GetMenuForNode(string id, FormDataCollection queryStrings)
      {
         var menu = new MenuItemCollection();
         // Only nodes whose id begins with the scheduled-validation format get a Delete item;
         // every other node gets an empty menu. The prefix is the format text before its first
         // placeholder.
         if (id.AsString().StartsWith(Constants.ScheduledValidationNodeFormat.Split('{')[0]))
            menu.Items.Add<ActionDelete>(Services.TextService.Localize(string.Format(Constants.DeleteMenuItemAlias, ActionDelete.Instance.Alias)), true);

         return menu;
      }

   }
}

/*
 * Builds the backoffice navigation tree for the seochecker section and the context menus for its
 * nodes. Umbraco calls GetTreeNodes with the id of the node being expanded, and the method maps
 * fixed string ids to builder methods. Each builder fills a new collection with nodes whose parent
 * id is that same string, and hands every node to the AddWhenUserHasPermission extension with a
 * permission alias. Node ids therefore act as routing keys: an id created in one builder must
 * match the string tested in GetTreeNodes, or expanding it yields the top-level nodes instead.
 * Leaf nodes get "/seochecker/seochecker/{view}/{id}" routes from RenderRoute, container nodes an
 * empty route, and repositories are reached through SingleTon instances.
 */
using System.Linq;
using System.Net.Http.Formatting;
using System.Web.Http;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Repository.Definition;
using SEOChecker.Core.Repository.ScheduledTasks;
using SEOChecker.Core.Repository.Umbraco;
using Umbraco.Web.Models.Trees;
using Umbraco.Web.Mvc;
using Umbraco.Web.Trees;
using Umbraco.Web.WebApi.Filters;

namespace SEOChecker.Core.Trees
{
    /// <summary>
    /// Registers the tree under alias "seochecker" inside the "seochecker" section, and limits
    /// access to users who may use that tree.
    /// </summary>
    [UmbracoTreeAuthorize("seochecker")]
    [Tree("seochecker", "seochecker")]
    [PluginController("seochecker")]
    public class SEOCheckerTreeController : TreeController
    {
        /// <summary>
        /// Matches exact ids first and the "SEOCheckerDefinition~" prefix last, so the exact
        /// container ids are never handled by the definition branch.
        /// </summary>
        protected override TreeNodeCollection GetTreeNodes(string id, FormDataCollection queryStrings)
        {
            if (id == "SEOCheckerSettings")
            {
                return GetSettingsNodes(queryStrings);
            }

            if (id == "SEOCheckerValidation")
            {
                return GetScheduledValidationNodes(queryStrings);
            }

            if (id == "SEOCheckerIssues")
            {
                return GetIssuesNodes(queryStrings);
            }

            if (id == "SEOCheckerIgnoredIssues")
            {
                return GetIgnoredIssuesNodes(queryStrings);
            }

            if (id == "SEOCheckerEmailSettings")
            {
                return GetEmailSettingsNodes(queryStrings);
            }

            if (id == "SEOCheckerDomainSettings")
            {
                return RenderSEOCheckerDomainSettings(queryStrings);
            }

            // Definition ids carry the definition alias after the tilde, for example
            // "SEOCheckerDefinition~abc". The whole id, prefix included, is passed on as the
            // parent id of the children.
            if (id.StartsWith("SEOCheckerDefinition~"))
            {
                return RenderSEOCheckerDefinitionSettings(queryStrings, id);
            }

            // Any id not matched above, including the tree root, gets the top-level nodes.
            return GetRootNodes(queryStrings);
        }

        /// <summary>
        /// All top-level nodes use "-1" as parent id, the id Umbraco uses for a tree root.
        /// Validation shows an expand arrow only when at least one scheduled task exists. Issues
        /// and Settings have no route and are marked as having children, so they act as folders.
        /// </summary>
        protected TreeNodeCollection GetRootNodes(FormDataCollection queryStrings)
        {
            var nodes = new TreeNodeCollection();

            // Validation (validation)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"SEOCheckerValidation", "-1", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Validation"), "icon-search",
                    RenderRoute("validate", "manage"), false,
                    SingleTon<ScheduledTaskRepository>.Instance.GetAll().Any()), "validation");

            // Queue (validation)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"SEOCheckerValidationQueue", "-1", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Queue"), "icon-documents",
                    RenderRoute("validationqueue", "manage"), false), "validation");

            // Manage Redirects (redirectmanagement)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"SEOCheckerRedirectManager", "-1", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_RedirectManager"), "icon-link",
                    RenderRoute("redirectmanager", "manage"), false), "redirectmanagement");

            // Issues (issues)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"SEOCheckerIssues", "-1", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Issues"), "icon-folder", string.Empty, false,
                    true), "issues");

            // Settings (settings)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"SEOCheckerSettings", "-1", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Settings"), "icon-settings", string.Empty, false,
                    true), "settings", "settings");

            // My Notifications (settings)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"SEOCheckerMyNotifications", "-1", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Notifications"), "icon-message",
                    RenderRoute("notifications", "manage"), false), "settings");

            return nodes;
        }

        /// <summary>
        /// Children of the Settings folder. Domain settings can expand only if the domain
        /// repository returns at least one root node. Email settings and the ignore list are always
        /// expandable folders.
        /// </summary>
        protected TreeNodeCollection GetSettingsNodes(FormDataCollection queryStrings)
        {
            var nodes = new TreeNodeCollection();

            // Domain SEO Settings (settings)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"SEOCheckerDomainSettings", "SEOCheckerSettings", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Settings_Domain"), "icon-home", string.Empty, false,
                    SingleTon<UmbracoDomainRepository>.Instance.GetRootNodes().Any()), "settings");

            // Email Settings (settings)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"SEOCheckerEmailSettings", "SEOCheckerSettings", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Settings_Email"), "icon-search", string.Empty, false,
                    true), "settings");

            // Ignore Issues (settings)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"SEOCheckerIgnoredIssues", "SEOCheckerSettings", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Settings_IgnoreList"), "icon-inbox", string.Empty,
                    false, true), "settings");

            //Content
            foreach (var contentOption in SingleTon<DefinitionFactory>.Instance.GetDefinitions())
            {
                // One expandable folder per content definition. Its label and icon come from the
                // definition itself rather than from translations, and its id uses the prefix that
                // GetTreeNodes routes to RenderSEOCheckerDefinitionSettings.
                nodes.AddWhenUserHasPermission(
                    CreateTreeNode($"SEOCheckerDefinition~{contentOption.Alias}", "SEOCheckerSettings", queryStrings,
                        contentOption.RepositoryName, contentOption.TreeIcon, string.Empty, false, true), "settings");
            }

            // Security (permissionSettings)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"SEOCheckerPermissionSettings", "SEOCheckerSettings", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Settings_SecuritySettings"), "icon-lock",
                    RenderRoute("permissionsettings", "manage"), false), "permissionSettings");

            // Editor Settings (settings)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"SEOCheckerGeneralSettings", "SEOCheckerSettings", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Settings_GeneralSettings"), "icon-edit",
                    RenderRoute("generalsettings", "manage"), false), "settings");

            return nodes;
        }

        /// <summary>
        /// Three leaf nodes under Issues, each routed to the "issues" id segment of its view, for
        /// example "/seochecker/seochecker/validationissues/issues".
        /// </summary>
        private TreeNodeCollection GetIssuesNodes(FormDataCollection queryStrings)
        {
            var nodes = new TreeNodeCollection();

            // Validation Issues (issues)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"SEOCheckerValidationIssues", "SEOCheckerIssues", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Issues_ValidationIssues"),
                    "icon-document-dashed-line",
                    RenderRoute("validationissues", "issues"), false), "issues");

            // Inbound Link Issues (issues)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"SEOCheckerInboundLinkIssues", "SEOCheckerIssues", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Issues_InboundlinkIssues"), "icon-link",
                    RenderRoute("inboundlinkissues", "issues"), false), "issues");

            // Configuration Issues (issues)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"SEOCheckerConfigurationIssues", "SEOCheckerIssues", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Issues_ConfigurationIssues"),
                    "icon-application-error",
                    RenderRoute("configurationissues", "issues"), false), "issues");

            return nodes;
        }

        /// <summary>
        /// Routes here omit the id, so RenderRoute adds "manage", as in
        /// "/seochecker/seochecker/ignoredvalidationissues/manage". The inbound link entry is gated
        /// by "redirectmanagement", while its two siblings use "issues".
        /// </summary>
        private TreeNodeCollection GetIgnoredIssuesNodes(FormDataCollection queryStrings)
        {
            var nodes = new TreeNodeCollection();

            // Ignored Validation Issues (issues)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"SEOCheckerIgnoredValidationIssues", "SEOCheckerIgnoredIssues", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Issues_IgnoredValidationIssues"),
                    "icon-document-dashed-line",
                    RenderRoute("ignoredvalidationissues"), false), "issues");

            // Ignored Inbound Link Issues (redirectmanagement)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"SEOCheckerIgnoredInboundLinkIssues", "SEOCheckerIgnoredIssues", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Issues_IgnoredInboundlinkIssues"), "icon-link",
                    RenderRoute("ignoredinboundlinkissues"), false), "redirectmanagement");

            // Ignored Configuration Issues (issues)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"SEOCheckerIgnoredConfigurationIssues", "SEOCheckerIgnoredIssues", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Issues_IgnoredConfigurationIssues"),
                    "icon-application-error",
                    RenderRoute("ignoredconfigurationissues"), false), "issues");

            return nodes;
        }

        /// <summary>
        /// Both email nodes open the same "emailsettings" view and are told apart by the last route
        /// segment, "scheduledtask" or "notification".
        /// </summary>
        protected TreeNodeCollection GetEmailSettingsNodes(FormDataCollection queryStrings)
        {
            var nodes = new TreeNodeCollection();

            // Scheduled Task (settings)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"scheduledtask", "SEOCheckerEmailSettings", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Settings_Email_ScheduledTask"), "icon-message",
                    RenderRoute("emailsettings", "scheduledtask"), false), "settings");

            // User Notifications (settings)
            nodes.AddWhenUserHasPermission(
                CreateTreeNode($"notification", "SEOCheckerEmailSettings", queryStrings,
                    TranslationHelper.Localize("seoCheckerTree/Tree_Settings_Email_UserNotification"), "icon-message",
                    RenderRoute("emailsettings", "notification"), false), "settings");

            return nodes;
        }

        /// <summary>
        /// The bool before the route matches no parameter of the local CreateTreeNode overload, so
        /// this call binds to the base class overload. The menu URL is therefore left in place,
        /// which is what lets GetMenuForNode offer Delete on these nodes.
        /// </summary>
        protected TreeNodeCollection GetScheduledValidationNodes(FormDataCollection queryStrings)
        {
            var nodes = new TreeNodeCollection();

            // Reads the whole task list on every expansion. A task with Id 7 gets tree id
            // "scheduledValidation7" and route "/seochecker/seochecker/validate/7".
            foreach (var scheduledTask in SingleTon<ScheduledTaskRepository>.Instance.GetAll())
            {
                nodes.AddWhenUserHasPermission(
                    CreateTreeNode($"scheduledValidation{scheduledTask.Id}", "SEOCheckerValidation", queryStrings,
                        scheduledTask.TaskName, "icon-calendar", false,
                        RenderRoute("validate", scheduledTask.Id.ToString())), "validation");
            }

            return nodes;
        }

        protected TreeNodeCollection RenderSEOCheckerDomainSettings(FormDataCollection queryStrings)
        {
            var nodes = new TreeNodeCollection();
            // Each root node's numeric NodeId becomes both the tree id and the route id of a leaf
            // under Domain settings.
            var rootNodes = SingleTon<UmbracoDomainRepository>.Instance.GetRootNodes();
            foreach (var node in rootNodes)
            {
                nodes.AddWhenUserHasPermission(
                    CreateTreeNode(node.NodeId.ToString(), "SEOCheckerDomainSettings", queryStrings, node.NodeName,
                        "icon-home",
                        RenderRoute("domainsettings", node.NodeId.ToString()), false), "settings");
            }

            return nodes;
        }

        /// <summary>
        /// The parent argument is the full prefixed id received by GetTreeNodes. It is used to
        /// build the lookup option and also becomes the parent id of every child created here.
        /// </summary>
        protected TreeNodeCollection RenderSEOCheckerDefinitionSettings(FormDataCollection queryStrings, string parent)
        {
            var nodes = new TreeNodeCollection();
            var options = new ContentDefinitionOption(parent);
            foreach (var contentOption in SingleTon<DefinitionFactory>.Instance.GetChildren(options))
            {
                // Folders get no route, which makes the local CreateTreeNode attach the no-op
                // click callback. Other definitions open "definitionsettings" with their alias as
                // the id.
                var routePath = contentOption.IsFolder
                    ? string.Empty
                    : RenderRoute("definitionsettings", contentOption.Alias);
                // Child ids come from the factory's RenderTreeId. A child can be expanded again
                // only if its id also starts with "SEOCheckerDefinition~", the prefix GetTreeNodes
                // checks.
                nodes.AddWhenUserHasPermission(
                    CreateTreeNode(
                        $"{SingleTon<DefinitionFactory>.Instance.RenderTreeId(contentOption)}", parent,
                        queryStrings,
                        contentOption.Name, contentOption.Icon, routePath, false, contentOption.HasChildren), "settings");
            }

            return nodes;
        }

        /// <summary>
        /// Wraps the base node creation with three adjustments: an optional children flag, a
        /// disabled click for nodes without a route, and removal of the context menu unless hasmenu
        /// is true.
        /// </summary>
        public TreeNode CreateTreeNode(string id, string parentId, FormDataCollection queryStrings, string title,
            string icon, string routePath, bool hasmenu, bool hasChildren = false)
        {
            var node = CreateTreeNode(id, parentId, queryStrings, title, icon, routePath);
            // Only ever sets the flag to true. When hasChildren is false, the value chosen by the
            // base creation is left as it is.
            if (hasChildren)
            {
                node.HasChildren = true;
            }

            // Without a route, a click would have nowhere to navigate. The callback makes the
            // click do nothing, so the node only expands.
            if (string.IsNullOrWhiteSpace(routePath))
            {
                node.AdditionalData["jsClickCallback"] = "javascript:void(0);";
            }

            // An empty MenuUrl means the backoffice has no menu endpoint to request for this node.
            // Every call in this class passes false here.
            if (!hasmenu)
            {
                node.MenuUrl = string.Empty;
            }

            return node;
        }

        /// <summary>
        /// For example, RenderRoute("notifications") gives
        /// "/seochecker/seochecker/notifications/manage".
        /// </summary>
        private string RenderRoute(string viewLocation, string id = "manage")
        {
            return $"/seochecker/seochecker/{viewLocation}/{id}";
        }

        /// <summary>
        /// Returns an empty menu for every id except scheduled validation entries, which get a
        /// localized Delete action.
        /// </summary>
        protected override MenuItemCollection GetMenuForNode(string id, FormDataCollection queryStrings)
        {
            var menu = new MenuItemCollection();

            // Matches ids built by GetScheduledValidationNodes, such as "scheduledValidation7".
            // The label key resolves to "actions/delete".
            if (id.AsString().StartsWith("scheduledValidation"))
            {
                // Delete
                menu.Items.Add<global::Umbraco.Web.Actions.ActionDelete>(Services.TextService.Localize($"actions/{"delete"}"),
                    true, false);
            }

            // For any other node the collection stays empty, so no menu items appear.
            return menu;
        }
    }
}

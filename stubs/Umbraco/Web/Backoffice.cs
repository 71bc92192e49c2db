// Stand-in for the Umbraco 8 host: back-office API controllers, their authorization (the user is
// named by the UMB_UCONTEXT cookie; sign-in itself is not rebuilt), trees, sections, dashboards,
// health checks and property editor assets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Formatting;
using System.Reflection;
using System.Web;
using System.Web.Http;
using System.Web.Http.Controllers;
using Umbraco.Core.Composing;
using Umbraco.Core.Models.Membership;
using Umbraco.Core.Models.Sections;
using Umbraco.Core.Services;
using Umbraco.Web.Models.Trees;

namespace ClientDependency.Core
{
    public enum ClientDependencyType
    {
        Javascript,
        Css
    }
}

namespace Umbraco.Core.Security
{
    /// <summary>The signed-in back-office user.</summary>
    public class UmbracoBackOfficeIdentity
    {
        public UmbracoBackOfficeIdentity(int id, string username)
        {
            Id = id;
            Username = username;
        }

        public int Id { get; }
        public string Username { get; }
    }

    public static class AuthenticationExtensions
    {
        public const string CookieName = "UMB_UCONTEXT";

        /// <summary>The user named by the UMB_UCONTEXT cookie, or null when there is none or it names no user.</summary>
        public static UmbracoBackOfficeIdentity GetCurrentIdentity(this HttpContextBase http, bool authenticateRequestIfNotFound)
        {
            var userName = http?.Request.Cookies[CookieName]?.Value;
            if (string.IsNullOrWhiteSpace(userName))
                return null;
            var user = Umbraco.Web.Composing.Current.Services?.UserService.GetByUsername(HttpUtility.UrlDecode(userName));
            return user == null ? null : new UmbracoBackOfficeIdentity(user.Id, user.Username);
        }

        public static IUser GetCurrentUser(this HttpContextBase http)
        {
            var identity = http.GetCurrentIdentity(true);
            return identity == null ? null : Umbraco.Web.Composing.Current.Services.UserService.GetUserById(identity.Id);
        }
    }
}

namespace Umbraco.Web.Mvc
{
    /// <summary>Routes the controller under /umbraco/[backoffice/]{area}/.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginControllerAttribute : Attribute
    {
        public PluginControllerAttribute(string areaName)
        {
            AreaName = areaName;
        }

        public string AreaName { get; }
    }
}

namespace Umbraco.Web.WebApi.Filters
{
    using Umbraco.Core.Security;

    /// <summary>Lets the request through when a back-office user is signed in.</summary>
    public abstract class OverridableAuthorizationAttribute : AuthorizeAttribute
    {
        protected override bool IsAuthorized(HttpActionContext actionContext)
            => new HttpContextWrapper(HttpContext.Current).GetCurrentIdentity(true) != null;
    }

    /// <summary>Lets the request through when the user has the section of one of the trees.</summary>
    public class UmbracoTreeAuthorizeAttribute : OverridableAuthorizationAttribute
    {
        private readonly string[] _treeAliases;

        public UmbracoTreeAuthorizeAttribute(params string[] treeAliases)
        {
            _treeAliases = treeAliases;
        }

        protected override bool IsAuthorized(HttpActionContext actionContext)
        {
            var user = new HttpContextWrapper(HttpContext.Current).GetCurrentUser();
            if (user == null)
                return false;
            var sections = Umbraco.Web.Trees.TreeControllerBase.SectionsOfTrees(_treeAliases);
            return user.AllowedSections.Any(s => sections.Contains(s));
        }
    }

    /// <summary>Applied to every back-office API controller.</summary>
    public class UmbracoAuthorizeAttribute : OverridableAuthorizationAttribute
    {
    }
}

namespace Umbraco.Web.WebApi
{
    using Umbraco.Web.WebApi.Filters;

    public abstract class UmbracoApiController : ApiController
    {
        public ServiceContext Services => Composing.Current.Services;

        public UmbracoContext UmbracoContext => Composing.Current.UmbracoContext;

        public UmbracoHelper Umbraco => Composing.Current.UmbracoHelper;
    }

    [UmbracoAuthorize]
    public abstract class UmbracoAuthorizedApiController : UmbracoApiController
    {
    }
}

namespace Umbraco.Web.Models.Trees
{
    public class TreeNode
    {
        public TreeNode(string nodeId, string parentId, string getChildNodesUrl, string menuUrl)
        {
            Id = nodeId;
            ParentId = parentId;
            ChildNodesUrl = getChildNodesUrl;
            MenuUrl = menuUrl;
        }

        public string Id { get; }
        public string ParentId { get; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public string RoutePath { get; set; }
        public bool HasChildren { get; set; }
        public string ChildNodesUrl { get; set; }
        public string MenuUrl { get; set; }
        public IDictionary<string, object> AdditionalData { get; } = new Dictionary<string, object>();
    }

    public class TreeNodeCollection : List<TreeNode>
    {
    }

    public class MenuItem
    {
        public string Alias { get; set; }
        public string Name { get; set; }
        public bool SeparatorBefore { get; set; }
        public bool OpensDialog { get; set; }
    }

    public class MenuItemList : List<MenuItem>
    {
        public MenuItem Add<TAction>(string name, bool hasSeparator = false, bool opensDialog = false)
            where TAction : Actions.IAction, new()
        {
            var item = new MenuItem { Alias = new TAction().Alias, Name = name, SeparatorBefore = hasSeparator, OpensDialog = opensDialog };
            Add(item);
            return item;
        }
    }

    public class MenuItemCollection
    {
        public MenuItemList Items { get; } = new MenuItemList();
    }
}

namespace Umbraco.Web.Actions
{
    public interface IAction
    {
        string Alias { get; }
    }

    public class ActionDelete : IAction
    {
        public string Alias => "delete";
    }
}

namespace Umbraco.Web.Trees
{
    using Umbraco.Web.WebApi;

    [AttributeUsage(AttributeTargets.Class)]
    public class TreeAttribute : Attribute
    {
        public TreeAttribute(string sectionAlias, string treeAlias)
        {
            SectionAlias = sectionAlias;
            TreeAlias = treeAlias;
        }

        public string SectionAlias { get; }
        public string TreeAlias { get; }
        public string TreeTitle { get; set; }
    }

    public class TreeNodeRenderingEventArgs : EventArgs
    {
        public TreeNodeRenderingEventArgs(TreeNode node, FormDataCollection queryStrings)
        {
            Node = node;
            QueryStrings = queryStrings;
        }

        public TreeNode Node { get; }
        public FormDataCollection QueryStrings { get; }
    }

    /// <summary>A back-office tree: GetNodes, GetMenu and GetRootNode answer the back office.</summary>
    public abstract class TreeControllerBase : UmbracoAuthorizedApiController
    {
        public static event Core.Events.TypedEventHandler<TreeControllerBase, TreeNodeRenderingEventArgs> RootNodeRendering;

        private TreeAttribute TreeAttribute => GetType().GetCustomAttribute<TreeAttribute>();

        public string TreeAlias => TreeAttribute?.TreeAlias;

        public string SectionAlias => TreeAttribute?.SectionAlias;

        internal static IEnumerable<string> SectionsOfTrees(IEnumerable<string> treeAliases)
            => TypeFinder.FindClassesOfType<TreeControllerBase>()
                .Select(t => t.GetCustomAttribute<TreeAttribute>())
                .Where(a => a != null && treeAliases.Contains(a.TreeAlias))
                .Select(a => a.SectionAlias)
                .ToList();

        protected abstract TreeNodeCollection GetTreeNodes(string id, FormDataCollection queryStrings);

        protected abstract MenuItemCollection GetMenuForNode(string id, FormDataCollection queryStrings);

        private FormDataCollection QueryStrings => new FormDataCollection(Request?.RequestUri.Query.TrimStart('?') ?? string.Empty);

        [HttpGet]
        public TreeNodeCollection GetNodes(string id) => GetTreeNodes(id, QueryStrings);

        [HttpGet]
        public MenuItemCollection GetMenu(string id) => GetMenuForNode(id, QueryStrings);

        [HttpGet]
        public TreeNode GetRootNode()
        {
            var node = new TreeNode("-1", null, "GetNodes?id=-1", "GetMenu?id=-1")
            {
                Name = TreeAttribute?.TreeTitle ?? TreeAlias,
                HasChildren = true,
                RoutePath = $"{SectionAlias}/{TreeAlias}/"
            };
            RootNodeRendering?.Invoke(this, new TreeNodeRenderingEventArgs(node, QueryStrings));
            return node;
        }

        /// <summary>
        /// queryStrings is ignored here, so the child and menu URLs carry only the id. In Umbraco
        /// they are full tree API URLs that pass the query strings on.
        /// </summary>
        public TreeNode CreateTreeNode(string id, string parentId, FormDataCollection queryStrings, string title, string icon, string routePath)
            => new TreeNode(id, parentId, $"GetNodes?id={id}", $"GetMenu?id={id}")
            {
                Name = title,
                Icon = icon,
                RoutePath = routePath
            };

        public TreeNode CreateTreeNode(string id, string parentId, FormDataCollection queryStrings, string title, string icon, bool hasChildren, string routePath)
        {
            var node = CreateTreeNode(id, parentId, queryStrings, title, icon, routePath);
            node.HasChildren = hasChildren;
            return node;
        }
    }

    public abstract class TreeController : TreeControllerBase
    {
    }
}

namespace Umbraco.Web.Sections
{
    public class SectionCollectionBuilder : OrderedCollectionBuilderBase<SectionCollectionBuilder, ISection>
    {
    }
}

namespace Umbraco.Web.PropertyEditors
{
    /// <summary>A client file the back office loads with the editor.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class PropertyEditorAssetAttribute : Attribute
    {
        public PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType assetType, string filePath)
        {
            AssetType = assetType;
            FilePath = filePath;
        }

        public ClientDependency.Core.ClientDependencyType AssetType { get; }
        public string FilePath { get; }
    }
}

namespace Umbraco.Web.HealthCheck
{
    [AttributeUsage(AttributeTargets.Class)]
    public class HealthCheckAttribute : Attribute
    {
        public HealthCheckAttribute(string id, string name)
        {
            Id = new Guid(id);
            Name = name;
        }

        public Guid Id { get; }
        public string Name { get; }
        public string Description { get; set; }
        public string Group { get; set; }
    }

    public enum StatusResultType
    {
        Success,
        Warning,
        Error,
        Info
    }

    public class HealthCheckAction
    {
        public string Alias { get; set; }
        public string Name { get; set; }
    }

    public class HealthCheckStatus
    {
        public HealthCheckStatus(string message)
        {
            Message = message;
        }

        public string Message { get; }
        public StatusResultType ResultType { get; set; }
        public IEnumerable<HealthCheckAction> Actions { get; set; } = Enumerable.Empty<HealthCheckAction>();
    }

    /// <summary>A check shown on the back office's health check dashboard.</summary>
    public abstract class HealthCheck
    {
        public abstract IEnumerable<HealthCheckStatus> GetStatus();

        public abstract HealthCheckStatus ExecuteAction(HealthCheckAction action);
    }
}

namespace Umbraco.Web.Editors
{
}

namespace Umbraco.Web.Models.ContentEditing
{
}

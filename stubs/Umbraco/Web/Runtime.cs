// Stand-in for the Umbraco 8 host: the boot (composers, container, components), the Web API and
// front-end routing, the Umbraco context per request and the rendering of a page's template.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dispatcher;
using System.Web.Mvc;
using System.Web.Routing;
using LightInject;
using Umbraco.Core;
using Umbraco.Core.Cache;
using Umbraco.Core.Composing;
using Umbraco.Core.IO;
using Umbraco.Core.Logging;
using Umbraco.Core.Migrations;
using Umbraco.Core.Persistence;
using Umbraco.Core.PropertyEditors;
using Umbraco.Core.Scoping;
using Umbraco.Core.Services;
using Umbraco.Core.Services.Implement;
using Umbraco.Web.Cache;
using Umbraco.Web.Composing;
using Umbraco.Web.PublishedCache;
using Umbraco.Web.Routing;
using Umbraco.Web.WebApi;

namespace Umbraco.Web
{
    /// <summary>Starts the host once per application domain; the site's application and the tests call Boot.</summary>
    public static class UmbracoRuntime
    {
        private static readonly object Lock = new object();
        private static List<IComponent> _components;

        private class Factory : IFactory
        {
            private readonly ServiceContainer _container;

            public Factory(ServiceContainer container)
            {
                _container = container;
            }

            public object GetInstance(Type type)
            {
                if (!type.IsInterface && !type.IsAbstract && !_container.CanGetInstance(type, string.Empty))
                    _container.Register(type);
                return _container.GetInstance(type);
            }

            public object TryGetInstance(Type type) => _container.TryGetInstance(type);
        }

        public static void Boot()
        {
            lock (Lock)
            {
                if (_components != null)
                    return;

                var logger = Current.Logger;
                if (HostingEnvironment.IsHosted)
                    foreach (var file in Directory.GetFiles(HttpRuntime.BinDirectory, "*.dll"))
                        try { Assembly.Load(AssemblyName.GetAssemblyName(file)); } catch (Exception) { }

                UmbracoDatabase.EnsureSchema();
                var services = new ServiceContext
                {
                    ContentService = new ContentService(),
                    MediaService = new MediaService(),
                    ContentTypeService = new ContentTypeService(),
                    DataTypeService = new DataTypeService(),
                    FileService = new FileService(),
                    DomainService = new DomainService(),
                    PublicAccessService = new PublicAccessService(),
                    EntityService = new EntityService(),
                    UserService = new UserService(),
                    TextService = new LocalizedTextService(),
                    KeyValueService = new KeyValueService()
                };
                Current.Services = services;

                var container = new ServiceContainer();
                container.RegisterInstance<ILogger>(logger);
                container.RegisterInstance(services);
                foreach (var service in typeof(ServiceContext).GetProperties())
                    container.RegisterInstance(service.PropertyType, service.GetValue(services));
                container.RegisterInstance<IScopeProvider>(new ScopeProvider());
                container.RegisterInstance<IMigrationBuilder>(new MigrationBuilder());
                container.RegisterInstance(new AppCaches(new ObjectCacheAppCache()));
                container.RegisterInstance<IUmbracoContextFactory>(new UmbracoContextFactory());
                Current.Factory = new Factory(container);

                Current.DataEditors = TypeFinder.FindClassesOfType<DataEditor>().Where(t => t.GetCustomAttribute<DataEditorAttribute>() != null)
                    .Select(t => (IDataEditor)Current.Factory.GetInstance(t)).ToList();
                Current.PropertyValueConverters = TypeFinder.FindClassesOfType<IPropertyValueConverter>()
                    .Select(t => (IPropertyValueConverter)Current.Factory.GetInstance(t)).ToList();
                Current.DistributedCache = new DistributedCache(TypeFinder.FindClassesOfType<ICacheRefresher>()
                    .Select(t => (ICacheRefresher)Current.Factory.GetInstance(t)).ToList());

                var composition = new Composition(RuntimeLevel.Run);
                // Composers run in the order the type finder returns them, and their ComposeAfter
                // and ComposeBefore attributes are ignored. Umbraco sorts composers by those
                // attributes, so registrations and components that rely on another composer
                // running first can come in a different order here.
                foreach (var composerType in TypeFinder.FindClassesOfType<IUserComposer>())
                {
                    var level = composerType.GetCustomAttribute<RuntimeLevelAttribute>();
                    if (level == null || level.MinLevel <= composition.RuntimeLevel && composition.RuntimeLevel <= level.MaxLevel)
                        ((IComposer)Activator.CreateInstance(composerType)).Compose(composition);
                }
                // Only Singleton maps to a lifetime. Scope and Request registrations become
                // transient, with a new instance on each resolve, whereas Umbraco's LightInject
                // container gives them per-scope and per-request lifetimes.
                foreach (var registration in composition.Registrations)
                    container.Register(registration.ServiceType, registration.ImplementingType,
                        registration.Lifetime == Lifetime.Singleton ? new PerContainerLifetime() : null);

                if (HostingEnvironment.IsHosted)
                    GlobalConfiguration.Configure(RegisterApiRoutes);

                var components = new List<IComponent>();
                foreach (var componentType in composition.Components().Types)
                {
                    var component = (IComponent)Current.Factory.GetInstance(componentType);
                    component.Initialize();
                    components.Add(component);
                }
                _components = components;
                logger.Info(typeof(UmbracoRuntime), $"Booted: {components.Count} components, {Current.DataEditors.Count()} data editors.");
            }
        }

        /// <summary>Drops what the host keeps in memory of the database (types and published content).</summary>
        public static void ResetCaches()
        {
            TypeStore.Reset();
            PublishedSnapshot.Reset();
        }

        /// <summary>Gives the current thread an Umbraco context (outside a request; for the tests).</summary>
        public static UmbracoContext EnsureContext()
            => Current.UmbracoContext ?? (Current.UmbracoContext = UmbracoContextFactory.Create(null));

        private static void RegisterApiRoutes(HttpConfiguration config)
        {
            config.Routes.MapHttpRoute("umbraco-backoffice-api", "umbraco/backoffice/{area}/{controller}/{action}/{id}", new { id = RouteParameter.Optional });
            config.Routes.MapHttpRoute("umbraco-api", "umbraco/{area}/{controller}/{action}/{id}", new { id = RouteParameter.Optional });
            config.Services.Replace(typeof(IHttpControllerSelector), new PluginControllerSelector(config));
            config.Formatters.Remove(config.Formatters.XmlFormatter);
            config.Services.Add(typeof(System.Web.Http.ExceptionHandling.IExceptionLogger), new UnhandledExceptionLogger());
        }

        /// <summary>Writes the exceptions of the API controllers to the host's log.</summary>
        private class UnhandledExceptionLogger : System.Web.Http.ExceptionHandling.ExceptionLogger
        {
            public override void Log(System.Web.Http.ExceptionHandling.ExceptionLoggerContext context)
                => Current.Logger.Error(typeof(UmbracoRuntime), "Unhandled exception in " + context.Request.RequestUri, context.Exception);
        }
    }

    /// <summary>
    /// Picks the [PluginController(area)] controller named by the route, ignoring case: back-office
    /// routes take authorized controllers, the others the public ones.
    /// </summary>
    internal class PluginControllerSelector : IHttpControllerSelector
    {
        private readonly HttpConfiguration _config;
        private readonly List<Type> _controllers;

        public PluginControllerSelector(HttpConfiguration config)
        {
            _config = config;
            // Only controllers with a PluginController attribute are routed. Umbraco also serves
            // public UmbracoApiController classes without one under
            // umbraco/api/{controller}/{action}.
            _controllers = TypeFinder.FindClassesOfType<UmbracoApiController>().Where(t => t.GetCustomAttribute<Mvc.PluginControllerAttribute>() != null).ToList();
        }

        public HttpControllerDescriptor SelectController(HttpRequestMessage request)
        {
            var values = request.GetRouteData().Values;
            var backOffice = request.GetRouteData().Route.RouteTemplate.StartsWith("umbraco/backoffice/");
            var type = _controllers.FirstOrDefault(t =>
                string.Equals(t.Name, values["controller"] + "Controller", StringComparison.OrdinalIgnoreCase)
                && string.Equals(t.GetCustomAttribute<Mvc.PluginControllerAttribute>().AreaName, (string)values["area"], StringComparison.OrdinalIgnoreCase)
                && typeof(UmbracoAuthorizedApiController).IsAssignableFrom(t) == backOffice);
            if (type == null)
                throw new HttpResponseException(System.Net.HttpStatusCode.NotFound);
            return new HttpControllerDescriptor(_config, (string)values["controller"], type);
        }

        public IDictionary<string, HttpControllerDescriptor> GetControllerMapping()
            => _controllers.GroupBy(t => t.Name).ToDictionary(g => g.Key.Substring(0, g.Key.Length - "Controller".Length), g => new HttpControllerDescriptor(_config, g.Key, g.First()));
    }

    public class UmbracoContextFactory : IUmbracoContextFactory
    {
        internal static UmbracoContext Create(HttpContextBase httpContext)
            => new UmbracoContext(httpContext, new PublishedContentCache(), new PublishedMediaCache(), ContentUrlProvider.Instance);

        public UmbracoContextReference EnsureUmbracoContext(HttpContextBase httpContext = null)
        {
            if (Current.UmbracoContext == null)
                Current.UmbracoContext = Create(httpContext);
            return new UmbracoContextReference(Current.UmbracoContext);
        }
    }

    /// <summary>Routes front-end requests that no other route or file serves to a published page.</summary>
    internal static class FrontEndRouting
    {
        public static void Route(HttpContext context)
        {
            // A redirect ends the request, as Response.Redirect does under IIS.
            if (context.Response.IsRequestBeingRedirected)
            {
                context.ApplicationInstance.CompleteRequest();
                return;
            }
            var http = new HttpContextWrapper(context);
            if (RouteTable.Routes.GetRouteData(http) != null || File.Exists(context.Request.PhysicalPath) || Directory.Exists(context.Request.PhysicalPath) && context.Request.Path != "/")
                return;

            // Only extensionless and .aspx paths can be pages; a missing file is a plain 404.
            var extension = VirtualPathUtility.GetExtension(context.Request.Path);
            if (!string.IsNullOrEmpty(extension) && !extension.Equals(".aspx", StringComparison.OrdinalIgnoreCase))
            {
                context.Response.StatusCode = 404;
                context.RemapHandler(new NotFoundHandler());
                return;
            }

            var umbracoContext = Current.UmbracoContext ?? (Current.UmbracoContext = UmbracoContextFactory.Create(http));
            var request = new PublishedRequest(umbracoContext, context.Request.Url);
            umbracoContext.PublishedRequest = request;
            // This URL lookup and the single last-chance finder stand in for Umbraco's whole
            // content finder collection. As a result, lookups by id path, URL alias or redirect
            // URL find nothing in this stub.
            var content = ContentUrlProvider.Instance.Route(context.Request.Url.Host, context.Request.Url.Port, context.Request.Path);
            if (content?.TemplateId > 0)
                request.PublishedContent = content;
            if (!request.HasPublishedContent)
            {
                var finder = (IContentLastChanceFinder)Current.Factory.TryGetInstance(typeof(IContentLastChanceFinder));
                if (finder == null || !finder.TryFindContent(request))
                    request.SetIs404();
                if (context.Response.IsRequestBeingRedirected)
                {
                    context.ApplicationInstance.CompleteRequest();
                    return;
                }
            }

            if (request.HasPublishedContent && request.PublishedContent.TemplateId > 0)
            {
                var routeData = new RouteData();
                // Every page is routed to RenderMvc. Umbraco would first look for a hijacking
                // controller named after the page's document type alias.
                routeData.Values["controller"] = "RenderMvc";
                routeData.Values["action"] = "Index";
                routeData.DataTokens["umbraco-request"] = request;
                if (request.Is404)
                {
                    context.Response.StatusCode = 404;
                    context.Response.TrySkipIisCustomErrors = true;
                }
                context.RemapHandler(new MvcHandler(new RequestContext(http, routeData)));
            }
            else
            {
                context.Response.StatusCode = 404;
                context.RemapHandler(new NotFoundHandler());
            }
        }

        /// <summary>Answers 404 with an empty body; the add-on's not-found handling writes the page.</summary>
        private class NotFoundHandler : IHttpHandler
        {
            public bool IsReusable => true;

            public void ProcessRequest(HttpContext context) => context.Response.StatusCode = 404;
        }
    }
}

namespace Umbraco.Web.Mvc
{
    /// <summary>Renders the published page with its template, ~/Views/{template alias}.cshtml.</summary>
    public class RenderMvcController : Controller
    {
        public ActionResult Index()
        {
            var request = (PublishedRequest)RouteData.DataTokens["umbraco-request"];
            var template = Current.Services.FileService.GetTemplate(request.PublishedContent.TemplateId.Value);
            if (request.Is404)
                Response.StatusCode = 404;
            // The view gets the IPublishedContent itself as its model, whereas Umbraco's
            // RenderMvcController passes a ContentModel that wraps it.
            return View("~/Views/" + template.Alias + ".cshtml", request.PublishedContent);
        }
    }
}

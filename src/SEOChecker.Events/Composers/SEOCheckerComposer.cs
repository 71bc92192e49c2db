using System.Linq;
using Umbraco.Core;
using Umbraco.Core.Composing;
using SEOChecker.Core.Components;
using SEOChecker.Core.ContentFinder;
using SEOChecker.Core.Controllers;
using SEOChecker.Core.Installer;
using SEOChecker.Core.Trees;
using Umbraco.Web.Routing;
using Umbraco.Web.Sections;

namespace SEOChecker.Events.Composers
{
    /// <summary>
    /// Umbraco 8 Composer required for Umbraco to find startup method api..
    /// </summary>
    [RuntimeLevel(MinLevel = RuntimeLevel.Run)]
    public class SEOCheckerComposer : IUserComposer
    {
        /// <summary>
        /// Called at Umbraco startup to register components / collections
        /// </summary>
        /// <param name="composition">Collection of services and components to be registered</param>
        public void Compose(Composition composition)
        {
            // Package installer
            composition.Components()
                .Append<SEOCheckerInstaller>();

            // CMS Events component
            composition.Components()
                .Append<CMSActionsHandler>();

            // URL history event handler
            composition.Components()
                .Append<UrlHistoryEventHandler>();

            // Disable Root Node Rendering 
            composition.Components()
                .Append<DisableRootNodeRenderingEvent>();

            // Document delete and trash event handler
            composition.Components()
                .Append<DocumentDeleteHandler>();

            // Document publish event handler
            composition.Components()
                .Append<DocumentPublishedHandler>();

            // Media delete event handler
            composition.Components()
                .Append<MediaDeleteHandler>();

            // Umbraco startup event
            composition.Components()
                .Append<StartupEvents>();

            // Analysis queue listener
            composition.Components()
                .Append<ValidationqueueComponent>();

            // URL Rewriting listener - used to intercept and convert SEO friendly URLs to
            // alternative languages
            composition.Components()
                .Append<UrlRewriteComponent>();

            // URL Redirect component - used to intercept request for a URL that has been
            // registered as a legacy URL
            composition.Components()
                .Append<UrlRedirectComponent>();

            // Register our SEO Checker Application
            composition.WithCollectionBuilder<SectionCollectionBuilder>()
                .Append<SEOCheckerApplication>();

            // Register the robots.txt and sitemap controllers per request
            composition.Register<SEOCheckerRobotsTxtController>(Lifetime.Request);
            // Both controllers are created once per request, so the robots.txt and sitemap.xml
            // routes mapped by RegisterRoutesComponent get a fresh instance each time. Components
            // are initialised in the order they are appended, so every handler above is subscribed
            // before the route component runs. The routes themselves exist only when their
            // configuration switch is enabled at startup, so changing that switch needs a restart.
            composition.Register<SEOCheckerXmlSitemapController>(Lifetime.Request);

            // register custom routes
            composition.Components()
                .Append<RegisterRoutesComponent>();

            // Special Content Finder for controllers that can't be found by Umbraco
            composition.RegisterUnique<IContentLastChanceFinder, RedirectContentFinder>();
        }
    }
}

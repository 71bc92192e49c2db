using System.Web.Mvc;
using System.Web.Routing;
using Umbraco.Core.Composing;
using SEOChecker.Core.Config;

namespace SEOChecker.Events
{
    /// <summary>
    /// Component to register robots and xmlsitemap routes..
    /// </summary>
    public class RegisterRoutesComponent : IComponent
    {
        /// <summary>
        /// Register routes..
        /// </summary>
        public void Initialize()
        {
            // register route for robots.txt
            if (Configuration.RobotsTxt.Enabled)
                RouteTable.Routes.MapRoute(
                    "robotstxtroute",
                    "robots.txt",
                    new { controller = "SEOCheckerRobotsTxt", action = "index" }
                );

            // register route for sitemap.xml
            if (Configuration.XmlSiteMap.Enabled)
                RouteTable.Routes.MapRoute(
                    "xmlsitemaproute",
                    "sitemap.xml",
                    new { controller = "SEOCheckerXmlSitemap", action = "index" }
                );
        }

        /// <summary>
        /// Unused terminate method
        /// </summary>
        public void Terminate()
        { }
    }
}

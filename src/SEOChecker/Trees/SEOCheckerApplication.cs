/*
 * Registers a back-office section with alias "seochecker", title "SEO Checker", a curve icon and
 * sort order 8; the class itself has no members.
 */
using SEOChecker.Core;
using SEOChecker.Core.Helpers;
using Umbraco.Core.Services;
using Umbraco.Web.Mvc;

namespace SEOChecker.Trees
{
   [umbraco.businesslogic.ApplicationAttribute("seochecker", "SEO Checker", "icon-chart-curve", 8)]
   [PluginControllerAttribute("seochecker")]
   public class SEOCheckerApplication : umbraco.interfaces.IApplication, umbraco.interfaces.IDiscoverable
   {
   }
}

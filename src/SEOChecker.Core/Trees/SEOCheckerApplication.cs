/*
 * Declares the back-office section with alias "seochecker", shown under the name SEO.
 */
using Umbraco.Core.Models.Sections;
using Umbraco.Web.Mvc;

namespace SEOChecker.Core.Trees
{
    [PluginController("seochecker")]
    public class SEOCheckerApplication : ISection
    {
        public string Alias => "seochecker";

        public string Name => "SEO";
    }
}

/*
 * Switches for the XML sitemap and its ExcludeUmbracoNaviHide option.
 */
namespace SEOChecker.Core.Config
{
    public class XmlSitemap
    {
        public bool Enabled { get; set; }
        public bool ExcludeUmbracoNaviHide { get; set; }
    }
}

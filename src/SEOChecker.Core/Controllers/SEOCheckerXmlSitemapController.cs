/*
 * Builds a sitemaps.org document for the site that serves the request. It finds the root node for
 * the request's domain and walks that node and all its descendants. It keeps the pages IsInSitemap
 * accepts, up to Constants.XmlSiteMap.MaxSitemapUrls, and turns each into a SitemapEntry. Each
 * entry's URL is made absolute against the site URL and passed through the URL rewrite settings.
 * The entries are written as url elements and returned as UTF-8 text/xml. If no root node is found
 * for the domain, the response is an empty urlset.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using System.Xml.Linq;
using SEOChecker.Core.Config;
using SEOChecker.Core.Entities.Sitemap;
using SEOChecker.Core.Extensions.UmbracoExtensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Repository.Umbraco;
using SEOChecker.Core.Umbraco.Context;
using Umbraco.Core.Models.PublishedContent;
using Umbraco.Web;
using UrlHelper = SEOChecker.Core.Helpers.UrlHelper;

namespace SEOChecker.Core.Controllers
{
    /// <summary>
    /// Serves sitemap.xml (sitemaps.org) for the published pages under the request's root node.
    /// Hidden and protected pages are left out; priority and change frequency come from the
    /// page's XML Sitemap value, else from its document type settings.
    /// </summary>
    public class SEOCheckerXmlSitemapController : Controller
    {
        /// <summary>
        /// Every element name is built from this namespace, since a name without it would fall
        /// outside the sitemaps.org schema.
        /// </summary>
        private static readonly XNamespace SitemapNamespace = "http://www.sitemaps.org/schemas/sitemap/0.9";

        public ActionResult Index()
        {
            var context = new ContextInfo(System.Web.HttpContext.Current);
            var rootNode = SingleTon<UmbracoDomainRepository>.Instance.GetRootNodeForDomain(context);
            var root = rootNode == null ? null : ContextHelper.UmbracoHelper.Content(rootNode.NodeId);
            // A canonical domain set on the root node makes every loc use that domain instead of
            // the host the request came in on.
            var canonicalDomain = rootNode == null ? null : Configuration.GetRootNodeById(rootNode.NodeId).CanonicalDomain;
            var siteUrl = string.IsNullOrWhiteSpace(canonicalDomain) ? context.Url : UrlHelper.BuildUrlFromDomainName(canonicalDomain);

            // Take runs after Where, so the limit counts only the pages that will be listed, in
            // DescendantsOrSelf order.
            var entries = root == null
                ? new List<SitemapEntry>()
                : root.DescendantsOrSelf().Where(IsInSitemap).Take(Constants.XmlSiteMap.MaxSitemapUrls).Select(node => new SitemapEntry
                {
                    Url = UrlHelper.MakeCanonicalUrl(UrlHelper.RelativeToFullUrl(node.Url, siteUrl), Configuration.UrlRewrite, node.ForceHTTPS()),
                    UpdateDate = node.UpdateDate,
                    SitemapPrio = node.GetSeoSitemapPrio(),
                    ChangeFrequency = node.GetChangeFrequency()
                }).ToList();

            // XElement skips null content, so a blank change frequency or priority leaves out that
            // element rather than writing an empty one.
            var urlset = new XElement(SitemapNamespace + "urlset", entries.Select(entry => new XElement(SitemapNamespace + "url",
                new XElement(SitemapNamespace + "loc", entry.Url),
                new XElement(SitemapNamespace + "lastmod", entry.UpdateDate.ToString("yyyy-MM-dd")),
                string.IsNullOrWhiteSpace(entry.ChangeFrequency) ? null : new XElement(SitemapNamespace + "changefreq", entry.ChangeFrequency),
                string.IsNullOrWhiteSpace(entry.SitemapPrio) ? null : new XElement(SitemapNamespace + "priority", entry.SitemapPrio))));

            // XElement.ToString does not write the XML declaration, so it is put in front by hand,
            // and its utf-8 matches the response encoding.
            return Content(new XDeclaration("1.0", "utf-8", null) + "\n" + urlset, "text/xml", Encoding.UTF8);
        }

        /// <summary>
        /// A page (a node with a template) that is not hidden from the sitemap and not protected.
        /// </summary>
        private static bool IsInSitemap(IPublishedContent node)
        {
            // Nodes without a template are not pages and are left out. The navigation-hide flag
            // only counts when the sitemap setting excludes such nodes.
            return node.TemplateId > 0
                   && !node.IsHiddenDoctypeInXmlSitemap()
                   && !node.IsHiddenInSitemap()
                   && !(Configuration.XmlSiteMap.ExcludeUmbracoNaviHide && node.IsHiddenNode())
                   && !node.IsProtected();
        }
    }
}

/*
 * Checks what visitors and search engines get once the add-on runs. This covers robots.txt with
 * host placeholders, the sitemap's pages with priority and change frequency, logging and counting
 * of missing pages and media, 301 redirects saved in the back office, and URL rewriting driven by
 * the general settings. Tests call the back-office APIs as admin to change settings on the shared
 * running site and restore them in finally blocks. Saves of general settings wait for the
 * application restart before the result is checked.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using SEOChecker.Tests.Support;
using Xunit;

namespace SEOChecker.Tests.Site
{
    /// <summary>What visitors and search engines get: robots.txt, sitemap.xml, 404 handling, redirects, rewriting.</summary>
    [Collection("Site")]
    public class SiteJobsTests
    {
        private const string Api = "/umbraco/backoffice/SEOChecker/";
        private readonly SiteFixture _site;

        public SiteJobsTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void RobotsTxtGivesTheDefaultBodyThenTheTextSavedForTheRoot()
        {
            Assert.Contains("Disallow: /umbraco/", SiteFixture.Body(_site.Get("/robots.txt")));

            // Read through Get with the admin user and parsed here, since the original robotsTxt
            // value must be kept for the restore.
            var settings = JObject.Parse(SiteFixture.Body(_site.Get(Api + "DomainSettingsApi/Initialize?rootNodeId=1050", "admin")));
            // The value token is found in the tab properties and held so the finally block can
            // save it back unchanged.
            var original = settings["tabs"].SelectMany(t => t["properties"]).Single(p => (string)p["alias"] == "robotsTxt")["value"];
            // The placeholders are filled in when robots.txt is served: {HTTP_SCHEME} becomes http
            // and {HTTP_HOST} becomes localhost:port.
            _site.PostJson(Api + "DomainSettingsApi/Save", SiteFixture.SetField(settings, "robotsTxt", "User-agent: *\nDisallow: /private/\nSitemap: {HTTP_SCHEME}://{HTTP_HOST}/sitemap.xml"));
            try
            {
                // Carriage returns are stripped so the comparison does not depend on the line
                // endings the site writes.
                Assert.Equal($"User-agent: *\nDisallow: /private/\nSitemap: http://localhost:{_site.Port}/sitemap.xml",
                    SiteFixture.Body(_site.Get("/robots.txt")).Replace("\r", ""));
            }
            finally
            {
                _site.PostJson(Api + "DomainSettingsApi/Save", SiteFixture.SetField(settings, "robotsTxt", original));
            }
        }

        [Fact]
        public void SitemapListsPublishedVisiblePagesWithTheirPriorityAndFrequency()
        {
            XNamespace ns = "http://www.sitemaps.org/schemas/sitemap/0.9";
            // Keyed by path. ToDictionary throws on a repeated path, so each page may appear only
            // once.
            var urls = XDocument.Parse(SiteFixture.Body(_site.Get("/sitemap.xml"))).Descendants(ns + "url")
                .ToDictionary(u => new Uri(u.Element(ns + "loc").Value).AbsolutePath, u => u);

            // Keys are sorted because the sitemap's own order is not asserted. Exactly these four
            // pages are listed.
            Assert.Equal(new[] { "/", "/about-us/", "/broken-links/", "/products/" }, urls.Keys.OrderBy(k => k));
            Assert.Equal("0.9", urls["/about-us/"].Element(ns + "priority").Value);
            Assert.Equal("monthly", urls["/about-us/"].Element(ns + "changefreq").Value);
            // /products/ shows 0.5 and weekly, the values the settings test restores for the
            // "page" type.
            Assert.Equal("0.5", urls["/products/"].Element(ns + "priority").Value);
            Assert.Equal("weekly", urls["/products/"].Element(ns + "changefreq").Value);
        }

        [Fact]
        public void MissingPagesAndMediaAreLoggedAndCountedAndTheAddOnLogsTheirResolving()
        {
            // The same missing page is requested twice so its count can reach 2.
            var page = _site.Get("/logged-missing-page/");
            _site.Get("/logged-missing-page/");
            var media = _site.Get("/media/9999/logged-missing.png");
            // A request carrying the UMB_PREVIEW cookie is not logged; its row count is checked as
            // 0.
            _site.Send(HttpMethod.Get, "/preview-missing-page/", null, null, "UMB_PREVIEW=1");

            Assert.Equal(HttpStatusCode.NotFound, page.StatusCode);
            Assert.Contains("<h1>Page not found</h1>", SiteFixture.Body(page));
            Assert.Equal(HttpStatusCode.NotFound, media.StatusCode);
            // Paths under /media/ are logged with the content type Media. The Url is stored
            // without the leading slash.
            Assert.Equal("Media", SiteFixture.Sql("SELECT ContentType FROM SEOChecker_PageNotFound WHERE Url = 'media/9999/logged-missing.png'"));
            Assert.Equal("0", SiteFixture.Sql("SELECT COUNT(*) FROM SEOChecker_PageNotFound WHERE Url = 'preview-missing-page'"));
            Assert.Matches("DEBUG.*SEOChecker: Trying to resolve Uri '[^']*/logged-missing-page/'", File.ReadAllText(Path.Combine(_site.SiteDirectory, "App_Data", "Logs", "UmbracoTraceLog.txt")));
            // Hits after the first are counted in memory and written by the queue timer every minute.
            for (var i = 0; i < 75 && SiteFixture.Sql("SELECT TimesAccessed FROM SEOChecker_PageNotFound WHERE Url = 'logged-missing-page'") != "2"; i++)
                Thread.Sleep(1000);
            // The loop above polls once a second for up to 75 tries, longer than the one-minute
            // write, before this final check.
            Assert.Equal("2", SiteFixture.Sql("SELECT TimesAccessed FROM SEOChecker_PageNotFound WHERE Url = 'logged-missing-page'"));
        }

        [Fact]
        public void RedirectedUrlsAnswer301KeepingTheQueryString()
        {
            // One redirect goes to document 1051. The other has documentID 0 and sends to a fixed
            // redirectUrl instead.
            _site.PostJson(Api + "SEOCheckerApi/SaveRedirect", new { url = "/old-about/", documentID = 1051 });
            _site.PostJson(Api + "SEOCheckerApi/SaveRedirect", new { url = "/old-elsewhere/", documentID = 0, redirectUrl = "/products/" });

            var toPage = _site.Get("/old-about/?ref=mail");
            var toUrl = _site.Get("/old-elsewhere/");

            Assert.Equal(HttpStatusCode.MovedPermanently, toPage.StatusCode);
            // The Location is relative and keeps the query string: /old-about/?ref=mail goes to
            // /about-us/?ref=mail.
            Assert.Equal("/about-us/?ref=mail", toPage.Headers.Location.OriginalString);
            Assert.Equal(HttpStatusCode.MovedPermanently, toUrl.StatusCode);
            Assert.Equal("/products/", toUrl.Headers.Location.OriginalString);
        }

        [Fact]
        public void RewritingFollowsTheGeneralSettings()
        {
            var settings = JObject.Parse(SiteFixture.Body(_site.Send(HttpMethod.Post, Api + "GeneralSettingsApi/Initialize", "admin")));
            Save(settings, trailingSlash: "1", www: "0");
            try
            {
                Assert.Equal($"http://localhost:{_site.Port}/about-us/", _site.Get("/about-us").Headers.Location.ToString());
                Assert.Equal($"http://localhost:{_site.Port}/about-us/", _site.Send(HttpMethod.Get, "/about-us/", null, null, null, $"www.localhost:{_site.Port}").Headers.Location.ToString());
                // A POST to an upper-case path without a slash is not redirected.
                Assert.NotEqual(HttpStatusCode.MovedPermanently, _site.Send(HttpMethod.Post, "/About-Us", null, new StringContent("")).StatusCode);
                // Back-office API paths are not rewritten.
                Assert.Equal(HttpStatusCode.OK, _site.Get(Api + "SEOCheckerLicenseInfoApi/LicenseInfo", "admin").StatusCode);

                // With trailingSlash "0", /about-us/ is sent to /about-us instead.
                Save(settings, trailingSlash: "0", www: "2");
                Assert.Equal($"http://localhost:{_site.Port}/about-us", _site.Get("/about-us/").Headers.Location.ToString());
            }
            finally
            {
                // Puts back "2" for both options.
                Save(settings, trailingSlash: "2", www: "2");
            }
        }

        /// <summary>Saves the general settings with these rewrite options; the application restarts.</summary>
        private void Save(JObject settings, string trailingSlash, string www)
        {
            // SetField changes settings in place, so each Save starts from the options of the last
            // one.
            SiteFixture.SetField(SiteFixture.SetField(settings, "trailingSlashOption", trailingSlash), "wwwPrefixOption", www);
            // The count is taken before posting, so the restart that follows the save is the one
            // waited for.
            var starts = _site.Starts;
            Assert.Equal(HttpStatusCode.OK, _site.PostJson(Api + "GeneralSettingsApi/Save", settings).StatusCode);
            _site.WaitForRestart(starts);
        }

        [Fact]
        public void SeoTreeRootHasNoMenu()
        {
            var root = JObject.Parse(SiteFixture.Body(_site.Get("/umbraco/backoffice/seochecker/SEOCheckerTree/GetRootNode", "admin")));

            // The root node of the tree carries a null MenuUrl.
            Assert.Equal(JTokenType.Null, root["MenuUrl"].Type);
        }
    }
}

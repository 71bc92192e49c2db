/*
 * Checks that the example site started by SiteFixture is up and that the add-on installed itself.
 * The start script printed the site URL. The installer created six SEOChecker tables in the
 * seochecker MySQL schema, wrote its config file, gave user group 1 the seochecker section and
 * raised the ClientDependency version. The other tests fetch the home and child pages, robots.txt
 * and the sitemap, a missing page, an upper-case path and the back-office tree, without changing
 * any state.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using SEOChecker.Tests.Support;
using Xunit;

namespace SEOChecker.Tests.Site
{
    /// <summary>The site starts, the add-on installs itself and answers its routes.</summary>
    [Collection("Site")]
    public class StartTests
    {
        private readonly SiteFixture _site;

        public StartTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void StartPrintsTheUrlAndTheInstallerCreatedTheTables()
        {
            Assert.Contains($"http://127.0.0.1:{_site.Port}/", _site.StartOutput);
            // -N leaves out the column header, so the output is one table name per line. It is
            // split on newlines, empty lines are dropped and the names are sorted.
            var tables = SiteFixture.Run("mysql", "-u root -N -e \"SELECT table_name FROM information_schema.tables WHERE table_schema = 'seochecker' AND table_name LIKE 'SEOChecker%'\"");
            Assert.Equal(new[] { "SEOChecker_ConfigurationIssues", "SEOChecker_Notifications", "SEOChecker_PageNotFound", "SEOChecker_Queue", "SEOChecker_ScheduledValidation", "SEOChecker_ValidationIssues" },
                tables.Split('\n').Where(t => t.Length > 0).OrderBy(t => t));
            Assert.True(File.Exists(Path.Combine(_site.SiteDirectory, "App_Plugins", "SEOChecker", "config", "SEOChecker.config")));
            Assert.Contains("seochecker", SiteFixture.Run("mysql", "-u root -N -e \"SELECT app FROM seochecker.umbracoUserGroup2App WHERE userGroupId = 1\""));
            // The installer must have moved the version attribute above 1.
            Assert.True(int.Parse(XDocument.Load(Path.Combine(_site.SiteDirectory, "Config", "ClientDependency.config")).Root.Attribute("version").Value) > 1);
        }

        [Fact]
        public void HomeAndChildPagesRenderTheirTemplates()
        {
            var home = _site.Get("/");
            var child = _site.Get("/about-us/");

            Assert.Equal(HttpStatusCode.OK, home.StatusCode);
            Assert.Contains("<h1>Welcome</h1>", SiteFixture.Body(home));
            Assert.Equal(HttpStatusCode.OK, child.StatusCode);
            Assert.Contains("<h1>About us</h1>", SiteFixture.Body(child));
        }

        [Fact]
        public void RobotsTxtAndSitemapAreServed()
        {
            var robots = _site.Get("/robots.txt");
            var sitemap = _site.Get("/sitemap.xml");

            Assert.Equal("text/plain", robots.Content.Headers.ContentType.MediaType);
            // robots.txt is served as plain text and already points at the sitemap for the
            // requesting host.
            Assert.Contains($"Sitemap: http://localhost:{_site.Port}/sitemap.xml", SiteFixture.Body(robots));
            var urls = XDocument.Parse(SiteFixture.Body(sitemap)).Descendants(XName.Get("loc", "http://www.sitemaps.org/schemas/sitemap/0.9")).Select(e => e.Value).ToList();
            Assert.Contains($"http://localhost:{_site.Port}/about-us/", urls);
        }

        [Fact]
        public void MissingPageGetsTheNotFoundPageWith404()
        {
            var response = _site.Get("/no-such-page/");

            Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
            Assert.Contains("<h1>Page not found</h1>", SiteFixture.Body(response));
        }

        [Fact]
        public void UpperCasePathIsRedirectedToLowerCase()
        {
            var response = _site.Get("/About-Us/");

            Assert.Equal(HttpStatusCode.MovedPermanently, response.StatusCode);
            // The redirect carries an absolute Location with the path in lower case.
            Assert.Equal($"http://localhost:{_site.Port}/about-us/", response.Headers.Location.ToString());
        }

        [Fact]
        public void SeoTreeAnswersTheBackOfficeUserOnly()
        {
            var signedIn = _site.Get("/umbraco/backoffice/seochecker/SEOCheckerTree/GetNodes?id=-1", "admin");
            var anonymous = _site.Get("/umbraco/backoffice/seochecker/SEOCheckerTree/GetNodes?id=-1");

            Assert.Equal(HttpStatusCode.OK, signedIn.StatusCode);
            Assert.Contains("\"Id\":\"SEOCheckerSettings\"", SiteFixture.Body(signedIn));
            // The same tree request without a signed-in user is refused with 401.
            Assert.Equal(HttpStatusCode.Unauthorized, anonymous.StatusCode);
        }
    }
}

/*
 * Tests the per-page redirect API on the running site: saving good and faulty redirects, listing
 * them for page 1052, and deleting them, with stored rows also checked directly in the database.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using SEOChecker.Tests.Support;
using Xunit;

namespace SEOChecker.Tests.Site
{
    /// <summary>The per-page redirects editor's API: list, save (and its mistakes), delete.</summary>
    [Collection("Site")]
    public class PageRedirectsApiTests
    {
        private const string Api = "/umbraco/backoffice/SEOChecker/SEOCheckerApi/";
        private readonly SiteFixture _site;

        public PageRedirectsApiTests(SiteFixture site)
        {
            _site = site;
        }

        /// <summary>
        /// Returns the parsed response body without checking the status code, so the test reads the
        /// outcome from the JSON flags.
        /// </summary>
        private JToken Save(object model) => JToken.Parse(SiteFixture.Body(_site.PostJson(Api + "SaveRedirect", model)));

        private JArray Redirects() => JArray.Parse(SiteFixture.Body(_site.Get(Api + "GetRedirects?id=1052", "admin")));

        [Fact]
        public void RedirectsOfAPageAreSavedListedAndDeleted()
        {
            Assert.Equal(1052, (int)JToken.Parse(SiteFixture.Body(_site.Get(Api + "GetEmptyModel?id=1052", "admin")))["documentID"]);

            var saved = Save(new { url = "http://localhost/old-products/", documentID = 1052 });
            // The same path posted as a relative URL is reported as already existing, so an
            // absolute URL and its path count as the same redirect.
            var again = Save(new { url = "/old-products/", documentID = 1052 });
            var noUrl = Save(new { url = "", documentID = 1052 });
            var noTarget = Save(new { url = "/nowhere/", documentID = 0 });
            // Adding a domain and query string to the same path saves a separate redirect.
            var withQuery = Save(new { url = "/old-products/", documentID = 1052, domain = "localhost", queryString = "?page=2" });

            Assert.True((bool)saved["valid"]);
            Assert.True((bool)again["redirectExists"]);
            Assert.True((bool)noUrl["urlInvalid"]);
            Assert.True((bool)noTarget["redirectInvalid"]);
            Assert.True((bool)withQuery["valid"]);
            // Expects the URL to be stored as "old-products" with no slashes and the query string
            // without its "?", and Sql to return the two columns joined by a tab.
            Assert.Equal("localhost\tpage=2", SiteFixture.Sql("SELECT Domain, QueryString FROM SEOChecker_PageNotFound WHERE Url = 'old-products' AND QueryString <> ''"));
            // Removes every listed redirect for this URL, including the one with a query string,
            // so page 1052 ends the test with none left.
            foreach (var redirect in Redirects().Where(r => (string)r["url"] == "old-products"))
            {
                _site.Get(Api + "DeleteRedirect?id=" + (int)redirect["notFoundId"], "admin");
            }

            Assert.DoesNotContain(Redirects(), r => (string)r["url"] == "old-products");
        }
    }
}

/*
 * Fetches two pages from the running site and reads their head with HtmlAgilityPack. /about-us/
 * has stored SEO and social values and uses the title template. /products/ has no stored values,
 * so the document type defaults apply. The fixture's port is part of the expected absolute
 * canonical and og:image URLs.
 */
using System.Linq;
using HtmlAgilityPack;
using SEOChecker.Tests.Support;
using Xunit;

namespace SEOChecker.Tests.Site
{
    /// <summary>A template writes the page's meta and social tags through its SEO Checker property.</summary>
    [Collection("Site")]
    public class MetaTagsTests
    {
        private readonly SiteFixture _site;

        public MetaTagsTests(SiteFixture site)
        {
            _site = site;
        }

        /// <summary>
        /// Gives null when the tag or its content attribute is missing, so a missing tag fails as
        /// an unequal value rather than throwing.
        /// </summary>
        private static string Meta(HtmlDocument html, string attribute, string name)
            => html.DocumentNode.SelectSingleNode($"//head/meta[@{attribute}='{name}']")?.GetAttributeValue("content", null);

        [Fact]
        public void PageCarriesTagsFromItsStoredValuesAndTheTitleTemplate()
        {
            var html = new HtmlDocument();
            html.LoadHtml(SiteFixture.Body(_site.Get("/about-us/")));

            // The title is the stored SEO title followed by " | Example".
            Assert.Equal("About the example company | Example", html.DocumentNode.SelectSingleNode("//head/title").InnerText);
            Assert.Equal("Who we are, what we do and why SEO matters to us.", Meta(html, "name", "description"));
            Assert.Equal("noindex, follow", Meta(html, "name", "robots"));
            Assert.Equal($"http://localhost:{_site.Port}/about-us/", html.DocumentNode.SelectSingleNode("//head/link[@rel='canonical']").GetAttributeValue("href", null));
            Assert.Equal("About the company", Meta(html, "property", "og:title"));
            // Only the start is compared, so anything after the file path is not checked.
            Assert.StartsWith($"http://localhost:{_site.Port}/media/1061/photo.png", Meta(html, "property", "og:image"));
            Assert.Equal("About us on Twitter", Meta(html, "name", "twitter:title"));
            Assert.Equal("@example", Meta(html, "name", "twitter:site"));
        }

        [Fact]
        public void WithoutStoredValuesTheDocumentTypeDefaultsApply()
        {
            var html = new HtmlDocument();
            html.LoadHtml(SiteFixture.Body(_site.Get("/products/")));

            // With no stored title, the node name "Products" fills the template.
            Assert.Equal("Products | Example", html.DocumentNode.SelectSingleNode("//head/title").InnerText);
            Assert.Equal("index, follow", Meta(html, "name", "robots"));
            Assert.Equal("Products", Meta(html, "property", "og:title"));
        }
    }
}

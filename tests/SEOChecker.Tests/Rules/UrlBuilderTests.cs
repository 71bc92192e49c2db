/*
 * Checks how UrlBuilder writes a UriBuilder back out. With forceLower off the URL stays as given,
 * and with it on the host and path are lowered while the query keeps its case. A port is written
 * only when it is not the scheme's default.
 */
using System;
using SEOChecker.Extensions.Providers.UrlRewriteProvider;
using Xunit;

namespace SEOChecker.Tests.Rules
{
    public class UrlBuilderTests
    {
        [Theory]
        [InlineData("http://example.com/A%2fB/Page?Q=X", false, "http://example.com/A%2fB/Page?Q=X")]
        [InlineData("http://Example.COM:8080/A%2fB/Page?Q=X", true, "http://example.com:8080/a%2Fb/page?Q=X")]
        [InlineData("https://example.com:443/", true, "https://example.com/")]
        public void KeepsNonDefaultPortsAndLowersAllButTheQuery(string url, bool forceLower, string expected)
        {
            // In the second case "/A%2fB/Page" becomes "/a%2Fb/page": the text is lowered but the
            // escape's hex is upper-cased, and port 8080 stays. In the third case 443 is dropped
            // for https.
            var builder = new UrlBuilder(new UriBuilder(url), forceLower);

            Assert.Equal(expected, builder.ToString());
        }
    }
}

/*
 * Checks UrlRewriteProviders.RewriteUrl for combinations of the www and trailing slash settings;
 * the Rewrite helper turns "no rewrite needed" into null.
 */
using SEOChecker.Core.Config;
using SEOChecker.Core.Providers.UrlProviders;
using Xunit;

namespace SEOChecker.Tests.Rules
{
    public class UrlRewriteTests
    {
        private static string Rewrite(string url, BooleanEnum www, BooleanEnum trailingSlash)
        {
            var result = UrlRewriteProviders.RewriteUrl(url, new UrlRewriteConfig { ForcewwwUrls = www, UseTrailingslash = trailingSlash });
            // Gives null when MustRewrite is false, so a null expectation marks a URL left alone.
            return result.MustRewrite ? result.RewriteUrl : null;
        }

        /// <summary>
        /// The first two rows are changed: with both settings Ignore the path is still lowered and
        /// the query kept, and True/True adds www and a slash. The third row is changed too:
        /// False/False removes both and keeps port 8080. The rest are left alone: an already
        /// lower-case URL with Ignore, the root "/" even with slashes off, a file path with an
        /// extension, and the back office path even with both forced.
        /// </summary>
        [Theory]
        [InlineData("http://example.com/About/Us?Q=1", BooleanEnum.Ignore, BooleanEnum.Ignore, "http://example.com/about/us?Q=1")]
        [InlineData("http://example.com/about/us", BooleanEnum.True, BooleanEnum.True, "http://www.example.com/about/us/")]
        [InlineData("http://www.example.com:8080/about/us/", BooleanEnum.False, BooleanEnum.False, "http://example.com:8080/about/us")]
        [InlineData("http://example.com/about/us/", BooleanEnum.Ignore, BooleanEnum.Ignore, null)]
        [InlineData("http://example.com/", BooleanEnum.Ignore, BooleanEnum.False, null)]
        [InlineData("http://example.com/files/report.pdf", BooleanEnum.Ignore, BooleanEnum.True, null)]
        [InlineData("http://example.com/umbraco/BackOffice/Api", BooleanEnum.True, BooleanEnum.True, null)]
        public void EachSettingGivesTheUrlItAsksFor(string url, BooleanEnum www, BooleanEnum trailingSlash, string expected)
        {
            Assert.Equal(expected, Rewrite(url, www, trailingSlash));
        }
    }
}

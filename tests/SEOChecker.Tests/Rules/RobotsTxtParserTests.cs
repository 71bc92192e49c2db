/*
 * Parses one robots.txt sample and checks how its lines are sorted. Text after '#' is kept as a
 * comment, leading space included, and sitemap lines are collected apart from the agents.
 * Directive names match whatever their case, and rules and inline comments attach to the user
 * agent above them. Lines the parser does not know are reported by number.
 */
using SEOChecker.Core.Parsers.Robots;
using Xunit;

namespace SEOChecker.Tests.Rules
{
    public class RobotsTxtParserTests
    {
        [Fact]
        public void ParsesAgentsRulesSitemapsCommentsAndReportsUnknownLines()
        {
            var robots = RobotsTxtParser.Parse(@"# SEO Checker for Umbraco
Sitemap: http://localhost/sitemap.xml
User-Agent: *
Allow: DependencyHandler.axd
Disallow: /umbraco/ # back office
Crawl-delay: 10

user-agent: Googlebot
DISALLOW: /private/");

            Assert.Equal(" SEO Checker for Umbraco", Assert.Single(robots.Comments));
            Assert.Equal("http://localhost/sitemap.xml", Assert.Single(robots.XmlSitemap));
            // Two agent groups come back in file order, the lower-case "user-agent" line starting
            // the second.
            Assert.Equal(new[] { "*", "Googlebot" }, robots.UserAgents.ConvertAll(a => a.Name));
            var all = robots.UserAgents[0];
            Assert.Equal(new[] { "DependencyHandler.axd" }, all.Allow);
            Assert.Equal(new[] { "/umbraco/" }, all.Disallow);
            Assert.Equal(" back office", Assert.Single(all.Comments));
            Assert.Equal(new[] { "/private/" }, robots.UserAgents[1].Disallow);
            Assert.Equal(6, Assert.Single(robots.Errors).LineNumber);
        }
    }
}

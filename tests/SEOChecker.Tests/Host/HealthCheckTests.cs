/*
 * Checks the dashboard health check against rows written straight into the database. With the
 * three issue tables emptied, every status is Success. A 404 row makes only the first status a
 * Warning. Adding an on-page issue and a configuration issue makes all three Warnings. The
 * statuses come back in a fixed order: inbound links, then on-page, then configuration, each with
 * its own bracketed message key.
 */
using System.Linq;
using SEOChecker.Core.HealthChecks;
using SEOChecker.Tests.Support;
using Umbraco.Web.HealthCheck;
using Xunit;

namespace SEOChecker.Tests.Host
{
    /// <summary>The health check "SEO Checker issues" as the host's dashboard runs it.</summary>
    [Collection("Host")]
    public class HealthCheckTests
    {
        /// <summary>
        /// The host fixture comes in through the "Host" collection, so every class marked with that
        /// collection works against the same host.
        /// </summary>
        public HealthCheckTests(HostFixture host)
        {
            var context = host.Context;
        }

        [Fact]
        public void EachStatusWarnsOfItsOwnKindOfIssue()
        {
            // Empties the three tables the statuses read, so that rows left by other tests in the
            // collection cannot turn a status into a Warning.
            SiteFixture.Sql("DELETE FROM SEOChecker_ValidationIssues; DELETE FROM SEOChecker_ConfigurationIssues; DELETE FROM SEOChecker_PageNotFound");
            Assert.All(new InboundLinkErrorsHealthcheck().GetStatus(), s => Assert.Equal(StatusResultType.Success, s.ResultType));

            SiteFixture.Sql("INSERT INTO SEOChecker_PageNotFound (Url, DocumentID, `Ignore`, TimesAccessed, LastTimeAccessed, RedirectUrl, Referer, ContentType, Domain, QueryString, WildCard) "
                + "VALUES ('missing', 0, 0, 1, NOW(), '', '', 'Content', '', '', 0)");
            // Only the first of the three positions changes, which ties that position to the
            // SEOChecker_PageNotFound table.
            Assert.Equal(new[] { StatusResultType.Warning, StatusResultType.Success, StatusResultType.Success }, new InboundLinkErrorsHealthcheck().GetStatus().Select(s => s.ResultType).ToArray());

            // The validation row has ErrorType 'Warning' and the configuration row has 'Error'.
            // The assertion below expects a Warning status for both.
            SiteFixture.Sql("INSERT INTO SEOChecker_ValidationIssues (DocumentID, ErrorCode, ValidatorAlias, ErrorDescription, Error, Template, Category, ValidationType, ErrorType, PropertyAlias, CrawlDate, `Ignore`) "
                + "VALUES (1051, 'E', 'E', 'e', 'E', 'page', 'c', 'Content', 'Warning', '', NOW(), 0)");
            SiteFixture.Sql("INSERT INTO SEOChecker_ConfigurationIssues (ErrorCode, ValidatorAlias, ErrorDescription, Error, ErrorType, Category, CrawlDate, `Ignore`) "
                + "VALUES ('E', 'E', 'e', 'E', 'Error', 'c', NOW(), 0)");
            var statuses = new InboundLinkErrorsHealthcheck().GetStatus().ToList();

            Assert.All(statuses, s => Assert.Equal(StatusResultType.Warning, s.ResultType));
            // The message order matches the status order checked above, so the same positions hold
            // for the keys.
            Assert.Equal(new[] { "[inboundLinksNotValid]", "[onPageNotValid]", "[configurationNotValid]" }, statuses.Select(s => s.Message));
        }
    }
}

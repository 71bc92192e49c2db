/*
 * Runs the validation features end to end through the back-office APIs: page preview, the queue
 * and the Run call that works through it, issue listing with filter, sort and paging, ignoring,
 * deleting and revalidating issues, configuration issues, and due scheduled validations and
 * notifications with their mails. Queue puts one page in the queue. Run calls the endpoint the
 * add-on's timer uses and requires the answer "ok". Issues reads the issue list for one document.
 * Where a job fires only when it is due, the test moves NextRun an hour into the past in MySQL
 * before calling Run.
 */
using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using SEOChecker.Tests.Support;
using Xunit;

namespace SEOChecker.Tests.Site
{
    /// <summary>
    /// The validation jobs as the back office and the add-on's timer run them: preview, queue and
    /// run, issue lists, configuration validation, scheduled validations and notification mails.
    /// </summary>
    [Collection("Site")]
    public class ValidationJobsTests
    {
        private const string Api = "/umbraco/backoffice/SEOChecker/";
        private readonly SiteFixture _site;

        public ValidationJobsTests(SiteFixture site)
        {
            _site = site;
        }

        /// <summary>What the add-on's timer calls.</summary>
        private void Run() => Assert.Equal("ok", SiteFixture.Body(_site.Get("/umbraco/SEOChecker/SEOCheckerScheduleApi/Run")));

        /// <summary>
        /// Starts from the empty validate model (id= with no value) and sets rootNode to the page's
        /// id, name and contentType "content" before posting Validate.
        /// </summary>
        private void Queue(int id, string name)
            => _site.ApiPost("SEOCheckerValidateApi/Validate", SiteFixture.SetField(_site.ApiGet("SEOCheckerValidateApi/Initialize?id="), "rootNode", JObject.FromObject(new { id, name, contentType = "content" })));

        /// <summary>
        /// Reads the issue list from a bare Initialize and keeps only the entries for one document
        /// id.
        /// </summary>
        private JToken[] Issues(int documentId) => _site.ApiPost("ValidationIssuesApi/Initialize")["data"].Where(i => (int)i["documentId"] == documentId).ToArray();

        /// <summary>
        /// Day numbers start at 1 and mark items[day - 1] in the days field, so 2 marks items[1].
        /// The model is changed in place and returned.
        /// </summary>
        private static JObject WithDays(JObject model, params int[] days)
        {
            foreach (var day in days)
                model["tabs"].SelectMany(t => t["properties"]).Single(p => (string)p["alias"] == "days")["value"]["items"][day - 1]["selected"] = true;
            return model;
        }

        [Fact]
        public void PreviewInTrialGivesTheKeywordChecksAndTheTrialNotice()
        {
            // Each message is joined with its css class, so both the text key and the ok or error
            // state are compared.
            var messages = JArray.Parse(SiteFixture.Body(_site.Get(Api + "SEOCheckerApi/Validate?id=1051", "admin")))
                .Select(m => (string)m["message"] + " " + (string)m["css"]);

            // The five entries must appear in exactly this order, with the trial notice last.
            Assert.Equal(new[]
            {
                "[reportKeywordUsedSEOTitle] keywordValidationOk",
                "[reportKeywordUsedH1] keywordValidationOk",
                "[reportKeywordUsedBodyText] keywordValidationOk",
                "[reportIssueMetaDescriptionKeywordValidator] keywordValidationError",
                "[reportIssueTrialModeDescription] keywordValidationError"
            }, messages);
        }

        [Fact]
        public void RunValidatesTheQueuedPageOverHttpAndEmptiesTheQueue()
        {
            Queue(1053, "Broken Links");
            // The page is in the queue before Run and gone after it.
            Assert.Contains(_site.ApiPost("SEOCheckerValidationQueueApi/Initialize", new { })["data"], e => (int)e["documentId"] == 1053);

            Run();

            Assert.Empty(_site.ApiPost("SEOCheckerValidationQueueApi/Initialize", new { })["data"]);
            var issues = Issues(1053).Select(i => (string)i["errorDescription"]).ToList();
            // The Broken Links page yields at least a 404 link issue and a missing alt issue.
            Assert.Contains("[reportIssueBrokenLink_404]", issues);
            Assert.Contains("[reportIssueMissingAltOnImages]", issues);
        }

        [Fact]
        public void ClearingTheQueueEmptiesIt()
        {
            Queue(1052, "Products");
            var queue = _site.ApiPost("SEOCheckerValidationQueueApi/Initialize", new { });

            // Posting the queue model to ClearValidationqueue empties the queue.
            _site.ApiPost("SEOCheckerValidationQueueApi/ClearValidationqueue", queue);

            Assert.Empty(_site.ApiPost("SEOCheckerValidationQueueApi/Initialize", new { })["data"]);
        }

        [Fact]
        public void IssueListFiltersSortsAndPages()
        {
            Queue(1053, "Broken Links");
            // A second page is validated so the filter has to leave out its issues.
            Queue(1050, "Home");
            Run();
            var list = _site.ApiPost("ValidationIssuesApi/Initialize");
            // Filters on the page name, sorts by description and asks for two records per page.
            list["filter"] = "broken links";
            list["setSortColumn"] = "errorDescription";
            list["paging"]["recordsPerPage"] = 2;

            var page = _site.ApiPost("ValidationIssuesApi/Initialize", list);

            // recordCount counts every issue that passes the filter, while data holds only the two
            // on this page.
            Assert.Equal(Issues(1053).Length, (int)page["paging"]["recordCount"]);
            Assert.Equal(2, page["data"].Count());
            Assert.All(page["data"], i => Assert.Equal(1053, (int)i["documentId"]));
            // The first two descriptions must be in ascending ordinal order.
            Assert.True(string.CompareOrdinal((string)page["data"][0]["errorDescription"], (string)page["data"][1]["errorDescription"]) < 0);
            page["paging"]["currentPage"] = 2;
            // A non-empty second page shows there were more than two matches.
            Assert.NotEmpty(_site.ApiPost("ValidationIssuesApi/Initialize", page)["data"]);
        }

        [Fact]
        public void IgnoredIssuesLeaveTheListUntilTakenOffTheIgnoreListAndDeletedOnesAreGone()
        {
            Queue(1053, "Broken Links");
            Run();
            // Needs at least three issues for the page. The first, second and third are used for
            // ignore, delete and leave.
            var issues = Issues(1053);
            var ignored = issues[0];
            var deleted = issues[1];
            var unselected = issues[2];
            ignored["selected"] = true;
            // The third issue is sent along below but not marked, and it must stay.
            deleted["selected"] = true;

            var dialog = _site.ApiPost("DeleteValidationIssuesDialogApi/Initialize", new[] { ignored });
            // ignoreOption true puts the marked issue on the ignore list. false on the next call
            // deletes the marked issue from the table.
            _site.ApiPost("DeleteValidationIssuesDialogApi/Delete", SiteFixture.SetField(dialog, "ignoreOption", true));
            _site.ApiPost("DeleteValidationIssuesDialogApi/Delete", SiteFixture.SetField(_site.ApiPost("DeleteValidationIssuesDialogApi/Initialize", new[] { deleted, unselected }), "ignoreOption", false));

            Assert.DoesNotContain(Issues(1053), i => (int)i["issueId"] == (int)ignored["issueId"]);
            Assert.Contains(_site.ApiPost("ValidationIssuesApi/InitializeIgnoredIssues")["data"], i => (int)i["issueId"] == (int)ignored["issueId"]);
            Assert.Equal("0", SiteFixture.Sql($"SELECT COUNT(*) FROM SEOChecker_ValidationIssues WHERE IssueId = {deleted["issueId"]}"));
            Assert.Contains(Issues(1053), i => (int)i["issueId"] == (int)unselected["issueId"]);

            // Taking the issue off the ignore list returns no error and brings it back into the
            // list.
            Assert.False((bool)_site.ApiPost("ValidationIssuesApi/RemoveFromIgnoreList", new[] { ignored })["isError"]);
            Assert.Contains(Issues(1053), i => (int)i["issueId"] == (int)ignored["issueId"]);
        }

        [Fact]
        public void RevalidatingAnIssueThePageNoLongerHasResolvesIt()
        {
            // Inserts an issue page 1051 does not have. `Ignore` is quoted with backticks because
            // IGNORE is a reserved word in MySQL.
            SiteFixture.Sql("INSERT INTO SEOChecker_ValidationIssues (DocumentID, ErrorCode, ValidatorAlias, ErrorDescription, Error, Template, Category, ValidationType, ErrorType, PropertyAlias, CrawlDate, `Ignore`) "
                + "VALUES (1051, 'Fixed', 'Fixed', 'fixed since', 'Fixed', 'page', 'c', 'Content', 'Warning', '', NOW(), 0)");
            var issue = Issues(1051).Single(i => (string)i["errorDescription"] == "fixed since");
            issue["selected"] = true;

            // Initialize starts the revalidation. Refresh is then polled up to 60 times until the
            // dialog reports finished.
            var dialog = _site.ApiPost("RevalidateIssuesDialogApi/Initialize", new[] { issue });
            for (var i = 0; i < 60 && !(bool)dialog["finished"]; i++)
                dialog = _site.ApiPost("RevalidateIssuesDialogApi/Refresh", dialog);

            Assert.True((bool)dialog["finished"]);
            // A revalidated issue the page no longer has gets a ResolvedDate and its row is kept.
            Assert.Equal("1", SiteFixture.Sql($"SELECT COUNT(*) FROM SEOChecker_ValidationIssues WHERE IssueId = {issue["issueId"]} AND ResolvedDate IS NOT NULL"));
        }

        [Fact]
        public void ConfigurationValidationStoresTheSitesIssuesAndIgnoringOneHidesIt()
        {
            var issues = _site.ApiPost("ConfigurationIssuesApi/Initialize")["data"];

            // Exactly these four configuration issue titles, compared after an ordinal sort.
            Assert.Equal(new[] { "[reportIssueLastUpdate]", "[reportIssueTrailingSlashValidator]", "[reportIssueTrimAspxValidator]", "[reportIssueWebsiteNotConfiguredForHost]" },
                issues.Select(i => (string)i["title"]).OrderBy(t => t, StringComparer.Ordinal));

            var trailingSlash = issues.Single(i => (string)i["title"] == "[reportIssueTrailingSlashValidator]");
            // Deleting through this dialog ignores the issue rather than removing it: it leaves
            // the list and shows up among the ignored issues.
            _site.ApiPost("DeleteConfigurationissuesDialogApi/Delete", _site.ApiPost("DeleteConfigurationissuesDialogApi/Initialize", new[] { trailingSlash }));

            Assert.DoesNotContain(_site.ApiPost("ConfigurationIssuesApi/Initialize")["data"], i => (string)i["title"] == "[reportIssueTrailingSlashValidator]");
            Assert.Contains(_site.ApiPost("ConfigurationIssuesApi/InitializeIgnoredissues")["data"], i => (int)i["issueId"] == (int)trailingSlash["issueId"]);
        }

        [Fact]
        public void ADueScheduledValidationQueuesItsPagesMovesOnAndMailsEachAddress()
        {
            // Builds a scheduled validation named Nightly that mails two comma-separated addresses
            // and runs on all seven days. The field name scheduldTaskName is written as the API
            // expects it.
            var model = WithDays(SiteFixture.SetField(SiteFixture.SetField(_site.ApiGet("SEOCheckerValidateApi/Initialize?id="), "scheduldTaskName", "Nightly"),
                "notifyEmailAddress", "admin@localhost.localdomain,seo@localhost.localdomain"), 1, 2, 3, 4, 5, 6, 7);
            model["scheduledValidation"] = true;
            var id = (int)_site.ApiPost("SEOCheckerValidateApi/SaveValidation", model)["id"];
            // Makes the new schedule due by moving NextRun an hour into the past.
            SiteFixture.Sql($"UPDATE SEOChecker_ScheduledValidation SET NextRun = NOW() - INTERVAL 1 HOUR WHERE Id = {id}");

            Run();

            // After Run, the schedule has a NextRun in the future and a LastTimeExecuted, so it
            // moved on.
            Assert.Equal("1", SiteFixture.Sql($"SELECT COUNT(*) FROM SEOChecker_ScheduledValidation WHERE Id = {id} AND NextRun > NOW() AND LastTimeExecuted IS NOT NULL"));
            Assert.Contains(_site.ApiPost("SEOCheckerValidationQueueApi/Initialize", new { })["data"], e => (int)e["documentId"] == 1050);
            // Each address gets its own mail. The one checked here also names the queued page with
            // its id.
            Assert.Contains(_site.Mails("seo@localhost.localdomain"), m => m.Contains("Scheduled validation: Nightly") && m.Contains("Home (1050) was queued"));
            Assert.Contains(_site.Mails("admin@localhost.localdomain"), m => m.Contains("Scheduled validation: Nightly"));
        }

        [Fact]
        public void ADueNotificationMailsTheUserTheCounts()
        {
            Queue(1053, "Broken Links");
            Run();
            // The editor's notification is loaded and saved as the editor, with only day 2 marked.
            _site.ApiPost("SEOCheckerNotificationsApi/Save", WithDays(_site.ApiGet("SEOCheckerNotificationsApi/Initialize", "editor"), 2), "editor");
            SiteFixture.Sql("UPDATE SEOChecker_Notifications SET NextRun = NOW() - INTERVAL 1 HOUR WHERE NotificationUser = 'editor'");
            // The issue count is read before Run so the mail's number can be compared with it.
            var validationIssues = (int)_site.ApiPost("ValidationIssuesApi/Initialize")["paging"]["recordCount"];

            Run();

            Assert.Equal("1", SiteFixture.Sql("SELECT COUNT(*) FROM SEOChecker_Notifications WHERE NotificationUser = 'editor' AND NextRun > NOW()"));
            // The "<" after the count keeps a count of 12 from matching a mail that says 120.
            Assert.Contains(_site.Mails("editor@localhost.localdomain"), m => m.Contains("SEO Checker notification for Editor") && m.Contains($"Validation issues: {validationIssues}<"));
        }
    }
}

/*
 * Calls back-office APIs on the running test site through the shared SiteFixture and checks the
 * JSON they return. The scheduled-validation test creates a task, changes its stored root in the
 * database, removes the validation permission to check the tree API refuses access, then restores
 * the permission in a finally block so later tests in the "Site" collection still have access.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using SEOChecker.Tests.Support;
using Xunit;

namespace SEOChecker.Tests.Site
{
    /// <summary>Each group of back-office API controllers answers the back office at its route.</summary>
    [Collection("Site")]
    public class BackOfficeApiTests
    {
        private const string Api = "/umbraco/backoffice/SEOChecker/";
        private readonly SiteFixture _site;

        public BackOfficeApiTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void DashboardAndLicenceInfoReportTheTrial()
        {
            Assert.True((bool)_site.ApiGet("SEOCheckerDashboardApi/Initialize")["showLicenseDashboard"]);
            var licence = _site.ApiGet("SEOCheckerLicenseInfoApi/LicenseInfo");
            Assert.True((bool)licence["trialLicense"]);
            Assert.False((bool)licence["licenseError"]);
        }

        [Fact]
        public void NotificationsAreTheSignedInUsers()
        {
            Assert.Equal("[intro]", (string)_site.ApiGet("SEOCheckerNotificationsApi/Initialize", "editor")["intro"]);
        }

        [Fact]
        public void TreeDeletesAScheduledValidation()
        {
            // An empty id makes Initialize return the model for a new task, which the test then
            // names "Weekly".
            var model = SiteFixture.SetField(_site.ApiGet("SEOCheckerValidateApi/Initialize?id="), "scheduldTaskName", "Weekly");
            // Selects the second day, because SaveValidation refuses a task with no day selected.
            model["tabs"].SelectMany(t => t["properties"]).Single(p => (string)p["alias"] == "days")["value"]["items"][1]["selected"] = true;
            model["scheduledValidation"] = true;
            _site.ApiPost("SEOCheckerValidateApi/SaveValidation", model);
            var node = JArray.Parse(SiteFixture.Body(_site.Get("/umbraco/backoffice/seochecker/SEOCheckerTree/GetNodes?id=SEOCheckerValidation", "admin")))
                .Single(n => (string)n["Name"] == "Weekly");
            var task = SiteFixture.Sql("SELECT Id FROM SEOChecker_ScheduledValidation WHERE TaskName = 'Weekly'");
            // Points the stored task at a root id that no content has, so the reloaded model must
            // come back without a root page id.
            SiteFixture.Sql($"UPDATE SEOChecker_ScheduledValidation SET ValidationRoot = 99999 WHERE Id = {task}");
            Assert.Null((int?)_site.ApiGet("SEOCheckerValidateApi/Initialize?id=" + task)["RootNode"]["id"]);

            var permissions = _site.ApiGet("PermissionSettingsApi/Initialize");
            var validation = permissions["permissionTypes"].SelectMany(t => t["roles"]).Single(r => (string)r["permissionType"] == "validation");
            // With validation access off, the SEOCheckerAuthorize("validation") attribute on
            // TreeApiController should answer the editor with 401.
            validation["hasAccess"] = false;
            _site.ApiPost("PermissionSettingsApi/Save", permissions);
            try
            {
                Assert.Equal(HttpStatusCode.Unauthorized, _site.Get(Api + "TreeApi/DeleteTreeNode?id=" + (string)node["Id"], "editor").StatusCode);
            }
            finally
            {
                // Restores access even if the assertion fails, so other tests sharing the site are
                // not left locked out.
                validation["hasAccess"] = true;
                _site.ApiPost("PermissionSettingsApi/Save", permissions);
            }

            // Deletes the task as admin; the tree listing below must then no longer show it.
            _site.Get(Api + "TreeApi/DeleteTreeNode?id=" + (string)node["Id"], "admin");

            Assert.DoesNotContain(JArray.Parse(SiteFixture.Body(_site.Get("/umbraco/backoffice/seochecker/SEOCheckerTree/GetNodes?id=SEOCheckerValidation", "admin"))), n => (string)n["Name"] == "Weekly");
        }
    }
}

using System.Linq;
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
        /// <summary>
        /// Route prefix of the plugin's back-office API controllers; the controller name and action
        /// are appended to it.
        /// </summary>
        private const string Api = "/umbraco/backoffice/SEOChecker/";
        private readonly SiteFixture _site;

        public BackOfficeApiTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void DashboardAndLicenceInfoReportTheTrial()
        {
            // As the fixture starts the site, it runs in trial mode and reports no licence error.
            Assert.True((bool)_site.ApiGet("SEOCheckerDashboardApi/Initialize")["showLicenseDashboard"]);
            var licence = _site.ApiGet("SEOCheckerLicenseInfoApi/LicenseInfo");
            Assert.True((bool)licence["trialLicense"]);
            Assert.False((bool)licence["licenseError"]);
        }

        [Fact]
        public void NotificationsAreTheSignedInUsers()
        {
            // Asked as "editor", so the model answered is the one for that signed-in user.
            Assert.Equal("[intro]", (string)_site.ApiGet("SEOCheckerNotificationsApi/Initialize", "editor")["intro"]);
        }

        [Fact]
        public void TreeDeletesAScheduledValidation()
        {
            var model = SiteFixture.SetField(_site.ApiGet("SEOCheckerValidateApi/Initialize?id="), "scheduldTaskName", "Weekly");
            // Marks one of the days, the item at index 1, before the validation is saved as
            // scheduled.
            model["tabs"].SelectMany(t => t["properties"]).Single(p => (string)p["alias"] == "days")["value"]["items"][1]["selected"] = true;
            model["scheduledValidation"] = true;
            _site.ApiPost("SEOCheckerValidateApi/SaveValidation", model);
            // Single fails if two scheduled validations are named "Weekly", so the name must stay
            // unique on the shared site.
            var node = JArray.Parse(SiteFixture.Body(_site.Get("/umbraco/backoffice/seochecker/SEOCheckerTree/GetNodes?id=SEOCheckerValidation", "admin")))
                .Single(n => (string)n["Name"] == "Weekly");

            // Deletion is a GET on the tree API, using the node id the tree listed.
            _site.Get(Api + "TreeApi/DeleteTreeNode?id=" + (string)node["Id"], "admin");

            Assert.DoesNotContain(JArray.Parse(SiteFixture.Body(_site.Get("/umbraco/backoffice/seochecker/SEOCheckerTree/GetNodes?id=SEOCheckerValidation", "admin"))), n => (string)n["Name"] == "Weekly");
        }
    }
}

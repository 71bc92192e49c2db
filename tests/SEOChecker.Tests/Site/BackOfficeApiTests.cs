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
        private const string Api = "/umbraco/backoffice/SEOChecker/";
        private readonly SiteFixture _site;

        public BackOfficeApiTests(SiteFixture site)
        {
            _site = site;
        }

        private JObject Get(string path, string user = "admin") => JObject.Parse(SiteFixture.Body(_site.Get(Api + path, user)));

        private JObject Post(string path, object body = null, string user = "admin")
            => JObject.Parse(SiteFixture.Body(body == null ? _site.Send(HttpMethod.Post, Api + path, user) : _site.PostJson(Api + path, body, user)));

        [Fact]
        public void DashboardAndLicenceInfoReportTheTrial()
        {
            Assert.True((bool)Get("SEOCheckerDashboardApi/Initialize")["showLicenseDashboard"]);
            var licence = Get("SEOCheckerLicenseInfoApi/LicenseInfo");
            Assert.True((bool)licence["trialLicense"]);
            Assert.False((bool)licence["licenseError"]);
        }

        [Fact]
        public void NotificationsAreTheSignedInUsers()
        {
            Assert.Equal("[intro]", (string)Get("SEOCheckerNotificationsApi/Initialize", "editor")["intro"]);
        }

        [Fact]
        public void TreeDeletesAScheduledValidation()
        {
            var model = SiteFixture.SetField(Get("SEOCheckerValidateApi/Initialize?id="), "scheduldTaskName", "Weekly");
            model["tabs"].SelectMany(t => t["properties"]).Single(p => (string)p["alias"] == "days")["value"]["items"][1]["selected"] = true;
            model["scheduledValidation"] = true;
            Post("SEOCheckerValidateApi/SaveValidation", model);
            var node = JArray.Parse(SiteFixture.Body(_site.Get("/umbraco/backoffice/seochecker/SEOCheckerTree/GetNodes?id=SEOCheckerValidation", "admin")))
                .Single(n => (string)n["Name"] == "Weekly");

            _site.Get(Api + "TreeApi/DeleteTreeNode?id=" + (string)node["Id"], "admin");

            Assert.DoesNotContain(JArray.Parse(SiteFixture.Body(_site.Get("/umbraco/backoffice/seochecker/SEOCheckerTree/GetNodes?id=SEOCheckerValidation", "admin"))), n => (string)n["Name"] == "Weekly");
        }
    }
}

using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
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
        public void RedirectManagerListsTheRedirects()
        {
            _site.PostJson(Api + "SEOCheckerApi/SaveRedirect", new { url = "/listed-redirect/", documentID = 1051 });

            var redirects = Post("RedirectmanagementApi/Initialize", new { IncludeContent = true, IncludeMedia = true });

            Assert.Contains(redirects["data"], r => ((string)r.ToString()).Contains("listed-redirect"));
        }

        [Fact]
        public void SettingsAreRead()
        {
            Assert.True((bool)Post("GeneralSettingsApi/Initialize")["RobotsTxtEnabled"]);
            Assert.Equal(1056, (int)Get("DomainSettingsApi/Initialize?rootNodeId=1050")["Languages"][0]["NotfoundNodeId"]);
            Assert.Equal("title,@nodeName", (string)Get("DefinitionSettingsApi/Initialize?alias=page")["DefaultMetaDataTitle"]);
            Assert.Equal("scheduledtask-mail.cshtml", (string)Get("EmailSettingsApi/Initialize?emailConfig=scheduledtask")["EmailTemplate"]["selectedItem"]);
            Assert.NotEmpty(Get("PermissionSettingsApi/Initialize")["permissionTypes"]);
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

        [Fact]
        public void PropertySelectorOffersTheDocumentTypesProperties()
        {
            var properties = Get("PropertySelectorFieldApi/Initialize?alias=page")["availableProperties"].Select(p => p.ToString()).ToList();

            Assert.Contains(properties, p => p.Contains("metaDescription"));
        }

        [Fact]
        public void FileUploadStoresTheFileInTheTempFolder()
        {
            var form = new MultipartFormDataContent
            {
                { new StringContent("import1"), "folderName" },
                { new ByteArrayContent(Encoding.UTF8.GetBytes("source;target\n/a/;/b/\n")), "file", "redirects.csv" }
            };

            var file = JObject.Parse(SiteFixture.Body(_site.Send(HttpMethod.Post, Api + "FileUploadApi/Upload", "admin", form)));

            Assert.Equal("redirects.csv", (string)file["FileName"]);
            Assert.True(File.Exists(Path.Combine(_site.SiteDirectory, "app_data", "temp", "seoChecker", "import1", (string)file["UniqueFileName"])));
        }

        [Fact]
        public void AUserWithoutThePermissionIsRefused()
        {
            Assert.Equal(HttpStatusCode.Unauthorized, _site.PostJson(Api + "RedirectmanagementApi/Initialize", new { }, "editor").StatusCode);
            Assert.Equal(HttpStatusCode.OK, _site.PostJson(Api + "ValidationIssuesApi/Initialize", new { }, "editor").StatusCode);
        }
    }
}

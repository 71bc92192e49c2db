/*
 * Drives the back-office settings APIs through the shared SiteFixture and checks each saved change
 * in three places: the SEOChecker.config text on disk, the model the API hands back on the next
 * Initialize, and what the running site serves. Each test reads a model from an Initialize
 * endpoint, edits fields with SiteFixture.SetField or Select, posts it to the matching Save
 * endpoint and then asserts. Every class in the "Site" collection works against the same running
 * site, so a test that changes settings puts the old values back in a finally block. Saving
 * general settings restarts the application, so SaveGeneralSettings takes the start count before
 * posting and waits for it to change.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using SEOChecker.Tests.Support;
using Xunit;

namespace SEOChecker.Tests.Site
{
    /// <summary>
    /// The settings screens, access, licence and tree as the back office uses them: what is saved
    /// is written to the settings file and is what the site then does.
    /// </summary>
    [Collection("Site")]
    public class SettingsJobsTests
    {
        /// <summary>
        /// Base path of the back-office controllers. It is written out only where a request goes
        /// through Get or Send with a user name; ApiGet and ApiPost are given the endpoint name
        /// alone.
        /// </summary>
        private const string Api = "/umbraco/backoffice/SEOChecker/";
        /// <summary>
        /// The tree controller is addressed with a lower-case "seochecker" segment, unlike Api;
        /// GetNodes and GetMenu are appended to it.
        /// </summary>
        private const string Tree = "/umbraco/backoffice/seochecker/SEOCheckerTree/";
        private readonly SiteFixture _site;

        public SettingsJobsTests(SiteFixture site)
        {
            _site = site;
        }

        /// <summary>
        /// Sets the selectedItem of one dropdown field and returns the same model, so calls nest to
        /// edit two fields of one object, as in Select(Select(settings, "xmlSitemapPriority",
        /// "0.3"), "xmlSitemapChangeFrequency", "monthly").
        /// </summary>
        private static JObject Select(JObject model, string alias, string item)
        {
            SiteFixture.Field(model, alias)["selectedItem"] = item;
            return model;
        }

        /// <summary>
        /// Reads the file again on every access. A test that needs the text as it was at one moment
        /// stores it in a local, as the domain test does before clearing its change.
        /// </summary>
        private string SettingsFile => File.ReadAllText(Path.Combine(_site.SiteDirectory, "App_Plugins", "SEOChecker", "config", "SEOChecker.config"));

        /// <summary>
        /// The loc elements live in the sitemap namespace, so the lookup must be qualified or it
        /// finds nothing. A host given here is sent as the Host header, so the sitemap is built for
        /// that host.
        /// </summary>
        private string[] SitemapUrls(string host = null)
        {
            XNamespace ns = "http://www.sitemaps.org/schemas/sitemap/0.9";
            return XDocument.Parse(SiteFixture.Body(_site.Send(HttpMethod.Get, "/sitemap.xml", null, null, null, host))).Descendants(ns + "loc").Select(l => l.Value).ToArray();
        }

        /// <summary>Saves the general settings; the site restarts to use them.</summary>
        private void SaveGeneralSettings(JObject settings)
        {
            // The count is read before the post. Read afterwards, it could already include the
            // restart, and WaitForRestart would then wait for one that never comes.
            var starts = _site.Starts;
            Assert.Equal(HttpStatusCode.OK, _site.PostJson(Api + "GeneralSettingsApi/Save", settings).StatusCode);
            _site.WaitForRestart(starts);
        }

        [Fact]
        public void GeneralSettingsAreWrittenToTheFileAndUsedAfterTheRestart()
        {
            // General settings are initialized with a POST. The same model is saved again in the
            // finally block, so the restore changes only the three fields edited here.
            var settings = _site.ApiPost("GeneralSettingsApi/Initialize");
            // Turns off robots.txt and the sitemap and sets the description length. The length is
            // sent as the string "150", and it is read back as a string.
            SaveGeneralSettings(SiteFixture.SetField(SiteFixture.SetField(SiteFixture.SetField(settings, "robotsTxtEnabled", false), "xmlSitemapEnabled", false), "maxDescriptionLength", "150"));
            try
            {
                // The file keeps this flag as an attribute of an empty robotsTxt element.
                Assert.Contains("<robotsTxt enabled=\"false\" />", SettingsFile);
                // A switched-off feature answers 404 rather than an empty body.
                Assert.Equal(HttpStatusCode.NotFound, _site.Get("/robots.txt").StatusCode);
                Assert.Equal(HttpStatusCode.NotFound, _site.Get("/sitemap.xml").StatusCode);
                // This read comes after the restart, so the values it returns were loaded from the
                // file that was just written.
                var read = _site.ApiPost("GeneralSettingsApi/Initialize");
                Assert.Equal("150", (string)SiteFixture.Field(read, "maxDescriptionLength"));
                Assert.False((bool)SiteFixture.Field(read, "xmlSitemapEnabled"));
            }
            finally
            {
                // Restores both features and a length of "160" on the same model, waiting again
                // for the restart.
                SaveGeneralSettings(SiteFixture.SetField(SiteFixture.SetField(SiteFixture.SetField(settings, "robotsTxtEnabled", true), "xmlSitemapEnabled", true), "maxDescriptionLength", "160"));
            }
        }

        [Fact]
        public void DomainSettingsGiveTheCanonicalDomainAndTheNotFoundPage()
        {
            // Domain settings are kept per root node. 1050 is the only node that the tree lists
            // under domain settings.
            var settings = _site.ApiGet("DomainSettingsApi/Initialize?rootNodeId=1050");
            // Saved with https, the file keeps only the host. The scheme is dropped from the
            // stored canonicalDomain.
            _site.ApiPost("DomainSettingsApi/Save", SiteFixture.SetField(settings, "canonicalDomain", "https://www.example.com"));
            Assert.Contains("<canonicalDomain>www.example.com</canonicalDomain>", SettingsFile);
            // The second save uses http. The file text and the sitemap are captured before the
            // value is cleared, so the asserts below check this state.
            _site.ApiPost("DomainSettingsApi/Save", SiteFixture.SetField(settings, "canonicalDomain", "http://www.example.com"));
            var file = SettingsFile;
            // The request goes to localhost, yet the loc values come back under the canonical
            // domain.
            var sitemap = SitemapUrls($"localhost:{_site.Port}");
            // Pages keep the meta data of their first rendering, so none is rendered under this domain.
            _site.ApiPost("DomainSettingsApi/Save", SiteFixture.SetField(settings, "canonicalDomain", ""));
            // Both asserts run on the snapshots taken before clearing, not on the current state.
            Assert.Contains("<canonicalDomain>www.example.com</canonicalDomain>", file);
            Assert.Contains("http://www.example.com/about-us/", sitemap);

            // notFoundSettings is an array whose first entry holds a node id in its value.
            var notFound = SiteFixture.Field(settings, "notFoundSettings");
            // Node 1051 renders "About us", so getting that heading on a missing URL shows the
            // setting was used.
            notFound[0]["value"] = "1051";
            _site.ApiPost("DomainSettingsApi/Save", SiteFixture.SetField(settings, "notFoundSettings", notFound));
            try
            {
                var missing = _site.Get("/no-such-page/");
                // The chosen page's body is served while the status stays 404.
                Assert.Equal(HttpStatusCode.NotFound, missing.StatusCode);
                Assert.Contains("<h1>About us", SiteFixture.Body(missing));
            }
            finally
            {
                // Puts back the value 1056 for the other tests that share the site.
                notFound[0]["value"] = "1056";
                _site.ApiPost("DomainSettingsApi/Save", SiteFixture.SetField(settings, "notFoundSettings", notFound));
            }
        }

        [Fact]
        public void DocumentTypeSettingsGiveThePagesTheirSitemapDefaults()
        {
            XNamespace ns = "http://www.sitemaps.org/schemas/sitemap/0.9";
            // Definition settings are keyed by document type alias. Here it is "page".
            var settings = _site.ApiGet("DefinitionSettingsApi/Initialize?alias=page");
            _site.ApiPost("DefinitionSettingsApi/Save", Select(Select(settings, "xmlSitemapPriority", "0.3"), "xmlSitemapChangeFrequency", "monthly"));
            try
            {
                // Single fails unless exactly one url entry ends with /products/. That page takes
                // the "page" defaults just saved.
                var products = XDocument.Parse(SiteFixture.Body(_site.Get("/sitemap.xml"))).Descendants(ns + "url").Single(u => u.Element(ns + "loc").Value.EndsWith("/products/"));
                Assert.Equal("0.3", products.Element(ns + "priority").Value);
                Assert.Equal("monthly", products.Element(ns + "changefreq").Value);
                // The saved priority also comes back as the selectedItem on a fresh Initialize.
                Assert.Equal("0.3", (string)SiteFixture.Field(_site.ApiGet("DefinitionSettingsApi/Initialize?alias=page"), "xmlSitemapPriority")["selectedItem"]);
            }
            finally
            {
                // Restores 0.5 and weekly, the values SiteJobsTests expects for /products/.
                _site.ApiPost("DefinitionSettingsApi/Save", Select(Select(settings, "xmlSitemapPriority", "0.5"), "xmlSitemapChangeFrequency", "weekly"));
            }
        }

        [Fact]
        public void PropertyListsSelectDeselectAndMoveTheDocumentTypesProperties()
        {
            // The property list for the pickers includes metaDescription among its values.
            Assert.Contains(JArray.Parse(SiteFixture.Body(_site.Get(Api + "PreValueApi/GetAllProperties", "admin"))), p => (string)p["value"] == "metaDescription");
            var list = _site.ApiGet("PropertySelectorFieldApi/Initialize?alias=page");
            // Seeds the picker with a comma-separated alias list. InitializeValue returns the
            // model with availableProperties and selectedProperties filled from it.
            list["value"] = "title,@nodeName";
            list = _site.ApiPost("PropertySelectorFieldApi/InitializeValue", list);

            // The entries to add are taken from availableProperties. SelectItems appends them at
            // the end: "title,@nodeName" becomes "title,@nodeName,metaDescription".
            list["selectItems"] = new JArray(list["availableProperties"].Where(p => (string)p["propertyAlias"] == "metaDescription"));
            list = _site.ApiPost("PropertySelectorFieldApi/SelectItems", list);
            Assert.Equal("title,@nodeName,metaDescription", (string)list["value"]);
            // MoveUp and MoveDown act on the entries in deselectItems. Moving metaDescription up
            // one place swaps it with @nodeName.
            list["deselectItems"] = new JArray(list["selectedProperties"].Where(p => (string)p["propertyAlias"] == "metaDescription"));
            list = _site.ApiPost("PropertySelectorFieldApi/MoveUp", list);
            Assert.Equal("title,metaDescription,@nodeName", (string)list["value"]);
            // Each step marks entries from the latest response's selectedProperties, because list
            // is replaced after every call. Moving title down swaps it with metaDescription.
            list["deselectItems"] = new JArray(list["selectedProperties"].Where(p => (string)p["propertyAlias"] == "title"));
            list = _site.ApiPost("PropertySelectorFieldApi/MoveDown", list);
            Assert.Equal("metaDescription,title,@nodeName", (string)list["value"]);
            // DeSelectItems drops title from the value and puts it back among availableProperties.
            list["deselectItems"] = new JArray(list["selectedProperties"].Where(p => (string)p["propertyAlias"] == "title"));
            list = _site.ApiPost("PropertySelectorFieldApi/DeSelectItems", list);
            Assert.Equal("metaDescription,@nodeName", (string)list["value"]);
            Assert.Contains(list["availableProperties"], p => (string)p["propertyAlias"] == "title");
        }

        [Fact]
        public void EmailSettingsGiveTheMailItsSubject()
        {
            // emailConfig picks which mail's settings load. The tree lists "scheduledtask" and
            // "notification" under email settings.
            var settings = _site.ApiGet("EmailSettingsApi/Initialize?emailConfig=notification");
            _site.ApiPost("EmailSettingsApi/Save", SiteFixture.SetField(settings, "emailSubject", "Weekly SEO report"));
            try
            {
                var notification = _site.ApiGet("SEOCheckerNotificationsApi/Initialize", "admin");
                // Marks the first entry of the days list as selected before saving the admin's
                // notification.
                SiteFixture.Field(notification, "days")["items"][0]["selected"] = true;
                _site.ApiPost("SEOCheckerNotificationsApi/Save", notification);
                // A missing URL is requested before the report runs; SiteJobsTests shows such
                // requests are logged as page-not-found hits.
                _site.Get("/missing-for-the-report/");
                // Moves NextRun an hour into the past so the notification counts as due on the
                // next Run.
                SiteFixture.Run("mysql", "-u root seochecker -e \"UPDATE SEOChecker_Notifications SET NextRun = NOW() - INTERVAL 1 HOUR WHERE NotificationUser = 'admin'\"");

                // This schedule endpoint sits outside the back-office path and is called without a
                // user.
                _site.Get("/umbraco/SEOChecker/SEOCheckerScheduleApi/Run");

                Assert.Contains("<subject>Weekly SEO report</subject>", SettingsFile);
                // The saved subject appears as the Subject header of a mail in the admin's
                // mailbox.
                Assert.Contains(_site.Mails("admin@localhost.localdomain"), m => m.Contains("Subject: Weekly SEO report"));
            }
            finally
            {
                // Restores the subject text the other mail tests expect.
                _site.ApiPost("EmailSettingsApi/Save", SiteFixture.SetField(settings, "emailSubject", "SEO Checker notification"));
            }
        }

        [Fact]
        public void UsersGetWhatThePermissionSettingsGrant()
        {
            var settings = _site.ApiGet("PermissionSettingsApi/Initialize");
            // Roles are flattened across all permission types. Single requires exactly one
            // redirectmanagement entry, and editing the returned token edits settings itself.
            var redirects = settings["permissionTypes"].SelectMany(t => t["roles"]).Single(r => (string)r["permissionType"] == "redirectmanagement");
            // This response is taken before any change and checked only after the save, as the
            // before state.
            var domainSettings = _site.Get(Api + "DomainSettingsApi/Initialize?rootNodeId=1050", "editor");
            // At the start the editor may not use redirect management but may read validation
            // issues.
            Assert.Equal(HttpStatusCode.Unauthorized, _site.Send(HttpMethod.Post, Api + "RedirectmanagementApi/Initialize", "editor").StatusCode);
            Assert.Equal(HttpStatusCode.OK, _site.Send(HttpMethod.Post, Api + "ValidationIssuesApi/Initialize", "editor").StatusCode);

            redirects["hasAccess"] = true;
            // Also grants the settings permission, found the same way.
            settings["permissionTypes"].SelectMany(t => t["roles"]).Single(r => (string)r["permissionType"] == "settings")["hasAccess"] = true;
            _site.ApiPost("PermissionSettingsApi/Save", settings);
            try
            {
                // The file lists the editor's allowed areas in one attribute, in this order.
                Assert.Contains("<role name=\"editor\" allowed=\"validation,redirectmanagement,issues,settings\" />", SettingsFile);
                Assert.Equal(HttpStatusCode.OK, _site.Send(HttpMethod.Post, Api + "RedirectmanagementApi/Initialize", "editor").StatusCode);
                // Captured before the save, the domain settings request was refused; the same
                // request made after the save is allowed.
                Assert.Equal(HttpStatusCode.Unauthorized, domainSettings.StatusCode);
                Assert.Equal(HttpStatusCode.OK, _site.Get(Api + "DomainSettingsApi/Initialize?rootNodeId=1050", "editor").StatusCode);
                // The settings grant does not open the permission settings themselves.
                Assert.Equal(HttpStatusCode.Unauthorized, _site.Get(Api + "PermissionSettingsApi/Initialize", "editor").StatusCode);
            }
            finally
            {
                // Removes both grants again on the same model.
                redirects["hasAccess"] = false;
                settings["permissionTypes"].SelectMany(t => t["roles"]).Single(r => (string)r["permissionType"] == "settings")["hasAccess"] = false;
                _site.ApiPost("PermissionSettingsApi/Save", settings);
            }
        }

        [Fact]
        public void TreeShowsEachUserTheNodesTheirPermissionsAllow()
        {
            // Returns the Id of each child node under the given parent for the given user, in the
            // order the tree returns them.
            string[] Nodes(string id, string user) => JArray.Parse(SiteFixture.Body(_site.Get(Tree + "GetNodes?id=" + id, user))).Select(n => (string)n["Id"]).ToArray();

            // Admin sees six root nodes. The editor sees only the three the editor's permissions
            // allow.
            Assert.Equal(new[] { "SEOCheckerValidation", "SEOCheckerValidationQueue", "SEOCheckerRedirectManager", "SEOCheckerIssues", "SEOCheckerSettings", "SEOCheckerMyNotifications" }, Nodes("-1", "admin"));
            Assert.Equal(new[] { "SEOCheckerValidation", "SEOCheckerValidationQueue", "SEOCheckerIssues" }, Nodes("-1", "editor"));
            Assert.Equal(new[] { "SEOCheckerValidationIssues", "SEOCheckerInboundLinkIssues", "SEOCheckerConfigurationIssues" }, Nodes("SEOCheckerIssues", "editor"));
            // Without the settings grant the editor gets no children under settings, while admin
            // gets the definitions node.
            Assert.Empty(Nodes("SEOCheckerSettings", "editor"));
            Assert.Contains("SEOCheckerDefinition~", Nodes("SEOCheckerSettings", "admin"));
            Assert.Equal(new[] { "1050" }, Nodes("SEOCheckerDomainSettings", "admin"));
            Assert.Equal(new[] { "scheduledtask", "notification" }, Nodes("SEOCheckerEmailSettings", "admin"));
            // Definition children are "SEOCheckerDefinition~~" followed by a document type alias.
            Assert.Equal(new[] { "SEOCheckerDefinition~~home", "SEOCheckerDefinition~~page", "SEOCheckerDefinition~~notFound" }, Nodes("SEOCheckerDefinition~", "admin"));
            // A scheduled validation node offers a delete action to the editor. The Issues node's
            // menu has no actions at all.
            Assert.Contains("\"Alias\":\"delete\"", SiteFixture.Body(_site.Get(Tree + "GetMenu?id=scheduledValidation1", "editor")));
            Assert.DoesNotContain("\"Alias\"", SiteFixture.Body(_site.Get(Tree + "GetMenu?id=SEOCheckerIssues", "editor")));
        }

        [Fact]
        public void AnUploadedLicenceFileIsRefused()
        {
            // Uploads a file with the given name into the "licence" folder through multipart form
            // data, then passes the upload's parsed response to ProcessLicense.
            JObject Upload(string name) => _site.ApiPost("SEOCheckerDashboardApi/ProcessLicense", JObject.Parse(SiteFixture.Body(_site.Send(HttpMethod.Post, Api + "FileUploadApi/Upload", "admin",
                new MultipartFormDataContent { { new StringContent("licence"), "folderName" }, { new ByteArrayContent(Encoding.UTF8.GetBytes("any licence text")), "file", name } }))));

            // A .txt file is refused with an error notification.
            Assert.True((bool)Upload("licence.txt")["notificationStatus"]["isError"]);
            // A .lic file is taken in, but its text is not a valid licence, so the site reports a
            // licence error and trial mode.
            Upload("licence.lic");
            try
            {
                var licence = _site.ApiGet("SEOCheckerLicenseInfoApi/LicenseInfo");
                Assert.True((bool)licence["licenseError"]);
                Assert.True((bool)licence["trialLicense"]);
                // In trial mode, validating a page adds the trial notice to its messages.
                Assert.Contains("[reportIssueTrialModeDescription]", SiteFixture.Body(_site.Get(Api + "SEOCheckerApi/Validate?id=1051", "admin")));
                // The redirect ends the response by aborting the thread; under Mono, Web API then
                // sometimes turns the abort into a 500 after the redirect's body.
                var dashboard = _site.Get(Api + "SEOCheckerDashboardApi/Initialize", "admin");
                // Only a non-OK status is required, since the redirect may come back as a 500.
                Assert.NotEqual(HttpStatusCode.OK, dashboard.StatusCode);
                // The body starts with the redirect page pointing at the back office's seochecker
                // section; the CRLF is part of the expected text.
                Assert.StartsWith("<html><head><title>Object moved</title></head><body>\r\n<h2>Object moved to <a href=\"/umbraco/#/seochecker\">", SiteFixture.Body(dashboard));
            }
            finally
            {
                // The licence state is read once per start, so the site is started again without the file.
                File.Delete(Path.Combine(_site.SiteDirectory, "App_Data", "SEOChecker.lic"));
                // Runs the example start script with the port and site directory to start the site
                // again.
                SiteFixture.Run(Path.Combine(SiteFixture.RepositoryRoot, "example", "start"), $"{_site.Port} \"{_site.SiteDirectory}\"");
            }
        }
    }
}

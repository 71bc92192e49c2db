/*
 * Drives the SEO Checker back office API on the running site as an admin and checks the redirects
 * the site then serves. It covers saving through the edit dialog, listing with filters and paging,
 * deleting, handling broken inbound links, exporting to xlsx, and importing CSV and xlsx files.
 * The dialogs work as a round trip: an Initialize call returns a model, the test sets fields on it
 * with SiteFixture.SetField, and the model is posted to Save, Delete, Update or Import. Results
 * are checked in the API answers and by requesting the old URL and reading its Location header or
 * status.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using SEOChecker.Core.Helpers;
using SEOChecker.Tests.Support;
using Xunit;

namespace SEOChecker.Tests.Site
{
    /// <summary>
    /// The redirect manager, broken inbound links, and the export and import of redirects, as the
    /// back office runs them.
    /// </summary>
    [Collection("Site")]
    public class RedirectJobsTests
    {
        private const string Api = "/umbraco/backoffice/SEOChecker/";
        private readonly SiteFixture _site;

        public RedirectJobsTests(SiteFixture site)
        {
            _site = site;
        }

        /// <summary>Saves a new redirect through the edit dialog, to a node or to a URL.</summary>
        private JObject SaveRedirect(string oldUrl, int nodeId = 0, string contentType = "content", string url = null)
        {
            // Id 0 asks for an empty model for a new redirect, and the old URL is set on it.
            var model = SiteFixture.SetField(_site.ApiGet("EditRedirectsDialogApi/Initialize?id=0"), "oldUrl", oldUrl);
            // With nodeId 0, redirectToNode is left as Initialize gave it, so the only target is
            // the URL.
            if (nodeId > 0)
                SiteFixture.SetField(model, "redirectToNode", JObject.FromObject(new { id = nodeId, name = "", contentType }));
            // redirectToUrl is set on every call, to null when no URL is given; the returned
            // object carries the validationMessages.
            return _site.ApiPost("EditRedirectsDialogApi/Save", SiteFixture.SetField(model, "redirectToUrl", url));
        }

        private JToken[] BrokenLinks() => _site.ApiPost("RedirectmanagementApi/InitializeInboundLinkErrors")["data"].ToArray();

        private JObject Upload(string fileName, byte[] content)
        {
            // The file name carries the extension, which the import dialog checks later: an .xlsx
            // name with the default provider gives fileExtensionError.
            var form = new MultipartFormDataContent { { new StringContent("import"), "folderName" }, { new ByteArrayContent(content), "file", fileName } };
            return JObject.Parse(SiteFixture.Body(_site.Send(HttpMethod.Post, Api + "FileUploadApi/Upload", "admin", form)));
        }

        /// <summary>The rows of the xlsx the site answered, read as the import reads them.</summary>
        private static string[] Rows(HttpResponseMessage response)
        {
            // Writes the response bytes under an .xlsx name and reads the first worksheet with the
            // ExcelHelper the import uses. Each row becomes "source > target" from its first two
            // columns, for example "/exported-broken > " when there is no target.
            var file = Path.GetTempFileName() + ".xlsx";
            File.WriteAllBytes(file, response.Content.ReadAsByteArrayAsync().Result);
            return ExcelHelper.GetData(file, ExcelHelper.GetWorksheets(file).First()).Rows.Cast<DataRow>().Select(r => r[0] + " > " + r[1]).ToArray();
        }

        [Fact]
        public void RedirectManagerFiltersByTypeAndTextAndPages()
        {
            SaveRedirect("/listed-page/", 1051);
            SaveRedirect("/media/listed/photo.png", 1061, "media");
            var list = _site.ApiPost("RedirectmanagementApi/Initialize");

            // With content excluded, only media redirects are listed, so every URL starts with
            // /media/.
            list["IncludeContent"] = false;
            Assert.All(_site.ApiPost("RedirectmanagementApi/Initialize", list)["data"], r => Assert.StartsWith("/media/", (string)r["url"]));
            list["IncludeContent"] = true;
            // The listed URL has no trailing slash: "/listed-page/" was saved and "/listed-page"
            // comes back.
            list["filter"] = "listed-page";
            Assert.Equal(new[] { "/listed-page" }, _site.ApiPost("RedirectmanagementApi/Initialize", list)["data"].Select(r => (string)r["url"]));
            list["filter"] = null;
            // With one record per page, the page count has to equal the record count.
            list["paging"]["recordsPerPage"] = 1;
            var page = _site.ApiPost("RedirectmanagementApi/Initialize", list);
            Assert.Single(page["data"]);
            Assert.Equal((int)page["paging"]["recordCount"], (int)page["paging"]["pageCount"]);
        }

        [Fact]
        public void EditingARedirectAnswersItsMistakesAndKeepsAnUnchangedUrl()
        {
            // A source with spaces and '&' saves with no messages. Saving with no target fails as
            // required. Saving the same source again fails as already existing.
            Assert.Empty(SaveRedirect("/edit me & more/", url: "/products/")["validationMessages"]);
            Assert.Equal(new[] { "[editRedirectRequiredError]" }, SaveRedirect("/no-target/")["validationMessages"].Select(m => (string)m));
            Assert.Equal(new[] { "[editUrlExistsError]" }, SaveRedirect("/edit me & more/", 1051)["validationMessages"].Select(m => (string)m));
            // The stored Url is percent-encoded with its slashes trimmed: "/edit me & more/"
            // becomes "edit%20me%20%26%20more".
            var id = SiteFixture.Sql("SELECT NotFoundId FROM SEOChecker_PageNotFound WHERE Url = 'edit%20me%20%26%20more'");

            // Saves the loaded model unchanged; the next assertion checks the Url still reads
            // exactly as stored.
            _site.ApiPost("EditRedirectsDialogApi/Save", _site.ApiGet("EditRedirectsDialogApi/Initialize?id=" + id));

            Assert.Equal("edit%20me%20%26%20more", SiteFixture.Sql($"SELECT Url FROM SEOChecker_PageNotFound WHERE NotFoundId = {id}"));
            Assert.Equal("/products/", _site.Get("/edit%20me%20%26%20more/").Headers.Location.OriginalString);
            // The redirect matches only its own path, so a child path under it answers 404.
            Assert.Equal(HttpStatusCode.NotFound, _site.Get("/edit%20me%20%26%20more/child/").StatusCode);
            // Switches the same redirect to node 1051 and clears its URL, so it now sends to that
            // node's URL.
            var toNode = SiteFixture.SetField(_site.ApiGet("EditRedirectsDialogApi/Initialize?id=" + id), "redirectToNode", JObject.FromObject(new { id = 1051, name = "", contentType = "content" }));
            _site.ApiPost("EditRedirectsDialogApi/Save", SiteFixture.SetField(toNode, "redirectToUrl", null));
            Assert.Equal("/about-us/", _site.Get("/edit%20me%20%26%20more/").Headers.Location.OriginalString);
        }

        [Fact]
        public void DeletingARedirectStopsIt()
        {
            SaveRedirect("/deleted-redirect/", 1051);
            // Delete works on a list of items: its Initialize turns them into the model that is
            // then posted to Delete.
            var item = _site.ApiPost("RedirectmanagementApi/Initialize")["data"].Where(r => (string)r["url"] == "/deleted-redirect").ToArray();

            _site.ApiPost("DeleteRedirectsDialogApi/Delete", _site.ApiPost("DeleteRedirectsDialogApi/Initialize", item));

            Assert.Equal(HttpStatusCode.NotFound, _site.Get("/deleted-redirect/").StatusCode);
        }

        [Fact]
        public void BrokenInboundLinksAreFixedIgnoredTakenBackAndCleared()
        {
            // Requesting missing URLs is what records them as broken inbound links.
            _site.Get("/broken-fixed/");
            _site.Get("/broken-ignored/");
            var fixedLink = BrokenLinks().Single(l => (string)l["url"] == "/broken-fixed");
            var ignoredLink = BrokenLinks().Single(l => (string)l["url"] == "/broken-ignored");

            // Giving a broken link a target node and saving it turns it into a redirect to node
            // 1052's URL, /products/.
            fixedLink["redirectTo"] = JObject.FromObject(new { id = 1052, name = "", contentType = "content" });
            _site.ApiPost("RedirectmanagementApi/SaveInboundLinkErrors", new[] { fixedLink });
            var dialog = _site.ApiPost("DeleteRedirectsDialogApi/Initialize", new[] { ignoredLink });
            // For a broken link the delete dialog offers to ignore it; with ignoreOption set, the
            // link moves to the ignored list instead of being removed.
            Assert.True((bool)dialog["showIgnoreOption"]);
            _site.ApiPost("DeleteRedirectsDialogApi/Delete", SiteFixture.SetField(dialog, "ignoreOption", true));

            Assert.Equal("/products/", _site.Get("/broken-fixed/").Headers.Location.OriginalString);
            Assert.DoesNotContain(BrokenLinks(), l => (string)l["url"] == "/broken-ignored");
            var ignored = _site.ApiPost("RedirectmanagementApi/InitializeIgnoredInBoundLinkErrors")["data"].Where(l => (string)l["url"] == "/broken-ignored").ToArray();
            Assert.Single(ignored);
            // Taking the link off the ignored list puts it back among the broken links.
            _site.ApiPost("RedirectmanagementApi/RemoveFromIgnoreList", ignored);
            Assert.Contains(BrokenLinks(), l => (string)l["url"] == "/broken-ignored");
            // ClearAllIssues answers without an error flag and leaves no broken links.
            Assert.False((bool)_site.ApiPost("RedirectmanagementApi/ClearAllIssues")["isError"]);
            Assert.Empty(BrokenLinks());
        }

        [Fact]
        public void ExportGivesTheStoredRedirectsAndBrokenLinksOfTheChosenKinds()
        {
            SaveRedirect("/media/exported/photo.png", 1061, "media");
            SaveRedirect("/exported-page/", 1051);
            _site.Get("/exported-broken/");

            // The export takes its options in the query: media redirects in one file, content
            // broken links in the other.
            var media = Rows(_site.Get(Api + "ExportRedirectsDialogApi/DoExport?contentTypeExportOptions=Media&dataExportOptions=Redirects", "admin"));
            var broken = Rows(_site.Get(Api + "ExportRedirectsDialogApi/DoExport?contentTypeExportOptions=Content&dataExportOptions=BrokenLinks", "admin"));

            // A media redirect's target is the media file's URL.
            Assert.Contains("/media/exported/photo.png > /media/1061/photo.png", media);
            Assert.All(media, r => Assert.StartsWith("/media/", r));
            // Broken links export with an empty target, and page redirects are not part of the
            // broken link export.
            Assert.Contains("/exported-broken > ", broken);
            Assert.DoesNotContain(broken, r => r.StartsWith("/exported-page"));
        }

        [Fact]
        public void ImportTurnsCsvAndXlsxRowsIntoRedirectsAndExportsTheUnusableOnes()
        {
            var dialog = _site.ApiPost("ImportRedirectsDialogApi/Initialize");
            // A semicolon-separated CSV with a Source;Target header and five rows. The targets are
            // a page URL, node id 1052 and an external URL. One row has no source and one has no
            // target.
            dialog["importFileInfo"] = Upload("redirects.csv", Encoding.UTF8.GetBytes("Source;Target\n/csv-to-page/;/about-us/\n/csv-to-id/;1052\n/csv-to-url/;http://example.com/c\n;/products/\n/csv-no-target/;\n"));
            dialog = _site.ApiPost("ImportRedirectsDialogApi/Update", dialog);
            // Update reads the header and selects "Target" as the target column.
            Assert.Equal("Target", (string)SiteFixture.Field(dialog, "targetColumn")["selectedItem"]);

            var result = _site.ApiPost("ImportRedirectsDialogApi/Import", dialog);

            // Three rows import. The two errors are the row with an empty source and the row with
            // an empty target.
            Assert.Equal(3, (int)result["recordsImported"]);
            Assert.Equal(2, (int)result["importErrors"]);
            Assert.Equal("/about-us/", _site.Get("/csv-to-page/").Headers.Location.OriginalString);
            // A numeric target is taken as a node id, so 1052 redirects to that node's URL.
            Assert.Equal("/products/", _site.Get("/csv-to-id/").Headers.Location.OriginalString);
            // The unusable rows come back in input order in an xlsx that can be downloaded with
            // the error id from the import result.
            Assert.Equal(new[] { " > /products/", "/csv-no-target/ > " },
                Rows(_site.Get(Api + "ImportRedirectsDialogApi/ExportErrors?id=" + (string)result["exportErrorId"], "admin")));

            var xlsx = _site.ApiPost("ImportRedirectsDialogApi/Initialize");
            // Builds the xlsx with the same helper the export uses, holding one redirect row.
            xlsx["importFileInfo"] = Upload("redirects.xlsx", ExcelHelper.ExportToExcel(new[] { new Extensions.Providers.RedirectExportProviders.RedirectExportInfo { SourceUrl = "/xlsx-to-page/", TargetUrl = "/about-us/" } }));
            // Updating an .xlsx upload with the provider selected by default is refused for its
            // extension.
            Assert.Equal(new[] { "[fileExtensionError]" }, _site.ApiPost("ImportRedirectsDialogApi/Update", xlsx)["validationMessages"].Select(m => (string)m));
            SiteFixture.SetField(xlsx, "importProvider", JObject.FromObject(new { selectedItem = "excel file" }));
            // After choosing the "excel file" provider, Update and Import run in turn and the
            // single row imports.
            Assert.Equal(1, (int)_site.ApiPost("ImportRedirectsDialogApi/Import", _site.ApiPost("ImportRedirectsDialogApi/Update", xlsx))["recordsImported"]);
            Assert.Equal("/about-us/", _site.Get("/xlsx-to-page/").Headers.Location.OriginalString);
        }
    }
}

/*
 * Drives the host's content, media, data type, domain and template services, then checks what the
 * package wrote in response. Renaming and moving a page record its old URLs in
 * SEOChecker_PageNotFound, and changing a media file's path records a redirect. Trashing and
 * deleting remove queue, issue and 404 rows, publishing in trial mode queues nothing, and each
 * kind of save clears the cache. Each test makes its own pages under node 1050 or media under node
 * 1060 with the shared Publish helper, so tests do not depend on one another's items. Results are
 * read back with single-value SQL queries compared as strings.
 */
using System;
using System.Linq;
using SEOChecker.Core.Helpers;
using SEOChecker.Tests.Support;
using Umbraco.Core.Models;
using Umbraco.Web.Composing;
using Xunit;

namespace SEOChecker.Tests.Host
{
    /// <summary>
    /// The jobs the host's events drive, run as the host runs them: its services save, publish,
    /// move, trash and delete, and raise their events.
    /// </summary>
    [Collection("Host")]
    public class HostEventsTests
    {
        private readonly HostFixture _host;

        public HostEventsTests(HostFixture host)
        {
            _host = host;
            var context = host.Context;
        }

        /// <summary>
        /// Creates a page of the "page" document type and publishes it straight away, so it has a
        /// live URL before the test renames, moves or trashes it.
        /// </summary>
        private static IContent Publish(string name, int parentId)
        {
            var page = Current.Services.ContentService.Create(name, parentId, "page");
            Current.Services.ContentService.SaveAndPublish(page);
            return page;
        }

        [Fact]
        public void PublishingUnderANewNameRecordsTheOldUrlsOfThePageAndItsChildren()
        {
            var parent = Publish("History Parent", 1050);
            var child = Publish("History Child", parent.Id);

            // Only the parent is renamed, yet the test expects a row for the child too, holding
            // the child's URL under the parent's old segment.
            parent.Name = "Renamed Parent";
            Current.Services.ContentService.SaveAndPublish(parent);

            // Recorded URLs carry no leading or trailing slash: "History Parent" under 1050 is
            // stored as "history-parent".
            Assert.Equal("history-parent", SiteFixture.Sql($"SELECT Url FROM SEOChecker_PageNotFound WHERE DocumentID = {parent.Id}"));
            Assert.Equal("history-parent/history-child", SiteFixture.Sql($"SELECT Url FROM SEOChecker_PageNotFound WHERE DocumentID = {child.Id}"));
        }

        [Fact]
        public void MovingAPageRecordsItsOldUrl()
        {
            var page = Publish("Moving Page", 1050);

            // Moves the page under node 1053; the row kept is the URL from before the move.
            Current.Services.ContentService.Move(page, 1053);

            Assert.Equal("moving-page", SiteFixture.Sql($"SELECT Url FROM SEOChecker_PageNotFound WHERE DocumentID = {page.Id}"));
        }

        [Fact]
        public void RenamingAMediaFileRecordsARedirectToTheNewFile()
        {
            var media = Current.Services.MediaService.CreateMedia("Logo", 1060, "Image");
            // The umbracoFile value is JSON with a src path. Saving once with one path and again
            // with another counts as a rename of the file.
            media.SetValue("umbracoFile", "{\"src\":\"/media/2001/logo.png\"}");
            Current.Services.MediaService.Save(media);

            media.SetValue("umbracoFile", "{\"src\":\"/media/2001/logo-2.png\"}");
            Current.Services.MediaService.Save(media);

            // The old path, with its leading slash dropped, becomes the Url of a Media row, and
            // the new path, also without the slash, becomes its RedirectUrl.
            Assert.Equal("media/2001/logo-2.png", SiteFixture.Sql("SELECT RedirectUrl FROM SEOChecker_PageNotFound WHERE Url = 'media/2001/logo.png' AND ContentType = 'Media'"));
        }

        [Fact]
        public void TrashingAndDeletingRemoveTheRowsOfTheItemOnly()
        {
            var page = Publish("Trashed Page", 1050);
            var other = Publish("Kept Page", 1050);
            var media = Current.Services.MediaService.CreateMedia("Deleted Media", 1060, "Image");
            Current.Services.MediaService.Save(media);
            // Gives each of the three items one row in the queue, validation issue and 404 tables,
            // so every item starts at "111".
            foreach (var id in new[] { page.Id, other.Id, media.Id })
            {
                SiteFixture.Sql($"INSERT INTO SEOChecker_Queue (DocumentID, QueuedDateTime, Priority) VALUES ({id}, NOW(), 10)");
                SiteFixture.Sql($"INSERT INTO SEOChecker_ValidationIssues (DocumentID, ErrorCode, ValidatorAlias, CrawlDate, \\`Ignore\\`) VALUES ({id}, 'E', 'V', NOW(), 0)");
                SiteFixture.Sql($"INSERT INTO SEOChecker_PageNotFound (Url, DocumentID, \\`Ignore\\`, ContentType, Domain, QueryString, WildCard) VALUES ('old-{id}', {id}, 0, 'Content', '', '', 0)");
            }
            // Joins the three counts in the order queue, issues, 404. For example, "111" means one
            // row of each, and "001" means only the 404 row is left.
            string Rows(int id) => SiteFixture.Sql($"SELECT CONCAT((SELECT COUNT(*) FROM SEOChecker_Queue WHERE DocumentID = {id}), (SELECT COUNT(*) FROM SEOChecker_ValidationIssues WHERE DocumentID = {id}), (SELECT COUNT(*) FROM SEOChecker_PageNotFound WHERE DocumentID = {id}))");

            Current.Services.ContentService.MoveToRecycleBin(page);
            // Moving to the recycle bin removes the queue and issue rows but keeps the 404 row.
            Assert.Equal("001", Rows(page.Id));

            // Deleting the page and the media removes their remaining rows, while the untouched
            // page keeps "111". This shows each removal goes only by the item's own ID.
            Current.Services.ContentService.Delete(page);
            Current.Services.MediaService.Delete(media);
            Assert.Equal("000", Rows(page.Id));
            Assert.Equal("000", Rows(media.Id));
            Assert.Equal("111", Rows(other.Id));
        }

        [Fact]
        public void PublishingDoesNotQueueThePageInTrialMode()
        {
            // The page was just published, yet no queue row exists for it under the trial licence.
            var page = Publish("Published In Trial", 1050);

            Assert.Equal("0", SiteFixture.Sql($"SELECT COUNT(*) FROM SEOChecker_Queue WHERE DocumentID = {page.Id}"));
        }

        [Fact]
        public void SavingTypesDomainsAndTemplatesClearsTheCache()
        {
            var services = Current.Services;
            // Each action saves an existing item again without changing it: data type 1010, the
            // "page" document type, the first domain, and the "page" template.
            var saves = new Action[]
            {
                () => services.DataTypeService.Save(services.DataTypeService.GetDataType(1010)),
                () => services.ContentTypeService.Save(services.ContentTypeService.Get("page")),
                () => services.DomainService.Save(services.DomainService.GetAll(true).First()),
                () => services.FileService.SaveTemplate(services.FileService.GetTemplate("page"))
            };

            foreach (var save in saves)
            {
                // The marker is put back before each save, so every save has to clear the cache by
                // itself for its assertion to pass.
                Caching.AddToCache("cached", "SEOChecker.TestMarker");
                save();
                Assert.Null(Caching.GetFromCache<string>("SEOChecker.TestMarker"));
            }
        }
    }
}

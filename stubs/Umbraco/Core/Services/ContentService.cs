// Stand-in for the Umbraco 8 host: the content and media services, over the database, raising
// the static events of Events.cs as the host does.
using System;
using System.Collections.Generic;
using System.Linq;
using Umbraco.Core.Events;
using Umbraco.Core.Models;
using Umbraco.Core.Persistence;
using Umbraco.Web.PublishedCache;

namespace Umbraco.Core.Services.Implement
{
    public partial class ContentService : IContentService
    {
        private static List<IContent> Load(string where, params object[] args)
        {
            using (var db = UmbracoDatabase.Create())
                return ContentStore.Load(db, ObjectTypes.Document, where, args).Cast<IContent>().ToList();
        }

        public IContent GetById(int id) => Load("n.id = @1", id).FirstOrDefault();

        public IEnumerable<IContent> GetRootContent() => Load("n.parentId = -1");

        public IEnumerable<IContent> GetPagedChildren(int id, long pageIndex, int pageSize, out long totalRecords)
        {
            var children = Load("n.parentId = @1", id);
            totalRecords = children.Count;
            return children.Skip((int)(pageIndex * pageSize)).Take(pageSize).ToList();
        }

        public int CountChildren(int parentId, string contentTypeAlias = null)
            => Load("n.parentId = @1", parentId).Count(c => contentTypeAlias == null || c.ContentType.Alias == contentTypeAlias);

        public IEnumerable<IContent> GetBlueprintsForContentTypes(params int[] contentTypeId)
        {
            using (var db = UmbracoDatabase.Create())
                return ContentStore.Load(db, ObjectTypes.DocumentBlueprint, null).Cast<IContent>()
                    .Where(c => contentTypeId.Length == 0 || contentTypeId.Contains(c.ContentType.Id)).ToList();
        }

        public IContent Create(string name, int parentId, string contentTypeAlias, int userId = -1)
        {
            var contentType = new ContentTypeService().Get(contentTypeAlias) ?? throw new ArgumentException($"No content type with alias {contentTypeAlias}.");
            return new Content(name, parentId, contentType);
        }

        public void Save(IContent content, int userId = -1)
        {
            var saving = new SaveEventArgs<IContent>(content);
            Saving?.Invoke(this, saving);
            if (saving.Cancel)
                return;
            ContentStore.Save((ContentBase)content, ObjectTypes.Document, null);
            Saved?.Invoke(this, new SaveEventArgs<IContent>(content));
        }

        /// <summary>
        /// Saves and publishes. Publishing is raised while the published cache still holds the
        /// page as it was; Published once the cache holds the new version.
        /// </summary>
        public void SaveAndPublish(IContent content, string culture = "*", int userId = -1)
        {
            var saving = new SaveEventArgs<IContent>(content);
            Saving?.Invoke(this, saving);
            var publishing = new ContentPublishingEventArgs(new[] { content });
            if (!saving.Cancel)
                Publishing?.Invoke(this, publishing);
            if (saving.Cancel || publishing.Cancel)
                return;
            ContentStore.Save((ContentBase)content, ObjectTypes.Document, true);
            Saved?.Invoke(this, new SaveEventArgs<IContent>(content));
            PublishedSnapshot.Reset();
            Published?.Invoke(this, new ContentPublishedEventArgs(new[] { content }));
        }

        /// <summary>Moves the page; Moved is raised while the published cache still has its old URL.</summary>
        public void Move(IContent content, int parentId, int userId = -1)
        {
            // The published cache holds the page where it was until the move is done.
            _ = PublishedSnapshot.Current;
            // No event is raised before the move. Umbraco 8 raises a cancellable Moving event
            // first.
            var originalPath = ContentStore.Move((ContentBase)content, parentId, false);
            Moved?.Invoke(this, new MoveEventArgs<IContent>(new MoveEventInfo<IContent>(content, originalPath, parentId)));
            PublishedSnapshot.Reset();
        }

        public void MoveToRecycleBin(IContent content, int userId = -1)
        {
            // Unlike Umbraco 8, this stub raises no cancellable Trashing event before the page
            // goes to the recycle bin.
            var originalPath = ContentStore.Move((ContentBase)content, -20, true);
            PublishedSnapshot.Reset();
            Trashed?.Invoke(this, new MoveEventArgs<IContent>(new MoveEventInfo<IContent>(content, originalPath, -20)));
        }

        /// <summary>Deletes the page and its descendants; Deleted is raised before the removal is committed.</summary>
        public void Delete(IContent content, int userId = -1)
        {
            // Unlike Umbraco 8, this stub raises no cancellable Deleting event before the page and
            // its descendants are removed.
            var items = Load("(n.id = @1 OR n.path LIKE @2)", content.Id, content.Path + ",%").OrderByDescending(c => c.Level).ToList();
            ContentStore.Delete(items.Cast<ContentBase>(), () => Deleted?.Invoke(this, new DeleteEventArgs<IContent>(items)));
            PublishedSnapshot.Reset();
        }
    }

    public partial class MediaService : IMediaService
    {
        private static List<IMedia> Load(string where, params object[] args)
        {
            using (var db = UmbracoDatabase.Create())
                return ContentStore.Load(db, ObjectTypes.Media, where, args).Cast<IMedia>().ToList();
        }

        public IMedia GetById(int id) => Load("n.id = @1", id).FirstOrDefault();

        public IMedia CreateMedia(string name, int parentId, string mediaTypeAlias, int userId = -1)
        {
            var mediaType = ContentTypeService.GetMediaType(mediaTypeAlias) ?? throw new ArgumentException($"No media type with alias {mediaTypeAlias}.");
            return new Media(name, parentId, mediaType);
        }

        /// <summary>Saves the media item; Saving is raised while the stored item is still the old one.</summary>
        public void Save(IMedia media, int userId = -1)
        {
            var saving = new SaveEventArgs<IMedia>(media);
            Saving?.Invoke(this, saving);
            if (saving.Cancel)
                return;
            ContentStore.Save((ContentBase)media, ObjectTypes.Media, null);
            PublishedSnapshot.Reset();
            Saved?.Invoke(this, new SaveEventArgs<IMedia>(media));
        }

        public void MoveToRecycleBin(IMedia media, int userId = -1)
        {
            // Unlike Umbraco 8, this stub raises no cancellable Trashing event before the media
            // item goes to the recycle bin.
            var originalPath = ContentStore.Move((ContentBase)media, -21, true);
            PublishedSnapshot.Reset();
            Trashed?.Invoke(this, new MoveEventArgs<IMedia>(new MoveEventInfo<IMedia>(media, originalPath, -21)));
        }

        public void Delete(IMedia media, int userId = -1)
        {
            // Unlike Umbraco 8, this stub raises no cancellable Deleting event before the media
            // item and its descendants are removed.
            var items = Load("(n.id = @1 OR n.path LIKE @2)", media.Id, media.Path + ",%").OrderByDescending(c => c.Level).ToList();
            ContentStore.Delete(items.Cast<ContentBase>(), () => Deleted?.Invoke(this, new DeleteEventArgs<IMedia>(items)));
            PublishedSnapshot.Reset();
        }
    }
}

using Umbraco.Core;
using Umbraco.Core.Composing;
using Umbraco.Core.Events;
using Umbraco.Core.Models;
using Umbraco.Core.Services;
using Umbraco.Core.Services.Implement;
using SEOChecker.Core;
using SEOChecker.Core.Helpers;

namespace SEOChecker.Events
{
    /// <summary>
    /// Startup class to assign CMS event handlers
    /// </summary>
    public class CMSActionsHandler : IComponent
    {
        /// <summary>
        /// Assigns event handlers to the CMS
        /// </summary>
        public void Initialize()
        {
            // Clear cache when a datatype is saved / deleted
            DataTypeService.Saved += DataTypeService_Saved;
            // Deletes clear the cache as well as saves, so removed data types are not served from
            // a stale cache. The same save/delete pairing is used for content types, domains and
            // templates below.
            DataTypeService.Deleted += DataTypeService_Deleted;
            // Clear cache when a content type is saved / deleted
            ContentTypeService.Saved += ContentTypeService_SavedContentType;
            // Document type changes can change which properties and templates pages have, so
            // cached plugin data built from them is dropped.
            ContentTypeService.Deleted += ContentTypeService_DeletedContentType;
            // Clear cache when a CMS domain is saved / deleted
            DomainService.Saved += DomainService_Saved;
            // Domain changes alter the host and culture that page URLs resolve to, so cached data
            // is dropped.
            DomainService.Deleted += DomainService_Deleted;
            // Clear cache when a CMS template is saved / deleted
            FileService.SavedTemplate += FileService_SavedTemplate;
            // Template changes can decide whether a page renders at all, so cached data is
            // dropped.
            FileService.DeletedTemplate += FileService_DeletedTemplate;
            // Clear cache when applying restrictions
            PublicAccessService.Saved += PublicAccessService_Saved;
            // clear cache when publishing a document
            ContentService.Published += ContentService_Published;
        }

        // clear the plugin cache when a umbraco datatype is deleted
        private void DataTypeService_Deleted(IDataTypeService sender, DeleteEventArgs<IDataType> e)
        {
            Caching.ClearCache();
        }

        // clear the plugin cache when a umbraco datatype is saved
        private void DataTypeService_Saved(IDataTypeService sender, SaveEventArgs<IDataType> e)
        {
            Caching.ClearCache();
        }

        // clear the plugin cache when content is published
        private void ContentService_Published(IContentService sender, ContentPublishedEventArgs e)
        {
            // DocumentPublishedHandler also subscribes to Published. Each handler runs on its own,
            // and neither depends on the other having run first.
            Caching.ClearCache();
            // The URL cache is cleared only here, because publishing is the event in this class
            // that changes live page URLs. The other handlers clear only the plugin cache.
            SingleTon<UrlCache>.Instance.ClearUrlCache();
        }

        // clear the plugin cache when a umbraco public access entry is saved
        private void PublicAccessService_Saved(IPublicAccessService sender, SaveEventArgs<PublicAccessEntry> e)
        {
            Caching.ClearCache();
        }

        // clear the plugin cache when a umbraco template is deleted
        private void FileService_DeletedTemplate(IFileService sender, DeleteEventArgs<ITemplate> e)
        {
            Caching.ClearCache();
        }

        // clear the plugin cache when a umbraco template is saved
        private void FileService_SavedTemplate(IFileService sender, SaveEventArgs<ITemplate> e)
        {
            Caching.ClearCache();
        }

        // clear the plugin cache when a umbraco domain is deleted
        private void DomainService_Deleted(IDomainService sender, DeleteEventArgs<IDomain> e)
        {
            Caching.ClearCache();
        }

        // clear the plugin cache when a umbraco domain is saved
        private void DomainService_Saved(IDomainService sender, SaveEventArgs<IDomain> e)
        {
            Caching.ClearCache();
        }

        // clear the plugin cache when a document type is deleted
        private void ContentTypeService_DeletedContentType(IContentTypeService sender, DeleteEventArgs<IContentType> e)
        {
            Caching.ClearCache();
        }

        // clear the plugin cache when a document type is saved
        private void ContentTypeService_SavedContentType(IContentTypeService sender, SaveEventArgs<IContentType> e)
        {
            Caching.ClearCache();
        }

        /// <summary>
        /// Unused. Not Required
        /// </summary>
        public void Terminate() { }
    }
}

using System;
using Umbraco.Core;
using Umbraco.Core.Composing;
using Umbraco.Core.Events;
using Umbraco.Core.Models;
using Umbraco.Core.Services;
using Umbraco.Core.Services.Implement;
using SEOChecker.Core;
using SEOChecker.Core.Providers;

namespace SEOChecker.Events
{
    /// <summary>
    /// Assigns event handlers for delete media events
    /// </summary>
    public class MediaDeleteHandler : IComponent
    {
        /// <summary>
        /// Method which assigns event handlers to CMS events
        /// </summary>
        public void Initialize()
        {
            // assign event handler to delete nodes from the reference index
            MediaService.Trashed += MediaService_Trashed;
            // Media uses the same document repository as content, keyed by the media item's Id.
            MediaService.Deleted += MediaService_Deleted;
        }

        /// <summary>
        /// Unused. Not required
        /// </summary>
        public void Terminate()
        { }

        /// <summary>
        /// Clears stored references when media is permanently deleted from the CMS
        /// </summary>
        /// <param name="sender">Standard event method parameter</param>
        /// <param name="e">Standard event method parameter</param>
        private void MediaService_Deleted(IMediaService sender, DeleteEventArgs<IMedia> e)
        {
            // Errors are logged rather than rethrown, so deleting media is not blocked by
            // reference cleanup.
            try
            {
                // purge stored references that we don't need
                foreach (IMedia node in e.DeletedEntities)
                {
                    // true marks a permanent delete, matching the document delete handler.
                    SingleTon<Core.Repository.Umbraco.UmbracoDocumentRepository>.Instance.DeleteReferences(node.Id, true);
                }
            }
            catch (Exception ex)
            {
                LogProvider.Logging.AddError<DocumentDeleteHandler>("SEOChecker Error deleting a media item", ex);
            }
        }

        /// <summary>
        /// Removes stored references when media is trashed
        /// </summary>
        /// <param name="sender">Standard event method parameter</param>
        /// <param name="e">Standard event method parameter</param>
        private void MediaService_Trashed(IMediaService sender, MoveEventArgs<IMedia> e)
        {
            // Errors are logged rather than rethrown, so moving media to the bin is not blocked by
            // reference cleanup.
            try
            {
                // purge stored references that we don't need
                foreach (MoveEventInfo<IMedia> node in e.MoveInfoCollection)
                {
                    // false marks a move to the bin, matching the document trash handler. Only the
                    // listed entities are handled, not their descendants.
                    SingleTon<Core.Repository.Umbraco.UmbracoDocumentRepository>.Instance.DeleteReferences(node.Entity.Id, false);
                }
            }
            catch (Exception ex)
            {
                LogProvider.Logging.AddError<DocumentDeleteHandler>("SEOChecker Error deleting a media item", ex);
            }
        }
    }
}

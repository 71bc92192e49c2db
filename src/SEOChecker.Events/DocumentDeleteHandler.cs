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
    /// Assigns event handlers for delete document events
    /// </summary>
    public class DocumentDeleteHandler : IComponent
    {
        /// <summary>
        /// Method which assigns event handlers to CMS events
        /// </summary>
        public void Initialize()
        {
            ContentService.Trashed += ContentService_Trashed;
            ContentService.Deleted += ContentService_Deleted;
        }

        /// <summary>
        /// Unused. Not required
        /// </summary>
        public void Terminate()
        { }

        /// <summary>
        /// Clears stored references when a document is permanently deleted from the CMS
        /// </summary>
        /// <param name="sender">Standard event method parameter</param>
        /// <param name="e">Standard event method parameter</param>
        private void ContentService_Deleted(IContentService sender, DeleteEventArgs<IContent> e)
        {
            // Any failure is caught and logged, so an error here does not propagate into the
            // content service's delete operation.
            try
            {
                // purge stored references that we don't need
                foreach (IContent node in e.DeletedEntities)
                {
                    // A permanent delete passes true, while a trash at line 220 passes false. The
                    // repository can then treat removal from the bin differently from a move into
                    // it.
                    SingleTon<Core.Repository.Umbraco.UmbracoDocumentRepository>.Instance.DeleteReferences(node.Id, true);
                }
            }
            catch (System.Exception ex)
            {
                LogProvider.Logging.AddError<DocumentDeleteHandler>("SEOChecker Error trashing a document", ex);
            }
        }

        /// <summary>
        /// Removes stored references when a document is trashed
        /// </summary>
        /// <param name="sender">Standard event method parameter</param>
        /// <param name="e">Standard event method parameter</param>
        private void ContentService_Trashed(IContentService sender, MoveEventArgs<IContent> e)
        {
            try
            {
                // purge stored references that we don't need
                foreach (MoveEventInfo<IContent> node in e.MoveInfoCollection)
                {
                    // Only entries in MoveInfoCollection are processed. Entity is the item being
                    // moved to the recycle bin, and its descendants are not iterated here.
                    SingleTon<Core.Repository.Umbraco.UmbracoDocumentRepository>.Instance.DeleteReferences(node.Entity.Id, false);
                }
            }
            catch (System.Exception ex)
            {
                LogProvider.Logging.AddError<DocumentDeleteHandler>("SEOChecker Error trashing a document", ex);
            }
        }
    }
}

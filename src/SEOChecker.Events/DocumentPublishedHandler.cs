using System;
using Umbraco.Core;
using Umbraco.Core.Composing;
using Umbraco.Core.Events;
using Umbraco.Core.Models;
using Umbraco.Core.Services;
using Umbraco.Core.Services.Implement;
using SEOChecker.Core;
using SEOChecker.Core.Config;
using SEOChecker.Core.Extensions.UmbracoExtensions;
using SEOChecker.Core.Providers;

namespace SEOChecker.Events
{
    /// <summary>
    /// Assigns event handlers for publishing document events
    /// </summary>
    public class DocumentPublishedHandler : IComponent
    {
        /// <summary>
        /// Method which assigns event handlers to CMS events
        /// </summary>
        public void Initialize()
        {
            // Reindex content when it is published
            ContentService.Published += ContentService_Published;
        }

        /// <summary>
        /// Unused. Not required
        /// </summary>
        public void Terminate()
        { }

        /// <summary>
        /// Adds documents to the queue when they are published
        /// </summary>
        /// <param name="sender">Standard event method parameter</param>
        /// <param name="e">Standard event method parameter</param>
        private void ContentService_Published(IContentService sender, ContentPublishedEventArgs e)
        {
            // Failures are logged and swallowed, so a queueing error never interrupts publishing.
            try
            {
                // set the queue element flag to cease building stored references
                SingleTon<Core.Repository.Queue.AnalyserQueueRepository>.Instance.PublishInProgress = true;

                // build list of nodes to queue
                foreach (IContent node in e.PublishedEntities)
                {
                    // The trigger setting is read for every node. Nodes whose GetTemplate returns
                    // null are never queued, so only items with a template are analysed.
                    if (Configuration.Triggers.TriggerOnPublish && node.GetTemplate() != null)
                    {
                        // Queue items for checking
                        SingleTon<Core.Repository.Queue.AnalyserQueueRepository>.Instance.AddToQueue(node.Id, false, 10);
                    }
                }
            }
            catch (Exception ex)
            {
                // Nodes that were queued before an exception stay queued, and the rest of the
                // batch is skipped.
                LogProvider.Logging.AddError<DocumentPublishedHandler>("SEOChecker error adding documents to the publication queue", ex);
            }
        }
    }
}

using System;
using Umbraco.Core;
using Umbraco.Core.Composing;
using Umbraco.Core.Events;
using Umbraco.Core.Models;
using Umbraco.Core.Models.PublishedContent;
using Umbraco.Core.Services;
using Umbraco.Core.Services.Implement;
using SEOChecker.Core;
using SEOChecker.Core.Config;
using SEOChecker.Core.Repository.Redirects;
using SEOChecker.Core.Entities;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Extensions.UmbracoExtensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Providers;

namespace SEOChecker.Events
{
    /// <summary>
    /// Assigns event handlers for tracking changes to URLs
    /// </summary>
    public class UrlHistoryEventHandler : IComponent
    {
        /// <summary>
        /// Method which assigns event handlers to CMS events
        /// </summary>
        public void Initialize()
        {
            ContentService.Moved += ContentService_Moved;
            // This subscribes to Publishing, which fires before the publish, rather than
            // Published. The published cache therefore still holds the old URL and name for
            // comparison.
            ContentService.Publishing += ContentService_Publishing;
            // This subscribes to Saving, so GetById still returns the stored, unchanged item to
            // compare against.
            MediaService.Saving += MediaService_Saving;
        }

        /// <summary>
        /// Unused. Not Required
        /// </summary>
        public void Terminate()
        { }

        /// <summary>
        /// Track changes to the URL of content nodes
        /// </summary>
        /// <param name="sender">Standard event method parameter</param>
        /// <param name="e">Standard event method parameter</param>
        private void ContentService_Publishing(IContentService sender, ContentPublishingEventArgs e)
        {
            try
            {
                // When tracking is disabled, nothing is recorded and no redirects are created.
                if (!Configuration.RedirectConfig.EnableUrlHistoryTracking)
                    return;

                foreach (IContent node in e.PublishedEntities)
                {
                    // Each published node is checked, and when its URL changed, its whole subtree
                    // is checked too.
                    ProcessDocumentAndChildren(node);
                }
            }
            catch (Exception ex)
            {
                LogProvider.Logging.AddError<UrlHistoryEventHandler>("Error while publishing UrlHistoryEventHandler", ex);
            }
        }
        
        /// <summary>
        /// Track changes to the URL of media nodes
        /// </summary>
        /// <param name="sender">Standard event method parameter</param>
        /// <param name="e">Standard event method parameter</param>
        private void MediaService_Saving(IMediaService sender, SaveEventArgs<IMedia> e)
        {
            try
            {
                // When tracking is off, the method returns before the cache clear at the end.
                if (!Configuration.RedirectConfig.EnableUrlHistoryTracking)
                    return;

                // New media has no stored version yet, so GetById returns null and nothing is
                // recorded for it.
                foreach (IMedia node in e.SavedEntities)
                {
                    // get unaltered media document from umbraco
                    IMedia oldMedia = sender.GetById(node.Id);
                    // only compare media items that already exist
                    if (oldMedia != null)
                    {
                        // compare media file names to see if media name has changed
                        string oldFilename = GetFileName(oldMedia);
                        // Folders and other media without umbracoFile give an empty name, which
                        // the check below skips.
                        string newFilename = GetFileName(node);

                        // only store change in url if filename has changed
                        if (!string.IsNullOrWhiteSpace(newFilename) && !string.IsNullOrWhiteSpace(oldFilename) &&
                            !oldFilename.Equals(newFilename, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // media item name has changed - track URL change
                            var redirectInfo = new RedirectInfo(0)
                            {
                                Url = oldFilename,
                                ContentType = ContentTypeEnum.Media,
                                RedirectUrl = newFilename
                            };

                            // The redirect maps the old file name to the new one. For example,
                            // "a.jpg" renamed to "b.jpg" stores Url "a.jpg" and RedirectUrl
                            // "b.jpg".
                            SingleTon<RedirectsRepository>.Instance.Save(redirectInfo);
                        }
                    }
                }

                // clear the cache so
                // redirect info is picked up straight away
                Core.Helpers.Caching.ClearCache();
            }
            catch (Exception ex)
            {
                LogProvider.Logging.AddError<UrlHistoryEventHandler>("Error getting media history", ex);
            }
        }

        /// <summary>
        /// Track content changes after documents have been moved in the CMS
        /// </summary>
        /// <param name="sender">Standard event method parameter</param>
        /// <param name="e">Standard event method parameter</param>
        private void ContentService_Moved(IContentService sender, MoveEventArgs<IContent> e)
        {
            try
            {
                // Moves are ignored entirely when URL history tracking is disabled.
                if (!Configuration.RedirectConfig.EnableUrlHistoryTracking)
                    return;

                // foreach source node, process node and all it's children

                foreach (var nodeDestination in e.MoveInfoCollection)
                {
                    // Entity is the moved item. A null entity is skipped, not treated as an error.
                    var node = nodeDestination.Entity;

                    if (node != null)
                    {
                        // record change in history: a move changes the URL whatever the name
                        ProcessDocumentAndChildren(node, true);
                    }

                }
            }
            catch (Exception ex)
            {
                LogProvider.Logging.AddError<UrlHistoryEventHandler>("Error UrlHistoryEventHandler on document move", ex);
            }
        }

        /// <summary>
        /// Processes the document and all children
        /// </summary>
        /// <param name="document">Umbraco document node</param>
        private void ProcessDocumentAndChildren(IContent document, bool forceLog = false)
        {
            // get original pre-change document
            var node = ContextHelper.UmbracoHelper.ContentQuery.Content(document.Id);

            // verify pre-change document exists
            if (node != null && node.Id != 0)
            {
                // get title for new location
                if (LogContentItemChanged(document, node, forceLog))
                {
                    // ensure children and/or descendents are logged as well
                    if (ContextHelper.Services.ContentService.CountChildren(document.Id, null) > 0)
                    {
                        // Children are loaded only when the count is above zero, which avoids a
                        // query for leaf nodes.
                        foreach (var child in ContextHelper.Services.ContentService.GetChildren(document))
                        {
                            // forceLog is true because a parent's URL change also changes every
                            // descendant's URL. Each child is therefore recorded without a name
                            // comparison, and recursion continues down the whole subtree.
                            ProcessDocumentAndChildren(child, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Logs the changed content item to the cache
        /// </summary>
        /// <param name="document">Document item</param>
        /// <param name="node">Content item</param>
        /// <param name="forceLog">Forces the log item</param>
        /// <returns>True if logged, false if not logged</returns>
        private bool LogContentItemChanged(IContent document, IPublishedContent node, bool forceLog)
        {
            // Without forceLog, a record is made only when the published name differs from the new
            // URL name, ignoring case. The root URL "/" and empty URLs are never recorded. For
            // example, renaming "About" to "About Us" records the current URL, while changing
            // "About" to "about" does not.
            if (forceLog || (node != null &&
                !string.IsNullOrEmpty(node.Url) && 
                node.Url != "/" &&
                !node.Name.Equals(GetUrlNameFromDocument(document), StringComparison.CurrentCultureIgnoreCase)))
            {
                // track the URL change
                var redirectInfo = new RedirectInfo(0)
                {
                    Url = UrlHelper.EnsureRelativeUrl(ContextHelper.EnsuredContext().Url(document.Id)),
                    ContentType = ContentTypeEnum.Content,
                    DocumentID = document.Id
                };

                // Url is resolved through the context before the publish completes, so it holds
                // the URL the page had until now.
                SingleTon<RedirectsRepository>.Instance.Save(redirectInfo);
                return true;
            }

            // Returning false stops the recursion, so descendants are not visited when the node
            // itself is unchanged.
            return false;
        }

        /// <summary>
        /// Gets the umbracoUrlName from the document or the name if not found
        /// </summary>
        /// <param name="document">Document node</param>
        /// <returns>UrlName string</returns>
        private string GetUrlNameFromDocument(IContent document)
        {
            // umbracoUrlName, when the document type has it, overrides the name as the URL
            // segment, so the comparison uses it instead of the name.
            if (document.HasProperty("umbracoUrlName"))
            {
                // return umbracoUrlName property
                return document.GetValue("umbracoUrlName").AsString();
            }
            else
            {
                // fall back to the document name
                return document.Name;
            }
        }

        /// <summary>
        /// Gets the file name from media items
        /// </summary>
        /// <param name="media">Umbraco Media item</param>
        /// <returns>Media item file name</returns>
        private string GetFileName(IMedia media)
        {
            // check for media folder types, which don't have a umbracoFile property
            if (!media.HasProperty("umbracoFile"))
                return string.Empty;

            // The stored umbracoFile value may be more than a bare name. MediaHelper reduces it to
            // the file name that is compared above.
            var val = media.GetValue("umbracoFile").AsString();

            return MediaHelper.GetFileName(val);
        }
    }
}

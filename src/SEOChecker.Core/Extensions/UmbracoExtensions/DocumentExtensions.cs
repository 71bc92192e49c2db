using SEOChecker.Core.Entities;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions;
using SEOChecker.Extensions.Umbraco.Document;
using System.Linq;
using Umbraco.Core.Models;
using Umbraco.Core.Models.Entities;

namespace SEOChecker.Core.Extensions.UmbracoExtensions
{
    /// <summary>
    /// Extension helpers that read publish state, parents and URL names from content items.
    /// </summary>
    public static class DocumentExtensions
    {
        /// <summary>
        /// Determines the state of document based on the published state
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static DocumentState DetermineDocumentState(this IContent doc)
        {
            if (doc.Published && !doc.HasUnpublishedParents())
            {
                return DocumentState.Published;
            }
            else if (doc.Published && doc.HasUnpublishedParents())
            {
                return DocumentState.Unpublished;
            }
            return DocumentState.Draft;
        }

        /// <summary>
        /// Determines whether this instance has root as parent.
        /// </summary>
        /// <param name="doc">The doc to check</param>
        /// <returns>
        ///   <c>true</c> if this instance has root as parent; otherwise, <c>false</c>.
        /// </returns>
        public static bool ParentIsRoot(this IContent doc)
        {
            // A parent id of -1 means the item sits directly under the content root.
            return doc.ParentId == -1;
        }

        /// <summary>
        /// Hases unpublished parents.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns>True if any parent is unpublished</returns>
        public static bool HasUnpublishedParents(this IContent document)
        {
            var path = document.Path;
            var parents = UmbracoUrlHelper.GetPublishStateOfPath(path);
            return parents.Any(c => !c.IsPublished);
        }

        /// <summary>
        /// gets the document first published parent document. If the document itself is published, this will be the first published document
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns>
        /// returns a published document, if the current or any of his ancestor documents is in a unpublished state it will
        /// return null.
        /// </returns>
        public static IContent GetValidParentForPreview(this IContent document)
        {
            var path = document.Path;
            var parents = UmbracoUrlHelper.GetPublishStateOfPath(path);
            // An id of 0 means neither this item nor any ancestor on its path is published.
            var id = UmbracoUrlHelper.GetFirstPublishedDocumentId(parents);

            //this document can be previewed
            //its either the curent document when its published or a published parent document
            return id != 0 ? ContextHelper.Services.ContentService.GetById(id) : null;
        }

        /// <summary>
        /// Gets the name of the URL. If not defined, this will be the document name
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns>Document Url name or name of document</returns>
        public static string GetUrlName(this IContent document)
        {
            // The "umbracoUrlName" property overrides the item name in the URL. When it is present
            // but blank, the lowercased item name is used without passing through NiceUrl.
            if (document.HasProperty("umbracoUrlName"))
            {
                var prop = document.Properties["umbracoUrlName"];
                if (prop == null || string.IsNullOrWhiteSpace(prop.GetValue().AsString()))
                {
                    return document.Name.ToLower();
                }
                return prop.GetValue().AsString().ToLower();
            }

            // Only items without the property get their name converted by NiceUrl.
            return NiceUrlHelper.NiceUrl(document.Name);
        }
    }
}

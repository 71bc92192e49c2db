/*
 * Lists a content node's children by asking the content service for one page of up to 100000
 * items. The total count it reports is discarded.
 */
using System.Collections.Generic;
using Umbraco.Core.Models;
using Umbraco.Core.Services;
using SEOChecker.Core.Helpers;

namespace SEOChecker.Core.Extensions.UmbracoExtensions
{
    public static class ContentServiceExtensions
    {
        public static IEnumerable<IContent> GetChildren(this IContentService contentService, IContent parent)
        {
            return GetChildren(contentService, parent.Id);
        }
        
        public static IEnumerable<IContent> GetChildren(this IContentService contentService, int parentId)
        {
            var totalChildren = 0L;

            // Children beyond the first 100000 are not returned.
            return ContextHelper.Services.ContentService.GetPagedChildren(parentId, 0, 100000, out totalChildren);
        }
    }
}

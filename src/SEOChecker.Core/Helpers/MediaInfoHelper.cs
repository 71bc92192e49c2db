/*
 * Looks up a media item in the published cache by UDI string or integer id and summarizes it as
 * MediaInfo, with its orientation and suggested social-card sizes. Both lookups return null when
 * the item is not found. GetByUdi also returns null when the string parses to an empty Guid.
 */
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Model;
using System;
using Umbraco.Core;
using Umbraco.Core.Models.PublishedContent;
using Umbraco.Web;

namespace SEOChecker.Core.Helpers
{
    public static class MediaInfoHelper
    {
        public static MediaInfo GetByUdi(string mediaUdiString)
        {
           var mediaGuid = UdiHelper.ParseUdi(mediaUdiString);
            if(mediaGuid != Guid.Empty)
            {
                var mediaItem = ContextHelper.EnsuredContext().MediaCache.GetById(mediaGuid);
                if (mediaItem != null)
                    return  GetMediaInfo(mediaItem);
            }
            return null;
        }

        public static MediaInfo GetById(int mediaId)
        {
            var mediaItem = ContextHelper.EnsuredContext().MediaCache.GetById(mediaId);
            return mediaItem == null ? null : GetMediaInfo(mediaItem);
        }

        private static MediaInfo GetMediaInfo(IPublishedContent mediaItem)
        {
            // Width and height come from the umbracoWidth and umbracoHeight properties, converted
            // by ToInt.
            int width = mediaItem.Value("umbracoWidth").ToInt();
            int height = mediaItem.Value("umbracoHeight").ToInt();

            // Only a strictly taller image is Portrait; a square counts as Landscape.
            var orientation = height > width ? "Portrait" : "Landscape";

            // The sizes are swapped for portrait images. An 800 by 1000 image gives Facebook 630
            // by 1200 and Twitter 500 by 750, while a landscape image gives 1200 by 630 and 750 by
            // 500.
            var facebookWidth = orientation == "Landscape" ? 1200 : 630;
            var facebookHeight = orientation == "Landscape" ? 630 : 1200;
            var twitterWidth = orientation == "Landscape" ? 750 : 500;
            var twitterHeight = orientation == "Landscape" ? 500 : 750;

            if (mediaItem == null)
                return null;
            return new MediaInfo
            {
                Id = mediaItem.Id,
                Udi = mediaItem.GetUdi().ToString(),
                MediaType = mediaItem.ContentType.Alias,
                MediaUrl = mediaItem.Url,
                ImageOrientation = orientation,
                FacebookWidth = facebookWidth,
                FacebookHeight = facebookHeight,
                TwitterHeight = twitterHeight,
                TwitterWidth = twitterWidth
            }; 
        }
    }
}

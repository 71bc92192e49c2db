using SEOChecker.Core.Helpers;
using Umbraco.Core.Models.PublishedContent;

namespace SEOChecker.Core.Extensions.UmbracoExtensions
{
    public static class MediaExtensions
    {
        /// <summary>
        /// Only returns the filename of the umbracoFile instead of the absolute url.
        /// </summary>
        /// <param name="media"></param>
        /// <returns></returns>
        public static string NiceMediaUrl(this IPublishedContent media)
        {
            var prop = media.GetProperty("umbracoFile");
            if (prop == null)
            {
                return string.Empty;
            }

            // fixes https://our.umbraco.com/forum/using-umbraco-and-getting-started/74381-getting-the-file-name-of-the-umbracofile-when-using-the-media-picker-30-umbracofile-mediapicker#comment-227560
            var rawMediaUrl = prop.GetSourceValue().AsString();
            return MediaHelper.GetFileName(rawMediaUrl);
        }
    }
}

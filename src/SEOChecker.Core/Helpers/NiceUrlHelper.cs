/*
 * Produces relative URLs for content or media nodes and normalizes free-form URL strings.
 */
using System;
using SEOChecker.Core.Entities;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Extensions.UmbracoExtensions;
using SEOChecker.Core.Providers;

namespace SEOChecker.Core.Helpers
{
    public static class NiceUrlHelper
    {
        public static string NiceUrl(int nodeId, ContentTypeEnum contentType)
        {

            try
            {
                // Media ids go through NiceMediaUrl; every other content type uses the published
                // URL, made relative.
                return contentType == ContentTypeEnum.Media ? NiceMediaUrl(nodeId) : UrlHelper.EnsureRelativeUrl(ContextHelper.EnsuredContext().Url(nodeId));
                
            }
            catch (Exception exc)
            {
                // Failures are logged with the node id and the method returns "#", so callers
                // still get an href value.
                LogProvider.Logging.AddError<object>($"NiceUrl failed for node{nodeId}", exc);
            } 
            return "#";
        }

        public static string NiceUrl(string url)
        {
           
            // Spaces become hyphens before EnsureRelativeUrl, and the whole result is lower-cased.
            return UrlHelper.EnsureRelativeUrl(url.AsString().Replace(" ", "-")).ToLower();
        }
 

        private static string NiceMediaUrl(int nodeId)
        {
            return ContextHelper.UmbracoHelper.Media(nodeId).NiceMediaUrl();
        }

    }
}

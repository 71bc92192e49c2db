/*
 * Gives the URL for a not-found result: the node's URL from NiceUrlHelper when NodeId is set,
 * otherwise the stored Path as is.
 */
using SEOChecker.Core.Entities;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Providers.NotFoundProvider;

namespace SEOChecker.Core.Extensions
{
    public static class SEOCheckerNotFoundResultExtensions
    {
        public static string NiceUrl(this SEOCheckerNotFoundResult result, ContentTypeEnum contentType)
        {
            if (!result.NodeId.HasValue)
            {
                return result.Path;
            }
            return NiceUrlHelper.NiceUrl(result.NodeId.Value, contentType);
        }
    }
}

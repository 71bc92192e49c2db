/*
 * Resolves redirect and list items to URLs and tests redirect lists for content types.
 */
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core.Entities;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Repository.Redirects;

namespace SEOChecker.Core.Extensions
{
    public static class RedirectInfoExtensions
    {
        /// <summary>
        /// A DocumentID of 0 marks a redirect to a stored URL. Any other id is resolved through
        /// NiceUrlHelper for its content type.
        /// </summary>
        public static string NiceUrl(this RedirectInfo redirectInfo)
        {
            if (redirectInfo.DocumentID == 0)
            {
                return redirectInfo.RedirectUrl;
            }

            return NiceUrlHelper.NiceUrl(redirectInfo.DocumentID, redirectInfo.ContentType);
        }

        public static bool Contains(this List<RedirectInfo> redirectInfoList, ContentTypeEnum contentType)
        {
            return redirectInfoList.Any(r => r.ContentType == contentType);
        }

        /// <summary>
        /// True only when the list holds at least one Content entry and one Media entry, so an
        /// empty list gives false.
        /// </summary>
        public static bool ContainsContentAndMediaItems(this List<RedirectInfo> redirectInfoList)
        {
            return redirectInfoList.Contains(ContentTypeEnum.Content) && redirectInfoList.Contains(ContentTypeEnum.Media);
        }
    }
}

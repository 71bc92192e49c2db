/*
 * Converts stored page-not-found records into PageNotFoundResult and RedirectInfo objects, and
 * converts RedirectInfo back into a record for saving. Content type travels as an enum name
 * string, written with ToString and read back with ToEnum, so the two directions must use the same
 * names. The result object is where an ignored or unmapped record becomes a plain 404.
 */
using SEOChecker.Core.Entities;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Models.DTO;
using SEOChecker.Core.Repository.PageNotFound;
using SEOChecker.Core.Repository.Redirects;
using System;

namespace SEOChecker.Core.Extensions.DTOMappingExtensions
{
    /// <summary>
    /// Helper class to map SEOChecker specific Entities and DTO's to eachother
    /// </summary>
    internal static class SEOCheckerPageNotFoundDTOMappingExtension
    {
        #region SEOCheckerContentTypeDTOExtension

        public static PageNotFoundResult ToPageNotFoundResult(this SEOCheckerPageNotFoundDTO dto)
        {
            if (dto == null) return null;
            // A record redirects only when it is not ignored and has a document id or a non-blank
            // redirect URL. For example, Ignore false, DocumentID 0 and RedirectUrl "news" give
            // 301 with the redirect flag true. Ignore true gives document 0, an empty URL, 404 and
            // a false flag, whatever is stored.
            return new PageNotFoundResult
            (
                dto.NotFoundId,
                dto.Ignore ? 0 : dto.DocumentID,
                dto.Ignore ? string.Empty : dto.RedirectUrl.FormatRedirectUrl(),
                !dto.Ignore && (dto.DocumentID != 0 || !string.IsNullOrWhiteSpace(dto.RedirectUrl)) ? 301 : 404,
                !dto.Ignore && (dto.DocumentID != 0 || !string.IsNullOrWhiteSpace(dto.RedirectUrl)),
                dto.Ignore,
                dto.WildCard,
                dto.ContentType.ToEnum<ContentTypeEnum>()
            );
        }

        /// <summary>
        /// Helper method to format a redirect url
        /// </summary>
        /// <param name="url">The url.</param>
        /// <returns></returns>
        private static string FormatRedirectUrl(this string url)
        {
            // Blank or whitespace URLs become an empty string; other URLs go through
            // UrlHelper.EnsureFirstSlash.
            return !string.IsNullOrWhiteSpace(url) ? UrlHelper.EnsureFirstSlash(url) : string.Empty;
        }

        public static RedirectInfo ToRedirectInfo(this SEOCheckerPageNotFoundDTO dto)
        {
            // A missing access time becomes the current local time and a missing access count
            // becomes 1. Domain and the formatted query string are passed through AsString.
            return new RedirectInfo(dto.NotFoundId)
            {
                DocumentID = dto.DocumentID,
                Url = dto.Url,
                ContentType = dto.ContentType.ToEnum<ContentTypeEnum>(),
                LastReferer = dto.Referer,
                LastTimeAccessed = dto.LastTimeAccessed.GetValueOrDefault(DateTime.Now),
                TimesAccessed = dto.TimesAccessed.GetValueOrDefault(1),
                RedirectUrl = dto.RedirectUrl,
                Domain = dto.Domain.AsString(),
                Ignore = dto.Ignore,
                QueryString = UrlHelper.FormatQueryString(dto.QueryString).AsString(),
                WildCard = dto.WildCard
            };
        }

        /// <summary>
        /// Writes RedirectInfo back for storage. The raw RedirectUrl is kept here, without the
        /// slash formatting applied in ToPageNotFoundResult.
        /// </summary>
        public static SEOCheckerPageNotFoundDTO ToDto(this RedirectInfo redirectInfo)
        {
            return new SEOCheckerPageNotFoundDTO
            {
                ContentType = redirectInfo.ContentType.ToString(),
                DocumentID = redirectInfo.DocumentID,
                Domain = redirectInfo.Domain.AsString(),
                Ignore = redirectInfo.Ignore,
                LastTimeAccessed = redirectInfo.LastTimeAccessed,
                NotFoundId = redirectInfo.NotFoundId,
                QueryString = redirectInfo.QueryString.AsString(),
                RedirectUrl = redirectInfo.RedirectUrl,
                Referer = redirectInfo.LastReferer,
                TimesAccessed = redirectInfo.TimesAccessed,
                Url = redirectInfo.Url,
                WildCard = redirectInfo.WildCard
            };
        }

        #endregion SEOCheckerContentTypeDTOExtension
    }
}

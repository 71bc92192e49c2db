/*
 * Builds Umbraco UDIs and culture-aware node names for published items.
 */
using System.Web;
using SEOChecker.Extensions.Umbraco;
using Umbraco.Core;
using Umbraco.Core.Models.PublishedContent;
using Umbraco.Web;

namespace SEOChecker.Core.Extensions
{
    public static class PublishedContentExtensions
    {
        public static Udi GetUdi(this IPublishedContent item)
        {
            return Udi.Parse($"umb://{item.GetUdiType()}/{item.GetGuidValue()}");
        }

        /// <summary>
        /// Falls back to the invariant Name when the item has no variant for the culture.
        /// </summary>
        public static string GetNodename(this IPublishedContent item, string culture = null)
        {
            return !item.HasCulture(culture) ? item.Name : item.GetCulture(culture).Name;
        }

        private static string GetUdiType(this IPublishedContent item)
        {
            // Content and Media map directly. Every other item type is treated as "member".
            return item.ItemType switch
            {
                PublishedItemType.Content => "content",
                PublishedItemType.Media => "media",
                _ => "member"
            };
        }

        private static string GetGuidValue(this IPublishedContent item)
        {
            return item.Key.AsString()?.Replace("-", "") ?? "";
        }
    }
}

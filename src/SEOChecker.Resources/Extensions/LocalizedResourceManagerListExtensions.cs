using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace SEOChecker.Resources.Extensions
{
    internal static class LocalizedResourceManagerListExtensions
    {
        /// <summary>
        /// Gets the string.
        /// </summary>
        /// <param name="resourceManagerList">The resource manager list.</param>
        /// <param name="key">The key.</param>
        public static string GetString(this List<LocalizedResourceManager> resourceManagerList, string key)
        {
            var locale = Thread.CurrentThread.CurrentUICulture.Name;
            var localizedString = resourceManagerList.GetLocalizedString(key, locale);
            
            // A whitespace-only text counts as missing, so it falls through to the default entry.
            return !string.IsNullOrWhiteSpace(localizedString) ? localizedString :
                resourceManagerList.GetDefaultString(key);
        }

        /// <summary>
        /// Gets the localized string.
        /// </summary>
        /// <param name="resourceManagerList">The resource manager list.</param>
        /// <param name="key">The key.</param>
        /// <param name="locale">The locale.</param>
        private static string GetLocalizedString(this IEnumerable<LocalizedResourceManager> resourceManagerList, 
            string key, string locale)
        {
            // Matching is exact and case-sensitive on the culture name, so "en-US" never falls
            // back to an "en" entry. The first match wins on duplicates, and an entry with a null
            // Locale throws here.
            var localizedResourceManager = resourceManagerList.FirstOrDefault(m => m.Locale.Equals(locale));

            return localizedResourceManager != null ? localizedResourceManager.ResourceManager.GetString(key) : string.Empty;
        }

        /// <summary>
        /// Gets the default string.
        /// </summary>
        /// <param name="resourceManagerList">The resource manager list.</param>
        /// <param name="key">The key.</param>
        private static string GetDefaultString(this IEnumerable<LocalizedResourceManager> resourceManagerList, string key)
        {
            // The default entry is the one whose Locale is string.Empty. Without one, callers get
            // string.Empty.
            return resourceManagerList.GetLocalizedString(key, string.Empty);
        }
    }
}

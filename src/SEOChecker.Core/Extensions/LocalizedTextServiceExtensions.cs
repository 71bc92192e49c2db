/*
 * Localizes a key with the current thread's UI culture, so results follow whatever culture the
 * calling thread has set.
 */
using System.Threading;
using Umbraco.Core.Services;

namespace SEOChecker.Core.Extensions
{
    public static class LocalizedTextServiceExtensions
    {
        public static string Localize(this ILocalizedTextService localizedTextService, string key)
        {
            return localizedTextService.Localize(key, Thread.CurrentThread.CurrentUICulture);
        }
    }
}

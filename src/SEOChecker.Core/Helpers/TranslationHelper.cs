/*
 * Localizes a key through the text service when an HTTP context exists, otherwise returns the key
 * unchanged.
 */
using SEOChecker.Core.Extensions;
using System.Web;

namespace SEOChecker.Core.Helpers
{
    public static class TranslationHelper
    {
        public static string Localize(string key)
        {
            if (HttpContext.Current != null)
            {
                return ContextHelper.Services.TextService.Localize(key);
            }
            return key;
        }
    }
}

/*
 * Converts the plugin's URL rewrite settings into a UrlRewriteConfiguration. The tri-state www and
 * trailing-slash settings become nullable booleans.
 */
using SEOChecker.Core.Config;
using SEOChecker.Extensions.Providers.UrlRewriteProvider;

namespace SEOChecker.Core.Extensions.UmbracoExtensions
{
    public static class UrlRewriteConfigExtensions
    {
        public static UrlRewriteConfiguration ToUrlRewriteConfiguration(this UrlRewriteConfig config)
        {
            return new UrlRewriteConfiguration(ConvertToBool(config.ForcewwwUrls), ConvertToBool(config.UseTrailingslash), config.UseDirectoryUrls, config.HideTopLevelNodeFromPath);
        }

        /// <summary>
        /// False becomes false and True becomes true; any other value becomes null, so that setting
        /// is left unset.
        /// </summary>
        private static bool? ConvertToBool(BooleanEnum value)
        {
            bool? val = null;
            if (value == BooleanEnum.False)
            {
                val = false;
            }
            if (value == BooleanEnum.True)
            {
                val = true;
            }
            return val;
        }
    }
}

/*
 * Picks the not-found config whose culture code matches exactly and case-sensitively. Otherwise it
 * returns the first configured entry, or null when the root node has none.
 */
using System.Linq;
using SEOChecker.Core.Config;

namespace SEOChecker.Core.Extensions
{
    public static class RootNodeConfigExtensions
    {
        public static NotFoundConfig GetNotFoundNodeConfigByCulture(this RootNodeConfig config, string cultureCode)
        {
            var resultConfig = config.NotFoundConfig.FirstOrDefault(l => l.CultureCode == cultureCode);
            if (resultConfig == null && config.NotFoundConfig.Count > 0)
            {
                resultConfig = config.NotFoundConfig[0];
            }

            return resultConfig;
        }
    }
}

/*
 * Decides whether a node path includes a node that has access rules, using a cached list of
 * protected node ids.
 */
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core.Extensions;

namespace SEOChecker.Core.Helpers
{
    internal static class ProtectionHelper
    {
        internal static bool IsProtected(string path)
        {
            if (path.IsNullOrWhiteSpace()) return false;
            var protectedIds = ProtectedIds();
            // The path is a comma-separated id list, and a match on any id, including an
            // ancestor's, makes it protected; ids are compared as strings.
            var pathIds = path.Split(',');
            return pathIds.Any(pathId => protectedIds.Contains(pathId));
        }

        private static List<string> ProtectedIds()
        {
            // The database is queried only when the cache entry is absent; after that, the cached
            // list is reused.
            var protectedIds = Caching.GetFromCache<List<string>>("SEOChecker.ProtectedIds");
            if (protectedIds != null) return protectedIds;
            protectedIds = ContextHelper.DataBase.Query<string>("Select NodeId from umbracoAccess").ToList();
            Caching.AddToCache(protectedIds, "SEOChecker.ProtectedIds");
            return protectedIds;
        }
    }
}

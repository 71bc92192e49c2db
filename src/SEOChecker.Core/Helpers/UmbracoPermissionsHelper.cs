using SEOChecker.Core.Extensions.UmbracoExtensions;
using System.Linq;

namespace SEOChecker.Core.Helpers
{
    public class UmbracoPermissionsHelper
    {
        /// <summary>
        /// Determines whether the current user is part of the 
        /// administrators group or has access to the 
        /// Settings app.
        /// </summary>
        /// <returns></returns>
        public static bool IsAdmin()
        {
            // Membership in the admin group or access to the Settings section both count as admin.
            // GetBackOfficeUser returns null when no one is logged in.
            var user = UmbracoUserHelper.GetBackOfficeUser();
            return user != null && (user.IsAdmin() || ValidateUserApp("settings"));
        }

        /// <summary>
        /// Checks whether the current user has access to the
        /// given backoffice section.
        /// </summary>
        /// <param name="app">The backoffice app to check against</param>
        /// <returns></returns>
        private static bool ValidateUserApp(string app)
        {
            return UmbracoUserHelper.GetBackOfficeUser()?.AllowedSections.Any(uApp => uApp == app) == true;
        }

        /// <summary>
        /// IsAdmin already includes the Settings check, so this method gives the same result as
        /// IsAdmin.
        /// </summary>
        public static bool CurrentUserIsAllowedToViewTemplateIssues()
        {
            return IsAdmin() || ValidateUserApp("settings");
        }
    }
}

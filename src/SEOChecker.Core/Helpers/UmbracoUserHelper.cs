using SEOChecker.Core.Entities;
using Umbraco.Core.Models.Membership;
using Umbraco.Core.Security;
using Umbraco.Web.Security;

namespace SEOChecker.Core.Helpers
{
    public static class UmbracoUserHelper
    {
        /// <summary>
        /// Gets the currently logged in backoffice user
        /// </summary>
        /// <returns>The user, or null if no one is logged in</returns>
        public static IUser GetBackOfficeUser()
        {
            // Passing true asks for the identity even when the request is not already
            // authenticated as a back-office request.
            var identity = ContextHelper.EnsuredContext()?.HttpContext?.GetCurrentIdentity(true);

            return (identity != null) ? ContextHelper.Services.UserService.GetUserById(identity.Id) : null;
        }

    }
}

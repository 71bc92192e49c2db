using System;
using System.Linq;
using Umbraco.Core.Models.Membership;

namespace SEOChecker.Core.Extensions.UmbracoExtensions
{
    /// <summary>
    /// A collection of generic extension methods that assist in working with Umbraco Membership Users
    /// </summary>
    internal static class UserExtensions
    {
        /// <summary>
        /// A wrapper for determining if a user is an admin
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns>True if a user is a member of the built-in Admins user group</returns>
        public static bool IsAdmin(this IUser user)
        {
            // The match is on a group alias of "admin", ignoring case.
            return user.Groups.Any(g => g.Alias.Equals("admin", StringComparison.CurrentCultureIgnoreCase));
        }
    }
}

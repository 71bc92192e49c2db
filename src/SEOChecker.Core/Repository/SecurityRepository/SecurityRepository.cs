using System.Linq;
using Umbraco.Core.Models.Entities;
using Umbraco.Core.Models.Membership;
using SEOChecker.Core.Config;
using SEOChecker.Core.Helpers;

namespace SEOChecker.Core.Repository.SecurityRepository
{
    using System.Collections.Generic;

    /// <summary>
    /// Permission checks for back-office user groups; the group alias "admin" always has access,
    /// any other group needs a configured permission entry.
    /// </summary>
    public class SecurityRepository : SingleTon<SecurityRepository>, ISecurityRepository
    {
        /// <summary>
        /// Validate if current user has access to permission type
        /// </summary>
        /// <param name="permissionType"></param>
        /// <returns></returns>
        public bool HasAccess(string permissionType)
        {
            // With no back-office user in the current request, access is denied rather than
            // thrown.
            var user = UmbracoUserHelper.GetBackOfficeUser();
            if (user!=null)
            {
                return HasAccess(permissionType, user);    
            }
            return false;
            
        }

        /// <summary>
        /// Validates if specified is has access to the permission type
        /// </summary>
        /// <param name="permissionType"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        public bool HasAccess(string permissionType, IUser user)
        {

            var hasAccess = false;
            foreach (var readOnlyGroup in user.Groups)
            {
                // Each of the user's groups is looked up again among all user groups; First throws
                // when a group id is not in that list.
                var group = ContextHelper.Services.UserService.GetAllUserGroups().First(r => r.Id.Equals(readOnlyGroup.Id));

                hasAccess = HasAccess(permissionType, group);

                // One permitted group is enough, so the loop stops at the first match; a user with
                // no groups gets false.
                if (hasAccess)
                {
                    break;
                }
            }
            return hasAccess;
            
        }

        /// <summary>
        /// Validates if a group (role) has permission type 
        /// </summary>
        /// <param name="permissionType"></param>
        /// <param name="group"></param>
        /// <returns></returns>
        public bool HasAccess(string permissionType, IUserGroup group)
        {
            // This alias match is case-sensitive, unlike the alias match in GetAvailableRoles and
            // in the configuration lookup below.
            if (group.Alias.Equals("admin"))
            {
                return true;
            }

            // The role alias is matched ignoring case, but the permission type is lowercased, so
            // configured permission names must be lowercase to match.
            return Configuration.PermissionsConfiguration.Permissions.Any(c => c.Role.Equals(group.Alias, System.StringComparison.InvariantCultureIgnoreCase) && c.Permissions.Contains(permissionType.ToLower()));
        }

        /// <summary>
        /// Returns all user roles (groups)
        /// </summary>
        /// <param name="excludeAdmin"></param>
        /// <returns></returns>
        public List<IUserGroup> GetAvailableRoles(bool excludeAdmin)
        {
            // Groups are ordered by id so the list comes back in the same order on each call.
            var roles = ContextHelper.Services.UserService.GetAllUserGroups().OrderBy(r => r.Id);
            if (excludeAdmin)
            {
                return roles.Where(r=>!r.Alias.Equals("admin", System.StringComparison.InvariantCultureIgnoreCase)).ToList();
            }

            return roles.ToList();
        }
    }
}

/*
 * Builds and reads the permission settings grid, a list of permission types that each hold one
 * entry per role. AddPermissionType creates a type with a localized name and one role entry for
 * each available role, taking current access from the security repository.
 * GetSelectedPermissionsForRole collects the permission aliases that a given role has been
 * granted.
 */
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Repository.SecurityRepository;
using SEOChecker.Model.Configuration.PermissionSettings;

namespace SEOChecker.TypeExtensions
{
    public static class PermissionSettingsModelExtensions
    {
        public static List<string> GetSelectedPermissionsForRole(this List<PermissionType> permissionTypes, string role)
        {
            var permissions = new List<string>();
            foreach (var permissionType in permissionTypes)
            {
                // Role names are compared ignoring case, and only entries with HasAccess count.
                // One alias is added per matching entry, so duplicate entries give duplicate
                // aliases.
                permissions.AddRange(permissionType.Roles.Where(r => r.Role.Equals(role, System.StringComparison.InvariantCultureIgnoreCase) && r.HasAccess).Select(p => p.PermissionType));
            }

            return permissions;
        }

        public static void AddPermissionType(this List<PermissionType> permissionTypes, string permissionAlias)
        {
            // The localization key is built from the alias, for example alias redirects gives
            // seoCheckerPermissionSettings/redirectsOption.
            var permissonType = new PermissionType {Name = TranslationHelper.Localize($"seoCheckerPermissionSettings/{permissionAlias}Option")};
            // The repository is queried for access once for each role.
            foreach (var role in SingleTon<SecurityRepository>.Instance.GetAvailableRoles(true))
            {
                permissonType.Roles.Add(new PermissionRole
                {
                    PermissionType = permissionAlias,
                    Role = role.Alias,
                    HasAccess = SingleTon<SecurityRepository>.Instance.HasAccess(permissionAlias, role)
                });
            }

            permissionTypes.Add(permissonType);
        }
    }
}

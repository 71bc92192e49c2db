/*
 * Holds the list of role-to-permission entries and changes it under a lock. SetPermissions looks
 * up a role case-insensitively and either appends a new entry or replaces that entry's permission
 * list as a whole, so this method never adds the same role twice. SetDefaults applies this to the
 * writer and editor roles, so calling it after custom settings overwrites the lists of those two
 * roles.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SEOChecker.Core.Config
{
    public class PermissionsConfig
    {
        private readonly object _lock = new object();
        public PermissionsConfig()
        {
            Permissions = new List<PermissionRoleConfig>();
        }

        internal void SetDefaults()
        {
            SetPermissions("writer", new List<string> 
            { 
                Constants.PermissionTypes.Issues, 
                "notifications"
            });

            SetPermissions("editor", new List<string>
            { 
                Constants.PermissionTypes.RedirectManagement, 
                Constants.PermissionTypes.Validation, 
                Constants.PermissionTypes.Ignorelist,
                "notifications"
            });

        }

        public void SetPermissions(string role, List<string> permissions)
        {
            lock(_lock)
            {
                var permissionDefinition = Permissions.FirstOrDefault(p => p.Role.Equals(role, StringComparison.InvariantCultureIgnoreCase));

                if (permissionDefinition == null)
                {
                    Permissions.Add(new PermissionRoleConfig()
                    {
                        Role = role,
                        Permissions = permissions
                    });
                }
                else
                {
                    // The list is replaced, not merged: setting writer to a list holding only
                    // validation drops issues and notifications.
                    permissionDefinition.Permissions = permissions;
                }
            }
        }

        public List<PermissionRoleConfig> Permissions { get; }
    }
}

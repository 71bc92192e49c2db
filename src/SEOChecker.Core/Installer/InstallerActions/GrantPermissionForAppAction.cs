/*
 * Installer action that adds the back-office section AppName to the user group GroupName on
 * install and removes it on uninstall, saving the group in both cases.
 */
using System;
using System.Linq;
using SEOChecker.Core.Helpers;
using Umbraco.Core.Logging;

namespace SEOChecker.Core.Installer.InstallerActions
{
    public class GrantPermissionForAppAction : IInstallerAction
    {
        public GrantPermissionForAppAction()
        {
        }

        public void UnInstall()
        {
            try
            {
                // Any exception, whether from the group lookup or from the save, is logged and
                // swallowed, so the installer carries on.
                var group = ContextHelper.Services.UserService.GetUserGroupByAlias(GroupName);
                if (group.AllowedSections.Contains(AppName))
                {
                    group.RemoveAllowedSection(AppName);
                }

                ContextHelper.Services.UserService.Save(@group);
            }
            catch (Exception ex)
            {
                LogHelper.Error<GrantPermissionForAppAction>("Couldn't remove the permission for the back-office application for the given user role.", ex);

            }
        }

        public void Install()
        {
            try
            {
                var group = ContextHelper.Services.UserService.GetUserGroupByAlias(GroupName);
                // The Contains check keeps the section list free of duplicates; the group is saved
                // whether or not it changed.
                if (!group.AllowedSections.Contains(AppName))
                {
                    group.AddAllowedSection(AppName);
                }

                ContextHelper.Services.UserService.Save(@group);
            }
            catch (Exception ex)
            {
                LogHelper.Error<GrantPermissionForAppAction>("Couldn't grant permission for the back-office application for the given user role.", ex);

            }
        }

        public string GroupName { get; set; }
        public string AppName { get; set; }
    }
}

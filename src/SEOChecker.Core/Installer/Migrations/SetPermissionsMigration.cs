/*
 * Migration step that adds the seochecker section to the admin user group's allowed sections.
 */
using System;
using System.Linq;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Providers;
using Umbraco.Core.Migrations;
using Umbraco.Web;

namespace SEOChecker.Core.Installer.Migrations
{
    public class SetPermissionsMigration : MigrationBase
    {
        public SetPermissionsMigration(IMigrationContext context) : base(context)
        {

        }

        public override void Migrate()
        {
            GrantPermissionForAppAction("admin", "seochecker");
        }

        /// <summary>
        /// https://our.umbraco.com/packages/how-to-make-your-own/section-by-section/automatic-installers/
        /// </summary>
        /// <param name="groupname"></param>
        /// <param name="appName"></param>
        private void GrantPermissionForAppAction(string groupname, string appName)
        {
            // Any exception is logged and swallowed, so Migrate returns normally and the plan
            // carries on even if the group could not be updated.
            try
            {
                var group = ContextHelper.Services.UserService.GetUserGroupByAlias(groupname);
                // The check avoids listing the section twice; the group is saved either way.
                if (!group.AllowedSections.Contains(appName))
                {
                    group.AddAllowedSection(appName);
                }
                ContextHelper.Services.UserService.Save(group);
            }
            catch (Exception ex)
            {
                LogProvider.Logging.AddError<SetPermissionsMigration>("Error installing SetPermissions migration", ex);
            }
        }
    }
}

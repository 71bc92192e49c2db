/*
 * Defines the install path from the empty state through table creation, the config file and
 * permissions, ending at the state named V2.
 */
using SEOChecker.Core.Installer.Migrations;
using Umbraco.Core.Migrations;

namespace SEOChecker.Core.Installer
{
    public class SEOCheckerMigrationPlan : MigrationPlan
    {
        public SEOCheckerMigrationPlan(string name) : base(name)
        {
            From(string.Empty)
                .To<InstallDTOMigrations>("V2 dto")
                .To<InstallConfigFile>("V2 Config file")
                .To<SetPermissionsMigration>("V2");
        }
    }
}

/*
 * Migration step that creates each package table whose name is not yet in the database, then
 * clears the client dependency cache. The name is taken from each DTO's TableName attribute.
 */
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Models.DTO;
using Umbraco.Core.Migrations;

namespace SEOChecker.Core.Installer.Migrations
{
    public class InstallDTOMigrations : MigrationBase
    {
        public InstallDTOMigrations(IMigrationContext context) : base(context)
        { }

        public override void Migrate()
        {
            // Checking first lets the step run on a database where some tables already exist; only
            // the missing ones are created.
            if (!TableExists(DTOHelper.GetTableName(typeof(SEOCheckerConfigurationIssuesDTO))))
                Create.Table<SEOCheckerConfigurationIssuesDTO>().Do();

            if (!TableExists(DTOHelper.GetTableName(typeof(SEOCheckerNotificationsDTO))))
                Create.Table<SEOCheckerNotificationsDTO>().Do();

            if (!TableExists(DTOHelper.GetTableName(typeof(SEOCheckerPageNotFoundDTO))))
                Create.Table<SEOCheckerPageNotFoundDTO>().Do();

            if (!TableExists(DTOHelper.GetTableName(typeof(SEOCheckerQueueDTO))))
                Create.Table<SEOCheckerQueueDTO>().Do();

            if (!TableExists(DTOHelper.GetTableName(typeof(SEOCheckerValidationIssuesDTO))))
                Create.Table<SEOCheckerValidationIssuesDTO>().Do();

            if (!TableExists(DTOHelper.GetTableName(typeof(SEOCheckerScheduledValidationDTO))))
                Create.Table<SEOCheckerScheduledValidationDTO>().Do();

            // Bumps the version in ClientDependency.config and deletes the cached files. Failures
            // there are logged, not thrown, so they don't fail the migration.
            SingleTon<ClientDependencyCacheHelper>.Instance.ClearCache();
        }
    }
}

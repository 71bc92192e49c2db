/*
 * Installer action that creates the database table for the DTO type T when no table of that name
 * exists yet, and leaves the table in place on uninstall.
 */
using System;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Providers;
using Umbraco.Core.Logging;
using Umbraco.Core.Persistence;
using Umbraco.Core.Persistence.SqlSyntax;

namespace SEOChecker.Core.Installer.InstallerActions
{
    public class CreateDTO<T> : IInstallerAction where T : new()
    {
        public void Install()
        {
            try
            {
                var databaseSchemaHelper = new DatabaseSchemaHelper(ContextHelper.DataBase, LoggerResolver.Current.Logger, SqlSyntaxContext.SqlSyntaxProvider);
                // The table name comes from DTOHelper for T, so a reinstall skips creation.
                if (!databaseSchemaHelper.TableExist(DTOHelper.GetTableName(typeof(T))))
                {
                    databaseSchemaHelper.CreateTable<T>(false);
                }
            }

            catch (Exception ex)
            {
                // Some databases seems to have issues so add error handling.
                var executionInfo = "Last command not available";
                try
                {
                    // Reading LastCommand can itself throw, so it has its own guard; if it does,
                    // the fallback text is logged instead.
                    executionInfo = "Last command: " + ContextHelper.DataBase.LastCommand;
                }
                catch
                {
                }
                LogProvider.Logging.AddError<CreateDTO<T>>("Could not create table structure in the database. \n" + executionInfo, ex);
            }
        }

        public void UnInstall()
        {
        }
    }
}

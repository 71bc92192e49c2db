/*
 * Rewrites SQL written in SQL Server style for the database type read from ContextHelper.DataBase
 * on each call.
 */
using NPoco;
using SEOChecker.Core.Helpers;
using System;
using Umbraco.Core;

namespace SEOChecker.Core.Extensions
{
    public static class SQLExtensions
    {
        private static string _provider;

        /// <summary>
        /// On MySQL, every square bracket becomes a backtick. The ##collate## marker becomes
        /// COLLATE DATABASE_DEFAULT only on SqlServer2012 and is removed for every other type.
        /// </summary>
        public static string ParseEscapedColumns(this string sql)
        {
            // replace escaped columns 
            if (ContextHelper.DataBase.DatabaseType == DatabaseType.MySQL)
            {
                sql = sql.Replace("[", "`");
                sql = sql.Replace("]", "`");
            }

            // replace collation
            if (ContextHelper.DataBase.DatabaseType == DatabaseType.SqlServer2012)
            {
                sql = sql.Replace("##collate##", "COLLATE DATABASE_DEFAULT");
            }
            else
            {
                sql = sql.Replace("##collate##", string.Empty);
            }
            return sql;
        }

        /// <summary>
        /// Only MySQL is changed: GetDate() becomes Now() in any letter case.
        /// </summary>
        public static string ParseGetDate(this string sql)
        {
            // replace date function
            if (ContextHelper.DataBase.DatabaseType == DatabaseType.MySQL)
            {
                sql = sql.Replace("GetDate()", "Now()", StringComparison.InvariantCultureIgnoreCase);
            }

            return sql;
        }
    }
}

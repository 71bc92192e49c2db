/*
 * Adds a bracketed group of LIKE conditions to an NPoco query. Each term is URL-encoded, wrapped
 * in % wildcards and passed as its own argument, and the terms are joined with AND, so every term
 * must match. An empty list adds " (  ) ".
 */
using NPoco;
using System.Collections.Generic;
using System.Web;

namespace SEOChecker.Core.Extensions.UmbracoExtensions
{
    public static class SqlExtensions
    {
        public static void AppendSearchCriteria(this Sql sqlBuilder, string field, List<string> searchcriteria)
        {
            sqlBuilder.Append(" ( ");
            var i = 0;
            foreach (var criteria in searchcriteria)
            {
                // add AND criteria if not the first term
                if (i > 0)
                {
                    sqlBuilder.Append(" AND ");

                }
                //hotfix to HttpUTility encode for ISO-8859-1 support
                sqlBuilder.Append($"{field} LIKE @0 ", new object[] { $"%{HttpUtility.UrlEncode(criteria)}%" });
                i++;
            }
            sqlBuilder.Append(" ) ");
        }
    }
}

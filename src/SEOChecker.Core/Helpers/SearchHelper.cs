using SEOChecker.Core.Models.Overviews;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace SEOChecker.Core.Helpers
{
    public class SearchHelper
    {
        /// <summary>
        /// Convert a search query into an array of words for
        /// database querying.
        /// </summary>
        public static List<string> ConvertSearchQueryToList(string query)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                return new List<string>();
            }
            else
            {
                query = UrlHelper.UrlDecode(query);
                // Spaces, hyphens, underscores and slashes all become "+", so "seo-checker/home
                // page" splits into "seo", "checker", "home" and "page". Adjacent separators leave
                // empty entries in the list.
                query = System.Text.RegularExpressions.Regex.Replace(query, "( )|(-)|(_)|(/)", "+", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
                return query.Split('+').ToList();
            }
        }

        /// <summary>
        /// Generete a list of database parameters from the search
        /// query.
        /// </summary>
        public static List<DBParameter> CreateParameterList(List<string> query)
        {
            var dbParameters = new List<DBParameter>();
            for (var i = 0; i < query.Count; i++)
            {
                // Each term is URL-encoded again and wrapped in "%" for a contains-match, so it
                // only matches values that are stored URL-encoded in the same way.
                dbParameters.Add(new DBParameter()
                {
                    ParameterName = string.Format("searchCriteria{0}", i),
                    ParameterValue = string.Format("%{0}%", HttpUtility.UrlEncode(query[i]))
                });
            }
            return dbParameters;
        }

        /// <summary>
        /// Create search criteria for the database query containing 
        /// all parts of the search.
        /// </summary>
        public static string CreateSearchSQL(string field, List<DBParameter> parameters)
        {
            var sql = new StringBuilder();

            sql.Append(" ( ");
            // Every term must match the same field, because the terms are joined with AND. The
            // parameter names must line up with the ones CreateParameterList produced for the same
            // list.
            for (var i = 0; i < parameters.Count; i++)
            {
                if (i > 0)
                {
                    sql.Append(" AND ");
                }
                // The field name is inserted into the SQL text as it is, and only the terms are
                // passed as parameters.
                sql.AppendFormat(" {0} LIKE @{1} ", field, parameters[i].ParameterName);
            }
            // With no parameters the result is " (  ) ", so callers should not pass an empty list.
            sql.Append(" ) ");

            return sql.ToString();
        }
    }
}

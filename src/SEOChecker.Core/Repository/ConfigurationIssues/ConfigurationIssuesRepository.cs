/*
 * Keeps the results of configuration validation runs in the SEOChecker_ConfigurationIssues table
 * and reads them back as ConfigurationValidationErrorView items. Save first stamps every open,
 * non-ignored row as resolved. Then, for each new result whose ErrorCode is not on the ignore
 * list, it either clears ResolvedDate on an existing row with that ErrorCode or inserts a new row,
 * so only issues missing from the latest run stay resolved. GetAll filters rows by the Ignore
 * flag, error type and resolution date. AddItemToIgnoreList, ClearAllIssues and DeleteItem change
 * rows by IssueId or in bulk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using NPoco;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Extensions.DTOMappingExtensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Models.DTO;
using SEOChecker.Core.Providers;
using SEOChecker.Extensions.Validation.ConfigurationValidation;

namespace SEOChecker.Core.Repository.ConfigurationIssues
{
    /// <summary>
    /// Adds the table row's IssueId, Ignore flag and ResolvedDate to a validation error; the
    /// queries here treat a null ResolvedDate as an open issue.
    /// </summary>
    public class ConfigurationValidationErrorView : ConfigurationValidationError
    {
        public ConfigurationValidationErrorView() { }
        public ConfigurationValidationErrorView(int issueId)
        {
            IssueId = issueId;
        }
        public int IssueId { get; set; }
        public bool Ignore { get; set; }        
        public DateTime? ResolvedDate { get; set; }
    }


    public class ConfigurationIssuesRepository : SingleTon<ConfigurationIssuesRepository>, IConfigurationIssuesRepository
    {

        /// <summary>
        /// Lists non-ignored issues; with includeResolvedDate null only open ones come back.
        /// </summary>
        public IEnumerable<ConfigurationValidationErrorView> GetAll(bool showWarnings, bool showErrors, DateTime? includeResolvedDate)
        {
            return this.GetAll(showWarnings, showErrors, includeResolvedDate, false);
        }

        /// <summary>
        /// Returns ignored rows of both types, but only those with no ResolvedDate, because the
        /// date filter passed is null.
        /// </summary>
        public IEnumerable<ConfigurationValidationErrorView> GetAllIgnoredItems()
        {
            return this.GetAll(true, true, null, true);
        }

        IEnumerable<ConfigurationValidationErrorView> GetAll(bool showWarnings, bool showErrors, DateTime? includeResolvedDate, bool ignored)
        {
            var sb = new StringBuilder();
            sb.Append("SELECT * FROM SEOChecker_ConfigurationIssues WHERE [Ignore] = @0 ");
            sb.Append(" AND ( ");
            if (showWarnings && showErrors)
            {
                sb.Append(" ( ErrorType = 'Warning' OR ErrorType = 'Error' ) ");
            }
            else if (showWarnings)
            {
                sb.Append(" ErrorType = 'Warning' ");
            }
            else if (showErrors)
            {
                sb.Append(" ErrorType = 'Error' ");
            }
            else
            {
                // With neither type chosen the filter asks for ErrorType 'None', so only rows
                // stored with that type match.
                sb.Append(" ErrorType = 'None' ");

            }
            // Open issues, and when a date is given also those resolved since, of the chosen
            // types, inside the Ignore filter.
            sb.Append(" AND (ResolvedDate is NULL ");
            if (includeResolvedDate.HasValue)
            {
                // The date is always passed as @1, as DBNull when absent, so the argument list is
                // the same whether or not this clause is used.
                sb.Append(" OR ResolvedDate >= @1 ");
            }
            sb.Append(" ) ) ");
            sb.Append(" ORDER BY Category,error, ValidatorAlias");

            // ToList runs the query at once, but the mapping to views in Select is lazy and runs
            // each time the result is enumerated.
            return ContextHelper.DataBase.Query<SEOCheckerConfigurationIssuesDTO>(sb.ToString().ParseEscapedColumns(), ignored, includeResolvedDate.GetValueOrDBNull()).ToList()
                .Select<SEOCheckerConfigurationIssuesDTO, ConfigurationValidationErrorView>(item=>item.ToConfigurationValidationErrorView());
        }

        /// <summary>
        /// Order matters: the bulk resolve must come before the loop, because the loop reopens the
        /// rows of issues still present; run afterwards, it would close them again. Ignored rows
        /// are left untouched by the bulk update.
        /// </summary>
        public void Save(List<ConfigurationValidationError> result)
        {
            //mark all unresolved entries as resolved
            ContextHelper.DataBase.Execute("UPDATE SEOChecker_ConfigurationIssues SET ResolvedDate = @0 where ResolvedDate is null AND [Ignore] = 0".ParseEscapedColumns(), DateTime.Now);

            foreach (var item in result)
            {
                // An ErrorCode with any ignored row is skipped entirely, so it is neither reopened
                // nor inserted again.
                if (!this.IgnoreItem(item))
                {
                    // A failure on one item is logged and the loop goes on, so one bad item does
                    // not stop the rest from being saved.
                    try
                    {
                        this.LogValidationIssue(item);
                    }
                    catch (Exception ex)
                    {
                        LogProvider.Logging.AddError<ConfigurationIssuesRepository>(string.Format("Error when saving result for object {0}", item), ex);
                    }
                }
            }
        }

        /// <summary>
        /// Matching is by ErrorCode only; the new item's text, category and type are not written
        /// onto an existing row that gets reopened.
        /// </summary>
        void LogValidationIssue(ConfigurationValidationError item)
        {
            if (this.IsAlreadyLogged(item))
            {
                this.SetLatestItemToUnResolved(item);
            }
            else
            {
                // New rows start with Ignore 0 and CrawlDate set to now; ResolvedDate is not given
                // in the insert.
                ContextHelper.DataBase.Execute("INSERT INTO SEOChecker_ConfigurationIssues (Error,ErrorDescription, ValidatorAlias, ErrorCode,[Ignore],ErrorType,Category,CrawlDate) VALUES (@0, @1,@2, @3,0, @4,@5,@6)".ParseEscapedColumns(), item.Error.GetValueOrDBNull(), item.ErrorDescription.GetValueOrDBNull(), item.ValidatorAlias, item.ErrorCode, item.ErrorType.ToString(), item.Category.GetValueOrDBNull(), DateTime.Now);
            }
        }

        public void AddItemToIgnoreList(int issueId)
        {
            ContextHelper.DataBase.Execute("UPDATE SEOChecker_ConfigurationIssues SET [Ignore] = 1 WHERE IssueId = @0".ParseEscapedColumns(), issueId);
        }

        public void DeleteItem(int issueId)
        {
            ContextHelper.DataBase.Execute("DELETE FROM SEOChecker_ConfigurationIssues WHERE IssueId = @0".ParseEscapedColumns(), issueId);
        }

        bool IsAlreadyLogged(ConfigurationValidationError item)
        {
            var result = GetLatestResolvedItem(item);
            // A null or zero issueId counts as not logged.
            return result.HasValue && result > 0;
        }

        void SetLatestItemToUnResolved(ConfigurationValidationError item)
        {
            var issueId = GetLatestResolvedItem(item) ?? 0;
            if (issueId != 0)
            {
                ContextHelper.DataBase.Execute("UPDATE SEOChecker_ConfigurationIssues SET ResolvedDate = NULL WHERE IssueId= @0".ParseEscapedColumns(), issueId);
            }
        }

        /// <summary>
        /// Returns the issueId of the first row the query yields for this ErrorCode; there is no
        /// filter on Ignore or ResolvedDate and no ORDER BY.
        /// </summary>
        int? GetLatestResolvedItem(ConfigurationValidationError item)
        {
            return ContextHelper.DataBase.ExecuteScalar<int?>("SELECT issueId FROM SEOChecker_ConfigurationIssues WHERE ErrorCode = @0 ".ParseEscapedColumns(), item.ErrorCode);
        }

        /// <summary>
        /// True when any row with this ErrorCode has Ignore = 1.
        /// </summary>
        bool IgnoreItem(ConfigurationValidationError item)
        {
            return ContextHelper.DataBase.ExecuteScalar<int>("SELECT COUNT(*) FROM SEOChecker_ConfigurationIssues WHERE ErrorCode = @0 AND [Ignore] =1 ".ParseEscapedColumns(), item.ErrorCode) > 0;
        }

        /// <summary>
        /// Clears the list by ignoring rows rather than deleting them: every row with Ignore 0 or
        /// NULL is set to 1, which also makes Save skip those ErrorCodes from then on.
        /// </summary>
        public void ClearAllIssues()
        {
            ContextHelper.DataBase.Execute("UPDATE SEOChecker_ConfigurationIssues SET [Ignore] =1 WHERE( [Ignore] =0  OR [Ignore] is null )".ParseEscapedColumns());
        }
    }
}

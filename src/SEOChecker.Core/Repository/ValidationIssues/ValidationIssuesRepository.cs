/*
 * Stores page-validation errors in SEOChecker_ValidationIssues and reads them back joined to the
 * names of their document and template. Save first resolves every open, not-ignored issue of the
 * document. It then handles each reported error: skipped when a matching row blocks it, otherwise
 * a matching row is reopened, otherwise a new row is inserted. Issues no longer reported therefore
 * keep the resolved date set in that run. Lookups match rows by template regardless of document,
 * by validation type for global errors regardless of document, or per document.
 */
using NPoco;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Extensions.DTOMappingExtensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Models.DTO;
using SEOChecker.Extensions.Validation.PageValidation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SEOChecker.Core.Repository.ValidationIssues
{
    public class ValidationIssuesRepository : SingleTon<ValidationIssuesRepository>, IValidationIssuesRepository
    {
        /// <summary>
        /// Returns only open issues that are not on the ignore list.
        /// </summary>
        public IEnumerable<ValidationErrorView> GetAll(bool templateIssues, bool showWarnings, bool showErrors)
        {
            return GetAll(templateIssues, showWarnings, showErrors, false, null);
        }
        public IEnumerable<ValidationErrorView> GetAll(bool templateIssues, bool showWarnings, bool showErrors, DateTime? includeResolvedDate)
        {
            return GetAll(templateIssues, showWarnings, showErrors, false, includeResolvedDate);
        }
        /// <summary>
        /// Covers all types and both severities, but still only open rows, because no resolved date
        /// is passed.
        /// </summary>
        public IEnumerable<ValidationErrorView> GetIgnoredItems()
        {
            return GetAll(true, true, true, true, null);
        }

        /// <summary>
        /// Inner joins drop issues whose document or template alias has no matching node. The
        /// filters are appended as one block: with showErrors alone and a date d it reads AND (
        /// ErrorType = 'Error' AND (ResolvedDate is NULL OR ResolvedDate &gt;= d) ).
        /// </summary>
        private IEnumerable<ValidationErrorView> GetAll(bool templateIssues, bool showWarnings, bool showErrors, bool ignored, DateTime? includeResolvedDate)
        {
            var sql = Sql.Builder.Append(@"SELECT SEOChecker_ValidationIssues.*, umbracoNode.Text AS DocumentTitle,templateNode.Id as TemplateId, templateNode.Text as TemplateTitle
  FROM SEOChecker_ValidationIssues 
  INNER JOIN umbracoNode ON SEOChecker_ValidationIssues.DocumentID = umbracoNode.id  
  INNER JOIN cmsTemplate ON SEOChecker_ValidationIssues.Template ##collate## = cmsTemplate.Alias ##collate## 
  INNER JOIN umbracoNode AS templateNode ON cmsTemplate.NodeId = templateNode.id
  WHERE [Ignore] = @0 ".ParseEscapedColumns(), ignored);


            // Without template issues only Content rows are kept; with them no type filter is
            // added.
            if (!templateIssues)
            {
                sql.Append(@" AND ValidationType = 'Content' ");
            }

            sql.Append(@" AND ( ");

            if (showWarnings && showErrors)
            {
                sql.Append(@" ( ErrorType = 'Warning' OR ErrorType = 'Error' ) ");
            }
            else if (showWarnings)
            {
                sql.Append(@" ErrorType = 'Warning' ");
            }
            else if (showErrors)
            {
                sql.Append(@" ErrorType = 'Error' ");
            }
            else
            {
                // With neither severity selected, only rows typed None match.
                sql.Append(@" ErrorType = 'None' ");
            }

            // Open issues, and when a date is given also those resolved on or after it, of the
            // chosen types.
            sql.Append(@" AND (ResolvedDate is NULL ");

            if (includeResolvedDate != null)
            {
                sql.Append(@" OR ResolvedDate >= @0 ", includeResolvedDate);
            }

            sql.Append(@" ) ) ");
            sql.Append(@" ORDER BY Category, documentTitle, ValidatorAlias");

            // Lazy: the query runs when the result is enumerated.
            return ContextHelper.DataBase.Query<SEOCheckerValidationIssuesViewDTO>(sql).Select(item => item.ToValidationErrorView());
        }

        /// <summary>
        /// Includes resolved issues as well as open ones, since only the ignore flag is filtered.
        /// </summary>
        public List<ValidationErrorView> GetAll(int documentId)
        {
            // Issues with no matching template alias drop out, as in the filtered query, because
            // the joins are inner.
            return ContextHelper.DataBase.Fetch<SEOCheckerValidationIssuesViewDTO>(@"SELECT SEOChecker_ValidationIssues.*,umbracoNode.Text AS DocumentTitle,templateNode.Id as TemplateId, templateNode.Text as TemplateTitle  FROM 
SEOChecker_ValidationIssues INNER JOIN umbracoNode ON SEOChecker_ValidationIssues.DocumentID = umbracoNode.id AND SEOChecker_ValidationIssues.DocumentID = @0 
  INNER JOIN cmsTemplate ON SEOChecker_ValidationIssues.Template ##collate## = cmsTemplate.Alias ##collate## 
  INNER JOIN umbracoNode AS templateNode ON cmsTemplate.NodeId = templateNode.id
  WHERE [Ignore] = 0  
  order by Category, documentTitle, ValidatorAlias".ParseEscapedColumns(), documentId).Select(item => item.ToValidationErrorView()).ToList();
        }

        /// <summary>
        /// IgnoreItem and IsOnIgnoreList look for this flag when the document is validated again.
        /// </summary>
        public void AddItemToIgnoreList(int issueId)
        {
            ContextHelper.DataBase.Execute(@"UPDATE SEOChecker_ValidationIssues SET [Ignore] = 1 WHERE IssueId = @0".ParseEscapedColumns(), issueId);
        }

        public void RemoveItemFromIgnoreList(int issueId)
        {
            ContextHelper.DataBase.Execute(@"UPDATE SEOChecker_ValidationIssues SET [Ignore] = 0 WHERE IssueId = @0".ParseEscapedColumns(), issueId);
        }

        /// <summary>
        /// Marks first and removes after the loop, because a List cannot be changed while foreach
        /// walks it. ErrorCode is overwritten as the marker, so any error already carrying
        /// IGNORELIST is dropped as well.
        /// </summary>
        public void RemoveIgnoredItems(ValidationResult validationResult)
        {
            foreach (var validationError in validationResult.ValidationErrors)
            {
                if (IsOnIgnoreList(validationError))
                {
                    validationError.ErrorCode = "IGNORELIST";
                }
            }

            validationResult.ValidationErrors.RemoveAll(i => i.ErrorCode == "IGNORELIST");
        }

        public void DeleteItem(int issueId)
        {
            ContextHelper.DataBase.Execute("DELETE FROM SEOChecker_ValidationIssues WHERE IssueId = @0", issueId);
        }

        /// <summary>
        /// Order matters: resolving the document's open issues first lets LogValidationIssue reopen
        /// those still reported, while the rest keep the resolved date set now.
        /// </summary>
        public void Save(ValidationResult validationResult)
        {
            ClearLogForDocument(validationResult.DocumentId);

            foreach (var validationError in validationResult.ValidationErrors)
            {
                if (IgnoreItem(validationError) == false)
                {
                    LogValidationIssue(validationError);
                }
            }
        }

        /// <summary>
        /// Any matching row, resolved or open, is reopened by nulling ResolvedDate instead of
        /// inserting a second row. The lookup runs twice, once in each helper.
        /// </summary>
        private void LogValidationIssue(ValidationError item)
        {
            if (IsAlreadyLogged(item))
            {
                SetLatestItemToUnResolved(item);
                return;
            }

            ContextHelper.DataBase.Save(item.ToDto());
        }

        /// <summary>
        /// Set the resolved date of all open, not ignored items of the document to Now()
        /// </summary>
        /// <param name="documentId"></param>
        private void ClearLogForDocument(int documentId)
        {
            // Ignored rows keep their state, and every row resolved by one call gets the same
            // DateTime.Now value, bound as @1.
            ContextHelper.DataBase.Execute(@"UPDATE SEOChecker_ValidationIssues SET ResolvedDate = @1 WHERE ResolvedDate IS NULL AND DocumentID= @0 and [Ignore] = 0 ".ParseEscapedColumns(), documentId, DateTime.Now);
        }

        private bool IsAlreadyLogged(ValidationError item)
        {
            var resolvedItem = GetLatestResolvedItem(item);

            // A null scalar means no row matched; the > 0 test also rejects an id of 0.
            return resolvedItem != null && resolvedItem > 0;
        }

        private void SetLatestItemToUnResolved(ValidationError item)
        {
            var existingItemId = GetLatestResolvedItem(item).GetValueOrDefault(0);

            if (existingItemId != 0)
            {
                ContextHelper.DataBase.Execute("UPDATE SEOChecker_ValidationIssues SET ResolvedDate = NULL WHERE IssueId= @0", existingItemId);
            }
            
        }

        /// <summary>
        /// Returns the issueId of the first row the database yields, or null when nothing matches.
        /// The query has no ordering and no filter on ResolvedDate.
        /// </summary>
        private int? GetLatestResolvedItem(ValidationError item)
        {
            // Template errors ignore the document, so one row stands for the template across
            // documents. A row with a null Error matches any error text.
            if (item.ValidationType == ValidationType.Template)
            {
                return ContextHelper.DataBase.ExecuteScalar<int?>(@"SELECT issueId FROM SEOChecker_ValidationIssues WHERE (Error is null or Error=@3) AND (Template = @2 AND ValidatorAlias = @1 AND ErrorCode = @0 )",
                    item.ErrorCode, item.ValidatorAlias, item.Template.GetValueOrDBNull(), item.Error.GetValueOrDBNull());
            }

            if (item.GlobalError == true)
            {
                return ContextHelper.DataBase.ExecuteScalar<int?>(@"SELECT issueId FROM SEOChecker_ValidationIssues WHERE ValidationType = @2 AND Error = @3 AND ValidatorAlias = @1 AND ErrorCode = @0 ",
                    item.ErrorCode, item.ValidatorAlias, item.ValidationType.ToString(), item.Error.GetValueOrDBNull());
            }

            // Error = @4 uses SQL equality, so a null Error on the item or the row matches nothing
            // in this branch or in the global one.
            return ContextHelper.DataBase.ExecuteScalar<int?>(@"SELECT issueId FROM SEOChecker_ValidationIssues WHERE DocumentID = @0 AND ValidationType = @3 AND Error = @4 AND ValidatorAlias = @2 AND ErrorCode = @1 ",
                item.DocumentID, item.ErrorCode, item.ValidatorAlias, item.ValidationType.ToString(), item.Error.GetValueOrDBNull());
        }

        /// <summary>
        /// Decides whether Save skips an error. It has no global branch, so global errors are
        /// matched per document here.
        /// </summary>
        private bool IgnoreItem(ValidationError item)
        {
            if (item.ValidationType == ValidationType.Template)
            {
                // A template row counts when it is ignored or still open. ClearLogForDocument only
                // resolves the current document's rows, so an open row left by another document
                // using the same template also makes this error skip.
                return ContextHelper.DataBase.ExecuteScalar<int>(@"SELECT COUNT(*) FROM SEOChecker_ValidationIssues WHERE (Error is null or Error=@3) AND (Template = @2 AND ValidatorAlias = @1 AND ErrorCode = @0 ) AND ([Ignore] = 1 OR ResolvedDate is null) ".ParseEscapedColumns(),
                    item.ErrorCode, item.ValidatorAlias, item.Template.GetValueOrDBNull(), item.Error.GetValueOrDBNull()) > 0;
            }

            // Because [Ignore] = 1 is required, a row counts only when ignored, whether open or
            // resolved.
            return ContextHelper.DataBase.ExecuteScalar<int>(@"SELECT COUNT(*) FROM SEOChecker_ValidationIssues WHERE DocumentID = @0 AND ValidationType = @3 AND Error = @4 AND ValidatorAlias = @2 AND ErrorCode = @1 And [Ignore] = 1 AND ([Ignore] = 1 OR ResolvedDate is null) ".ParseEscapedColumns(),
                item.DocumentID, item.ErrorCode, item.ValidatorAlias, item.ValidationType.ToString(), item.Error.GetValueOrDBNull()) > 0;
        }

        /// <summary>
        /// Like IgnoreItem, but counts only ignored rows, open or resolved, and has a separate
        /// global branch.
        /// </summary>
        private bool IsOnIgnoreList(ValidationError item)
        {
            if (item.ValidationType == ValidationType.Template)
            {
                return ContextHelper.DataBase.ExecuteScalar<int>(@"SELECT COUNT(*) FROM SEOChecker_ValidationIssues WHERE (Error is null or Error=@3) AND (Template = @2 AND ValidatorAlias = @1 AND ErrorCode = @0 ) AND [Ignore] = 1 ".ParseEscapedColumns(),
                    item.ErrorCode, item.ValidatorAlias, item.Template.GetValueOrDBNull(), item.Error.GetValueOrDBNull()) > 0;
            }

            if (item.GlobalError == true)
            {
                return ContextHelper.DataBase.ExecuteScalar<int>(@"SELECT COUNT(*) FROM SEOChecker_ValidationIssues WHERE ValidationType = @2 AND Error = @3 AND ValidatorAlias = @1 AND ErrorCode = @0 AND [Ignore] = 1 ".ParseEscapedColumns(),
                    item.ErrorCode, item.ValidatorAlias, item.ValidationType.ToString(), item.Error.GetValueOrDBNull()) > 0;
            }

            return ContextHelper.DataBase.ExecuteScalar<int>(@"SELECT COUNT(*) FROM SEOChecker_ValidationIssues WHERE DocumentID = @0 AND ValidationType = @3 AND Error = @4 AND ValidatorAlias = @2 AND ErrorCode = @1 And [Ignore] = 1 ".ParseEscapedColumns(),
                item.DocumentID, item.ErrorCode, item.ValidatorAlias, item.ValidationType.ToString(), item.Error.GetValueOrDBNull()) > 0;
        }
        /// <summary>
        /// Removes every issue not on the ignore list, open or resolved, so only ignored rows
        /// remain.
        /// </summary>
        public void ClearAllIssues()
        {
            ContextHelper.DataBase.Execute(@"DELETE FROM SEOChecker_ValidationIssues WHERE( [Ignore] =0  OR [Ignore] is null )".ParseEscapedColumns());
        }
    }
}

/*
 * Reads content validation issues from SEOChecker_ValidationIssues, joined to umbracoNode for the
 * document title, and marks or removes them by IssueId. Both GetAll overloads return only
 * non-ignored rows of ValidationType 'content', sorted by title and then by validator alias, and
 * copy them into ContentValidationError objects.
 */
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core.Extensions;
using SEOChecker.Extensions.Validation.PageValidation;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Models.DTO;

namespace SEOChecker.Core.Repository.ContentIssues
{
    public class ContentIssuesRepository : SingleTon<ContentIssuesRepository>, IContentIssuesRepository
    {
        public List<ContentValidationError> GetAll()
        {
            var returnValues = new List<ContentValidationError>();
            // The inner join drops issues whose DocumentID has no umbracoNode row, and the node
            // text comes back under the alias DocumentTitle so the DTO can pick it up.
            var result = ContextHelper.DataBase.Fetch<ContentValidationErrorDTO>(
                "SELECT SEOChecker_ValidationIssues.*,umbracoNode.Text AS DocumentTitle  FROM SEOChecker_ValidationIssues INNER JOIN umbracoNode ON SEOChecker_ValidationIssues.DocumentID = umbracoNode.id WHERE [Ignore] = 0 and ValidationType='content' order by documentTitle, ValidatorAlias".ParseEscapedColumns())
                    .ToList();

            // Each DTO is copied field by field; IssueId goes through the constructor because its
            // setter is private.
            foreach (var item in result)
            {
                returnValues.Add(new ContentValidationError(item.IssueId)
                {
                    DocumentID = item.DocumentID,
                    DocumentTitle = item.DocumentTitle,
                    Ignore = item.Ignore,
                    ErrorCode = item.ErrorCode,
                    ValidatorAlias = item.ValidatorAlias,
                    Error = item.Error,
                    ErrorDescription = item.ErrorDescription,

                });
            }
            return returnValues;
        }

        public List<ContentValidationError> GetAll(int documentId)
        {
            var returnValues = new List<ContentValidationError>();
            // The document filter sits in the join condition; for an inner join this yields the
            // same rows as putting it in WHERE.
            var result = ContextHelper.DataBase.Fetch<ContentValidationErrorDTO>(
                "SELECT SEOChecker_ValidationIssues.*,umbracoNode.Text AS DocumentTitle  FROM SEOChecker_ValidationIssues INNER JOIN umbracoNode ON SEOChecker_ValidationIssues.DocumentID = umbracoNode.id AND SEOChecker_ValidationIssues.DocumentID = @0 WHERE [Ignore] = 0 and ValidationType='content' order by documentTitle, ValidatorAlias".ParseEscapedColumns(), documentId);

            foreach (var item in result)
            {
                // ErrorDescription is copied here as well, matching the other overload.
                returnValues.Add(new ContentValidationError(item.IssueId)
                {
                    DocumentID = item.DocumentID,
                    DocumentTitle = item.DocumentTitle,
                    Ignore = item.Ignore,
                    ErrorCode = item.ErrorCode,
                    ValidatorAlias = item.ValidatorAlias,
                    Error = item.Error,
                    ErrorDescription = item.ErrorDescription,
                });
            }
            return returnValues;
        }




        /// <summary>
        /// Ignored rows drop out of both GetAll results but stay in the table.
        /// </summary>
        public void AddItemToIgnoreList(int issueId)
        {
            ContextHelper.DataBase.Execute("UPDATE SEOChecker_ValidationIssues SET [Ignore] = 1 WHERE IssueId = @0".ParseEscapedColumns(), issueId);
        }

        /// <summary>
        /// Removes the row whatever its Ignore value; an unknown issueId affects no rows.
        /// </summary>
        public void DeleteItem(int issueId)
        {
            ContextHelper.DataBase.Execute("DELETE FROM SEOChecker_ValidationIssues WHERE IssueId = @0", issueId);
        }
    }
}

/*
 * Contract for content validation errors: list all of them or those of one document id, and ignore
 * or delete one by its issue id.
 */
using System.Collections.Generic;
using SEOChecker.Core.Repository.ContentIssues;

namespace SEOChecker.Core.Repository
{
    public interface IContentIssuesRepository
    {
        List<ContentValidationError> GetAll();
        List<ContentValidationError> GetAll(int documentId);
        void AddItemToIgnoreList(int issueId);
        void DeleteItem(int issueId);
    }
}

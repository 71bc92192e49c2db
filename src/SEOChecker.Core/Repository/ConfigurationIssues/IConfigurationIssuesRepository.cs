/*
 * Storage contract for configuration validation issues: listing filtered by the warning and error
 * flags and an optional includeResolvedDate, ignoring or deleting an issue by id, saving a batch
 * of errors, and clearing all issues.
 */
using System;
using System.Collections.Generic;
using SEOChecker.Extensions.Validation.ConfigurationValidation;

namespace SEOChecker.Core.Repository.ConfigurationIssues
{
    public interface IConfigurationIssuesRepository
    {
        IEnumerable<ConfigurationValidationErrorView> GetAll(bool showWarnings, bool showErrors, DateTime? includeResolvedDate);
        void AddItemToIgnoreList(int issueId);
        void DeleteItem(int issueId);
        void Save(List<ConfigurationValidationError> validationResult);
        void ClearAllIssues();
    }
}

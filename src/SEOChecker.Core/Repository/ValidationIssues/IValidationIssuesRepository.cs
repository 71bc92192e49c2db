/*
 * Declares storage of page validation issues. ValidationErrorView entries can be listed with
 * template, warning and error flags and an optional resolved-date cutoff, or listed per document.
 * Issues can be moved on and off an ignore list, and ValidationResult data can be saved or pruned.
 */
using System;
using System.Collections.Generic;

namespace SEOChecker.Core.Repository.ValidationIssues
{
    public interface IValidationIssuesRepository
    {
        IEnumerable<ValidationErrorView> GetAll(bool templateIssues, bool showWarnings, bool showErrors, DateTime? includeResolvedDate);

        List<ValidationErrorView> GetAll(int documentId);

        void AddItemToIgnoreList(int issueId);

        void RemoveItemFromIgnoreList(int issueId);

        void RemoveIgnoredItems(SEOChecker.Extensions.Validation.PageValidation.ValidationResult validationResult);

        void DeleteItem(int issueId);

        void Save(SEOChecker.Extensions.Validation.PageValidation.ValidationResult validationResult);

        void ClearAllIssues();
    }
}

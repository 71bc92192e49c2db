/*
 * Extends a validation error with what the issue list shows: its stored issue id, ignore flag,
 * template and document names, and resolved date, where null marks an open issue.
 */
using SEOChecker.Extensions.Validation.PageValidation;
using System;

namespace SEOChecker.Core.Repository.ValidationIssues
{
    public class ValidationErrorView : ValidationError
    {
        public ValidationErrorView()
        {

        }

        public ValidationErrorView(int issueId)
        {
            this.IssueId = issueId;
        }

        public int IssueId { get; private set; }

        public bool Ignore { get; set; }

        public string TemplateTitle { get; set; }

        public string TemplateID { get; set; }

        public string DocumentTitle { get; set; }
        public DateTime? ResolvedDate { get; set; }
    }
}

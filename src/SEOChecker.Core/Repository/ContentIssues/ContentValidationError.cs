/*
 * Content validation error carrying its database IssueId, which is set only through the
 * constructor, along with the Ignore flag and the document's title.
 */
using SEOChecker.Extensions.Validation.PageValidation;

namespace SEOChecker.Core.Repository.ContentIssues
{
    public class ContentValidationError : ValidationError
    {
        public ContentValidationError() { }
        public ContentValidationError(int issueId)
        {
            IssueId = issueId;
        }

        public int IssueId { get; private set; }
        public bool Ignore { get; set; }
        public string DocumentTitle { get; set; }
    }
}

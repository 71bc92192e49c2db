/*
 * Plain carrier for one validation issue together with its document's title. It has no NPoco
 * attributes, so no table is created for it.
 */
namespace SEOChecker.Core.Models.DTO
{
    public class ContentValidationErrorDTO
    {
        public int IssueId { get; set; }

        public int DocumentID { get; set; }

        public string DocumentTitle { get; set; }

        public bool Ignore { get; set; }

        public string ErrorCode { get; set; }

        public string ValidatorAlias { get; set; }

        public string Error { get; set; }

        public string ErrorDescription { get; set; }
    }
}

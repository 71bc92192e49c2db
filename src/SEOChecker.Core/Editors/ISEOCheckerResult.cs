/*
 * Contract for a result that carries an issue id, which can be both read and set.
 */
namespace SEOChecker.Core.Editors
{
    public interface ISEOCheckerResult
    {
        int IssueId { get; set; }
    }
}

/*
 * Holds one imported row: a source URL, a target URL and an integer target id.
 */
namespace SEOChecker.Extensions.Providers.RedirectImportProviders
{
    public class RedirectImportInfo
    {
        public string SourceUrl { get; set; }
        public string TargetUrl { get; set; }
        public int TargetId { get; set; }
    }
}

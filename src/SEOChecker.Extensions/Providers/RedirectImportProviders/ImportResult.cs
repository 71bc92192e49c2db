using System.Collections.Generic;
using SEOChecker.Extensions.Providers.RedirectExportProviders;

namespace SEOChecker.Extensions.Providers.RedirectImportProviders
{
    /// <summary>
    /// Counts of an import, and the rows that could not be used.
    /// </summary>
    public class ImportResult
    {
        public ImportResult()
        {
            IgnoredRedirects = new List<RedirectExportInfo>();
        }

        public int ImportedRedirectCount { get; set; }

        public int IgnoredRedirectCount => IgnoredRedirects.Count;

        public List<RedirectExportInfo> IgnoredRedirects { get; private set; }
    }
}

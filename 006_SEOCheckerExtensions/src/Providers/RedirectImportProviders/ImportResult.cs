namespace SEOChecker.Extensions.Providers.RedirectImportProviders
{
    /// <summary>
    /// Holds no data.
    /// </summary>
    public class ImportResult
    {
        public ImportResult()
        {
        }
    }
}

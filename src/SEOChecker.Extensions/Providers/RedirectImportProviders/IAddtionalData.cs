namespace SEOChecker.Extensions.Providers.RedirectImportProviders
{
    /// <summary>
    /// Marker for the options an import provider gets beside the file (worksheet, separators...).
    /// </summary>
    public interface IAddtionalData
    {
    }
}

using SEOChecker.Extensions.Providers.RedirectImportProviders;

namespace SEOChecker.Providers.ImportRedirectProviders
{
    /// <summary>
    /// The worksheet an Excel import reads.
    /// </summary>
    public class ExcelImportproviderData : IAddtionalData
    {
        public string Worksheet { get; set; }
    }

    /// <summary>
    /// How a CSV file separates its fields and quotes its texts (empty: no quotes).
    /// </summary>
    public class CsvImportProviderData : IAddtionalData
    {
        public string FieldSeparator { get; set; }
        public string TextIndicator { get; set; }
    }
}

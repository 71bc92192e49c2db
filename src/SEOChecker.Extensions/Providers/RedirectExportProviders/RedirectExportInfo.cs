/*
 * Serializable pair of source and target URL strings that describes one redirect.
 */
namespace SEOChecker.Extensions.Providers.RedirectExportProviders
{
    using System;

    [Serializable]
    public class RedirectExportInfo
    {
        public string SourceUrl { get; set; }
        public string TargetUrl { get; set; }
    }
}

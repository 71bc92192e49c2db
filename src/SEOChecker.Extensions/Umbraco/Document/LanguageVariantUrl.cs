namespace SEOChecker.Extensions.Umbraco.Document
{
    /// <summary>
    /// One language version of a page. Url holds an absolute or a relative URL, depending on which
    /// list of IUmbracoDocument it comes from.
    /// </summary>
    public class LanguageVariantUrl
    {
        /// <summary>
        /// The IETF code of the language the url is from
        /// </summary>
        public string IsoCode { get; set; }

        /// <summary>
        /// Url for the language specified via IsoCode
        /// </summary>
        public string Url { get; set; }
    }
}

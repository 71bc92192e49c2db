namespace SEOChecker.Extensions.Umbraco.Document
{
    using SEOChecker.Extensions.Umbraco.Context;
    using System.Collections.Generic;

    /// <summary>
    /// Represents an abstract type for a Umbraco Doc.
    /// </summary>
    public interface IUmbracoDocument
    {
        /// <summary>
        /// Culture and segment are settable, so the same document can be read as different
        /// variants.
        /// </summary>
        string Culture { get; set; }
        string Segment { get; set; }

        /// <summary>
        /// Id of the document
        /// </summary>
        int DocumentId { get; }

        /// <summary>
        /// Alias of the template of the document
        /// </summary>
        string TemplateAlias { get; }

        /// <summary>
        /// Alias of the document type of the document
        /// </summary>
        string DocumentTypeAlias { get; }

        /// <summary>
        /// The Property Alias of the SEO Checker property
        /// </summary>
        string SEOCheckerPropertyAlias { get; }

        /// <summary>
        /// The Property Alias of the Social Data property
        /// </summary>
        string SEOCheckerSocialPropertyAlias { get; }

        /// <summary>
        /// The Property Alias of the Robots data type
        /// </summary>
        string SEOCheckerRobotsDataTypeAlias { get; }

        /// <summary>
        /// Configuration of the document. Cen be used if the values for meta data should be take from the document itself instead of SEO properties
        /// </summary>
        DocumentTypeConfig SEOConfiguration { get; }

        /// <summary>
        /// The state of the Document/Page e.g. Published, Unpublished, HasPendingChanges
        /// </summary>
        DocumentState DocumentState { get; }

        /// <summary>
        /// The absolute URL of the page
        /// </summary>
        string Url { get; }

        /// <summary>
        /// The relative URL of the page
        /// </summary>
        string RelativeUrl { get; }

        /// <summary>
        /// The Focus Keyword for the document. 
        /// The Focus Keyword is required by publishing if ValidateOnPublish is set to true in the configuration file
        /// </summary>
        string FocusKeyword { get; }

        /// <summary>
        /// The path to the document in the umbraco tree e.g.{ -1, 1023, 1037}
        /// </summary>
        string Path { get; }

        /// <summary>
        /// Indicates if the page is protected
        /// </summary>
        bool IsProtected { get; }

        /// <summary>
        /// Required to find the current host
        /// Mainly used for security reasons
        /// </summary>
        IContextInfo ContextInfo { get; }

        /// <summary>
        /// All properties of the document
        /// </summary>
        List<DocumentProperty> Properties { get; }

        /// <summary>
        /// The parent document/page
        /// </summary>
        IUmbracoDocument Parent { get; }

        /// <summary>
        /// Returns a value for the given property alias
        /// </summary>
        /// <typeparam name="T">Expected return type</typeparam>
        /// <param name="propertyAlias">Alias of the property</param>
        /// <param name="culture">The culture of the page</param>
        /// <param name="segment">The segment of the page</param>
        /// <returns></returns>
        T GetPropertyValue<T>(string propertyAlias, string culture = null, string segment = null);

        /// <summary>
        /// Returns a value for the given property alias
        /// If the value is null/empty, the method tries to find the value from the parent node
        /// </summary>
        /// <typeparam name="T">Expected return type</typeparam>
        /// <param name="propertyAlias">Alias of the property</param>
        /// <param name="recursive">true =the method tries to find the value from the parent node/false = the value will not be taken from parent</param>
        /// <param name="culture">The culture of the page</param>
        /// <param name="segment">The segment of the page</param>
        /// <returns></returns>
        T GetPropertyValue<T>(string propertyAlias, bool recursive, string culture = null, string segment = null);

        /// <summary>
        /// Returns the absolute Url
        /// </summary>
        /// <param name="relativeUrl">Relative Url to use, null if default</param>
        /// <returns></returns>
        string GetCanonicalUrl(string relativeUrl);

        /// <summary>
        /// Returns all language variants of the page incl. all absolute URLs
        /// empty list if the document does not contain any language variant urls
        /// </summary>
        IEnumerable<LanguageVariantUrl> LanguageVariantUrls { get; }

        /// <summary>
        /// Returns all language variants of the page incl. all relative URLs
        /// empty list if the document does not contain any language variant urls
        /// </summary>
        IEnumerable<LanguageVariantUrl> LanguageRelativeUrls { get; }
    }
}

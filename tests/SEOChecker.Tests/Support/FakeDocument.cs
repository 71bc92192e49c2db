using System.Collections.Generic;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;

namespace SEOChecker.Tests.Support
{
    /// <summary>A page for the validators that need no content from the host.</summary>
    public class FakeDocument : IUmbracoDocument
    {
        public string Culture { get; set; }
        public string Segment { get; set; }
        public int DocumentId { get; set; } = 1100;
        public string TemplateAlias { get; set; } = "page";
        public string DocumentTypeAlias { get; set; } = "page";
        public string SEOCheckerPropertyAlias => "seo";
        public string SEOCheckerSocialPropertyAlias => "social";
        public string SEOCheckerRobotsDataTypeAlias => "robots";
        public DocumentTypeConfig SEOConfiguration { get; set; } = new DocumentTypeConfig();
        public DocumentState DocumentState { get; set; } = DocumentState.Published;
        public string Url { get; set; } = "http://localhost/about-us/";
        public string RelativeUrl { get; set; } = "/about-us/";
        public string FocusKeyword { get; set; }
        /// <summary>
        /// Ancestor ids from -1 down to the page itself; 1050 is the root node that Settings.Full
        /// configures.
        /// </summary>
        public string Path { get; set; } = "-1,1050,1100";
        public bool IsProtected { get; set; }
        /// <summary>
        /// Null unless the test sets it.
        /// </summary>
        public IContextInfo ContextInfo { get; set; }
        public List<DocumentProperty> Properties { get; } = new List<DocumentProperty>();
        /// <summary>
        /// No parent, so any walk up the tree stops at this page.
        /// </summary>
        public IUmbracoDocument Parent => null;
        /// <summary>
        /// Both overloads ignore alias, culture, segment and recursion: strings come back null and
        /// numbers zero.
        /// </summary>
        public T GetPropertyValue<T>(string propertyAlias, string culture = null, string segment = null) => default(T);
        public T GetPropertyValue<T>(string propertyAlias, bool recursive, string culture = null, string segment = null) => default(T);
        public string GetCanonicalUrl(string relativeUrl) => "http://localhost" + relativeUrl;
        public IEnumerable<LanguageVariantUrl> LanguageVariantUrls { get; } = new List<LanguageVariantUrl>();
        public IEnumerable<LanguageVariantUrl> LanguageRelativeUrls { get; } = new List<LanguageVariantUrl>();
    }

    public class FakeContext : IContextInfo
    {
        public string Host => "localhost";
        public string Scheme => "http";
        public string Url => "http://localhost";
        public string UserAgent => "SEO-Checker-DocumentValidator/1.0";
        public bool EditMode { get; set; }
        public bool HideTopLevelNodeFromPath => true;
        public string DomainAndRootNode => "localhost";
        public string Path => "/";
    }
}

/*
 * Wraps an Umbraco document as a flat list of DocumentProperty entries, together with its aliases,
 * state, path and per-culture URLs, for a given culture and segment. The source can be editable
 * IContent or a cached IPublishedContent. The constructors copy these values eagerly, while the
 * SEO configuration, focus keyword and parent load lazily on first read under one shared lock.
 * Property lookups in the base class filter by alias, culture and segment, and can climb the
 * parent chain. Canonical URLs use the first root-node configuration on the path that has a
 * canonical domain, falling back to the request base URL.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Config;
using SEOChecker.Core.DataTypeValues;
using SEOChecker.Core.Extensions.UmbracoExtensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco;
using SEOChecker.Extensions.Umbraco.Context;
using SEOChecker.Extensions.Umbraco.Document;
using Umbraco.Core.Models;
using Umbraco.Core.Models.PublishedContent;

namespace SEOChecker.Core.Umbraco.DocumentWrappers
{
	public class UmbracoDocument : UmbracoDocumentBase, IUmbracoDocument
    {
        /// <summary>
        /// Stays Unpublished unless a constructor sets it: the IPublishedContent constructor sets
        /// Published only when the node is not null.
        /// </summary>
        private readonly DocumentState _documentState = DocumentState.Unpublished;

        private readonly int _documentId;
        private DocumentTypeConfig _seoConfiguration;
        private readonly string _doctypeAlias = string.Empty;
        private readonly string _templateAlias = string.Empty;
        private readonly IContextInfo _contextInfo;

        /// <summary>
        /// Loads the editable content by id from the content service and delegates to the IContent
        /// constructor.
        /// </summary>
        public UmbracoDocument(int documentId, IContextInfo info, string culture, string segment) : this(ContextHelper.Services.ContentService.GetById(documentId), info, culture, segment)
        { }

		private readonly object _lock = new object();
        private readonly List<LanguageVariantUrl> _languageVariantUrls = new List<LanguageVariantUrl>();
        private readonly List<LanguageVariantUrl> _languageRelativeUrls = new List<LanguageVariantUrl>();
		
		public UmbracoDocument(IContent doc, IContextInfo info, string culture, string segment)
        {
			Culture = culture;
			Segment = segment;
 
            // The cached node supplies only the document type alias. If the document isn't in the
            // published cache, the alias comes from the IContent instead.
            var node = ContextHelper.EnsuredContext().ContentCache.GetById(doc.Id);

			_documentId = doc.Id;
            _doctypeAlias = node != null ? node.ContentType.Alias : doc.ContentType.Alias;
			_templateAlias = doc.GetTemplateAlias();

			_documentState = DetermineDocumentState(doc);

            _contextInfo = info;

            _parentId = doc.ParentId;
            _path = doc.Path;
            // Computed after _path is assigned, because the Path property reads that field.
            _isProtected = ProtectionHelper.IsProtected(this.Path);

			foreach (var p in doc.Properties)
			{
                // Keys each property by its numeric id as an invariant string and reads its value
                // for this wrapper's culture and segment.
                Properties.Add(new DocumentProperty(p.Id.ToString(CultureInfo.InvariantCulture), p.PropertyType.PropertyEditorAlias, p.PropertyType.Alias, p.GetValue(Culture, Segment), Culture, Segment));
			}

            // The @-prefixed pseudo-properties make the name and dates reachable through the same
            // GetPropertyValue lookup as real properties.
            Properties.Add(new DocumentProperty("@nodeName", string.Empty, "@nodeName", doc.GetPublishName(Culture), Culture, Segment));
            Properties.Add(new DocumentProperty("@createDate", string.Empty, "@createDate", doc.CreateDate, Culture, Segment));
			Properties.Add(new DocumentProperty("@updateDate", string.Empty, "@updateDate", doc.UpdateDate, Culture, Segment));

            // Each published culture adds one relative entry and one canonical entry, so the two
            // lists stay in the same culture order.
            if (doc.PublishedCultures.Any())
            {
                foreach (var isoCode in doc.PublishedCultures)
                {
                    _languageRelativeUrls.Add(new LanguageVariantUrl
                    {
                        IsoCode = isoCode,
                        Url = UrlHelper.NiceRelativeUmbracoUrl(doc.Id, isoCode)
                    });
                    // GetCanonicalUrl runs only after Properties and _path are filled, because it
                    // reads seoForceHTTPS from the list and walks Path looking for a canonical
                    // domain.
                    _languageVariantUrls.Add(new LanguageVariantUrl
                    {
                        IsoCode = isoCode,
                        Url = GetCanonicalUrl(UrlHelper.NiceRelativeUmbracoUrl(doc.Id, isoCode))
                    });
                }
            }
            else
			{
                // As in the per-culture branch, a relative entry and a canonical entry are added.
                _languageRelativeUrls.Add(new LanguageVariantUrl
                {
                    IsoCode = null,
                    Url = UrlHelper.NiceRelativeUmbracoUrl(doc.Id, null)
                });
                _languageVariantUrls.Add(new LanguageVariantUrl
                {
                    IsoCode = null,
                    Url = GetCanonicalUrl(UrlHelper.NiceRelativeUmbracoUrl(doc.Id, null))
                });
            }
        }

        public UmbracoDocument(IPublishedContent node, IContextInfo info, string culture, string segment)
		{
			Culture = culture;
			Segment = segment;

			// With a null node every field keeps its default: id 0, empty aliases, Unpublished,
			// null context info, and no properties or URLs.
			if (node != null)
			{
				_documentId = node.Id;
                _doctypeAlias = node.GetDocumentTypeAlias();
                _templateAlias = node.GetTemplateAlias();

				_documentState = DocumentState.Published;

			    _contextInfo = info;
			    _path = node.Path;

                // A node with no parent gets 0, which the Parent getter treats as having no
                // parent.
                _parentId = node.Parent != null ? node.Parent.Id : 0;
				_isProtected = ProtectionHelper.IsProtected(Path);

				foreach (var p in node.Properties)
				{
                    // Keys each property by alias, stores the raw source value rather than a
                    // converted one, and leaves the editor alias empty.
                    Properties.Add(new DocumentProperty(p.Alias, string.Empty, p.Alias, p.GetSourceValue(Culture, Segment), Culture, Segment));
				}

                Properties.Add(new DocumentProperty("@nodeName", string.Empty, "@nodeName", node.GetNodename(culture), Culture, Segment));
                Properties.Add(new DocumentProperty("@createDate", string.Empty, "@createDate", node.CreateDate, Culture, Segment));
                Properties.Add(new DocumentProperty("@updateDate", string.Empty, "@updateDate", node.UpdateDate, Culture, Segment));

                // This constructor collects only canonical URLs, so LanguageRelativeUrls stays
                // empty for published nodes.
                foreach (var cultureInfo in node.Cultures)
				{
                    _languageVariantUrls.Add(new LanguageVariantUrl
                        {
                            IsoCode = cultureInfo.Value.Culture,
                            Url = GetCanonicalUrl(UrlHelper.NiceRelativeUmbracoUrl(node.Id, cultureInfo.Value.Culture))
                        });
				}
			}
        }

        public int DocumentId => _documentId;

        public DocumentTypeConfig SEOConfiguration
        {
            // Looked up by document type alias on first read and then kept. A null lookup result
            // is queried again on the next read.
            get
            {
                if (_seoConfiguration == null)
                {
                    lock (_lock)
                    {
                        _seoConfiguration = Configuration.GetDocumentTypeByAlias(_doctypeAlias);
                    }
                }

                return _seoConfiguration;
            }
        }

        public string TemplateAlias => _templateAlias;

        public string DocumentTypeAlias => _doctypeAlias;

        public DocumentState DocumentState => _documentState;

        public string Url => UrlHelper.GetFullUrl(DocumentId, _contextInfo.Url, Culture);
        public string RelativeUrl => UrlHelper.NiceRelativeUmbracoUrl(DocumentId, Culture);

        private string _focusKeyword;
        public string FocusKeyword
        {
            // Stays null when the SEOChecker property is blank, so each later read runs
            // InitializeFocusKeyword again.
            get
            {
                if (_focusKeyword == null)
                {
                    lock (_lock)
                    {
                        InitializeFocusKeyword();
                    }
                }

                return _focusKeyword;
            }
        }

        public IContextInfo ContextInfo => _contextInfo;

        /// <summary>
        /// These three aliases are resolved from the document type alias on every read and are not
        /// cached.
        /// </summary>
        public string SEOCheckerSocialPropertyAlias => UmbracoDocumentHelper.GetPropertyAliasByDataType(_doctypeAlias, "SEOChecker.SEOCheckerSocialPropertyEditor");
        public string SEOCheckerRobotsDataTypeAlias => UmbracoDocumentHelper.GetPropertyAliasByDataType(_doctypeAlias, "SEOChecker.RobotsTxt");
        public string SEOCheckerPropertyAlias => UmbracoDocumentHelper.GetPropertyAliasByDataType(_doctypeAlias, "SEOChecker");

        private void InitializeFocusKeyword()
        {
            // Reads the property found through SEOCheckerPropertyAlias as a string and lets
            // SEOCheckerValues parse out the focus keyword.
            var seoCheckerDataJson =
                GetPropertyValue<string>(SEOCheckerPropertyAlias);

            if (!seoCheckerDataJson.IsNullOrWhiteSpace())
            {
                var keywordValue = new SEOCheckerValues(seoCheckerDataJson);
                _focusKeyword = keywordValue.FocusKeyword;
            }
        }

        private DocumentState DetermineDocumentState(IContent doc)
        {
            return doc.DetermineDocumentState();
        }

        /// <summary>
        /// Non-positive ids give an empty alias. Otherwise all templates are fetched, cached under
        /// a fixed key on the first call, and searched by id, returning empty when none matches.
        /// </summary>
        private string GetTemplateAliasById(int templateId)
        {
            var templateAlias = string.Empty;

            if (templateId > 0)
            {
                var templates = Helpers.Caching.GetFromCache<IEnumerable<ITemplate>>("SEOChecker.UmbracoV4Templates");

                if (templates == null)
                {
                    templates = ContextHelper.Services.FileService.GetTemplates();
                    Helpers.Caching.AddToCache(templates, "SEOChecker.UmbracoV4Templates");
                }

                var template = templates.FirstOrDefault(t => t.Id == templateId);
                if (template != null)
                {
                    templateAlias = template.Alias;
                }
            }
            return templateAlias;
        }

        public override IUmbracoDocument Parent
		{
			get
			{
				// Parent ids of 1 or less, such as the 0 set for a cached node with no parent,
				// yield null without any lookup.
				if (_parent == null && _parentId > 1)
				{
					lock (_lock)
					{
						_parent = GetParent();
					}
				}
				
				return _parent;
			}
		}

        private IUmbracoDocument _parent;
        private readonly int _parentId;
        private readonly string _path = string.Empty;
        private readonly bool _isProtected;

        private IUmbracoDocument GetParent()
        {
            // A published document builds its parent from the published cache and any other state
            // uses the content service. Culture, segment and context info pass unchanged to the
            // parent wrapper.
            if (DocumentState == DocumentState.Published)
            {
                return new UmbracoDocument(ContextHelper.EnsuredContext().ContentCache.GetById(_parentId), ContextInfo, Culture, Segment);
            }

            return new UmbracoDocument(ContextHelper.Services.ContentService.GetById(_parentId), ContextInfo, Culture, Segment);
        }

        public string Path => _path;

        public bool IsProtected => _isProtected;

        public string GetCanonicalUrl(string relativeUrl)
        {
            try
            {
                // A missing seoForceHTTPS property yields the int default 0 before it is converted
                // to a boolean.
                var forceHttp = GetPropertyValue<int>("seoForceHTTPS").ToBoolean();

                // The URL is made relative, prefixed with the canonical domain URL, then finalised
                // using the configured URL rewrite setting and the HTTPS flag.
                return UrlHelper.MakeCanonicalUrl(
                    UrlHelper.RelativeToFullUrl(UrlHelper.EnsureRelativeUrl(relativeUrl), this.GetCanonicalDomainUrl()),
                    Configuration.UrlRewrite, forceHttp);
            }
            catch
            {
                // Any exception, including a failed cast of the stored seoForceHTTPS value,
                // produces "#" instead of a URL.
                return "#";
            }
        }

        public string GetCanonicalDomainUrl()
        {
            // Checks each id of Path in the order ToNumericList returns them, and the first
            // root-node configuration with a non-blank canonical domain wins.
            foreach (var nodeId in Path.ToNumericList())
            {
                var nodeConfig = Configuration.RootNodeConfiguration.FirstOrDefault(c => c.RootNodeId == nodeId);

                if (nodeConfig != null && !string.IsNullOrWhiteSpace(nodeConfig.CanonicalDomain))
                {
                    return UrlHelper.BuildUrlFromDomainName(nodeConfig.CanonicalDomain);
                }
            }

            // Falls back to the scheme and host of the request captured in the context info.
            return _contextInfo.Url;
        }

        public string Culture { get; set; }
        public string Segment { get; set; }

        public IEnumerable<LanguageVariantUrl> LanguageVariantUrls => _languageVariantUrls;

        public IEnumerable<LanguageVariantUrl> LanguageRelativeUrls => _languageRelativeUrls;
    }

	/// <summary>
	/// Holds the property list shared by both document constructors and resolves values against it,
	/// using the subclass's Parent for recursive lookups.
	/// </summary>
	public abstract class UmbracoDocumentBase
    {
        private List<DocumentProperty> _properties = new List<DocumentProperty>();
        public List<DocumentProperty> Properties => _properties;

        public abstract IUmbracoDocument Parent { get; }

        public T GetPropertyValue<T>(string propertyAlias, string culture = null, string segment = null) => 
            GetPropertyValue<T>(propertyAlias, false, culture, segment);

        public T GetPropertyValue<T>(string propertyAlias, bool recursive, string culture = null, string segment = null)
        {
            // Alias matching is exact and case-sensitive, while the culture and segment filters
            // compare case-insensitively and apply only when a value is given.
            var prop = Properties.Where(p => p.Alias == propertyAlias);
            if (culture != null)
                prop = prop.Where(p => p.Culture.Equals(culture, StringComparison.InvariantCultureIgnoreCase));
            if (segment != null)
                prop = prop.Where(p => p.Segment.Equals(segment, StringComparison.InvariantCultureIgnoreCase));

            // The first match wins. A value whose string form is blank counts as missing, and the
            // cast is a direct unboxing or reference cast, so T must match the stored type.
            if (prop != null && prop.Count() > 0)
            {
                var p = prop.First();
                if (!p.Value.AsString().IsNullOrWhiteSpace())
                    return (T)p.Value;
            }

            // The recursive call passes no culture or segment, so ancestors are searched
            // unfiltered until a non-blank value is found or Parent is null.
            if (recursive)
                if (Parent != null)
                    return Parent.GetPropertyValue<T>(propertyAlias, true);

            // Returns null for reference types and zero or false for value types when nothing is
            // found.
            return default(T);
        }
    }
}

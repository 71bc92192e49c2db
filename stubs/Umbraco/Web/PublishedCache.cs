// Stand-in for the Umbraco 8 host: the published content and media caches. A snapshot of the
// published pages and the media, read from the database and kept until content is published,
// moved, trashed or deleted. Property values go through the property value converters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Umbraco.Core.Models;
using Umbraco.Core.Models.PublishedContent;
using Umbraco.Core.Persistence;
using Umbraco.Core.PropertyEditors;
using Umbraco.Core.Services.Implement;
using Umbraco.Web.Routing;

namespace Umbraco.Web.PublishedCache
{
    public class PublishedSnapshot
    {
        private static readonly object Lock = new object();
        private static PublishedSnapshot _current;

        /// <summary>
        /// One snapshot serves every thread and request in the app domain. After Reset, the next
        /// read rebuilds it whole from the database. Umbraco's NuCache instead gives each request
        /// its own snapshot and applies changes item by item through its cache refreshers.
        /// </summary>
        public static PublishedSnapshot Current
        {
            get
            {
                lock (Lock)
                    return _current ?? (_current = Load());
            }
        }

        /// <summary>Drops the snapshot; the next read loads the published state again.</summary>
        public static void Reset()
        {
            lock (Lock)
                _current = null;
        }

        internal readonly Dictionary<int, PublishedContent> Content = new Dictionary<int, PublishedContent>();
        internal readonly Dictionary<int, PublishedContent> Media = new Dictionary<int, PublishedContent>();
        internal List<IDomain> Domains;

        private static PublishedSnapshot Load()
        {
            var snapshot = new PublishedSnapshot();
            using (var db = UmbracoDatabase.Create())
            {
                var documents = ContentStore.Load(db, ObjectTypes.Document, "n.trashed = 0").Cast<Content>().ToList();
                var published = new HashSet<int>(documents.Where(d => d.Published).Select(d => d.Id));
                // A page is only published when every page on its path is.
                foreach (var document in documents.Where(d => d.Path.Split(',').Skip(1).All(id => published.Contains(int.Parse(id)))))
                    snapshot.Content[document.Id] = new PublishedContent(document, PublishedItemType.Content, snapshot);
                foreach (var media in ContentStore.Load(db, ObjectTypes.Media, "n.trashed = 0"))
                    snapshot.Media[media.Id] = new PublishedContent(media, PublishedItemType.Media, snapshot);
            }
            snapshot.Domains = new DomainService().GetAll(true).ToList();
            return snapshot;
        }

        internal IEnumerable<PublishedContent> ChildrenOf(PublishedContent parent)
            => (parent.ItemType == PublishedItemType.Media ? Media : Content).Values.Where(c => c.ParentId == parent.Id).OrderBy(c => c.SortOrder);
    }

    internal class PublishedContentType : IPublishedContentType
    {
        public int Id { get; set; }
        public string Alias { get; set; }
        public PublishedItemType ItemType { get; set; }
    }

    /// <summary>A published page or media item.</summary>
    public class PublishedContent : IPublishedContent
    {
        private readonly PublishedSnapshot _snapshot;
        private readonly List<PublishedProperty> _properties;

        internal PublishedContent(ContentBase item, PublishedItemType itemType, PublishedSnapshot snapshot)
        {
            _snapshot = snapshot;
            Id = item.Id;
            Key = item.Key;
            Name = item.Name;
            ParentId = item.ParentId;
            SortOrder = item.SortOrder;
            Level = item.Level;
            Path = item.Path;
            CreateDate = item.CreateDate;
            UpdateDate = item.UpdateDate;
            ItemType = itemType;
            TemplateId = (item as Content)?.TemplateId;
            ContentType = new PublishedContentType { Id = item.ContentType.Id, Alias = item.ContentType.Alias, ItemType = itemType };
            _properties = item.Properties.Select(p => new PublishedProperty(this, p)).ToList();
            var urlName = item.GetValue("umbracoUrlName") as string;
            UrlSegment = ToUrlSegment(string.IsNullOrWhiteSpace(urlName) ? Name : urlName);
        }

        /// <summary>
        /// Every run of characters outside a-z and 0-9 becomes a single hyphen, and hyphens are
        /// trimmed from the ends, so "Café Menu" gives "caf-menu". Umbraco's short string helper
        /// converts accented letters to ASCII first and would give "cafe-menu".
        /// </summary>
        public static string ToUrlSegment(string name)
            => Regex.Replace((name ?? string.Empty).ToLowerInvariant(), "[^a-z0-9]+", "-").Trim('-');

        internal int ParentId { get; }
        public int Id { get; }
        public Guid Key { get; }
        public string Name { get; }
        public string UrlSegment { get; }
        public int SortOrder { get; }
        public int Level { get; }
        public string Path { get; }
        public int? TemplateId { get; }
        public DateTime CreateDate { get; }
        public DateTime UpdateDate { get; }
        public PublishedItemType ItemType { get; }
        public IPublishedContentType ContentType { get; }
        public IEnumerable<IPublishedProperty> Properties => _properties;

        public IPublishedProperty GetProperty(string alias) => _properties.FirstOrDefault(p => string.Equals(p.Alias, alias, StringComparison.OrdinalIgnoreCase));

        public IPublishedContent Parent
            => (ItemType == PublishedItemType.Media ? _snapshot.Media : _snapshot.Content).TryGetValue(ParentId, out var parent) ? parent : null;

        public IEnumerable<IPublishedContent> Children => _snapshot.ChildrenOf(this).ToList();

        public IReadOnlyDictionary<string, PublishedCultureInfo> Cultures => new Dictionary<string, PublishedCultureInfo>();

        public PublishedCultureInfo GetCulture(string culture = null) => new PublishedCultureInfo(culture, Name, UpdateDate);

        /// <summary>A page's URL (see ContentUrlProvider); a media item's file.</summary>
        public string Url => ItemType == PublishedItemType.Media ? MediaFileUrl() : ContentUrlProvider.Instance.GetUrl(this);

        private string MediaFileUrl()
        {
            var file = GetProperty("umbracoFile")?.GetSourceValue() as string;
            if (string.IsNullOrEmpty(file))
                return null;
            return file.TrimStart().StartsWith("{") ? Newtonsoft.Json.Linq.JObject.Parse(file).Value<string>("src") : file;
        }

        internal PublishedSnapshot Snapshot => _snapshot;
    }

    /// <summary>A published property; its value goes through the converter that claims its editor.</summary>
    public class PublishedProperty : IPublishedProperty
    {
        private readonly IPublishedElement _owner;
        private readonly object _source;
        private bool _converted;
        private object _value;

        internal PublishedProperty(IPublishedElement owner, Property property)
        {
            _owner = owner;
            _source = property.GetValue();
            PropertyType = new PublishedPropertyType(property.Alias, property.PropertyType.PropertyEditorAlias, property.PropertyType.DataTypeId);
        }

        public string Alias => PropertyType.Alias;
        public PublishedPropertyType PropertyType { get; }

        public bool HasValue(string culture = null, string segment = null) => _source != null && !(_source is string s && s.Trim().Length == 0);

        public object GetSourceValue(string culture = null, string segment = null) => _source;

        /// <summary>
        /// The culture and segment arguments are ignored. The value is converted once and kept for
        /// the property's lifetime, whatever cache level the converter names, and preview is always
        /// false. Umbraco picks the variant value by culture and segment and caches the converted
        /// value as the converter's PropertyCacheLevel says.
        /// </summary>
        public object GetValue(string culture = null, string segment = null)
        {
            if (_converted)
                return _value;
            var converter = Composing.Current.PropertyValueConverters.FirstOrDefault(c => c.IsConverter(PropertyType));
            _value = converter == null ? _source
                : converter.ConvertIntermediateToObject(_owner, PropertyType, converter.GetPropertyCacheLevel(PropertyType),
                    converter.ConvertSourceToIntermediate(_owner, PropertyType, _source, false), false);
            _converted = true;
            return _value;
        }
    }

    public class PublishedContentCache : IPublishedContentCache
    {
        private static Dictionary<int, PublishedContent> Items => PublishedSnapshot.Current.Content;

        public IPublishedContent GetById(int contentId) => Items.TryGetValue(contentId, out var content) ? content : null;

        public IPublishedContent GetById(Guid contentKey) => Items.Values.FirstOrDefault(c => c.Key == contentKey);

        public IEnumerable<IPublishedContent> GetAtRoot(string culture = null) => Items.Values.Where(c => c.Level == 1).OrderBy(c => c.SortOrder).ToList();
    }

    public class PublishedMediaCache : IPublishedMediaCache
    {
        private static Dictionary<int, PublishedContent> Items => PublishedSnapshot.Current.Media;

        public IPublishedContent GetById(int contentId) => Items.TryGetValue(contentId, out var media) ? media : null;

        public IPublishedContent GetById(Guid contentKey) => Items.Values.FirstOrDefault(c => c.Key == contentKey);

        public IEnumerable<IPublishedContent> GetAtRoot(string culture = null) => Items.Values.Where(c => c.Level == 1).OrderBy(c => c.SortOrder).ToList();
    }
}

namespace Umbraco.Web.Routing
{
    using Umbraco.Web.PublishedCache;

    /// <summary>
    /// Page URLs from URL segments (umbracoUrlName, else the name): a root with a domain starts at
    /// "/" of that domain; other roots are left out of their pages' paths. With a trailing slash.
    /// </summary>
    public class ContentUrlProvider : IUrlProvider
    {
        public static readonly ContentUrlProvider Instance = new ContentUrlProvider();

        private static IEnumerable<PublishedContent> Ancestors(PublishedContent content)
            => content.Path.Split(',').Skip(1).Select(int.Parse).Select(id => content.Snapshot.Content.TryGetValue(id, out var c) ? c : null);

        public string GetUrl(IPublishedContent published, string culture = null)
        {
            var content = published as PublishedContent;
            if (content == null)
                return null;
            var ancestors = Ancestors(content).ToList();
            if (ancestors.Any(a => a == null))
                return null;
            var domain = ancestors.Select(a => content.Snapshot.Domains.FirstOrDefault(d => d.RootContentId == a.Id && !d.DomainName.StartsWith("*")))
                .LastOrDefault(d => d != null);
            var start = domain == null ? 1 : ancestors.FindIndex(a => a.Id == domain.RootContentId) + 1;
            var path = "/" + string.Join("", ancestors.Skip(start).Select(a => a.UrlSegment + "/"));
            if (domain == null)
                return path;
            var requestHost = System.Web.HttpContext.Current?.Request.Url;
            var domainUri = new Uri("http://" + domain.DomainName.Replace("http://", "").Replace("https://", ""));
            var sameHost = requestHost == null || string.Equals(requestHost.Host, domainUri.Host, StringComparison.OrdinalIgnoreCase);
            var port = domainUri.IsDefaultPort && requestHost != null && !requestHost.IsDefaultPort ? ":" + requestHost.Port : "";
            return sameHost ? path : $"{requestHost?.Scheme ?? "http"}://{domainUri.Authority}{port}{path}";
        }

        /// <summary>The published page at the path on the host: under the root with that domain, else under the first root.</summary>
        public IPublishedContent Route(string host, int port, string path)
        {
            var snapshot = PublishedSnapshot.Current;
            var domain = snapshot.Domains.FirstOrDefault(d => string.Equals(d.DomainName, host + ":" + port, StringComparison.OrdinalIgnoreCase))
                         ?? snapshot.Domains.FirstOrDefault(d => string.Equals(d.DomainName.Split(':')[0].Split('/')[0], host, StringComparison.OrdinalIgnoreCase));
            IPublishedContent node = domain != null && snapshot.Content.TryGetValue(domain.RootContentId ?? 0, out var root)
                ? root
                : snapshot.Content.Values.Where(c => c.Level == 1).OrderBy(c => c.SortOrder).FirstOrDefault();
            foreach (var segment in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                node = node?.Children.FirstOrDefault(c => string.Equals(((PublishedContent)c).UrlSegment, segment, StringComparison.OrdinalIgnoreCase));
            }
            return node;
        }
    }
}

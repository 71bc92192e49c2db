// Stand-in for the Umbraco 8 host: the Umbraco context, helper and Current accessors the add-on
// reads, and the published content extensions it calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Umbraco.Core.Cache;
using Umbraco.Core.Logging;
using Umbraco.Core.Models.PublishedContent;
using Umbraco.Core.PropertyEditors;
using Umbraco.Core.Services;
using Umbraco.Web.PublishedCache;
using Umbraco.Web.Routing;
using Umbraco.Web.Security;

namespace Umbraco.Web.PublishedCache
{
    public interface IPublishedCache
    {
        IPublishedContent GetById(int contentId);
        IPublishedContent GetById(Guid contentKey);
        IEnumerable<IPublishedContent> GetAtRoot(string culture = null);
    }

    public interface IPublishedContentCache : IPublishedCache
    {
    }

    public interface IPublishedMediaCache : IPublishedCache
    {
    }
}

namespace Umbraco.Web
{
    /// <summary>Per-request access to the published caches and URLs.</summary>
    public class UmbracoContext
    {
        public UmbracoContext(HttpContextBase httpContext, IPublishedContentCache contentCache, IPublishedMediaCache mediaCache, IUrlProvider urlProvider)
        {
            HttpContext = httpContext;
            ContentCache = contentCache;
            MediaCache = mediaCache;
            UrlProvider = urlProvider;
        }

        public HttpContextBase HttpContext { get; }
        public IPublishedContentCache ContentCache { get; }
        public IPublishedMediaCache MediaCache { get; }
        public IUrlProvider UrlProvider { get; }
        public PublishedRequest PublishedRequest { get; set; }

        /// <summary>The URL of a published page, or "#" when it cannot be routed.</summary>
        public string Url(int contentId, string culture = null)
        {
            var content = ContentCache.GetById(contentId);
            return content == null ? "#" : UrlProvider.GetUrl(content, culture) ?? "#";
        }
    }

    public class UmbracoContextReference : IDisposable
    {
        public UmbracoContextReference(UmbracoContext umbracoContext)
        {
            UmbracoContext = umbracoContext;
        }

        public UmbracoContext UmbracoContext { get; }

        /// <summary>
        /// Disposing does nothing here. In Umbraco, disposing the reference that created the
        /// context also disposes that context and clears it from the request.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public interface IUmbracoContextFactory
    {
        UmbracoContextReference EnsureUmbracoContext(HttpContextBase httpContext = null);
    }

    public interface IPublishedContentQuery
    {
        IPublishedContent Content(int id);
        IPublishedContent Media(int id);
    }

    /// <summary>Template and code helper over the published caches.</summary>
    public class UmbracoHelper : IPublishedContentQuery
    {
        private readonly Func<UmbracoContext> _context;

        public UmbracoHelper(Func<UmbracoContext> context, MembershipHelper membershipHelper)
        {
            _context = context;
            MembershipHelper = membershipHelper;
        }

        public IPublishedContentQuery ContentQuery => this;

        public MembershipHelper MembershipHelper { get; }

        public IPublishedContent Content(int id) => _context()?.ContentCache.GetById(id);

        public IPublishedContent Content(Guid id) => _context()?.ContentCache.GetById(id);

        public IPublishedContent Media(int id) => _context()?.MediaCache.GetById(id);
    }

    public static class PublishedContentExtensions
    {
        public static object Value(this IPublishedElement content, string alias, string culture = null, string segment = null)
            => content.GetProperty(alias)?.GetValue(culture, segment);

        public static T Value<T>(this IPublishedElement content, string alias, string culture = null, string segment = null)
        {
            var value = content.Value(alias, culture, segment);
            if (value is T typed)
                return typed;
            if (value == null)
                return default(T);
            try
            {
                return (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
            }
            catch
            {
                return default(T);
            }
        }

        public static bool HasValue(this IPublishedElement content, string alias, string culture = null, string segment = null)
            => content.GetProperty(alias)?.HasValue(culture, segment) ?? false;

        public static bool HasCulture(this IPublishedContent content, string culture)
            => culture != null && content.Cultures.ContainsKey(culture);

        public static IEnumerable<IPublishedContent> Descendants(this IPublishedContent content)
            => content.Children.SelectMany(c => new[] { c }.Concat(c.Descendants()));

        public static IEnumerable<IPublishedContent> DescendantsOrSelf(this IPublishedContent content)
            => new[] { content }.Concat(content.Descendants());

        /// <summary>
        /// The media URL with the crop's size and mode as query string (the image itself is served
        /// as it is stored).
        /// </summary>
        public static string GetCropUrl(this IPublishedContent mediaItem, int? width = null, int? height = null, string propertyAlias = "umbracoFile",
            string cropAlias = null, int? quality = null, Models.ImageCropMode? imageCropMode = null, Models.ImageCropAnchor? imageCropAnchor = null,
            bool preferFocalPoint = false, bool useCropDimensions = false, bool cacheBuster = true, string furtherOptions = null,
            Models.ImageCropRatioMode? ratioMode = null, bool upScale = true)
        {
            // propertyAlias, cropAlias, preferFocalPoint, useCropDimensions and ratioMode are
            // ignored here, so no crop coordinates, focal point or ratio reach the query. Umbraco
            // reads the crops and the focal point from the image cropper value under
            // propertyAlias.
            var url = mediaItem?.Url;
            if (string.IsNullOrEmpty(url))
                return null;
            var query = new List<string>();
            if (imageCropMode != null) query.Add("mode=" + imageCropMode.ToString().ToLowerInvariant());
            if (imageCropAnchor != null) query.Add("anchor=" + imageCropAnchor.ToString().ToLowerInvariant());
            if (width != null) query.Add("width=" + width);
            if (height != null) query.Add("height=" + height);
            if (quality != null) query.Add("quality=" + quality);
            if (!upScale) query.Add("upscale=false");
            if (cacheBuster) query.Add("rnd=" + mediaItem.UpdateDate.Ticks);
            return query.Count == 0 ? url : url + "?" + string.Join("&", query) + (furtherOptions ?? string.Empty);
        }
    }
}

namespace Umbraco.Web.Models
{
    public enum ImageCropMode
    {
        Crop,
        Max,
        Stretch,
        Pad,
        BoxPad,
        Min
    }

    public enum ImageCropAnchor
    {
        Center,
        Top,
        Right,
        Bottom,
        Left,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public enum ImageCropRatioMode
    {
        Width,
        Height
    }
}

namespace Umbraco.Web.Security
{
    /// <summary>Front-end member helper: tells protected pages.</summary>
    public class MembershipHelper
    {
        private readonly IPublicAccessService _publicAccessService;

        public MembershipHelper(IPublicAccessService publicAccessService)
        {
            _publicAccessService = publicAccessService;
        }

        public bool IsProtected(string path) => _publicAccessService.GetEntryForContent(path) != null;
    }
}

namespace Umbraco.Web.Composing
{
    using Umbraco.Web.Cache;

    public interface IFactory
    {
        object GetInstance(Type type);
        object TryGetInstance(Type type);
    }

    /// <summary>The host's static accessors, set by the boot.</summary>
    public static class Current
    {
        private const string ContextKey = "Umbraco.Web.UmbracoContext";
        [ThreadStatic] private static UmbracoContext _threadContext;

        public static IFactory Factory { get; set; }
        public static ServiceContext Services { get; set; }
        private static ILogger _logger;

        /// <summary>The site's log file; like the host's, there before the boot too.</summary>
        public static ILogger Logger => _logger ?? (_logger = new FileLogger(Umbraco.Core.IO.IOHelper.MapPath("~/App_Data/Logs/UmbracoTraceLog.txt", false)));
        public static DistributedCache DistributedCache { get; set; }
        public static IEnumerable<IDataEditor> DataEditors { get; set; } = Enumerable.Empty<IDataEditor>();
        public static IEnumerable<IPropertyValueConverter> PropertyValueConverters { get; set; } = Enumerable.Empty<IPropertyValueConverter>();
        public static IUmbracoContextFactory UmbracoContextFactory => (IUmbracoContextFactory)Factory?.GetInstance(typeof(IUmbracoContextFactory));

        /// <summary>The context of the current request (or of the current thread outside a request).</summary>
        public static UmbracoContext UmbracoContext
        {
            get => HttpContext.Current != null ? HttpContext.Current.Items[ContextKey] as UmbracoContext : _threadContext;
            set
            {
                if (HttpContext.Current != null)
                    HttpContext.Current.Items[ContextKey] = value;
                else
                    _threadContext = value;
            }
        }

        public static UmbracoHelper UmbracoHelper
            => UmbracoContext == null ? null : new UmbracoHelper(() => UmbracoContext, new MembershipHelper(Services.PublicAccessService));
    }
}

namespace Umbraco.Web.Cache
{
    /// <summary>Runs a refresher on this server (the only one).</summary>
    public class DistributedCache
    {
        private readonly IEnumerable<ICacheRefresher> _refreshers;

        public DistributedCache(IEnumerable<ICacheRefresher> refreshers)
        {
            _refreshers = refreshers;
        }

        private ICacheRefresher Get(Guid id) => _refreshers.FirstOrDefault(r => r.RefresherUniqueId == id);

        public void RefreshAll(Guid refresherId) => Get(refresherId)?.RefreshAll();
    }
}

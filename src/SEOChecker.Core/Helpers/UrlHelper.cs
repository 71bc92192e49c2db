using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using SEOChecker.Core.Config;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Providers.UrlProviders;
using SEOChecker.Core.Repository.Umbraco;
using SEOChecker.Core.Umbraco.Context;
using SEOChecker.Core.Validation.ConfigurationValidators;
using SEOChecker.Extensions.Providers.UrlRewriteProvider;
using SEOChecker.Extensions.Umbraco.Context;
using UrlBuilder = SEOChecker.Extensions.Providers.UrlRewriteProvider.UrlBuilder;



namespace SEOChecker.Core.Helpers
{
    public class UrlHelper
    {
        private static IUmbracoDomainRepository _domainRepository;

        /// <summary>
        /// Converts a relative url into a full url
        /// e.g Javascript cannot be sure that external links match the current domain, 
        /// so fully qualified urls are required to avoid AJAX security restrictions
        /// </summary>
        /// <param name="url">A relative or absolute url</param>
        /// <param name="pageUrl">The current page url (required to build the full url for a relative url)</param>
        /// <returns>A fully qualified URL</returns>
        public static string RelativeToFullUrl(string url, string pageUrl)
        {
            // A "~/" url is resolved from the application root first; with no HTTP context,
            // VirtualPathHelper just removes the tilde.
            if (url.StartsWith("~"))
            {
                url = VirtualPathHelper.ToAbsolute(url);
            }

            if (IsRelativeUrl(url))
            {
                // Make the relative url into a fully qualified url
                url = MakeFullUrl(url, pageUrl);
            }

            return url;
        }

        public static bool IsRelativeUrl(string url)
        {
            // Only the "://" test is made, so "mailto:x" and "//host/path" also count as relative.
            return url.Contains("://") == false;
        }



        public static string GetHostFromUrl(string url)
        {
            // Returns empty for blank or relative urls, so Uri never sees them.
            if (String.IsNullOrWhiteSpace(url) || IsRelativeUrl(url))
            {
                return String.Empty;
            }
            var uri = new Uri(url);
            return uri.Host;

        }

        /// <summary>
        /// Make  url relative url
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string EnsureRelativeUrl(string url)
        {
            if (!IsRelativeUrl(url))
            {
                return MakeRelativeUrl(url);
            }
            return url;
        }

        /// <summary>
        /// Gives you the nice url from umbraco with a fallback for systems without Umbraco
        /// </summary>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public static string NiceRelativeUmbracoUrl(int nodeId, string culture = null)
        {
            var context = ContextHelper.EnsuredContext();

            // An absolute url from the context is cut down to its path, which drops host, query
            // and fragment.
            return EnsureRelativeUrl(context.Url(nodeId, culture));
        }


        /// <summary>
        /// Converts the passed Url which is an internal link to either a relative url or a fully qualified url
        /// e.g. make anonymous relative urls fully qualified, but also build relative urls when the entire site 
        /// might not be relative
        /// </summary>
        /// <param name="url">The site-relative url - such as /myPage.aspx</param>
        /// <param name="pageUrl">The current page url being scanned</param>
        /// <returns>The fully qualified url</returns>
        public static string FixInternalLink(string url, string pageUrl)
        {
            // Check for anonymous URLs such as ////www.someurl.com/page.aspx
            if (url.StartsWith("//"))
            {
                url = ConvertAnonymousUrl(url, pageUrl);
            }

            // A url that already begins with "http" in any case is returned unchanged.
            if (!url.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
            {
                url = RelativeToFullUrl(url, pageUrl);
            }

            return url;
        }

        private static string ConvertAnonymousUrl(string url, string pageUrl)
        {
            var currentPage = new Uri(pageUrl);
            return string.Format("{0}:{1}", currentPage.Scheme, url);
        }
        /// <summary>
        /// Converts the relative url into a fully qualified url
        /// </summary>
        /// <param name="relativeUrl">relative url</param>
        /// <param name="pageUrl">current page url</param>
        /// <returns>the fully qualified url</returns>
        public static string MakeFullUrl(string relativeUrl, string pageUrl)
        {
            // Removing ".aspx" turns a page such as "/about.aspx" into the folder "/about", so
            // relative links resolve beneath it. Every occurrence is removed.
            pageUrl = StripAspxFromUrl(pageUrl);

            // A root-relative link keeps only the scheme plus what GetHostAndPort returns for the
            // page, and the path is then appended directly.
            if (relativeUrl.StartsWith("/"))
            {
                pageUrl = GetRootUrl(pageUrl);
            }

            var separator = relativeUrl.StartsWith("/") || pageUrl.EndsWith("/") ? "" : "/";

            return string.Format("{0}{1}{2}",pageUrl,separator,relativeUrl);
        }

        public static string GetIdUrl(int documentId, string pageUrl)
        {
            // Builds "~/{id}.aspx", for example "~/1234.aspx", and resolves it to an absolute url.
            return RelativeToFullUrl(string.Format("~/{0}.aspx", documentId), pageUrl);
        }

        public static string StripFileExtension(string url)
        {
            var urlExtension = GetFileExtension(url);
            if (!String.IsNullOrWhiteSpace(urlExtension))
            {
                // Example: "/news/item.html" has the extension ".html" and becomes "/news/item".
                url = url.Replace(urlExtension, string.Empty);
            }

            return url;
        }

        private static string StripAspxFromUrl(string url)
        {
            if (url.Contains(".aspx"))
            {
                url = url.Replace(".aspx", "");
            }

            return url;
        }

        public static string BuildUrlFromDomainName(string domainName)
        {
            // Without a current request the scheme defaults to http; otherwise the current
            // request's scheme is copied.
            var scheme = HttpContext.Current == null ? "http" : HttpContext.Current.Request.Url.Scheme;
            return String.Format("{0}://{1}", scheme, domainName.AsString().Trim());
        }

        private static string GetRootUrl(string url)
        {
            var uri = new Uri(url);
            return string.Format("{0}://{1}",uri.Scheme,uri.GetHostAndPort());
        }

        public static string GetRelativeUrl(int documentId, string pageUrl)
        {
            return UmbracoUrlHelper.NiceUrl(documentId,pageUrl,true);
        }

        public static string GetFullUrl(int documentId, string pageUrl, string culture = null)
        {
            var context = ContextHelper.EnsuredContext();

            // Unlike NiceRelativeUmbracoUrl, an absolute url from the context is kept as returned,
            // and only a relative one is resolved against pageUrl.
            var url = context.Url(documentId, culture);

            return RelativeToFullUrl(url, pageUrl);
        }

        public static string EnsureFirstSlash(string url)
        {
            // Absolute urls are left alone, and "page" becomes "/page".
            if (!url.StartsWith("/") && IsRelativeUrl(url))
            {
                return string.Format("/{0}", url);
            }
            return url;
        }

        public static string StripSlashesAndExtension(String url)
        {
            // The extension is stripped before the slashes, so "/a/b.aspx/" gives "/a/b/" and then
            // "a/b".
            return StripFirstAndLastSlash(StripFileExtension(url));
        }

        public static string StripFirstAndLastSlash(string url)
        {
            // At most one slash comes off each end, so "//x//" becomes "/x/".
            url = StripFirstSlash(url);
            url = StripLastSlash(url);

            return url;
        }

        public static string StripLastSlash(string url)
        {
            if (url.Length > 0 && url.EndsWith("/"))
            {
                url = url.Substring(0, url.Length - 1);
            }
            return url;
        }

        public static string StripFirstSlash(string url)
        {
            if (url.Length > 0 && url.StartsWith("/"))
            {
                url = url.Substring(1);
            }
            return url;
        }

        public static string StripFileName(string url)
        {
            if (!String.IsNullOrWhiteSpace(url))
            {
                // Keeps everything up to and including the last slash, so "/a/b/page.html" gives
                // "/a/b/". A non-blank url with no slash gives an empty string, because lastIndex
                // is -1.
                var lastIndex = url.LastIndexOf("/", StringComparison.CurrentCultureIgnoreCase);
                return url.Substring(0, lastIndex + 1);

            }

            return url;
        }


        public static string MakeRelativeUrl(string url)
        {
            // The Uri constructor throws for a relative url. AbsolutePath drops host, query and
            // fragment.
            var uri = new Uri(url);
            return uri.AbsolutePath;
        }

        public static string GetLastPartOfUrl(string url, IContextInfo context)
        {
            var urlParts = GetUrlParts(url, context);
            if (urlParts.Count > 0)
            {
                // Returns the last non-empty segment, lower-cased and without ".aspx", or empty
                // when the path has no segments.
                return urlParts[urlParts.Count - 1];
            }
            return string.Empty;
        }

        public static List<string> GetUrlParts(string url, IContextInfo context)
        {
            var parts = new List<string>();

            if (!url.IsNullOrWhiteSpace())
            {
                // Example: "/News/Item.aspx" is lower-cased, made absolute against context.Url and
                // stripped of ".aspx". Its path "/news/item" then splits into "news" and "item",
                // with empty segments dropped.
                url = url.ToLower();
                url = RelativeToFullUrl(url, context.Url);
                url = RemoveExtensions(url);

                if (!url.IsNullOrWhiteSpace())
                {
                    parts.AddRange(MakeRelativeUrl(url)
                                            .Split('/')
                                            .Where((urlPart) => !urlPart.IsNullOrWhiteSpace()));
                }

            }
            return parts;
        }

        public static bool RootIsEqual(string rootUrl, string filePath)
        {
            // Only the first non-empty segment of each value is compared, so "/blog/a" and
            // "blog/b/c" match. Two values with no segments both give null and also match.
            var relativeParts = rootUrl.Split('/').FirstOrDefault(urlPart => !urlPart.IsNullOrWhiteSpace());
            var filePathParts = filePath.Split('/').FirstOrDefault(urlPart => !urlPart.IsNullOrWhiteSpace());
            return relativeParts == filePathParts;
        }

        private static string RemoveExtensions(string url)
        {
            if (!url.IsNullOrWhiteSpace())
            {
                return url.Replace(".aspx", String.Empty);
            }
            return string.Empty;
        }

        public static bool IgnoreUrlStartingWith(string url, IContextInfo contextInfo)
        {
            // The url is trimmed and matched by prefix ignoring case, so "MAILTO:x" and "#top" are
            // ignored.
            url = url.AsString().Trim();

            var startsWith = new List<string>
            {
                "javascript",
                "mailto",
                "skype",
                "#",
                "?",
                "callto",
                "tel",
                "{{", // angular js
                "/remote.axd",
                "remote.axd",
                "data:image",
                "dependencyhandler.axd"
            };

            // In edit mode every root-relative link is ignored as well.
            if (contextInfo.EditMode)
            {
                startsWith.Add("/");
            }

            return startsWith.Any(item => url.StartsWith(item, StringComparison.CurrentCultureIgnoreCase));
        }


        public static string ConvertWWWUrl(string url)
        {
            var builder = new UriBuilder(url);

            if (builder.Host.StartsWith("www.", StringComparison.CurrentCultureIgnoreCase))
            {
                builder.Host = builder.Host.Substring(4);
            }
            else
            {
                builder.Host = String.Format("www.{0}", builder.Host);
            }

            var uri = new Uri(builder.ToString());

            return uri.AbsoluteUri;
        }

        public static bool IsWWWUrl(string url)
        {
            var builder = new UriBuilder(url);

            return builder.Host.StartsWith("www.", StringComparison.CurrentCultureIgnoreCase);
        }

        public static bool IsReservedPathOrUrl(string path)
        {
            // The two tests run in opposite directions, both ignoring case: the path is searched
            // for inside the ReservedUrls text, while the ReservedPaths text is searched for
            // inside the path.
            var reservedUrls = !String.IsNullOrWhiteSpace(Configuration.ReservedUrls) &&
                                Configuration.ReservedUrls.Contains(path, StringComparison.InvariantCultureIgnoreCase);

            var reservedPaths = !String.IsNullOrWhiteSpace(Configuration.ReservedPaths) &&
                               path.Contains(Configuration.ReservedPaths, StringComparison.InvariantCultureIgnoreCase);

            return reservedUrls || reservedPaths || UmbracoUrlHelper.IsSystemPath(path);
        }

        public static bool CanRedirectToNonWWWUrl(string url)
        {
            // A non-www url can always go to the non-www form. A www url can go there only when
            // the host validator has not reported the site as unconfigured for the non-www host.
            return !IsWWWUrl(url) || !HasHostConfigurationIssue(url);
        }

        public static bool CanRedirectToWWWUrl(string url)
        {
            return IsWWWUrl(url) || !HasHostConfigurationIssue(url);
        }


        private static bool HasHostConfigurationIssue(string url)
        {
            // The error code checked is the one for the opposite host form of the url.
            // SingleOrDefault throws if the validator reports that code more than once.
            var errorCode = IsWWWUrl(url) ? "WebsiteNotConfiguredForNonWWWHost" : "WebsiteNotConfiguredForWWWHost";
            return ConfigurationValidator.Validate("WebsiteNotConfiguredForHostValidator")
                                         .SingleOrDefault(e => e.ErrorCode == errorCode) != null;
        }

        public static string EnsureHttp(string url)
        {
            url = url.AsString();
            if (!url.StartsWith("www.", StringComparison.CurrentCultureIgnoreCase))
            {
                return url;
            }
            return String.Format("http://" + "{0}", url);
        }

        public static string GetUniqueUrl(string url)
        {
            // Returns the rewritten url when the configured rewrite rules require one, and
            // otherwise the original url carried in the result.
            var rewriteResult = UrlRewriteProviders.RewriteUrl(url, Configuration.UrlRewrite);
            if (rewriteResult.MustRewrite == false)
            {
                return rewriteResult.OriginalUrl;
            }
            return rewriteResult.RewriteUrl;
        }

        /// <summary>
        /// Filled from the UmbracoDomainRepository singleton on first read, unless a value was
        /// assigned first.
        /// </summary>
        public static IUmbracoDomainRepository DomainRepository
        {
            get { return _domainRepository ?? (_domainRepository = SingleTon<UmbracoDomainRepository>.Instance); }
            set { _domainRepository = value; }
        }

        public static string GetFileExtension(string url)
        {
            // Only a dot after position 0 counts. Any path after the last dot is cut off first, so
            // "/page.aspx/extra" gives ".aspx", and "/folder/page" gives an empty string.
            var lastDot = url.LastIndexOf(".");

            if (lastDot > 0)
            {
                const string aspNetPaths = "/";
                var subAspNetPathDot = url.IndexOf(aspNetPaths, lastDot);
                if (subAspNetPathDot > 0)
                {
                    url = url.Substring(0, subAspNetPathDot);
                }
                return VirtualPathUtility.GetExtension(url);
            }
            else
            {
                return string.Empty;
            }
        }

        public static string MakeCanonicalUrl(string url, UrlRewriteConfig config, bool forceHttps)
        {
            // Relative urls are returned untouched. Absolute ones get the Configuration.UrlRewrite
            // rewrite and can then be switched to https, and the result is formatted by
            // UrlBuilder's ToString.
            if (IsRelativeUrl(url) == false)
            {
                var rewrite = UrlRewriteProviders.RewriteUrl(url, Configuration.UrlRewrite);

                if (rewrite.MustRewrite)
                {
                    url = rewrite.RewriteUrl;
                }

                if (forceHttps)
                {
                    url = new UrlBuilder(new UriBuilder(url)
                    {
                        Scheme = Uri.UriSchemeHttps
                    }).ToString();
                }
            }
            return url;
        }

        public static string CombineUrlAndQueryString(string url, string queryString)
        {
            queryString = queryString.AsString().Trim();

            if (!string.IsNullOrWhiteSpace(queryString))
            {
                // Normalizes the joining character, so "&a=1" and "a=1" both become "?a=1". A
                // blank query string leaves the url unchanged.
                if (queryString.StartsWith("&"))
                {
                    queryString = "?" + queryString.Substring(1);
                }

                if (queryString.StartsWith("?") == false)
                {
                    queryString = "?" + queryString;
                }

                url += queryString;
            }
            return url;
        }

        public static string StripQueryStringFromUrl(string url)
        {
            // Keeps everything before the first "?"; a url without one comes back whole.
            var splitted = url.Split('?');
            return splitted[0];
        }

        public static string FormatQueryString(Uri uri)
        {
            return uri == null ? string.Empty : FormatQueryString(uri.Query);
        }

        public static string FormatQueryString(string queryString)
        {
            // Every "?" is removed, so "?a=1" becomes "a=1".
            return string.IsNullOrWhiteSpace(queryString) ? string.Empty : queryString.Replace("?",string.Empty);
        }

        public static  string UrlDecode(string url)
        {
            if (!string.IsNullOrWhiteSpace(url))
            {
                // The placeholders keep "+" literal instead of letting it decode to a space, and
                // only %-escapes are decoded. Example: "a+b%20c" gives "a+b c".
                url = url.Replace("+", "--plus--");
                url = url.Replace("/", "--slash--");
                url = HttpUtility.UrlDecode(url);
                url = url.Replace("--plus--","+");
                url = url.Replace("--slash--","/");
            }
            return url;
        }

        public static string UrlEncode(string url)
        {
            if (!string.IsNullOrWhiteSpace(url))
            {
                // Spaces become %20 instead of "+", while "+" and "/" stay literal. Example: "a
                // b/c+d" gives "a%20b/c+d".
                url = url.Replace("+", "--plus--");
                url = url.Replace(" ", "--space--");
                url = url.Replace("/", "--slash--");
                url = HttpUtility.UrlEncode(url);
                url = url.Replace("--space--","%20");
                url = url.Replace("--plus--", "+");
                url = url.Replace("--slash--", "/");
            }
            return url;
        }

        public static string GetQueryString(string queryString, string parameter)
        {
            var qs = HttpUtility.ParseQueryString(queryString);
            // Returns null when the parameter is absent.
            return qs[parameter];
        }
    }
}

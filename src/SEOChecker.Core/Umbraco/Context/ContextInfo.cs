/*
 * Copies the scheme, host, base URL, path and user agent from an HTTP request once, at
 * construction, and exposes them read-only along with an edit-mode flag. The constructors that
 * take no context read HttpContext.Current, and every constructor goes through Initialize.
 */
using System.Linq;
using System.Web;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Config;
using SEOChecker.Core.Helpers;
using SEOChecker.Extensions.Umbraco.Context;

namespace SEOChecker.Core.Umbraco.Context
{
    public class ContextInfo : IContextInfo
    {
        private bool _editMode;

        public ContextInfo()
        {
            Initialize(HttpContext.Current, false);
        }

        public ContextInfo(bool editMode)
        {
            _editMode = editMode;
            Initialize(HttpContext.Current, editMode);
        }

        public ContextInfo(HttpContext context)
        {
            Initialize(context, false);
        }

        public ContextInfo(HttpContext context, bool editMode)
        {
            Initialize(context, editMode);
        }

        private void Initialize(HttpContext context, bool editMode)
        {
            // When no current request is set, the passed context is installed as
            // HttpContext.Current, so later code that reads the ambient context sees it.
            if (HttpContext.Current == null)
            {
                HttpContext.Current = context;
            }

            _editMode = editMode;
            _scheme = context.Request.Url.Scheme;
            _host = context.Request.Url.GetHostAndPort();
            // The base URL is the scheme, "://" and the host value, with no trailing slash.
            _url = string.Format("{0}://{1}", context.Request.Url.Scheme, _host);
            _path = context.Request.Url.AbsolutePath;
            _userAgent = context.Request.UserAgent;
        }

        private string _url = string.Empty;
        private string _scheme = string.Empty;
        private string _host = string.Empty;
        private string _path = string.Empty;
        private string _userAgent = string.Empty;

        public string Host => _host;

        public string Scheme => _scheme;

        public string Url => _url;

        public string UserAgent => _userAgent;

        /// <summary>
        /// Joins Host with the first segment that GetUrlParts returns for Path, then strips the
        /// last slash. With no parts, FirstOrDefault yields null, which string.Format renders as
        /// empty, so "host/" becomes "host".
        /// </summary>
        public string DomainAndRootNode
        {
            get
            {
                return UrlHelper.StripLastSlash(string.Format("{0}/{1}", Host,
                    UrlHelper.GetUrlParts(Path, this).FirstOrDefault()));
            }
        }

        public string Path => _path;

        public bool EditMode => _editMode;

        public bool HideTopLevelNodeFromPath => Configuration.HideTopLevelNodeFromPath;
    }
}

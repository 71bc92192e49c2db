using SEOChecker.Core.Entities;
using SEOChecker.Core.Helpers;
using System;
using System.Linq;

namespace SEOChecker.Core.Extensions
{
    public static class UriExtensions
    {

        public static string GetHostAndPort(this Uri uri)
        {

            // Default ports are omitted: "example.com" versus "example.com:8080".
            return uri.IsDefaultPort
                ? uri.Host
                : $"{uri.Host}:{uri.Port}";

        }

        public static ContentTypeEnum GetContentType(this Uri uri)
        {
            return NotFoundHelper.GetContentType(uri.AbsolutePath);
        }

        public static string GetFolder(this Uri uri)
        {
            if (uri != null)
            {
                return UrlHelper.StripFileName(uri.AbsolutePath);
            }
            return string.Empty;
        }

        public static bool IsWildCard(this Uri uri)
        {
            return uri.AbsolutePath.EndsWith("/*");
        }

        public static Uri ClearWildCardInfo(this Uri uri)
        {
            if (uri.IsWildCard())
            {
                return uri.UpdatePath(uri.AbsolutePath.Replace("/*", string.Empty));
            }
            return uri;
        }

        private static Uri UpdatePath(this Uri uri, string path)
        {
            UriBuilder uriBuilder = new UriBuilder(uri)
            {
                Path = path
            };

            return uriBuilder.Uri;
        }

        public static bool HasParentFolder(this Uri uri)
        {
            // True when the stripped path has more than one segment.
            return UrlHelper.StripSlashesAndExtension(uri.AbsolutePath).Split('/').Length > 1;
        }

        public static Uri GetParentFolder(this Uri uri)
        {
            //clean the Url from any extension(is needed btw, when we get the googlesucces and the internallinks, the old link can have replacements with extension
            //or new are set that is no page, and this can result in an infinite loop
            string fileExtension = UrlHelper.GetFileExtension(uri.AbsolutePath);
            // Callers must check HasParentFolder first; a stripped path with no '/' makes
            // Substring throw. Example: stripped "a/b/c" with extension ".aspx" gives "a/b.aspx".
            string url = UrlHelper.StripSlashesAndExtension(uri.AbsolutePath);

            string folderInLowerCase = $"{url.Substring(0, url.LastIndexOf('/'))}{fileExtension}";

            return uri.UpdatePath(folderInLowerCase);

        }

    }
}

/*
 * Copies a UriBuilder's parts into editable strings so a rewrite step can change the host, path,
 * query or scheme and then rebuild the URL with ToString. With forceLower, the host, path and
 * scheme are lowercased while percent escapes keep uppercase hex. The query is never changed.
 */
using System.Text.RegularExpressions;

namespace SEOChecker.Extensions.Providers.UrlRewriteProvider
{
    using System;

    public class UrlBuilder
    {
        public UrlBuilder(UriBuilder uribuilder)
        {
            Initialize(uribuilder, false);
        }

        public UrlBuilder(UriBuilder uribuilder, bool forceLower)
        {
            Initialize(uribuilder, forceLower);
        }

        private void Initialize(UriBuilder uribuilder, bool forceLower)
        {
            // Ports 80 and 443 are dropped whatever the scheme, so http on 443 also loses its
            // port. Any other port is appended, for example 8080 gives "example.com:8080".
            Host = uribuilder.Port == 80 || uribuilder.Port == 443 ? uribuilder.Host : $"{uribuilder.Host}:{uribuilder.Port}";
            Path = uribuilder.Path;
            Query = uribuilder.Query;
            Scheme = uribuilder.Scheme;
            if (forceLower)
            {
                Host = Host.ToLower();
                // Lowercasing first and then re-uppercasing the escapes turns "/News%2fA" into
                // "/news%2fa" and then into "/news%2Fa".
                Path = EncodedCharactersToUpper(Path.ToLower());
                Scheme = Scheme.ToLower();
            }
        }

        /// <summary>
        /// ToUpper all characters starting with a % sign
        /// (for example text%2fmoretext = text%2Fmoretext)
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string EncodedCharactersToUpper(string value)
        {
            return Regex.Replace(value, @"(%[0-9a-f][0-9a-f])", c => c.Value.ToUpper(), RegexOptions.IgnoreCase);
        }

        public string Host { get; set; }
        public string Path { get; set; }
        public string Query { get; set; }
        public string Scheme { get; set; }
        public bool IsRoot => Path == "/";

        public override string ToString()
        {
            return $"{Scheme}://{Host}{Path}{Query}";
        }
    }

}

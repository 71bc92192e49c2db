using System;
using System.IO;
using System.Web;
using SEOChecker.Core.Config;
using SEOChecker.Core.Helpers;

namespace SEOChecker.Tests.Support
{
    /// <summary>
    /// The site folder of the tests that need no web server: HttpRuntime.AppDomainAppPath points at
    /// it, so the add-on's paths resolve inside it.
    /// </summary>
    public static class TestSite
    {
        public static void Use()
        {
        }

        public static readonly string Root;

        static TestSite()
        {
            Root = CreateRoot();
        }

        private static string CreateRoot()
        {
            // The folder the add-on falls back to when a request cannot map a path: bin above the
            // tests' build output.
            var root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            AppDomain.CurrentDomain.SetData(".appPath", root);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            KeepTestConfiguration();
            return root;
        }

        /// <summary>
        /// Under Mono, the first use of System.Web swaps ConfigurationManager over to a web
        /// configuration that finds no Web.config outside a hosted site; the tests keep reading
        /// their own App.config.
        /// </summary>
        private static void KeepTestConfiguration()
        {
            var field = typeof(System.Configuration.ConfigurationManager).GetField("configSystem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var testConfiguration = System.Configuration.ConfigurationManager.AppSettings == null ? null : field?.GetValue(null);
            var cache = HttpRuntime.Cache;
            if (testConfiguration != null)
                field.SetValue(null, testConfiguration);
        }

        public static string ConfigFile => IO.MapPath(Configuration.ConfigFileName);

        /// <summary>Writes the add-on's settings file and drops what the add-on has cached of it.</summary>
        public static void WriteConfig(string xml)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
            File.WriteAllText(ConfigFile, xml);
            foreach (System.Collections.DictionaryEntry entry in HttpRuntime.Cache)
                HttpRuntime.Cache.Remove((string)entry.Key);
        }

        /// <summary>A request to the test site for a URL (its host and port included).</summary>
        private class WorkerRequest : System.Web.Hosting.SimpleWorkerRequest
        {
            private readonly Uri _uri;

            public WorkerRequest(Uri uri) : base("/", Root, uri.AbsolutePath.TrimStart('/'), uri.Query.TrimStart('?'), new StringWriter())
            {
                _uri = uri;
            }

            public override string GetServerName() => _uri.Host;
            public override int GetLocalPort() => _uri.Port;
            public override string GetKnownRequestHeader(int index)
                => index == HeaderHost ? _uri.Authority : index == HeaderUserAgent ? "Mozilla/5.0" : base.GetKnownRequestHeader(index);
        }

        /// <summary>Makes HttpContext.Current a request for the URL while the action runs.</summary>
        public static void InRequest(string url, Action action)
        {
            HttpContext.Current = new HttpContext(new WorkerRequest(new Uri(url)));
            try
            {
                action();
            }
            finally
            {
                HttpContext.Current = null;
            }
        }
    }
}

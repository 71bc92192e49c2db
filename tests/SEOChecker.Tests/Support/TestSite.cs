using System;
using System.IO;
using System.Web;
using SEOChecker.Core.Config;
using SEOChecker.Core.Helpers;

namespace SEOChecker.Tests.Support
{
    /// <summary>
    /// A site folder for the tests that need no web server: HttpRuntime.AppDomainAppPath points at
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
            var root = Path.Combine(Path.GetTempPath(), "seochecker-tests-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(root);
            KeepTestConfiguration();
            AppDomain.CurrentDomain.SetData(".appPath", root);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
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

        /// <summary>Makes HttpContext.Current a request for the URL while the action runs.</summary>
        public static void InRequest(string url, Action action)
        {
            var uri = new Uri(url);
            HttpContext.Current = new HttpContext(new HttpRequest("", uri.GetLeftPart(UriPartial.Path), uri.Query.TrimStart('?')), new HttpResponse(new StringWriter()));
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

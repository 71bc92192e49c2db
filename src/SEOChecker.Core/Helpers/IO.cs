/*
 * Builds file-system paths and absolute URLs for the plugin's folders, mostly from the current
 * HTTP request. MapPath, ToAbsolute and FormatUrl depend on HttpContext.Current. MapPath and
 * ToAbsolute have fallbacks for when it is null; FormatUrl and CombineAndMapPath do not.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using Umbraco.Core.IO;

namespace SEOChecker.Core.Helpers
{
    public class IO
    {
        public static IFileSystem GetPhysicalFileSystem(string rootFolder)
        {
            return new PhysicalFileSystem(rootFolder);
        }

        public static string FormatUrl(string url)
        {
            // The url is appended as given, so it should start with "/"; the host comes from the
            // HTTP_HOST server variable, including any port.
            return $"{HttpContext.Current.Request.Url.Scheme}://{HttpContext.Current.Request.ServerVariables["HTTP_HOST"]}{url}";
        }

        public static string ConfigFolder => VirtualPathUtility.Combine(PluginFolder, "config/");
        public static string PluginFolder => "~/app_plugins/seochecker/";

        public static string CombineAndMapPath(string path, string fileName)
        {
            var mappedPath = HttpContext.Current.Server.MapPath(path);
            return Path.Combine(mappedPath, fileName);
        }

        public static bool IsReservedPath(string url)
        {
            // The url is tested as passed, wrapped as "/url/", and for a favicon.ico ending, so
            // either form of a reserved path matches.
            return UrlHelper.IsReservedPathOrUrl(url) || UrlHelper.IsReservedPathOrUrl($"/{url}/")  || url.EndsWith("favicon.ico");
        }

        public static List<string> GetMailTemplates()
        {
            var directoryInfo = new DirectoryInfo(MapPath(MailTemplateFolder));
            // Returns bare file names, not paths, of the Razor templates in the mail template
            // folder.
            return directoryInfo.GetFiles("*.cshtml").Select(f => f.Name).ToList();
        }

        public static string MapPath(string path)
        {

            try
            {
                if (HttpContext.Current != null)
                    return HttpContext.Current.Server.MapPath(path);
 
                // Fallback unterstützt nicht absolute Pfade!!! Also ~/media und nicht /media
                
                return HttpRuntime.AppDomainAppPath + path.Replace("~", string.Empty).Replace('/', '\\');
 
            }
            catch 
            {
            // ignored
            }

            // Reached only when the code above throws; the path is then resolved against the
            // folder two levels above the assembly's directory.
            return AssemblyRoot + path.Replace("~", string.Empty).Replace('/', '\\');
        }

        private static string AssemblyRoot
        {
            get
            {
                var uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                // For an assembly at C:\site\bin\a.dll, GetDirectoryName gives C:\site\bin,
                // GetParent gives C:\site, and Parent gives C:\. The path is unescaped first so
                // characters encoded in CodeBase, such as spaces, are restored.
                return Directory.GetParent(Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path))).Parent.FullName;
            }
        }

        public static string MailTemplateFolder => string.Format("{0}/seochecker/mailtemplates", SystemDirectories.AppPlugins);

        public static string ToAbsolute(string path)
        {
            // Without a request, only "~" is removed, so "~/default.aspx" becomes "/default.aspx".
            return HttpContext.Current == null ? path.Replace("~", string.Empty) : VirtualPathUtility.ToAbsolute(path);
        }

        public static string RootDefaultAspx => ToAbsolute("~/default.aspx");
    }
}

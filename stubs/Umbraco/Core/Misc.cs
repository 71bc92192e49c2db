// Stand-in for the Umbraco 8 host: logging, IO, string and type helpers, UDIs, database
// annotations and scoping.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Hosting;

namespace Umbraco.Core
{
    public static class StringExtensions
    {
        public static bool InvariantEquals(this string compare, string compareTo)
            => string.Equals(compare, compareTo, StringComparison.InvariantCultureIgnoreCase);

        /// <summary>Replaces every occurrence of oldString, compared as comparisonType says.</summary>
        public static string Replace(this string source, string oldString, string newString, StringComparison comparisonType)
        {
            var index = source.IndexOf(oldString, comparisonType);
            while (index >= 0)
            {
                source = source.Remove(index, oldString.Length).Insert(index, newString ?? string.Empty);
                index = source.IndexOf(oldString, index + (newString ?? string.Empty).Length, comparisonType);
            }
            return source;
        }

        /// <summary>Splits on the delimiter, trims the parts and drops the empty ones; null gives an empty list.</summary>
        public static IList<string> ToDelimitedList(this string list, string delimiter = ",")
            => (list ?? string.Empty).Split(new[] { delimiter }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
    }

    public static class TypeExtensions
    {
        public static T FirstAttribute<T>(this Type type) where T : Attribute
            => type.GetCustomAttributes(typeof(T), true).OfType<T>().FirstOrDefault();

        public static PropertyInfo[] GetPublicProperties(this Type type)
            => type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
    }

    /// <summary>An entity identifier such as umb://document/{guid}.</summary>
    public class Udi
    {
        protected Udi(string entityType, Guid guid)
        {
            EntityType = entityType;
            Guid = guid;
        }

        public string EntityType { get; }
        public Guid Guid { get; }

        public static Udi Parse(string s)
        {
            if (!TryParse(s, out var udi))
                throw new FormatException($"String \"{s}\" is not a valid udi.");
            return udi;
        }

        /// <summary>
        /// Any host is taken as the entity type and only guid ids parse, giving a plain Udi,
        /// whereas Umbraco's TryParse checks the entity type against its known types and returns a
        /// GuidUdi or StringUdi.
        /// </summary>
        public static bool TryParse(string s, out Udi udi)
        {
            udi = null;
            if (!Uri.TryCreate(s, UriKind.Absolute, out var uri) || uri.Scheme != "umb")
                return false;
            if (!Guid.TryParse(uri.AbsolutePath.Trim('/'), out var guid))
                return false;
            udi = new Udi(uri.Host, guid);
            return true;
        }

        public override string ToString() => $"umb://{EntityType}/{Guid:N}";
    }
}

namespace Umbraco.Core.Logging
{
    public interface ILogger
    {
        void Error(Type reporting, string message, Exception exception = null);
        void Info(Type reporting, string message);
        void Debug(Type reporting, string message);
    }

    public static class LoggerExtensions
    {
        public static void Error<T>(this ILogger logger, string message, Exception exception = null) => logger.Error(typeof(T), message, exception);
        public static void Info<T>(this ILogger logger, string message) => logger.Info(typeof(T), message);
        public static void Debug<T>(this ILogger logger, string message) => logger.Debug(typeof(T), message);
    }

    /// <summary>Writes log lines to App_Data/Logs/UmbracoTraceLog.txt under the site (or the current folder).</summary>
    public class FileLogger : ILogger
    {
        private static readonly object Lock = new object();
        private readonly string _file;

        public FileLogger(string file)
        {
            _file = file;
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
        }

        private void Write(string level, Type reporting, string message, Exception exception = null)
        {
            lock (Lock)
            {
                File.AppendAllText(_file, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{level}] {reporting?.FullName}: {message}{(exception == null ? "" : Environment.NewLine + exception)}{Environment.NewLine}");
            }
        }

        public void Error(Type reporting, string message, Exception exception = null) => Write("ERROR", reporting, message, exception);
        public void Info(Type reporting, string message) => Write("INFO", reporting, message);
        public void Debug(Type reporting, string message) => Write("DEBUG", reporting, message);
    }
}

namespace Umbraco.Core.IO
{
    public static class SystemDirectories
    {
        public static string Data => "~/App_Data";
        /// <summary>
        /// The path has no leading ~, unlike Umbraco's "~/App_Plugins", so ResolveUrl hands it back
        /// unchanged instead of putting the application path in front.
        /// </summary>
        public static string AppPlugins => "/App_Plugins";
        public static string Umbraco => "/umbraco";
    }

    public static class IOHelper
    {
        /// <summary>The site's folder: the hosting environment's, else the application's, else the current directory.</summary>
        public static string Root => HostingEnvironment.ApplicationPhysicalPath
                                     ?? HttpRuntime.AppDomainAppPath
                                     ?? Directory.GetCurrentDirectory();

        public static string ResolveUrl(string virtualPath)
        {
            if (string.IsNullOrEmpty(virtualPath) || !virtualPath.StartsWith("~"))
                return virtualPath;
            var appPath = HttpRuntime.AppDomainAppVirtualPath ?? "/";
            return appPath.TrimEnd('/') + virtualPath.Substring(1);
        }

        public static string MapPath(string path, bool useHttpContext)
        {
            if (useHttpContext && HttpContext.Current != null && (path.StartsWith("~") || path.StartsWith("/")))
                return HttpContext.Current.Server.MapPath(path);
            var relative = path.TrimStart('~').TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
            return Path.Combine(Root, relative);
        }

        public static string MapPath(string path) => MapPath(path, true);
    }

    public interface IFileSystem
    {
        IEnumerable<string> GetFiles(string path);
        IEnumerable<string> GetFiles(string path, string filter);
        void DeleteFile(string path);
        string GetFullPath(string path);
    }

    /// <summary>Files under a folder of the site, addressed by paths relative to it.</summary>
    public class PhysicalFileSystem : IFileSystem
    {
        private readonly string _rootPath;

        public PhysicalFileSystem(string virtualRoot)
        {
            _rootPath = IOHelper.MapPath(virtualRoot, false);
        }

        public string GetFullPath(string path) => Path.Combine(_rootPath, (path ?? string.Empty).TrimStart('/', '\\'));

        public IEnumerable<string> GetFiles(string path) => GetFiles(path, "*");

        public IEnumerable<string> GetFiles(string path, string filter)
        {
            var fullPath = GetFullPath(path);
            if (!Directory.Exists(fullPath))
                return Enumerable.Empty<string>();
            return Directory.GetFiles(fullPath, filter).Select(f => f.Substring(_rootPath.Length).TrimStart(Path.DirectorySeparatorChar));
        }

        public void DeleteFile(string path)
        {
            var fullPath = GetFullPath(path);
            if (File.Exists(fullPath))
                File.Delete(fullPath);
        }
    }
}

namespace Umbraco.Core.Persistence.DatabaseAnnotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyColumnAttribute : Attribute
    {
        public bool AutoIncrement { get; set; } = true;
    }

    public enum NullSettings
    {
        Null,
        NotNull
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class NullSettingAttribute : Attribute
    {
        public NullSettings NullSetting { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class LengthAttribute : Attribute
    {
        public LengthAttribute(int length)
        {
            Length = length;
        }

        public int Length { get; }
    }
}

namespace Umbraco.Core.Scoping
{
    public interface IScope : IDisposable
    {
        NPoco.IDatabase Database { get; }
        void Complete();
    }

    public interface IScopeProvider
    {
        IScope CreateScope();
    }
}

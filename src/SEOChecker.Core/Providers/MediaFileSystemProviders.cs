/*
 * Works out the site's media root folders from the FileSystemProviders config and keeps the result
 * in the cache. Each add element with key "virtualRoot" contributes its value as an absolute path;
 * when the file is missing or blank, "~/media/" is used instead. GetXMlConfig is virtual, so a
 * subclass can supply the XML from another source.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;

namespace SEOChecker.Core.Providers
{
    public class MediaFileSystemProviders : SingleTon<MediaFileSystemProviders>
    {
        #region Cache Keys
        protected const string ValidMediaRootFoldersCacheKey = "MediaRootFoldersCacheKey";
        #endregion
        #region Private Members
        private readonly object _lock = new object();
        #endregion
        #region Protected Methods
        protected virtual string GetXMlConfig()
        {
            var fileName = IO.MapPath(IO.ToAbsolute("~/config/FileSystemProviders.config"));
            if (!System.IO.File.Exists(fileName))
                return string.Empty;

            return System.IO.File.ReadAllText(fileName);
        }
        #endregion
        #region Private Methods
        private List<string> GetValidMediaRootFolders()
        {
            var folders = new List<string>();
            var configXml = GetXMlConfig();
            if (!string.IsNullOrWhiteSpace(configXml))
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(configXml);
                // The XPath searches the whole document; a config file with no matching element
                // yields an empty list rather than the default folder.
                folders.AddRange(xmlDoc.SelectNodes("//add[@key='virtualRoot']").Cast<XmlNode>().Select(node => IO.ToAbsolute(node.GetAttributeValue("value"))));
            }
            else
                folders.Add(IO.ToAbsolute("~/media/"));

            return folders;
        }
        #endregion
        #region Public Properties
        public List<string> ValidMediaRootFolders
        {
            get
            {
                var cachedResult = Caching.GetFromCache<List<string>>(ValidMediaRootFoldersCacheKey);
                // On a cache miss the list is built and stored under the lock, and each caller
                // that sees the miss builds and stores it.
                if (cachedResult == null)
                {
                    lock (_lock)
                    {
                        cachedResult = GetValidMediaRootFolders();

                        Caching.AddToCache(cachedResult, ValidMediaRootFoldersCacheKey);
                    }
                }
                return cachedResult;
            }
        }
        #endregion
    }
}

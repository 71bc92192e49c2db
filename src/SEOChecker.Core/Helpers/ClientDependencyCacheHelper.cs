using System;
using System.Xml;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Providers;
using Umbraco.Core.IO;

namespace SEOChecker.Core.Helpers
{
    /// <summary>
    /// Makes the back office serve new scripts after install by changing the bundle version and
    /// deleting the cached bundles.
    /// </summary>
    public class ClientDependencyCacheHelper : SingleTon<ClientDependencyCacheHelper>
    {
        public void ClearCache()
        {
            // The version is raised first, so even if the delete fails clients still ask for new
            // bundle URLs.
            IncreaseClientDependencyVersionNumber();
            DeleteClientDependencyFolder();
        }

        /// <summary>
        /// When the Client Dependency Version number is increased the files are regenerated
        /// </summary>
        private void IncreaseClientDependencyVersionNumber()
        {
            try
            {
                var clientDependencyConfigFilePath = IOHelper.MapPath("~/Config/ClientDependency.config");
                var doc = new XmlDocument { PreserveWhitespace = true };
                doc.Load(clientDependencyConfigFilePath);

                // Select the ClientDependency node (config root node)
                var clientDependencyNode = doc.SelectSingleNode("//clientDependency");

                // Open file and read version number
                int version = XmlHelper.GetAttributeValueFromNode(clientDependencyNode, "version").ToInt();
                // Increment by one
                version++;
                // Throws if the node lacks a version attribute; the catch below logs it.
                clientDependencyNode.Attributes["version"].InnerText = version.AsString();
                doc.Save(clientDependencyConfigFilePath);
            }
            catch (Exception ex)
            {
                LogProvider.Logging.AddError<ClientDependencyCacheHelper>("Unable to update the client dependency config file", ex);
            }
        }

        /// <summary>
        /// Deletes the files in the ClientDependency folder inside the data folder
        /// </summary>
        private void DeleteClientDependencyFolder()
        {
            try
            {
                // Lists files in the ClientDependency folder under the data directory, without
                // going into subfolders.
                var dataFileSystem = new PhysicalFileSystem(SystemDirectories.Data);
                var folders = dataFileSystem.GetFiles("ClientDependency");
                foreach (var folder in folders)
                {
                    dataFileSystem.DeleteFile(folder);
                }
            }
            catch (Exception ex)
            {
                LogProvider.Logging.AddError<ClientDependencyCacheHelper>("Unable to clear the client dependency cache", ex);
            }
        }
    }
}

/*
 * Installer action that registers an HTTP handler in the site's Web.config under
 * system.webServer/handlers and removes it on uninstall. Install and UnInstall each load the file
 * through XmlHelper, edit the XDocument and save it back, logging failures rather than rethrowing
 * them. Name identifies the entry in both directions; TypeName, Path, PreCondition and Verb become
 * attributes of the added element.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using SEOChecker.Core.Helpers;
using Umbraco.Core.IO;
using Umbraco.Core.Logging;

namespace SEOChecker.Core.Installer.InstallerActions
{
    /// <summary>
    /// Adds an http handler to the web.config file.
    /// </summary>
    public class AddHttpHandlerAction : IInstallerAction
    {
        /// <summary>
        /// Defaults used when the caller does not set them: all verbs, and the managedHandler
        /// precondition.
        /// </summary>
        public AddHttpHandlerAction()
        {
            Verb = "*";
            PreCondition = "managedHandler";
        }

        public void Install() // https://msdn.microsoft.com/library/system.web.configuration.handler(v=vs.110).aspx
        {
            try
            {
                var webconfig = LoadWebConfig();

                // Only the first handlers element found under system.webServer is edited.
                var httpHandlers = webconfig.Descendants("system.webServer")?.Descendants("handlers")?.FirstOrDefault();

                // Leaves the file untouched when there is no handlers section, no Name, or an add
                // entry with the same name already exists, so repeated installs never add the
                // entry twice.
                if (httpHandlers == null || Name == null || httpHandlers.Descendants("add").FirstOrDefault(HttpHandlerExists) != null) return;

                var removeNode = new XElement("remove", new XAttribute("name", Name));
                // XAttribute rejects null values, so an unset TypeName or Path throws here and the
                // outer catch logs it before anything is saved.
                var addNode = new XElement("add", new XAttribute("name", Name), new XAttribute("type", TypeName));

                addNode.Add(new XAttribute("path", Path));
                addNode.Add(new XAttribute("preCondition", PreCondition));
                addNode.Add(new XAttribute("verb", Verb));

                // The remove element goes in before the add, so a handler of the same name
                // inherited from a parent configuration is cleared first.
                httpHandlers.Add(removeNode);
                httpHandlers.Add(addNode);

                try
                {
                    // A write failure is logged on its own, and the in-memory changes are then
                    // discarded.
                    webconfig.Save(WebConfigFilePath);
                }
                catch (Exception ex)
                {
                    LogHelper.Error<InstallHttpModule>("Could not write web.config file.", ex);
                }

            }
            catch (Exception exc)
            {
                LogHelper.Error<AddHttpHandlerAction>("Could not install HttpModule", exc);
            }
        }

        public void UnInstall()
        {
            try
            {
                var xDoc = LoadWebConfig();

                var changedConfig = false;

                var httpModules = xDoc.Descendants("system.webServer")?.Descendants("handlers")?.FirstOrDefault();

                // Remove the add entry if found.
                if (httpModules != null && Name != null && httpModules.HasElements)
                {
                    // Matches every add element and every remove element under handlers that
                    // carries this name, including duplicates, and removes them all.
                    var addElement = httpModules.Descendants().Where(AddNode);
                    if (addElement != null)
                    {
                        addElement.Remove();
                        changedConfig = true;
                    }
                    // Remove the remove node if found
                    var removeElement = httpModules.Descendants().Where(RemoveNode);
                    if (removeElement != null)
                    {
                        removeElement.Remove();
                        changedConfig = true;
                    }
                }

                // The file is rewritten only when changedConfig was set.
                if (changedConfig)
                {
                    try
                    {
                        xDoc.Save(WebConfigFilePath);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error<AddHttpHandlerAction>("Could not write web.config file.", ex);
                    }

                }
            }
            catch (Exception exc)
            {
                LogHelper.Error<InstallHttpModule>("Could not uninstall (cleanup) HttpModule", exc);
            }
        }

        private string WebConfigFilePath
        {
            // The path is mapped on each access, so Install and UnInstall read and write the same
            // physical file.
            get { return IOHelper.MapPath("~/Web.config"); }
        }

        public string TypeName { get; set; }
        public string Name { get; set; }
        public string PreCondition { get; set; }
        public string Path { get; set; }
        public string Verb { get; set; }

        private XDocument LoadWebConfig()
        {
            var configFile = WebConfigFilePath;
            var xDoc = XmlHelper.LoadXmlDocument(configFile);
            return xDoc;
        }


        private bool HttpHandlerExists(XElement element)
        {
            return element.Attribute("name")?.Value == Name;
        }
        private bool AddNode(XElement element)
        {
            if (element.Name == "add")
            {
                return element.Attributes("name").FirstOrDefault()?.Value == Name;
            }
            return false;
        }
        private bool RemoveNode(XElement element)
        {
            if (element.Name == "remove")
            {
                return element.Attributes("name").FirstOrDefault()?.Value == Name;
            }
            return false;
        }
    }
}

/*
 * Migration step that writes a default package configuration file if none exists at the configured
 * path.
 */
using SEOChecker.Core.Config;
using SEOChecker.Core.Helpers;
using System.Xml.Linq;
using Umbraco.Core.Migrations;

namespace SEOChecker.Core.Installer.Migrations
{
    public class InstallConfigFile : MigrationBase
    {
        public InstallConfigFile(IMigrationContext context) : base(context)
        { }

        public override void Migrate()
        {
            string configFilePath = IO.MapPath(Configuration.ConfigFileName);
            // An existing file is left untouched, so rerunning the step keeps the site's settings.
            if (!System.IO.File.Exists(configFilePath))
            {
                // Defaults: version 2, trigger on publish on, umbracoNaviHide pages excluded from
                // the XML sitemap, both URL rewrite options set to ignore, and empty document type
                // and email sections.
                XDocument xPackageDocument = XDocument.Parse(
                         "<?xml version=\"1.0\"?>" +
                         "<SEOChecker version=\"2\">" +
                         "<trigger triggerOnPublish=\"true\"></trigger>" +
                         "<xmlSiteMap excludeUmbracoNaviHide=\"true\"/>" +
                         "<urlRewrite forcewwwUrls=\"ignore\" useTrailingSlashProperty=\"ignore\"/>" +
                         "<documentTypeConfiguration></documentTypeConfiguration>" +
                         "<emailConfiguration></emailConfiguration>" +
                         "</SEOChecker>"
                     );
                xPackageDocument.Save(configFilePath);
            }
        }
    }
}

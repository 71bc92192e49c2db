/*
 * Checks how Configuration reads and writes the settings file. One test reads a full file section
 * by section, and another shows a sparse file falling back to defaults. A third changes a root
 * node, saves it and reads the file back, expecting a not-found entry with NodeId 0 to be dropped.
 * Each test first writes the file with TestSite.WriteConfig and then reads it only through the
 * static Configuration members.
 */
using System.Linq;
using System.Xml.Linq;
using SEOChecker.Core.Config;
using SEOChecker.Tests.Support;
using Xunit;

namespace SEOChecker.Tests.Rules
{
    public class ConfigurationFileTests
    {
        [Fact]
        public void ReadsEverySectionOfTheSettingsFile()
        {
            TestSite.WriteConfig(Settings.Full);

            Assert.True(Configuration.RobotsTxt.Enabled);
            Assert.True(Configuration.XmlSiteMap.ExcludeUmbracoNaviHide);
            Assert.Equal(BooleanEnum.False, Configuration.UrlRewrite.ForcewwwUrls);
            Assert.Equal(BooleanEnum.True, Configuration.UrlRewrite.UseTrailingslash);
            Assert.False(Configuration.RedirectConfig.ForwardQuerystring);
            Assert.True(Configuration.RedirectConfig.StoreQueryString);
            Assert.Equal(150, Configuration.ValidationConfig.MetaDescriptionMaxLength);
            // Looked up as "PAGE" here and as "page" below, and both find the same document type
            // settings.
            var page = Configuration.GetDocumentTypeByAlias("PAGE");
            Assert.Equal(new[] { "title", "@nodeName" }, page.DefaultDocumentTitleProperties);
            Assert.Equal("[#@seotitle] | Example", page.DocumentTitleTemplate);
            Assert.Equal("0.8", page.XmlSitemapPrio);
            var root = Configuration.GetRootNodeById(1050);
            Assert.Equal("www.example.com", root.CanonicalDomain);
            // Carriage returns are removed so the comparison holds whichever line endings the file
            // was written with.
            Assert.Equal("User-agent: *\nDisallow: /private/", root.RobotsTxt.Replace("\r", ""));
            Assert.Equal(1090, Assert.Single(root.NotFoundConfig).NodeId);
            Assert.Equal(new[] { "validation", "issues" }, Configuration.PermissionsConfiguration.Permissions.Single(p => p.Role == "editor").Permissions);
            Assert.Equal("123", Configuration.SocialSettings.FBAppId);
        }

        [Fact]
        public void DefaultsApplyWhenSectionsAreMissing()
        {
            // A minimal file with only a trigger, a URL rewrite section set to ignore, and an
            // empty document type section; everything asserted below comes from defaults.
            TestSite.WriteConfig("<SEOChecker version=\"2\"><trigger triggerOnPublish=\"true\"/><urlRewrite forcewwwUrls=\"ignore\" useTrailingSlashProperty=\"ignore\"/><documentTypeConfiguration/></SEOChecker>");

            // There is no redirect section, so Enabled and ForwardQuerystring both read true.
            Assert.True(Configuration.RedirectConfig.Enabled);
            Assert.True(Configuration.RedirectConfig.ForwardQuerystring);
            Assert.True(Configuration.UrlRewrite.EnableUrlRewriting);
            Assert.Equal(BooleanEnum.Ignore, Configuration.UrlRewrite.ForcewwwUrls);
            Assert.Empty(Configuration.RootNodeConfiguration);
            Assert.Empty(Configuration.EmailConfiguration);
            // No root nodes are configured, yet a lookup of 1050 still returns settings, with an
            // empty not-found list.
            Assert.Equal(0, Configuration.GetRootNodeById(1050).NotFoundConfig.Count);
        }

        [Fact]
        public void SaveWritesUpdatedRootNodeSettingsAndDropsEmptyNotFoundPages()
        {
            TestSite.WriteConfig(Settings.Full);
            var root = Configuration.GetRootNodeById(1050);
            root.RobotsTxt = "User-agent: *\nDisallow: /";
            // A not-found page with NodeId 0 for nl-NL is added; the save has to leave it out.
            root.NotFoundConfig.Add(new NotFoundConfig { CultureCode = "nl-NL", NodeId = 0 });
            Configuration.UpdateRootNodeConfig(root);

            Configuration.Save();

            // Reads the saved file from disk rather than through Configuration, so these
            // assertions check what Save actually wrote.
            var saved = XDocument.Load(TestSite.ConfigFile).Root.Element("rootNodeSettings").Element("rootNode");
            Assert.Equal("User-agent: *\nDisallow: /", saved.Element("robotsTxt").Value);
            // Only en-US is left under languages, which shows the NodeId 0 entry for nl-NL was
            // dropped.
            Assert.Equal("en-US", saved.Element("languages").Elements("language").Single().Attribute("isoCode").Value);
            Assert.Equal("User-agent: *\nDisallow: /", Configuration.GetRootNodeById(1050).RobotsTxt);
            // Settings that were not changed still read back after the save.
            Assert.Equal("[#@seotitle] | Example", Configuration.GetDocumentTypeByAlias("page").DocumentTitleTemplate);
        }
    }
}

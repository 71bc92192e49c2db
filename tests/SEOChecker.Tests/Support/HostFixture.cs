using System.IO;
using Umbraco.Web;

namespace SEOChecker.Tests.Support
{
    /// <summary>
    /// The host started in the test process, as the site starts it but without a web server, on a
    /// fresh example database and the example's settings file: for the jobs driven by the host's
    /// services and events.
    /// </summary>
    public class HostFixture
    {
        public HostFixture()
        {
            SiteFixture.Run(Path.Combine(SiteFixture.RepositoryRoot, "example", "start"), "--fresh --database");
            TestSite.WriteConfig(File.ReadAllText(Path.Combine(SiteFixture.RepositoryRoot, "example", "App_Plugins", "SEOChecker", "config", "SEOChecker.config")));
            UmbracoRuntime.Boot();
            UmbracoRuntime.ResetCaches();
        }

        /// <summary>The Umbraco context of the test's thread.</summary>
        public UmbracoContext Context => UmbracoRuntime.EnsureContext();
    }

    [Xunit.CollectionDefinition("Host")]
    public class HostCollection : Xunit.ICollectionFixture<HostFixture>
    {
    }
}

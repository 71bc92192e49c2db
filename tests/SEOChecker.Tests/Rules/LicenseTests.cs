/*
 * Checks ProductLicense against the licence file in App_Data. Without the file, the trial is valid
 * only in a request to a local host name. With any file present, the licence is still a trial that
 * is not valid. Outside a request, nothing is valid. ReadLicense resets the cached instance each
 * time, so every test sees the file as it has just left it.
 */
using System.IO;
using SEOChecker.Core.Config;
using SEOChecker.Licensing;
using SEOChecker.Tests.Support;
using Xunit;

namespace SEOChecker.Tests.Rules
{
    public class LicenseTests
    {
        private static readonly string LicenseFile = Path.Combine(TestSite.Root, "App_Data", "SEOChecker.lic");

        /// <summary>Drops the cached licence and reads the licence file again.</summary>
        private static ProductLicense ReadLicense()
        {
            // The reset comes first, so Instance reflects the file this test has just deleted or
            // written.
            ProductLicense.ResetCache();
            return ProductLicense.Instance;
        }

        [Theory]
        [InlineData("http://localhost:8080/umbraco/", true)]
        [InlineData("http://127.0.0.1/", true)]
        [InlineData("http://www.example.com/", false)]
        public void WithoutLicenseFileTheTrialOnlyWorksOnThisMachine(string url, bool valid)
        {
            File.Delete(LicenseFile);
            var license = ReadLicense();

            TestSite.InRequest(url, () =>
            {
                Assert.True(license.IsTrial());
                Assert.Equal(valid, license.IsValid());
                // A valid licence goes with an empty message, so comparing the message to empty
                // tracks the expected validity for each URL.
                Assert.Equal(valid, license.GetInvalidLicenseMessage() == string.Empty);
            });
        }

        [Fact]
        public void LicenseFileIsRefusedAndUnlocksNothingBeyondTheTrial()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(LicenseFile));
            // The content of the file is arbitrary; its mere presence is what the test exercises.
            File.WriteAllText(LicenseFile, "any licence text");
            try
            {
                var license = ReadLicense();
                TestSite.InRequest("http://localhost/", () =>
                {
                    Assert.True(license.IsTrial());
                    Assert.False(license.IsValid());
                    Assert.Contains("could not be verified", license.GetInvalidLicenseMessage());
                });
                // Even with the full settings file loaded, trigger on publish reads false under
                // this licence.
                TestSite.WriteConfig(Settings.Full);
                Assert.False(Configuration.Triggers.TriggerOnPublish);
            }
            finally
            {
                // Removes the file and the cached licence, so the next test starts from no licence
                // file.
                File.Delete(LicenseFile);
                ProductLicense.ResetCache();
            }
        }

        [Fact]
        public void OutsideARequestTheTrialIsNotValid()
        {
            File.Delete(LicenseFile);

            // Not wrapped in InRequest, so there is no request URL to match a local host against.
            Assert.False(ReadLicense().IsValid());
        }
    }
}

using System.IO;
using System.Net;
using System.Web;
using SEOChecker.Core.Helpers;

namespace SEOChecker.Licensing
{
    /// <summary>
    /// Licence state of the add-on. Without a licence file the add-on runs as a trial, which only
    /// works for requests to this machine (localhost or a loopback address). A licence file cannot
    /// be verified by this build (it holds no key to check it with), so one that is present is
    /// refused: it closes the section and unlocks nothing beyond the trial.
    /// </summary>
    public class ProductLicense
    {
        private static ProductLicense _instance;
        private static readonly object _lock = new object();

        public static string LicenseFilePath => "~/App_Data/SEOChecker.lic";

        public static ProductLicense Instance
        {
            get
            {
                lock (_lock)
                {
                    return _instance ?? (_instance = new ProductLicense(File.Exists(IO.MapPath(LicenseFilePath))));
                }
            }
        }

        /// <summary>
        /// Forgets the cached state, so the next check reads the licence file again.
        /// </summary>
        public static void ResetCache()
        {
            lock (_lock)
            {
                _instance = null;
            }
        }

        private readonly bool _hasLicenseFile;

        private ProductLicense(bool hasLicenseFile)
        {
            _hasLicenseFile = hasLicenseFile;
        }

        public bool IsTrial()
        {
            return true;
        }

        public bool IsValid()
        {
            return !_hasLicenseFile && IsLocalRequest();
        }

        public string GetInvalidLicenseMessage()
        {
            if (_hasLicenseFile)
                return "The license file could not be verified, so it is not accepted.";
            return IsLocalRequest() ? string.Empty : "SEO Checker runs in trial mode, which only works on localhost.";
        }

        private static bool IsLocalRequest()
        {
            var url = HttpContext.Current?.Request.Url;
            if (url == null)
                return false;
            IPAddress address;
            return url.IsLoopback || url.Host.Equals("localhost", System.StringComparison.OrdinalIgnoreCase)
                || (IPAddress.TryParse(url.Host.Trim('[', ']'), out address) && IPAddress.IsLoopback(address));
        }
    }
}

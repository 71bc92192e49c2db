/*
 * Serves the back office a snapshot of the product license: whether it is valid, whether it is a
 * trial, and which message the UI should show. Each call reads the shared ProductLicense.Instance
 * afresh, so the answer follows the license as it stands at request time.
 */
using System.Web.Http;

using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

using SEOChecker.Licensing;
using SEOChecker.Model;
using Newtonsoft.Json.Linq;

namespace SEOChecker.Controllers
{
    /// <summary>
    /// Api controller for the license information.
    /// </summary>
    [PluginController("SEOChecker")]
    public class SEOCheckerLicenseInfoApiController : UmbracoAuthorizedApiController
    {
        public SEOCheckerLicenseInfoApiController()
        {
        }

        [HttpGet]
        public LicenseModel LicenseInfo()
        {
            // IsTrial is tested before the invalid-license text is used, so a trial license always
            // gets the fixed trial notice, even if IsValid returns false.
            return new LicenseModel
            {
                LicenseError = !ProductLicense.Instance.IsValid(),
                TrialLicense = ProductLicense.Instance.IsTrial(),
                LicenseMessage = ProductLicense.Instance.IsTrial() ? "Thank you for trying SEO Checker! You are currently running in trial mode which means SEO Checker will only work on localhost and automatic, or bulk checking of pages is disabled. <a href=\"/umbraco#/seochecker\">Install a license</a>, or <a href=\"http://vendor.example/seo-checker\" target=\"_blank\">buy a license</a> today to unlock all the features." : ProductLicense.Instance.GetInvalidLicenseMessage()
            };
        }
    }
}

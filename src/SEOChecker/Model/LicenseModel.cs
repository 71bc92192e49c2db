/*
 * Carries license status as JSON with camelCase names: an error flag, a trial flag and a message.
 */
using Newtonsoft.Json;

namespace SEOChecker.Model
{
    public class LicenseModel
    {
        [JsonProperty("licenseError")]
        public bool LicenseError { get; set; }

        [JsonProperty("trialLicense")]
        public bool TrialLicense { get; set; }

        [JsonProperty("licenseMessage")]
        public string LicenseMessage { get; set; }
    }
}

/*
 * One row of the ignored inbound link error overview, serialized with camelCase JSON names.
 * RedirectId holds the not-found entry's id, and Selected is left false when
 * IgnoredInboundLinkErrorModel builds rows.
 */
using Newtonsoft.Json;
using SEOChecker.UI.Model.Overview;

namespace SEOChecker.Model.RedirectManagement
{
    public class IgnoredInboundLinkErrorOverviewItem : IOverviewRow
    {
        [JsonProperty("redirectId")]
        public int RedirectId { get; set; }

        [JsonProperty("selected")]
        public bool Selected { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("displayUrl")]
        public string DisplayUrl { get; set; }

        [JsonProperty("displayError")]
        public string DisplayError { get; set; }
    }
}

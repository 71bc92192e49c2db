/*
 * One row of the configuration-issues overview, sent to the UI as JSON with camel-case names.
 * IssueId identifies the issue, and Selected carries the row's selection state.
 */
using Newtonsoft.Json;
using SEOChecker.UI.Model.Overview;

namespace SEOChecker.Model.ConfigurationIssues
{
    public class ConfigurationIssuesItem : IOverviewRow 
    {
        [JsonProperty("issueId")]
        public int IssueId { get; set; }

        [JsonProperty("selected")]
        public bool Selected { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("category")]
        public string Category { get; set; }

        [JsonProperty("errorDescription")]
        public string ErrorDescription { get; set; }
    }
}

/*
 * One validation issue row, shared by the issues and ignored issues overviews and serialized with
 * camelCase JSON names. TemplateId is a string while DocumentId is an int, and neither model sets
 * Selected.
 */
using Newtonsoft.Json;
using SEOChecker.UI.Model.Overview;

namespace SEOChecker.Model.ValidationIssues
{
    public class ValidationIssueItem : IOverviewRow
    {
        [JsonProperty("issueId")]
        public int IssueId { get; set; }

        [JsonProperty("selected")]
        public bool Selected { get; set; }

        [JsonProperty("documentId")]
        public int DocumentId { get; set; }

        [JsonProperty("documentTitle")]
        public string DocumentTitle { get; set; }

        [JsonProperty("templateId")]
        public string TemplateId { get; set; }

        [JsonProperty("templateTitle")]
        public string TemplateTitle { get; set; }

        [JsonProperty("category")]
        public string Category { get; set; }

        [JsonProperty("errorDescription")]
        public string ErrorDescription { get; set; }
    }
}

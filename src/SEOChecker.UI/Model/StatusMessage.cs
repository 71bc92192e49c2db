/*
 * Notification header, description and error flag exposed by PageModel and filled by the page
 * model extensions.
 */
namespace SEOChecker.UI.Model
{
    using Newtonsoft.Json;

    public class StatusMessage
    {
        [JsonProperty("header")]
        public string Header { get; set; }

        [JsonProperty("isError")]
        public bool IsError { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        
    }
}

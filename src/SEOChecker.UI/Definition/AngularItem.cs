/*
 * JSON shape with camel-case keys id, sortOrder and value. All three are kept as strings,
 * including the sort order.
 */
using Newtonsoft.Json;

namespace SEOChecker.UI.Definition
{
    public class AngularItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("sortOrder")]
        public string SortOrder { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}

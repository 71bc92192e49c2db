/*
 * Name and value pair written to JSON as "name" and "value"; the dropdown extensions build option
 * lists from it.
 */
namespace SEOChecker.UI.Model
{
    using Newtonsoft.Json;

    public class NameValue
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
        
    }
}

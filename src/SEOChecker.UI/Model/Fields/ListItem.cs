/*
 * One selectable entry serialized with camel-case name, value and selected keys.
 */
using Newtonsoft.Json;

namespace SEOChecker.UI.Model.Fields
{
    public class ListItem
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("value")]
        public string Value { get; set; }
        [JsonProperty("selected")]
        public bool Selected { get; set; }
    }
}

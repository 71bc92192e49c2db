/*
 * Wraps a single boolean serialized under "value".
 */
using Newtonsoft.Json;

namespace SEOChecker.UI.Model.Fields
{
    public class BooleanCheckBoxModel
    {
        [JsonProperty("value")]
        public bool Value { get; set; }
    }
}

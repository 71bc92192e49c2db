/*
 * Per-property validation sent as "mandatory" and "pattern".
 */
using Newtonsoft.Json;

namespace SEOChecker.UI.Definition.Form
{
    public class PropertyValidation
    {
        [JsonProperty("mandatory")]
        public bool Mandatory { get; set; }
        [JsonProperty("pattern")]
        public string Pattern { get; set; }
    }
}

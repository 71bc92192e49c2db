/*
 * An id/value pair, and a container that serializes its list under "items".
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SEOChecker.UI.Definition
{
    public class FieldConfigurationItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("value")]
        public string Value { get; set; }
    }

    public class FieldConfigurationItems
    {
        public FieldConfigurationItems()
        {
            // Created here so Items is never null; the private setter means callers can fill the
            // list but not replace it.
            Items =new List<FieldConfigurationItem>();
        }

        [JsonProperty("items")]
        public List<FieldConfigurationItem> Items { get; private set; }
    }
}
